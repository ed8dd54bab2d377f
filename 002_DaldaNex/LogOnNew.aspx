<%@ Page Language="C#" AutoEventWireup="true" Inherits="DaldaNex.LogOnNew" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Log On</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Login ID="lgBellanor" runat="server" OnAuthenticate="lgBellanor_Authenticate" />
        <p><asp:LinkButton ID="lnkContactUs" runat="server" OnClick="lnkContactUs_Click" CausesValidation="false">Contact us</asp:LinkButton></p>
    </form>
</body>
</html>
