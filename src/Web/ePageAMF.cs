/*
 * Acts as an ASP.NET HTTP module that checks each request just before its handler runs and passes
 * the outcome to a subclass through OnFailedAuthentication or OnThroughAuthentication. A request
 * passes if its file path contains any entry of a comma-separated exemption list or if the session
 * holds a userid value. Subclasses also supply a parameterless Init, which runs on every checked
 * request. SetCulture and GetCulture are static helpers for applying and reading the session
 * language.
 */
using System;
using System.Web.SessionState;
using System.Web.UI;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Security;

namespace eMIS.Web
{
    /// <summary>
    /// 页面访问验证
    /// </summary>
    public abstract class ePageAMF : IHttpModule
    {
        /// <summary>
        /// 应忽略验证的页面 = "default.aspx,login.ashx";
        /// </summary>
        protected string _ignorePage = "default.aspx,login.ashx";

        /// <summary>
        /// 登录文件名键值
        /// </summary>
        public const string C_WEBCONFIG_KEY_LOGINFILE = "loginfile";

        /// <summary>
        /// 当前语言 = "_lang"
        /// </summary>
        public const string C_SESSION_LANGUAGE = "_lang";

        /// <summary>
        /// 用户编码 = "userid"
        /// </summary>
        public const string C_SESSION_USER_ID = "userid";

        /// <summary>
        /// 用户名 = "username"
        /// </summary>
        public const string C_SESSION_USER_NAME = "username";

        /// <summary>
        /// 用户登录名 = "loginname"
        /// </summary>
        public const string C_SESSION_LOGIN_NAME = "loginname";

        /// <summary>
        /// 用户GUID
        /// </summary>
        public const string C_SESSION_USER_GUID = "userguid";

        /// <summary>
        /// 系统用户当前语言 = "_lang"
        /// </summary>
        public const string C_COOKIE_LANGUAGE = "_lang";

        /// <summary>
        /// 系统用户id = "uid"
        /// </summary>
        public const string C_COOKIE_UID = "uid";

        /// <summary>
        /// 验证失败事件
        /// </summary>
        /// <param name="httpApp"></param>
        public abstract void OnFailedAuthentication(HttpApplication httpApp);

        /// <summary>
        /// 验证成立
        /// </summary>
        /// <param name="httpApp"></param>
        public abstract void OnThroughAuthentication(HttpApplication httpApp);

        /// <summary>
        /// 初始化
        /// </summary>
        public abstract void Init();

        public void Dispose() { }

        /// <summary>
        /// 初始化监听事件
        /// </summary>
        /// <param name="context"></param>
        public void Init(HttpApplication context)
        {
            // PreRequestHandlerExecute is used because session state has been acquired by this
            // point, and the userid check depends on it.
            context.PreRequestHandlerExecute +=
               new EventHandler(context_PreRequestHandlerExecute);
        }

        /// <summary>
        /// 执行请求前控制页面访问
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void context_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            // sender is the HttpApplication that raised the event, so the cast holds for this
            // subscription.
            HttpApplication httpApp = (HttpApplication)sender;

            // Requests whose handler has no session state skip the check entirely, and neither
            // callback runs for them.
            if (httpApp.Context.Session == null)
                return;

            // This subclass hook is called on every request that has a session, before the path
            // matching.
            Init();

            string requestPath = httpApp.Context.Request.FilePath;

            // A non-empty loginfile setting replaces the default list completely. It must
            // therefore name every page to exempt, for example login.aspx,login.ashx.
            if (!string.IsNullOrEmpty(eWebConfigReader.GetKeyValue(C_WEBCONFIG_KEY_LOGINFILE)))
                _ignorePage = eWebConfigReader.GetKeyValue(C_WEBCONFIG_KEY_LOGINFILE);

            string[] ignorePage = _ignorePage.Split(',');
            bool ignoreValidation = false;
            foreach (string pageString in ignorePage)
            {
                // Matching is a case-insensitive substring search on the path. The entry
                // login.ashx also exempts any path containing that text, and an empty entry, such
                // as one left by a trailing comma, matches every path because IndexOf of an empty
                // string returns 0.
                if (requestPath.IndexOf(pageString, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    ignoreValidation = true;
                    break;
                }
            }

            // Exempt pages reach OnThroughAuthentication even without a userid, so that callback
            // cannot assume a signed-in user.
            if (!ignoreValidation && httpApp.Context.Session[C_SESSION_USER_ID] == null)
            {
                OnFailedAuthentication(httpApp);
            }
            else
            {
                OnThroughAuthentication(httpApp);
            }
        }

        /// <summary>
        /// 设置页面语言
        /// </summary>
        /// <param name="lang"></param>
        public static void SetCulture(string lang)
        {
            // An unrecognized culture name throws, and the empty catch swallows the exception. If
            // the first assignment succeeds and the second throws, only CurrentCulture changes.
            try
            {
                if (!String.IsNullOrEmpty(lang))
                {
                    // CreateSpecificCulture turns a neutral name such as zh into a specific
                    // culture for number and date formatting. The UI culture uses the name as
                    // given for resource lookup.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(lang);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取当先页面所设置的语言，
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public static string GetCulture(HttpSessionState session)
        {
            // Returns zh-CN when the session holds no language value. Otherwise it returns the
            // stored value converted to a string.
            return (session[C_SESSION_LANGUAGE] == null ? "zh-CN" : Convert.ToString(session[C_SESSION_LANGUAGE]));
        }
    }

}
