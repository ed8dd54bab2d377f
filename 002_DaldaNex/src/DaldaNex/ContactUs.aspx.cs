/*
 * Builds a hidden success banner on every load and, on submit, stores the visitor's enquiry as a
 * mail record with status "P" through the business layer, then shows that banner. OnLoad must run
 * before btnSubmit_Click, because the handler fills and places the panel and literal that OnLoad
 * creates.
 */
using AI_HRnPayrollBusiness;
using AI_HrnPayrollModel;
using AI_HrnPayrollModel.CommonUtilities;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    public class ContactUs : System.Web.UI.Page
    {
        protected Winthusiasm.HtmlEditor.HtmlEditor txtMessage;
        protected TextBox txtCompany;
        protected Literal ltrSuccess = null;
        protected AI_HRnPayrollBusiness.MasterBusiness masterBusiness = null;
        protected Panel pnlSuccess = null;
        protected Literal addSuccess = null;
        protected PlaceHolder plHolderMessage;
        protected TextBox txtName;
        protected TextBox txtEmail;

        /// <summary>
        /// The panel is rebuilt on each request, postbacks included, but it is not added to the
        /// page here. It stays out of view until btnSubmit_Click puts it into plHolderMessage.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            masterBusiness = new MasterBusiness();
            pnlSuccess = new Panel();
            addSuccess = new Literal();
            addSuccess.ID = "addSuccess";
            addSuccess.Text = " <i class='fa fa-check'></i>";
            pnlSuccess.Controls.Add(addSuccess);
            ltrSuccess = new Literal();
            ltrSuccess.ID = "ltrSuccess";
            pnlSuccess.Controls.Add(ltrSuccess);
            pnlSuccess.ID = "pnlSuccess";
            pnlSuccess.CssClass = "alert alert-success alert-dismissable";
        }

        protected void lnkLogOn_Click(object sender, EventArgs e)
        {
            Response.Redirect("LogOnNew.aspx", true);
        }

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            MailBox mailBox = new MailBox();
            // Name and company are HTML-encoded and joined with line breaks, and the editor text
            // is appended as it stands.
            mailBox.Body = "Name: " + Server.HtmlEncode(txtName.Text) + "  <br /> Company: " + Server.HtmlEncode(txtCompany.Text) + "  <br /> " + txtMessage.Text;
            mailBox.From = txtEmail.Text;
            mailBox.MailId = Utilities.GenerateUniqueID("ML");
            mailBox.Status = "P";
            mailBox.Subject = "Enquiry";
            mailBox.To = "contactus@payroll-vendor.example";
            // The handler only stores the record; the success text and banner follow once
            // AddOrUpdateMailBox returns.
            masterBusiness.AddOrUpdateMailBox(mailBox);
            ltrSuccess.Text = "Mail sent successfully";
            plHolderMessage.Controls.Add(pnlSuccess);
        }
    }
}
