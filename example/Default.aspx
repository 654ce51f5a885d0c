<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<%@ Import Namespace="eMIS.Web" %>
<%@ Import Namespace="eMIS.Web.Authorization" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        ePageAuthentication authentication = new ePageAuthentication(this);
        authentication.RedirectUrl = "Login.aspx";
        authentication.Validate();
        userName.InnerText = SessionManager.GetUserName(Context);

        eToolbar toolbar = new eToolbar();
        toolbar.Add("添加", "App_Web/emis/images/folder.png", Namer.c_emis_function_name_add);
        toolbar.Add("修改", "App_Web/emis/images/folder.png", Namer.c_emis_function_name_modify);
        toolbar.Add("删除", "App_Web/emis/images/folder.png", Namer.c_emis_function_name_delete);
        toolbar.Add("保存", "App_Web/emis/images/folder.png", Namer.c_emis_function_name_save);
        toolbar.Add("返回", "App_Web/emis/images/folder.png", Namer.c_emis_function_name_return);
        toolbar.Render(toolbar1);

        eGridView grid = new eGridView(form1, "emis");
        grid.TableName = "emis_demo";
        grid.OrderBy = "id";
        grid.PrimaryKey = "id";
        grid.PageSize = 5;
        grid.AddLinkColumn("姓名", "id", "name", "_onrowdblclick", "(无)", 100);
        grid.AddColumn("类别", "category", 80);
        grid.AddColumn("生日", "birthday", 120, DbType.Date, "yyyy年MM月dd日");
        grid.AddColumn("附件", "filepath", 150);

        grid.FormView.TableName = "emis_demo";
        grid.FormView.PrimaryKey = "id";
        grid.FormView.AddColumn("姓名", "name", eControlTypes.TextBox);
        grid.FormView.AddColumn("类别", "category", eControlTypes.Combox).Bind("select distinct category from emis_demo");
        grid.FormView.AddColumn("状态", "status", eControlTypes.Select).Bind("emis_status", "text", "value");
        grid.FormView.AddColumn("生日", "birthday", eControlTypes.Date);
        grid.FormView.AddColumn("备注", "remark", eControlTypes.TextArea);
        grid.FormView.AddColumn("", "memo", eControlTypes.HiddenField).DefaultValue = "demo";
        grid.FormView.AddFileUploadColumn("附件", "filepath", "upload");
        grid.Render(grid1);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>eMIS.Web 表格与表单</title></head>
<body>
    <form id="form1" runat="server">
        <div>当前用户：<span id="userName" runat="server"></span></div>
        <div id="toolbar1" runat="server"></div>
        <div id="grid1" runat="server"></div>
    </form>
</body>
</html>
