/*
 * Base for the web controls. It keeps a control's id, a unique id and a resource path, and turns
 * relative resource paths into URLs under that path. Derived controls use the path for their
 * scripts, handlers and stylesheets. The helpers here register the shared script once per page and
 * point a link element at the shared stylesheet.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace eMIS.Web3
{
    /// <summary>
    /// WEB控件父类。所有WEB控件都应该从此类中继承
    /// </summary>
    [Serializable]
    public abstract class eWebControl
    {
        protected String _id = string.Empty;
        protected String _uniqueId = "";
        /// <summary>
        /// The setter keeps this without a trailing slash, so joining with "/" yields single
        /// slashes.
        /// </summary>
        protected String _resourcesPath = string.Empty;
        
        protected eWebControl()
        {
        }
        /// <summary>
        /// 获取或设置控件ID，此属性必须设置。
        /// </summary>
        public String ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 获取或设置控件ID，此属性必须设置。
        /// </summary>
        public String UniqueID
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
            }
        }

        /// <summary>
        /// 获取或设置当前网站(应用程序)中的资源目录。
        /// </summary>
        public String ResourcesPath
        {
            get
            {
                return _resourcesPath;
            }
            set
            {
                // Example: "/res/" becomes "/res". A null value fails on TrimEnd.
                _resourcesPath = value.TrimEnd(new char[] { '/' });
            }
        }

        /// <summary>
        /// 获取或设置eWebControl的自定义cssstyle
        /// </summary>
        public string Style { get; set; }


        /// <summary>
        /// 获取或设置eWebControl的自定义cssclass
        /// </summary>
        public string Class { get; set; }

        /// <summary>
        /// 抽象方法:生成控件
        /// </summary>
        /// <param name="div1">html中的div控件</param>
        public abstract void Render(HtmlGenericControl div1);

        /// <summary>
        /// 抽象方法:生成控件HTML,返回字符串
        /// </summary>
        public abstract string Render();

        /// <summary>
        /// 抽象方法：将当前控件的配置持久化到Session中，以便在eHandler中处理请求
        /// </summary>
        /// <param name="page"></param>
        public abstract void SaveToSession(Page page);

        /// <summary>
        /// 获取获取绝对路径
        /// </summary>
        /// <param name="url">相对路径</param>
        /// <returns>绝对路径</returns>
        protected string GetAbsoluteUrl(string url)
        {
            string dest = string.Empty;
            // A URL beginning with "/" is taken as already rooted and returned unchanged.
            if (url.StartsWith("/"))
            {
                dest = url;
            }
            else
            {
                // Example: resource path "/res" and "css/x.css" give "/res/css/x.css". With an
                // empty path the result is "/css/x.css".
                dest = string.Format("{0}/{1}", _resourcesPath.TrimEnd(new char[] { '/' }), url.TrimStart(new char[] { '/' }));
            }
            return dest;
        }

        /// <summary>
        /// 获取获取绝对路径
        /// </summary>
        /// <param name="url">相对路径</param>
        /// <returns>绝对路径</returns>
        protected static string GetAbsoluteUrl(string resourcePath, string url)
        {
            // Same rules as the instance version, with the base path passed in.
            string dest = string.Empty;
            if (url.StartsWith("/"))
            {
                dest = url;
            }
            else
            {
                dest = string.Format("{0}/{1}", resourcePath.TrimEnd(new char[] { '/' }), url.TrimStart(new char[] { '/' }));
            }
            return dest;
        }

        public string ClientScriptUrl
        {
            get
            {
                // Resolves under the resource path, for example "/res/js/emis.web3.js".
                return GetAbsoluteUrl("js/emis.web3.js");
            }
        }

        public string Stylesheet
        {
            get
            {
                return GetAbsoluteUrl("css/emis.web3.css");
            }
        }

        public void ApplyStyle(System.Web.UI.HtmlControls.HtmlLink link)
        {
            // Builds the href straight from the resource path rather than through GetAbsoluteUrl.
            link.Href = string.Format("{0}/css/emis.web3.css", this._resourcesPath);
        }

        /// <summary>
        /// 将公用js库文件添加到当前页面
        /// </summary>
        /// <param name="page">当前的页面对象</param>
        public void RegisterClientScript(Page page)
        {
            // The fixed key lets many controls on one page call this while the script is included
            // once.
            if (!page.ClientScript.IsClientScriptIncludeRegistered("_emis_web3_js"))
            {
                page.ClientScript.RegisterClientScriptInclude("_emis_web3_js", string.Format("{0}/js/emis.web3.js", _resourcesPath));
            }
        }
    }
}
