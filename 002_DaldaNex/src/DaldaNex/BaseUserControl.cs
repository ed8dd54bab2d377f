/*
 * Base class for the user controls. It gives each control business-layer objects, ready-made
 * success and error alert panels, the signed-in user's branch cached in session, and a first-load
 * flag kept in view state. The constructor builds each alert panel as an icon literal followed by
 * a message literal. A derived control sets the ltrSuccess or ltrError text and adds the matching
 * panel to its own container. BranchCode fills the session on first read and BranchDescription
 * depends on it. IsFirstLoad reads true until OnPreRender stores false, and view state then
 * carries that value to postbacks.
 */
namespace DaldaNex
{
    public class BaseUserControl : System.Web.UI.UserControl
    {
        private const string sessionBranch = "BranchCode";
        private const string sessionBranchDescription = "BranchDescription";

        private const string viewStateIsFirstLoad = "viewStateIsFirstLoad";

        protected AI_HRnPayrollBusiness.RelationshipMaster relationshipMaster = null;
        protected AI_HRnPayrollBusiness.MasterBusiness masterBusiness = null;

        protected System.Web.UI.WebControls.Panel pnlSuccess = null;
        protected System.Web.UI.WebControls.Literal ltrSuccess = null;

        protected System.Web.UI.WebControls.Panel pnlError = null;
        protected System.Web.UI.WebControls.Literal ltrError = null;

        protected System.Web.UI.WebControls.Literal addSuccess = null;
        protected System.Web.UI.WebControls.Literal addError = null;
        /// <summary>
        /// Runs for every instance, so each control gets its own business objects and its own alert
        /// panels, which are not yet attached. The icon literal is added before the message literal
        /// so the icon renders first.
        /// </summary>
        public BaseUserControl()
        {
            this.relationshipMaster = new AI_HRnPayrollBusiness.RelationshipMaster();
            this.masterBusiness = new AI_HRnPayrollBusiness.MasterBusiness();

            this.pnlSuccess = new System.Web.UI.WebControls.Panel();
            this.addSuccess = new System.Web.UI.WebControls.Literal();
            this.addSuccess.ID = "addSuccess";
            this.addSuccess.Text = " <i class='fa fa-check'></i>";
            this.pnlSuccess.Controls.Add(this.addSuccess);
            this.ltrSuccess = new System.Web.UI.WebControls.Literal();
            this.ltrSuccess.ID = "ltrSuccess";
            this.pnlSuccess.Controls.Add(this.ltrSuccess);
            this.pnlSuccess.ID = "pnlSuccess";
            this.pnlSuccess.CssClass = "alert alert-success alert-dismissable";

            this.pnlError = new System.Web.UI.WebControls.Panel();
            this.addError = new System.Web.UI.WebControls.Literal();
            this.addError.ID = "addError";
            this.addError.Text = " <i class='fa fa-ban'></i>";
            this.pnlError.Controls.Add(this.addError);
            this.ltrError = new System.Web.UI.WebControls.Literal();
            this.ltrError.ID = "ltrError";
            this.pnlError.Controls.Add(this.ltrError);
            this.pnlError.ID = "pnlError";
            this.pnlError.CssClass = "alert alert-danger alert-dismissable";
        }
        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// Null when the hosting page is not an HMISBasePage, because the as cast returns null
        /// instead of throwing.
        /// </summary>
        protected HMISBasePage HMISBasePageInstance { get { return this.Page as HMISBasePage; } }

        /// <summary>
        /// Get the branch code of the logged in employee. If the employee not attached with any branch then returns [EMPTY]
        /// </summary>
        public string BranchCode
        {
            get
            {
                // The database is queried once per session. The empty string written first marks
                // the lookup as done, so a user with no employee record keeps an empty code and
                // does not trigger a new query on every read.
                if (this.Page.Session[sessionBranch] == null)
                {
                    // To avoid frequeent database calls, store the value as empty for firt time only
                    this.Page.Session[sessionBranch] = string.Empty;

                    AI_HRnPayrollBusiness.EmployeeBusiness employeeBusiness = new AI_HRnPayrollBusiness.EmployeeBusiness();
                    AI_HrnPayrollModel.EmployeeInfo employeeInfo = employeeBusiness.GetUserObjByUserName(this.Page.User.Identity.Name);

                    if (employeeInfo != null)
                        this.Page.Session[sessionBranch] = employeeInfo.BranchCode;
                }

                return this.Page.Session[sessionBranch] as string;
            }
        }

        public string BranchDescription
        {
            get
            {
                if (this.Page.Session[sessionBranchDescription] == null)
                {
                    // Matches on this control's BranchCode, so that value is resolved first. When
                    // no branch matches, the ?. operator yields null and null is stored, so the
                    // lookup runs again on the next read.
                    this.Page.Session[sessionBranchDescription] =
                        this.masterBusiness.GetBranches(false).Find(A => A.BranchCode == this.BranchCode)?.Description;
                }

                return this.Page.Session[sessionBranchDescription] as string;
            }
        }

        /// <summary>
        /// Return true if it's a first page load
        /// </summary>
        protected bool IsFirstLoad
        {
            get
            {
                // On the first request the value is absent, so true is stored. On a postback, the
                // false written in OnPreRender has already been restored from view state before
                // Load runs.
                if (this.ViewState[viewStateIsFirstLoad] == null)
                    this.ViewState[viewStateIsFirstLoad] = true;

                return (bool)this.ViewState[viewStateIsFirstLoad];
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            // Set late in the cycle so that Page_Load and event handlers in the same request still
            // see true. Reading IsFirstLoad after this point returns false, even on the first
            // request.
            this.ViewState[viewStateIsFirstLoad] = false;
            base.OnPreRender(e);
        }
    }
}
