<%@ Page Language="C#" %>
<%@ Import Namespace="eMIS.Web.Authorization" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack && userName.Value.Trim().Length > 0)
        {
            SessionManager.SetUserId(Context, userName.Value.Trim());
            SessionManager.SetUserName(Context, userName.Value.Trim());
            Response.Redirect("Default.aspx");
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>eMIS 登录</title></head>
<body>
    <form id="form1" runat="server">
        用户名：<input type="text" id="userName" runat="server" />
        <input type="submit" id="login" value="登录" />
    </form>
</body>
</html>
