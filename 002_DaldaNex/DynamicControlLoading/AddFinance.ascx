<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_AddFinance" %>
<h3>Financial years</h3>
<asp:GridView ID="gvDetails" runat="server" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="BranchCode,FinancialCode"
    OnRowEditing="gvDetails_RowEditing" OnRowUpdating="gvDetails_RowUpdating" OnRowCancelingEdit="gvDetails_RowCancelingEdit"
    OnRowDeleting="gvDetails_RowDeleting" OnRowCommand="gvDetails_RowCommand" OnRowDataBound="gvDetails_RowDataBound">
    <Columns>
        <asp:TemplateField HeaderText="Branch">
            <ItemTemplate><%# Eval("BranchDescription") %></ItemTemplate>
            <FooterTemplate><asp:DropDownList ID="ddlBranchCode" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Financial code">
            <ItemTemplate><%# Eval("FinancialCode") %></ItemTemplate>
            <FooterTemplate><asp:TextBox ID="txtftFinancialCode" runat="server" /></FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Start (month / year)">
            <ItemTemplate><%# Eval("StartMonth") %> / <%# Eval("StartYear") %></ItemTemplate>
            <EditItemTemplate>
                <asp:DropDownList ID="DdEditStartMonth" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
                <asp:DropDownList ID="DdEditStartYear" runat="server" />
            </EditItemTemplate>
            <FooterTemplate>
                <asp:DropDownList ID="DdStartMonth" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
                <asp:DropDownList ID="DdStartYear" runat="server" />
            </FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="End (month / year)">
            <ItemTemplate><%# Eval("EndMonth") %> / <%# Eval("EndYear") %></ItemTemplate>
            <EditItemTemplate>
                <asp:DropDownList ID="DdEditEndMonth" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
                <asp:DropDownList ID="DdEditEndYear" runat="server" />
            </EditItemTemplate>
            <FooterTemplate>
                <asp:DropDownList ID="DdEndMonth" runat="server"><asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem><asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem></asp:DropDownList>
                <asp:DropDownList ID="DdEndYear" runat="server" />
            </FooterTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Present year">
            <ItemTemplate><asp:CheckBox ID="chkIsPresentYeariew" runat="server" Enabled="false" /></ItemTemplate>
            <EditItemTemplate><asp:CheckBox ID="chkIsPresentYear" runat="server" /></EditItemTemplate>
            <FooterTemplate><asp:CheckBox ID="chkIsPresentYearAdd" runat="server" /></FooterTemplate>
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
