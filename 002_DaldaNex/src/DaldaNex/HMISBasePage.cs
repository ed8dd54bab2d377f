using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaldaNex
{
    /// <summary>
    /// Base of the page that hosts the screens. Remembers, across postbacks, which user control is
    /// shown and the parameter it was given.
    /// </summary>
    public class HMISBasePage : RegisterBasePage
    {
        protected const string BASE_PATH = "DynamicControlLoading/";
        protected const string usercontrolExtension = ".ascx";

        public string LastLoadedControl
        {
            get { return ViewState["LastLoadedControl"] as string; }
            set
            {
                Control holder = FindControl("plHolderMain");
                if (holder != null) ReleaseControlState(holder);
                ViewState["LastLoadedControl"] = value;
            }
        }

        // Mono hands saved control state to controls by the order they register, not by their
        // IDs. The screen being replaced gives up its places to stand-ins for the rest of this
        // request, so that the next screen's grids neither take its state now nor leave it
        // saved ahead of their own.
        private readonly List<Control> controlStateStandIns = new List<Control>();

        private void ReleaseControlState(Control control)
        {
            foreach (Control child in control.Controls) ReleaseControlState(child);
            if (RequiresControlState(control))
            {
                UnregisterRequiresControlState(control);
                Literal standIn = new Literal();
                controlStateStandIns.Add(standIn);
                RegisterRequiresControlState(standIn);
            }
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            foreach (Control standIn in controlStateStandIns) UnregisterRequiresControlState(standIn);
        }

        public string Param
        {
            get { return ViewState["Param"] as string; }
            set { ViewState["Param"] = value; }
        }

        public bool IsAutecticated
        {
            get { return Request.IsAuthenticated; }
        }

        public virtual void LoadUserControl()
        {
        }

        public virtual void LoadUserControl(string param)
        {
        }
    }
}
