/*
 * Adds a notification for the current branch with the typed subject and description, stamped with
 * the server's local time, and then shows the success panel.
 */
using System;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    public class DynamicControlLoading_Notify : BaseUserControl
    {
        protected TextBox txtSubject;
        protected TextBox txtDescription;
        protected PlaceHolder plHolderMessage;

        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            relationshipMaster.AddNotification(BranchCode, txtSubject.Text, txtDescription.Text, DateTime.Now);
            ltrSuccess.Text = "Notification sent";
            plHolderMessage.Controls.Add(pnlSuccess);
        }
    }
}
