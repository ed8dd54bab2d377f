<%@ Control Language="C#" AutoEventWireup="true" Inherits="Web_UserControls_AI_HrnPayroll_CustomParamsInfo" %>
<asp:TextBox ID="txtCustomerParam" runat="server" />
