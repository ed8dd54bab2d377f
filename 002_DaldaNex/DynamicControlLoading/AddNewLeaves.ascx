<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_AddNewLeaves" %>
<asp:PlaceHolder ID="plHolderMessage" runat="server" />
<p>From (yyyy-mm-dd): <asp:TextBox ID="txtLeaveFrom" runat="server" />
    To: <asp:TextBox ID="txtLeaveTo" runat="server" AutoPostBack="true" OnTextChanged="txtLeaveTo_TextChanged" /></p>
<p><asp:Label ID="lblLeaveDisplay" runat="server" /></p>
<p>Days: <asp:TextBox ID="txtLeaveDays" runat="server" /></p>
<p>Approval officers:<br /><asp:ListBox ID="listApprovalOfficer" runat="server" SelectionMode="Multiple" /></p>
<p>Remarks:<br /><asp:TextBox ID="txtRemarks" runat="server" TextMode="MultiLine" /></p>
<asp:Panel ID="pnlSuppoertingDocuments" runat="server">
    <p>Supporting documents:<br /><asp:FileUpload ID="fpDoc1" runat="server" /><br /><asp:FileUpload ID="fpDoc2" runat="server" /></p>
</asp:Panel>
<%-- Submit posts the whole form, not through the page's UpdatePanel, so that the files reach the server. --%>
<p><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click"
        OnClientClick="this.form.enctype='multipart/form-data';this.form.__EVENTTARGET.value=this.name;this.form.submit();return false;" />
    <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></p>
