// Stands in for Winthusiasm.HtmlEditor's HtmlEditor (no registry serves it): a text area whose posted text comes back in Text.
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Winthusiasm.HtmlEditor
{
    public class HtmlEditor : WebControl, IPostBackDataHandler
    {
        public HtmlEditor() : base(HtmlTextWriterTag.Textarea)
        {
        }

        public string Text
        {
            get { return (string)ViewState["Text"] ?? string.Empty; }
            set { ViewState["Text"] = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The text goes out HTML-encoded into a plain text area, with none of the toolbar or
            // formatted editing of the library's editor.
            writer.Write(HttpUtility.HtmlEncode(Text));
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null || posted == Text)
                return false;
            Text = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
