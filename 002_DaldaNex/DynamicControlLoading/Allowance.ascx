<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_Allowance" %>
<h3>Allowances</h3>
<p>
    Branch: <asp:DropDownList ID="ddlBranchCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlBranch_SelectedIndexChanged" />
    Financial year: <asp:DropDownList ID="ddlFinancialYear" runat="server" />
</p>
<asp:RadioButtonList ID="rdBtnDecision" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rdBtnDecision_SelectedIndexChanged">
    <asp:ListItem Value="1" Selected="True">Value slabs</asp:ListItem>
    <asp:ListItem Value="0">Expression</asp:ListItem>
</asp:RadioButtonList>
<asp:Panel ID="pnlValue" runat="server">
    <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" ShowFooter="true"
        DataKeyNames="BranchFinSalCode,BranchCode,FinancialCode,SalaryCode"
        OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating" OnRowCancelingEdit="gvDetails_RowCancelingEdit"
        OnRowDeleting="gvDetails_RowDeleting" OnRowCommand="gvDetails_RowCommand" OnRowDataBound="gvDetails_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="Allowance">
                <ItemTemplate><%# Eval("SalaryDescription") %></ItemTemplate>
                <FooterTemplate><asp:DropDownList ID="ddlSalaryExpression" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="From">
                <ItemTemplate><%# Eval("From") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtFrom" runat="server" Text='<%# Eval("From") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtftrFrom" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="To">
                <ItemTemplate><%# Eval("To") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtTo" runat="server" Text='<%# Eval("To") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtftrTo" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Value">
                <ItemTemplate><%# Eval("Value") %></ItemTemplate>
                <EditItemTemplate><asp:TextBox ID="txtValue" runat="server" Text='<%# Eval("Value") %>' /></EditItemTemplate>
                <FooterTemplate><asp:TextBox ID="txtftrValue" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEdit" runat="server" CommandName="Edit" CausesValidation="false">Edit</asp:LinkButton>
                    <asp:LinkButton ID="lnkDelete" runat="server" CommandName="Delete" CausesValidation="false">Delete</asp:LinkButton>
                </ItemTemplate>
                <EditItemTemplate>
                    <asp:LinkButton ID="lnkUpdate" runat="server" CommandName="Update" CausesValidation="false">Update</asp:LinkButton>
                    <asp:LinkButton ID="lnkCancel" runat="server" CommandName="Cancel" CausesValidation="false">Cancel</asp:LinkButton>
                </EditItemTemplate>
                <FooterTemplate><asp:LinkButton ID="lnkAdd" runat="server" CommandName="AddNew" CausesValidation="false">Add</asp:LinkButton></FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Panel>
<asp:Panel ID="pnlExpression" runat="server" Visible="false">
    <p>
        Allowance: <asp:DropDownList ID="ddlSalaryCode" runat="server" />
        = <asp:Label ID="lblExpression" runat="server" />
    </p>
    <p>
        <asp:DropDownList ID="ddlExpression" runat="server" />
        <asp:Button ID="btnExpression" runat="server" Text="Insert" OnClick="btnExpression_Click" CausesValidation="false" />
    </p>
    <p>
        <asp:Button runat="server" Text="7" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="8" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="9" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="/" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="(" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text=")" OnClick="btnSalary_Click" CausesValidation="false" /><br />
        <asp:Button runat="server" Text="4" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="5" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="6" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="*" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="<--" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="C" OnClick="btnSalary_Click" CausesValidation="false" /><br />
        <asp:Button runat="server" Text="1" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="2" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="3" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="-" OnClick="btnSalary_Click" CausesValidation="false" /><br />
        <asp:Button runat="server" Text="0" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="." OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="+" OnClick="btnSalary_Click" CausesValidation="false" />
        <asp:Button runat="server" Text="GrossSalary" OnClick="btnSalary_Click" CausesValidation="false" />
    </p>
    <p><asp:Button ID="btnAdd" runat="server" Text="Save" OnClick="btnAdd_Click" CausesValidation="false" /></p>
    <asp:GridView ID="gvExpression" runat="server" AutoGenerateColumns="false"
        DataKeyNames="BranchFinSalCode,BranchCode,FinancialCode,SalaryCode"
        OnRowEditing="gvExpression_RowEditing" OnRowDeleting="gvExpression_RowDeleting" OnRowCommand="gvExpression_RowCommand">
        <Columns>
            <asp:BoundField DataField="SalaryDescription" HeaderText="Allowance" />
            <asp:BoundField DataField="Expression" HeaderText="Expression" />
            <asp:CommandField ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
</asp:Panel>
