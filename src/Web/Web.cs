/*
 * Reads application settings from the web configuration and defines the abstract base for page
 * widgets, plus static helpers shared by the widgets. One helper fills a style element with
 * embedded CSS and the other registers the common script block once per page. Each setting
 * property reads one appSettings key and returns null when that key is absent.
 */
using System;
using System.DirectoryServices;
using System.Web;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web.SessionState;
using eMIS.Properties;

namespace eMIS.Web
{
    /// <summary>
    /// Web/Application 配置文件节点access
    /// </summary>
    public class eWebConfigReader
    {
        public static string Language
        {
            get
            {
                return WebConfigurationManager.AppSettings["language"];
            }
        }

        public static string DefaultDb
        {
            get
            {
                return WebConfigurationManager.AppSettings["emisdb0"];
            }
        }

        public static string Version
        {
            get
            {
                return WebConfigurationManager.AppSettings["version"];
            }
        }

        public static string ChinaexcelVersion
        {
            get
            {
                return WebConfigurationManager.AppSettings["ChinaexcelVersion"];
            }
        }

        /// <summary>
        /// This is the generic lookup for keys that have no dedicated property. A missing key
        /// yields null, so callers test the result with string.IsNullOrEmpty before using it, as
        /// ePageAMF does for the loginfile key.
        /// </summary>
        public static string GetKeyValue(string key)
        {
            return WebConfigurationManager.AppSettings[key];
        }
    }

    /// <summary>
    /// 控件
    /// </summary>
    public abstract class eWebControl
    {
        protected string _id = string.Empty;

        /// <summary>
        /// Subclasses supply two output paths. In eDoubleListBox2, the div overload sets InnerHtml
        /// from the string overload and then calls RegisterClientScript for the container's page.
        /// </summary>
        public abstract void RegisterClientScript(Page page);

        public abstract void Render(HtmlGenericControl div1);

        public abstract string Render();

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Style { get; set; }

        public static void ApplyStyle(HtmlGenericControl style)
        {
            style.InnerHtml = Resources.default_css;
        }

        /// <summary>
        /// Index 1 selects the alternate stylesheet css1. Every other value, including 0 and
        /// negatives, falls back to default_css. Either way, the assignment replaces whatever the
        /// style element already contained.
        /// </summary>
        public static void ApplyStyle(HtmlGenericControl style, int index)
        {
            const int c_one = 1;
            switch (index)
            {
                case c_one:
                    {
                        style.InnerHtml = Resources.css1;
                        break;
                    }
                default:
                    {
                        style.InnerHtml = Resources.default_css;
                        break;
                    }
            }
        }

        /// <summary>
        /// The key check keeps the shared script from being emitted twice when several controls
        /// call this during one request. The final true argument makes ASP.NET wrap the resource
        /// text in script tags.
        /// </summary>
        public static void RegisterCommonClientScript(Page page)
        {
            if (!page.ClientScript.IsClientScriptBlockRegistered("emis_web_js"))
            {
                page.ClientScript.RegisterClientScriptBlock(page.GetType(),
                    "emis_web_js", Resources.emis_web_js, true);
            }
        }
    }
}
