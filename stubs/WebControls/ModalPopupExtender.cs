// Stands in for AjaxControlToolkit's ModalPopupExtender (no registry serves the toolkit): hides the popup and shows it when the target is clicked.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        public string TargetControlID
        {
            get { return (string)ViewState["TargetControlID"] ?? string.Empty; }
            set { ViewState["TargetControlID"] = value; }
        }

        public string PopupControlID
        {
            get { return (string)ViewState["PopupControlID"] ?? string.Empty; }
            set { ViewState["PopupControlID"] = value; }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Control target = NamingContainer.FindControl(TargetControlID);
            Control popup = NamingContainer.FindControl(PopupControlID);
            if (target == null || popup == null)
                return;
            // Registered with the ScriptManager, so that it runs after a partial postback too.
            ScriptManager.RegisterStartupScript(this, GetType(), ClientID, "(function(){var p=document.getElementById('" + popup.ClientID
                + "'),t=document.getElementById('" + target.ClientID + "');if(p){p.style.display='none';}"
                + "if(t&&p){t.onclick=function(){p.style.display='block';return false;};}})();", true);
        }
    }
}
