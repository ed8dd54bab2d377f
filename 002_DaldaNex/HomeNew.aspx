<%@ Page Language="C#" AutoEventWireup="true" Inherits="DaldaNex.HomeNew" %>
<%@ Register TagPrefix="uc" TagName="EmployeeInfo" Src="~/DynamicControlLoading/EmployeeInfo.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>HR and Payroll</title>
    <script type="text/javascript">
        function printInvoice(elementId) {
            var w = window.open('', '_blank');
            w.document.write('<html><head><title>Print</title></head><body>' + document.getElementById(elementId).innerHTML + '</body></html>');
            w.document.close();
            w.print();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div>
            <asp:Label ID="lblUserName" runat="server" />
            <asp:LinkButton ID="lnkChangePassword" runat="server" OnClick="lnkChangePassword_Click" CausesValidation="false">Change password</asp:LinkButton>
            <asp:LinkButton ID="lnkUploadFile" runat="server" Visible="false" OnClick="lnkUploadFile_Click" CausesValidation="false">Upload file</asp:LinkButton>
            <asp:LinkButton ID="lnkBtnLogOut" runat="server" OnClick="lnkBtnLogOut_Click" CausesValidation="false">Log out</asp:LinkButton>
        </div>
        <uc:EmployeeInfo ID="EmployeeInfo" runat="server" />
        <ul id="tabs" runat="server"></ul>
        <asp:UpdatePanel ID="upMain" runat="server">
            <ContentTemplate>
                <asp:PlaceHolder ID="plHolderMain" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
