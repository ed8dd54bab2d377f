<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_AddLeaves" %>
<h3>Leave types</h3>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="LeaveCode,BranchCode"
    OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating" OnRowCancelingEdit="gvDetails_RowCancelingEdit"
    OnRowDeleting="gvDetails_RowDeleting" OnRowCommand="gvDetails_RowCommand" OnRowDataBound="gvDetails_RowDataBound">
    <Columns>
        <asp:TemplateField HeaderText="Branch">
            <ItemTemplate><%# Eval("BranchDescription") %></ItemTemplate>
            <FooterTemplate><asp:DropDownList ID="ddlBranchCode" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Leave code">
            <ItemTemplate><%# Eval("LeaveCode") %></ItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrLeave" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Description">
            <ItemTemplate><%# Eval("Description") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txtDescription" runat="server" Text='<%# Eval("Description") %>' /></EditItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrDescription" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Days">
            <ItemTemplate><%# Eval("Days") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txtDays" runat="server" Text='<%# Eval("Days") %>' /></EditItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtrfvDays" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Paid leave">
            <ItemTemplate><asp:CheckBox ID="chkIsPaidLeaveView" runat="server" Enabled="false" /></ItemTemplate>
            <EditItemTemplate><asp:CheckBox ID="chkIsPaidLeave" runat="server" /></EditItemTemplate>
            <FooterTemplate><asp:CheckBox ID="chkIsPaidLeaveAdd" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Supporting document required">
            <ItemTemplate><asp:CheckBox ID="chkSupportingView" runat="server" Enabled="false" /></ItemTemplate>
            <EditItemTemplate><asp:CheckBox ID="chkSupporting" runat="server" /></EditItemTemplate>
            <FooterTemplate><asp:CheckBox ID="chkSupportingeAdd" runat="server" /></FooterTemplate>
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
