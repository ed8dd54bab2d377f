public partial class Web_UserControls_AI_HrnPayroll_CustomParamsInfo
{
    protected global::System.Web.UI.WebControls.TextBox txtCustomerParam;
}
