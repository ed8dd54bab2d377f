using System;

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
            set { ViewState["LastLoadedControl"] = value; }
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
