<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_EmployeeHome" %>
<h3>Leave balances</h3>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" OnRowCommand="gvDetails_RowCommand" EmptyDataText="No leave left.">
    <Columns>
        <asp:BoundField DataField="LeaveDescription" HeaderText="Leave" />
        <asp:BoundField DataField="TotalLeaves" HeaderText="Total" />
        <asp:BoundField DataField="LeaveTaken" HeaderText="Taken" />
        <asp:BoundField DataField="Leaveleft" HeaderText="Left" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkApply" runat="server" CommandName="Apply" CommandArgument='<%# Eval("LeaveCode") %>' CausesValidation="false">Apply</asp:LinkButton>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<h3>Requests awaiting me</h3>
<asp:GridView ID="grdViewNotifications" runat="server" AutoGenerateColumns="false" OnRowCommand="grdViewNotifications_RowCommand" EmptyDataText="No requests.">
    <Columns>
        <asp:BoundField DataField="FromEmployeeId" HeaderText="Employee" />
        <asp:BoundField DataField="LeaveDescription" HeaderText="Leave" />
        <asp:BoundField DataField="LFrom" HeaderText="From" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="LTo" HeaderText="To" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="Remarks" HeaderText="Remarks" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkOpen" runat="server" CommandName="Open" CommandArgument='<%# Eval("LeaveProcessId") %>' CausesValidation="false">Open</asp:LinkButton>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<h3>Pending</h3>
<asp:GridView ID="gvPendingLeaves" runat="server" AutoGenerateColumns="false" EmptyDataText="No pending leave.">
    <Columns>
        <asp:BoundField DataField="Description" HeaderText="Leave" />
        <asp:BoundField DataField="LFrom" HeaderText="From" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="LTo" HeaderText="To" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="ToEmployeeId" HeaderText="With" />
    </Columns>
</asp:GridView>
<h3>Rejected</h3>
<asp:GridView ID="gvRejectedLeaves" runat="server" AutoGenerateColumns="false" OnRowCommand="gvRejectedLeaves_RowCommand" EmptyDataText="No rejected leave.">
    <Columns>
        <asp:BoundField DataField="Description" HeaderText="Leave" />
        <asp:BoundField DataField="LFrom" HeaderText="From" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="LTo" HeaderText="To" DataFormatString="{0:yyyy-MM-dd}" />
        <asp:BoundField DataField="ToEmployeeId" HeaderText="By" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:LinkButton ID="lnkView" runat="server" CommandName="View" CommandArgument='<%# Eval("LeaveProcessId") %>' CausesValidation="false">View</asp:LinkButton>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<p><asp:HyperLink ID="lnkHistory" runat="server" NavigateUrl="#">Leave history</asp:HyperLink></p>
<asp:Panel ID="pnlHistory" runat="server">
    <h3>History</h3>
    <asp:GridView ID="gvLeaveHistory" runat="server" AutoGenerateColumns="false" EmptyDataText="No approved leave.">
        <Columns>
            <asp:BoundField DataField="Description" HeaderText="Leave" />
            <asp:BoundField DataField="LFrom" HeaderText="From" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="LTo" HeaderText="To" DataFormatString="{0:yyyy-MM-dd}" />
            <asp:BoundField DataField="ToEmployeeId" HeaderText="Approved by" />
        </Columns>
    </asp:GridView>
</asp:Panel>
<ajaxToolkit:ModalPopupExtender ID="mpeView" runat="server" TargetControlID="lnkHistory" PopupControlID="pnlHistory" />
