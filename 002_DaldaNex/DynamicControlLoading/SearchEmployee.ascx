<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_SearchEmployee" %>
<h3>Search employees</h3>
<table>
    <tr><td>First name</td><td><asp:TextBox ID="txtFirstName" runat="server" /></td>
        <td>Last name</td><td><asp:TextBox ID="txtLastName" runat="server" /></td></tr>
    <tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" /></td>
        <td>Blood group</td><td><asp:TextBox ID="txtBloodGroup" runat="server" /></td></tr>
    <tr><td>PAN</td><td><asp:TextBox ID="txtPanNumber" runat="server" /></td>
        <td>Designation</td><td><asp:DropDownList ID="ddlDesignation" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td></tr>
    <tr><td>Department</td><td><asp:DropDownList ID="ddlDepartMent" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="[Select]" Value="" />
        </asp:DropDownList></td>
        <td></td><td><asp:Button ID="btnSearch" runat="server" Text="Search" CausesValidation="false" OnClick="btnSearch_Click" /></td></tr>
</table>
<asp:GridView ID="gvSearchResult" runat="server" AutoGenerateColumns="false" OnRowCommand="gvSearchResult_RowCommand" EmptyDataText="No employee found">
    <Columns>
        <asp:BoundField DataField="Name" HeaderText="User name" />
        <asp:BoundField DataField="FName" HeaderText="First name" />
        <asp:BoundField DataField="LName" HeaderText="Last name" />
        <asp:BoundField DataField="WEmail" HeaderText="E-mail" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkView" runat="server" CommandName="View" CommandArgument='<%# Eval("EmployeeId") %>' CausesValidation="false">View</asp:LinkButton>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
