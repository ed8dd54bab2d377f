<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_ChangePassword" %>
<h3>Change password</h3>
<p>Old password: <asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" /></p>
<p>New password: <asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="btnSubmit" runat="server" Text="Change" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></p>
