<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_EmployeeInfo" %>
<div id="profile">
    <p><asp:Label ID="lblName" runat="server" /> (<asp:Label ID="lblNickName" runat="server" />)</p>
    <p>In the organisation: <asp:Label ID="lblDaysInOrganization" runat="server" /></p>
    <p>Department: <asp:Label ID="lblDepartment" runat="server" /></p>
    <p>Designation: <asp:Label ID="lblDesignation" runat="server" /></p>
    <p>Grade: <asp:Label ID="lblGrade" runat="server" /></p>
    <p><asp:LinkButton ID="lnkMore" runat="server" OnClick="lnkMore_Click" CausesValidation="false">more</asp:LinkButton></p>
</div>
