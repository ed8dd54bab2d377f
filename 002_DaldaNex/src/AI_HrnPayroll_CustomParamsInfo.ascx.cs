/*
 * Code-behind for a user control that implements ICustomParams. Its Param property reads and
 * writes the txtCustomerParam text box's Text directly.
 */
using System.Security;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


public partial class Web_UserControls_AI_HrnPayroll_CustomParamsInfo : System.Web.UI.UserControl, ICustomParams
{
    #region ICustomParams Members

    public string Param
    {
        get { return txtCustomerParam.Text; }
        set { txtCustomerParam.Text = value; }
    }

    #endregion
}
