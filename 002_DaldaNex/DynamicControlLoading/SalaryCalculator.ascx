<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_SalaryCalculator" %>
<%@ Register Assembly="Stubs.WebControls" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<h3>Salary calculator</h3>
<asp:PlaceHolder ID="plHolderMessage" runat="server" />
<p>
    Month: <asp:DropDownList ID="ddl_Month" runat="server" />
    Year: <asp:DropDownList ID="ddl_Year" runat="server" />
    <asp:Button ID="btn_View" runat="server" Text="View" OnClick="btn_View_Click" CausesValidation="false" />
    <asp:Button ID="btnGenerate" runat="server" Text="Generate salary slips" OnClick="btnGenerate_Click" CausesValidation="false" />
</p>
<div id="divgridbox" runat="server">
    <div id="divTotalitems" runat="server"></div>
    <div id="divGrid" runat="server" style="overflow: auto;">
        <asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="true"
            OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating">
            <Columns>
                <asp:TemplateField HeaderText="Select">
                    <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowEditButton="true" ShowCancelButton="false" />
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
