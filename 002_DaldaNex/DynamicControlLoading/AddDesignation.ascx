<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_AddDesignation" %>
<h3>Designations</h3>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="DesignationCode"
    OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating" OnRowCancelingEdit="gvDetails_RowCancelingEdit"
    OnRowDeleting="gvDetails_RowDeleting" OnRowCommand="gvDetails_RowCommand">
    <Columns>
        <asp:TemplateField HeaderText="Code">
            <ItemTemplate><%# Eval("DesignationCode") %></ItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrDesignationname" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Description">
            <ItemTemplate><%# Eval("Description") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txtDescription" runat="server" Text='<%# Eval("Description") %>' /></EditItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrDescription" runat="server" /></FooterTemplate>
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
