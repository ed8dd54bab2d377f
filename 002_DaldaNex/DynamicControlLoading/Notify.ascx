<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_Notify" %>
<h3>Notify the branch</h3>
<asp:PlaceHolder ID="plHolderMessage" runat="server" />
<p>Subject: <asp:TextBox ID="txtSubject" runat="server" /></p>
<p>Description:<br /><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></p>
<p><asp:Button ID="btnSubmit" runat="server" Text="Send" OnClick="btnSubmit_Click" /></p>
