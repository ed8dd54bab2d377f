<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_ContactUs" %>
<h3>Help desk</h3>
<asp:PlaceHolder ID="plHolderMessage" runat="server" />
<p>Subject: <asp:TextBox ID="txtSubject" runat="server" /></p>
<p>Message:<br /><htmlEditor:HtmlEditor ID="txtMessage" runat="server" /></p>
<p><asp:Button ID="btnSubmit" runat="server" Text="Send" OnClick="btnSubmit_Click" /></p>
