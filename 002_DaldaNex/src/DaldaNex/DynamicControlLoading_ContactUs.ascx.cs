/*
 * On submit, looks up the signed-in user by identity name and builds a mail record from the
 * subject box and HTML editor text, with the user's work email as sender and a fixed recipient. It
 * stores the record through the shared business object, then adds the success panel to the
 * placeholder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AI_HrnPayrollModel;
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel.CommonUtilities;

namespace DaldaNex
{
    public class DynamicControlLoading_ContactUs : BaseUserControl
    {
        protected Winthusiasm.HtmlEditor.HtmlEditor txtMessage;
        protected TextBox txtSubject;
        protected PlaceHolder plHolderMessage;

        protected void Page_Load(object sender, EventArgs e)
        {


        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            EmployeeInfo usrObj = new EmployeeBusiness().GetUserObjByUserName(Page.User.Identity.Name);
            // If no user matches the name, nothing is stored and no message appears.
            if (usrObj != null)
            {
                MailBox mlObj = new MailBox();
                mlObj.Body = txtMessage.Text;
                mlObj.From = usrObj.WEmail;
                mlObj.MailId = Utilities.GenerateUniqueID("ML");
                mlObj.Status = "P";
                mlObj.Subject = txtSubject.Text;
                mlObj.To = "contactus@helpdesk.example";

                masterBusiness.AddOrUpdateMailBox(mlObj);
                ltrSuccess.Text = "Mail sent successfully";
                plHolderMessage.Controls.Add(pnlSuccess);
            }

        }
    }
}
