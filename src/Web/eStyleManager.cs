/*
 * Static helpers that place the embedded stylesheets in a page. They either write CSS text into an
 * existing style element, add a new style element or link to the page head, or register the
 * default CSS as a client script block.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using eMIS.Properties;

namespace eMIS.Web
{
    public class eStyleManager
    {
        private const string c_default_css_id = "_emis_default_css_1";

        public static void Apply(HtmlGenericControl style)
        { 
            style.InnerHtml = Resources.default_css;
        }

        public static void Apply(HtmlGenericControl style,int index)
        {
            // Index 1 selects the css1 resource; any other value, including 0, falls back to the
            // default stylesheet.
            switch (index)
	        {
		        case 1:
                    style.InnerHtml = Resources.css1;
                    break;
                default:
                    style.InnerHtml = Resources.default_css;
                    break;
	        }
        }

        public static void RegisterStyle(Page page)
        {
            if (!page.ClientScript.IsClientScriptBlockRegistered(c_default_css_id))
            {
                // addScriptTags is false because the text already carries its own style element;
                // with a fixed key and type, repeated calls add it once.
                page.ClientScript.RegisterClientScriptBlock(typeof(string), c_default_css_id,
                                                             string.Format("<style type='text/css'>{0}</style>", Resources.default_css),
                                                             false);
            }
        }

        public static void RegisterStyle(Page page,string href)
        {
            // Adds a link element on every call, with no check for an existing one; the page needs
            // a server-side head.
            HtmlLink link = new HtmlLink();

            link.Attributes.Add("type", "text/css");
            link.Attributes.Add("rel", "styleSheet");
            link.Attributes.Add("href", href);
            page.Header.Controls.Add(link);
        }

        public static void Apply(Page page)
        {
            HtmlGenericControl style = new HtmlGenericControl("style");
            style.Attributes.Add("type", "text/css");
            style.InnerHtml = Resources.default_css;

            page.Header.Controls.Add(style);
        }
    }
}
