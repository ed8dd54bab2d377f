<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_LeaveProcess" %>
<h3>Leave request</h3>
<p>Employee: <asp:Label ID="lblEmployee" runat="server" /></p>
<p>Leave: <asp:Label ID="lblLeave" runat="server" /></p>
<p>From <asp:Label ID="lblFrom" runat="server" /> to <asp:Label ID="lblTo" runat="server" />, <asp:Label ID="lblDays" runat="server" /> day(s)</p>
<p>Remarks: <asp:Label ID="lblRemarks" runat="server" /></p>
<p>Response:<br /><asp:TextBox ID="txtResponse" runat="server" TextMode="MultiLine" /></p>
<asp:Panel ID="pnlRespond" runat="server">
    <asp:Button ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" />
    <asp:Button ID="btnReject" runat="server" Text="Reject" OnClick="btnReject_Click" />
</asp:Panel>
<p><asp:Button ID="btnCancel" runat="server" Text="Back" OnClick="btnCancel_Click" /></p>
