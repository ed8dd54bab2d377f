<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_EmployeeDetail" %>
<h3>Employee detail</h3>
<asp:PlaceHolder ID="plHolderMessage" runat="server" />
<asp:Panel ID="pnlEmployeeDetails" runat="server">
<table>
    <tr><td>User name</td><td><asp:TextBox ID="txtUserName" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>E-mail</td><td><asp:TextBox ID="Email" runat="server" />
        <asp:RequiredFieldValidator ID="rfvEmail" runat="server" ControlToValidate="Email" ValidationGroup="Employee" Display="Dynamic" ErrorMessage="Enter the e-mail" /></td></tr>
    <tr><td>Employee code</td><td><asp:TextBox ID="txtEmployeeCode" runat="server" /></td></tr>
    <tr><td>First name</td><td><asp:TextBox ID="txtFirtName" runat="server" />
        <asp:RequiredFieldValidator ID="rfvFirtName" runat="server" ControlToValidate="txtFirtName" ValidationGroup="Employee" Display="Dynamic" ErrorMessage="Enter the first name" /></td></tr>
    <tr><td>Initial</td><td><asp:TextBox ID="txtIntial" runat="server" /></td></tr>
    <tr><td>Last name</td><td><asp:TextBox ID="txtLastName" runat="server" /></td></tr>
    <tr><td>Nick name</td><td><asp:TextBox ID="txtNickName" runat="server" /></td></tr>
    <tr><td>Gender</td><td><asp:RadioButton ID="rdBtnMale" runat="server" GroupName="Gender" Text="Male" />
        <asp:RadioButton ID="rdBtnFeMale" runat="server" GroupName="Gender" Text="Female" /></td></tr>
    <tr><td>Father's name</td><td><asp:TextBox ID="txtFatherName" runat="server" /></td></tr>
    <tr><td>Blood group</td><td><asp:TextBox ID="txtBloodGroup" runat="server" /></td></tr>
    <tr><td>Address</td><td><asp:TextBox ID="txtAddress" runat="server" /></td></tr>
    <tr><td>Mobile number</td><td><asp:TextBox ID="txtMobileNumber" runat="server" /></td></tr>
    <tr><td>Personal e-mail</td><td><asp:TextBox ID="txtPEMail" runat="server" /></td></tr>
    <tr><td>Bank name</td><td><asp:TextBox ID="txtBankName" runat="server" /></td></tr>
    <tr><td>Bank account number</td><td><asp:TextBox ID="txtBankAccountNo" runat="server" /></td></tr>
    <tr><td>Branch</td><td><asp:Label ID="lblBranch" runat="server" />
        <asp:DropDownList ID="ddlBranch" runat="server" AppendDataBoundItems="true" AutoPostBack="true" OnSelectedIndexChanged="ddlBranch_SelectedIndexChanged">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td></tr>
    <tr><td>Department</td><td><asp:DropDownList ID="ddlDepartMent" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td></tr>
    <tr><td>Designation</td><td><asp:DropDownList ID="ddlDesignation" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td></tr>
    <tr><td>Grade</td><td><asp:DropDownList ID="ddlGrade" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td></tr>
    <tr><td>Manager</td><td><asp:DropDownList ID="ddlManager" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td></tr>
    <tr><td>Salary</td><td><asp:TextBox ID="txtSalary" runat="server" /></td></tr>
    <tr><td>Roles</td><td><asp:ListBox ID="listEmployeeRole" runat="server" SelectionMode="Multiple" /></td></tr>
</table>
<asp:Button ID="btnCreateuser" runat="server" Text="Save" ValidationGroup="Employee" OnClick="btnCreateuser_Click" />
<asp:Button ID="btnDelete" runat="server" Text="Delete" CausesValidation="false" OnClick="btnDelete_Click" />
</asp:Panel>
