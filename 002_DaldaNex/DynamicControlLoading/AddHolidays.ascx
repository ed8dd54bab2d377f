<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_AddHolidays" %>
<h3>Holidays</h3>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="BranchCode,HolidayCode"
    OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating" OnRowCancelingEdit="gvDetails_RowCancelingEdit"
    OnRowDeleting="gvDetails_RowDeleting" OnRowCommand="gvDetails_RowCommand" OnRowDataBound="gvDetails_RowDataBound">
    <Columns>
        <asp:TemplateField HeaderText="Branch">
            <ItemTemplate><%# Eval("BranchDescription") %></ItemTemplate>
            <FooterTemplate><asp:DropDownList ID="ddlBranchCode" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Holiday code">
            <ItemTemplate><%# Eval("HolidayCode") %></ItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftrHoliday" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Description">
            <ItemTemplate><%# Eval("Description") %></ItemTemplate>
            <EditItemTemplate><htmlEditor:HtmlEditor ID="txtDescription" runat="server" Text='<%# Eval("Description") %>' /></EditItemTemplate>
            <FooterTemplate><htmlEditor:HtmlEditor ID="txtftrDescription" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Date">
            <ItemTemplate><%# Eval("HolidayDate", "{0:yyyy-MM-dd}") %></ItemTemplate>
            <EditItemTemplate><asp:TextBox ID="txtHolidayDate" runat="server" Text='<%# Eval("HolidayDate", "{0:yyyy-MM-dd}") %>' /></EditItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtrfvHolidayDate" runat="server" /></FooterTemplate>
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
<h3>Weekly days off</h3>
<p>Branch: <asp:DropDownList ID="ddlBranchCode" runat="server" /></p>
<asp:CheckBoxList ID="rdBtnListHolidays" runat="server" RepeatDirection="Horizontal" />
<asp:Button ID="btnAddWeeklyHolidays" runat="server" Text="Save weekly days off" OnClick="btnAddWeeklyHolidays_Click" CausesValidation="false" />
