<%@ Page Language="C#" AutoEventWireup="true" Inherits="DaldaNex.ContactUs" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Contact Us</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:PlaceHolder ID="plHolderMessage" runat="server" />
        <p>Name: <asp:TextBox ID="txtName" runat="server" /></p>
        <p>Company: <asp:TextBox ID="txtCompany" runat="server" /></p>
        <p>Email: <asp:TextBox ID="txtEmail" runat="server" /></p>
        <p>Message:<br /><htmlEditor:HtmlEditor ID="txtMessage" runat="server" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" /></p>
        <p><asp:LinkButton ID="lnkLogOn" runat="server" OnClick="lnkLogOn_Click">Log on</asp:LinkButton></p>
    </form>
</body>
</html>
