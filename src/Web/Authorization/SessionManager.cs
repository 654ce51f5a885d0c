/*
 * Stores and reads the signed-in user's id, name and login as strings in the ASP.NET session under
 * the three key constants below, and tests whether a non-empty user id is present. Exists and
 * SessionAuthorizationCheck apply the same test: the first reports the result as a bool, and the
 * second throws when it fails, so callers can either branch or abort the request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace eMIS.Web.Authorization
{
	public static class SessionManager
	{
		public const string C_USER_ID = "userid";
		public const string C_USER_NAME = "usercnname";
		public const string C_USER_LOGIN = "userlogin";

		public static string GetUserId(HttpContext context)
		{
			// A missing key gives null instead of the empty string that Convert.ToString would
			// return for a null object.
			if (null == context.Session[C_USER_ID])
				return null;
			return Convert.ToString(context.Session[C_USER_ID]);
		}

		public static string GetUserName(HttpContext context)
		{
			if (null == context.Session[C_USER_NAME])
				return null;
			return Convert.ToString(context.Session[C_USER_NAME]);
		}

		public static string GetUserLogin(HttpContext context)
		{
			if (null == context.Session[C_USER_LOGIN])
				return null;
			return Convert.ToString(context.Session[C_USER_LOGIN]);
		}

		public static void SetUserId(HttpContext context, string userId)
		{
			context.Session[C_USER_ID] = userId;
		}

		public static void SetUserName(HttpContext context, string userName)
		{
			context.Session[C_USER_NAME] = userName;
		}

		public static bool Exists(HttpContext context)
		{
			if (null == context.Session[C_USER_ID] || Convert.ToString(context.Session[C_USER_ID]).Length == 0)
				return false;
			return true;
		}

		public static void SessionAuthorizationCheck(HttpContext context)
		{
			if (null == context.Session[C_USER_ID] || Convert.ToString(context.Session[C_USER_ID]).Length == 0)
			{
				throw new Exception("session丢失，请重新登录！");
			}
		}
	}
}
