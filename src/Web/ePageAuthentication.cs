/*
 * Guards a page by a session variable behind an appSettings switch. Validate reads the switch from
 * web.config, and when it is on and the named session entry is missing, it redirects to
 * RedirectUrl. RedirectUrl turns relative targets into application-rooted paths. The defaults are
 * the session name userid and the key enablePageValidate, which the second constructor or the
 * setters can replace.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Configuration;
using System.Configuration;

namespace eMIS.Web
{
    public class ePageAuthentication
    {
        private Page _page;
        private string _sessionParamName = "userid";//用于权限验证的Session变量名
        private string _switchKeyName = "enablePageValidate";//web config文件中appsetting节点下的键
        private string _redirectUrl = String.Empty;//验证失败时页面跳转的目标地址

        public ePageAuthentication(Page page)
        {
            _page = page;
        }

        public ePageAuthentication(Page page, string paramName, string switchKeyName)
        {
            _page = page;
            _sessionParamName = paramName;
            _switchKeyName = switchKeyName;
        }

        public string RedirectUrl
        {
            get
            {
                string ret = "";
                // Absolute http or https URLs and paths already under the application path pass
                // through; otherwise, with ApplicationPath /emis, both login.aspx and /login.aspx
                // become /emis/login.aspx.
                if (_redirectUrl.StartsWith("http://") || _redirectUrl.StartsWith("https://") || _redirectUrl.StartsWith(_page.Request.ApplicationPath))
                {
                    ret = _redirectUrl;
                }
                else
                {
                    ret = String.Format("{0}/{1}", _page.Request.ApplicationPath.TrimEnd('/'), _redirectUrl.Trim('/'));
                }
                return ret;
            }
            set
            {
                _redirectUrl = value;
            }
        }

        public string SessionParamName
        {
            get
            {
                return _sessionParamName;
            }
            set
            {
                _sessionParamName = value;
            }
        }

        /// <summary>
        /// web.config文件中appsetting节点下的键
        /// </summary>
        public string SwitchKeyName
        {
            get
            {
                return _switchKeyName;
            }
            set
            {
                _switchKeyName = value;
            }
        }

        public void Validate()
        {
            string val = System.Web.Configuration.WebConfigurationManager.AppSettings[_switchKeyName];
            if (val == null)
            {
                return;
            }

            val = val.ToLower();
            // Comparison is case-insensitive after ToLower; true, on, 1 and yes enable the check,
            // while any other value, like a missing key, skips it.
            if (val == "true" || val == "on" || val == "1" || val == "yes")
            {
                if (_page.Session[_sessionParamName] == null)
                {
                    // Response.Redirect with one argument ends the current response, so page code
                    // after Validate does not run when redirected.
                    _page.Response.Redirect(RedirectUrl);
                }
            }
            else
            {
                return;
            }
        }
    }
}
