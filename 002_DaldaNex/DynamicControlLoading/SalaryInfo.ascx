<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_SalaryInfo" %>
<%@ Register Assembly="Stubs.WebControls" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<h3><asp:Label ID="lbl_HeaderName" runat="server" /></h3>
<asp:PlaceHolder ID="plHolderMessage" runat="server" />
<p>
    Month: <asp:DropDownList ID="ddl_Month" runat="server" />
    Year: <asp:DropDownList ID="ddl_Year" runat="server" />
    <asp:Button ID="btn_View" runat="server" Text="View" OnClick="btn_View_Click" CausesValidation="false" />
    <asp:ImageButton ID="btn_refresh" runat="server" AlternateText="Refresh" OnClick="btn_refresh_Click" CausesValidation="false" />
</p>
<asp:Label ID="lblHeaderSalaryInformation" runat="server" Visible="false" Text="Employees" />
<div id="divgridbox" runat="server">
    <div id="divTotalitems" runat="server"></div>
    <div id="divGrid" runat="server" style="overflow: auto;">
        <asp:GridView ID="gvSearchResult" runat="server" AutoGenerateColumns="false" OnRowCommand="gvSearchResult_OnRowCommand">
            <Columns>
                <asp:BoundField DataField="EmployeeCode" HeaderText="Code" />
                <asp:BoundField DataField="EmployeeId" HeaderText="Employee" />
                <asp:BoundField DataField="FName" HeaderText="First name" />
                <asp:BoundField DataField="LName" HeaderText="Last name" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkView" runat="server" CommandName="ViewSalary" CommandArgument='<%# Eval("EmployeeId") %>' CausesValidation="false">Salary slip</asp:LinkButton>
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <div id="divgridfooterpagesize" runat="server">
        <webdiyer:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
        Page size:
        <asp:DropDownList ID="ddlPage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPage_SelectedIndexChanged">
            <asp:ListItem Value="10">10</asp:ListItem>
            <asp:ListItem Value="25">25</asp:ListItem>
            <asp:ListItem Value="50">50</asp:ListItem>
        </asp:DropDownList>
    </div>
</div>
<p><asp:LinkButton ID="lnkPrint" runat="server" OnClick="lnkPrint_Click" CausesValidation="false">Print</asp:LinkButton></p>
<div id="PrintScreen" runat="server"></div>
