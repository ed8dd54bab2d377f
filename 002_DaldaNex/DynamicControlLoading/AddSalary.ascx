<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_AddSalary" %>
<h3>Salary codes</h3>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="BranchCode,SalaryCode"
    OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating" OnRowCancelingEdit="gvDetails_RowCancelingEdit"
    OnRowDeleting="gvDetails_RowDeleting" OnRowCommand="gvDetails_RowCommand" OnRowDataBound="gvDetails_RowDataBound">
    <Columns>
        <asp:TemplateField HeaderText="Branch">
            <ItemTemplate><%# Eval("BranchDescription") %></ItemTemplate>
            <FooterTemplate><asp:DropDownList ID="ddlBranchCode" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Code">
            <ItemTemplate><%# Eval("SalaryCode") %></ItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrSalaryname" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Description">
            <ItemTemplate><%# Eval("Description") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txtDescription" runat="server" Text='<%# Eval("Description") %>' /></EditItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrDescription" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Sequence">
            <ItemTemplate><%# Eval("SequenceNo") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txtSequenceNo" runat="server" Text='<%# Eval("SequenceNo") %>' /></EditItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrSequenceNo" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="On salary slip">
            <ItemTemplate><asp:CheckBox ID="chkSalarySlipView" runat="server" Enabled="false" /></ItemTemplate>
            <EditItemTemplate><asp:CheckBox ID="chkSalarySlip" runat="server" /></EditItemTemplate>
            <FooterTemplate><asp:CheckBox ID="chkSalarySlipAdd" runat="server" /></FooterTemplate>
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
