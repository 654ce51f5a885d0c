/*
 * Concrete authentication module. When the session has no user, it replaces the response with a
 * session-lost notice and a link to the application root; in every other case it does nothing.
 */
using System.Web.SessionState;
using System.Web.UI;
using System.Web;
using System.Text;
using System.Web.Security;
using System.Text.RegularExpressions;

namespace eMIS.Web
{
    /// <summary>
    /// 页面
    /// 权限检查认过条件：
    /// session["userid"]不等为空
    /// </summary>
    public class ePageAuthenticator : ePageAMF
    {
        /// <summary>
        /// 验证失败事件
        /// </summary>
        /// <param name="httpApp"></param>
        public override void OnFailedAuthentication(HttpApplication httpApp)
        {
            // Clear discards any output already buffered, so the notice is the only content sent.
            httpApp.Context.Response.Clear();
            StringBuilder sb  = new StringBuilder();
            sb.AppendFormat("<div>{0}</div>", "SESSION 丢失");
            sb.Append("<div style='color:red;'>");
            // ApplicationPath is the virtual root, for example /app, so the link returns the user
            // to the site's default page.
            sb.AppendFormat("<a href='{0}'>重新登录</a>",httpApp.Context.Request.ApplicationPath);
            sb.Append("</div>");
            httpApp.Context.Response.Write(sb.ToString());
            // Response.End stops the request, so the requested page never runs. In classic ASP.NET
            // it does this by throwing ThreadAbortException.
            httpApp.Context.Response.End();
        }

        /// <summary>
        /// 验证成立
        /// </summary>
        /// <param name="httpApp"></param>
        public override void OnThroughAuthentication(HttpApplication httpApp)
        {

        }

        /// <summary>
        /// Nothing needs preparing before each check, but the base class calls this on every
        /// request that has a session.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Accepts only digits and commas: 1,2,30 passes and 1;2 fails. Because of the *
        /// quantifier, an empty string also passes, and a null argument makes IsMatch throw.
        /// </summary>
        public static bool IsNumberParm(string parm)
        {
            //校验是否含有数字和标点符号
            Regex reg = new Regex(@"^[0-9\,]*$");
            return reg.IsMatch(parm);
        }

    }
}
