// Stands in for Wuqi.Webdiyer's AspNetPager (no registry serves it): page links that post back, set CurrentPageIndex and raise PageChanged.
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public AspNetPager() : base(HtmlTextWriterTag.Div)
        {
        }

        public event EventHandler PageChanged;

        /// <summary>
        /// 1-based index of the page shown.
        /// </summary>
        public int CurrentPageIndex
        {
            get { return (int?)ViewState["CurrentPageIndex"] ?? 1; }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int PageSize
        {
            get { return (int?)ViewState["PageSize"] ?? 10; }
            set { ViewState["PageSize"] = value; }
        }

        public int RecordCount
        {
            get { return (int?)ViewState["RecordCount"] ?? 0; }
            set { ViewState["RecordCount"] = value; }
        }

        public int PageCount
        {
            get { return PageSize > 0 ? (RecordCount + PageSize - 1) / PageSize : 0; }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
            CurrentPageIndex = int.Parse(eventArgument, CultureInfo.InvariantCulture);
            if (PageChanged != null)
                PageChanged(this, EventArgs.Empty);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Every page from 1 to PageCount gets its own number, with no first, previous, next or
            // last links and no cap on how many are shown, unlike the library's pager.
            for (int i = 1; i <= PageCount; i++)
            {
                string index = i.ToString(CultureInfo.InvariantCulture);
                if (i == CurrentPageIndex)
                {
                    writer.Write("<span>" + index + "</span> ");
                    continue;
                }
                writer.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, index, true));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(index);
                writer.RenderEndTag();
                writer.Write(" ");
            }
        }
    }
}
