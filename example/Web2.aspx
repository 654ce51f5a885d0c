<%@ Page Language="C#" %>
<%@ Import Namespace="System.Web.UI.HtmlControls" %>
<%@ Import Namespace="eMIS.Web2" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        eGridView2 grid = new eGridView2("grid2");
        grid.ResourcesPath = "App_Web/emis";
        grid.TableName = "emis_demo";
        grid.OrderBy = "id";
        grid.PrimaryKey = "id";
        grid.PageSize = 5;
        grid.AddLinkColumn("姓名", "id", "name", "openRecord", "(无)", 100);
        grid.AddColumn("类别", "category", 80);
        grid.AddFileUpload2Column("附件", "attachments", "upload2", 120).HideFileName = false;
        grid.AppendStyle(gridStyle);
        grid.Render(gridDiv);

        eGridView2 statusGrid = new eGridView2("grid4");
        statusGrid.ResourcesPath = "App_Web/emis";
        statusGrid.TableName = "emis_status";
        statusGrid.PrimaryKey = "value";
        statusGrid.AddColumn("状态", "text", 80);
        statusGrid.Render(statusDiv);

        eTreeView tree = new eTreeView("tree1");
        tree.ResourcesPath = "App_Web/emis";
        tree.DbConfigString = "emis";
        tree.ShowRoot = true;
        tree.RootNodeText = "全部";
        tree.SetDataSource("select * from emis_tree", "parid", "nodeid", "text", "", "cx", "evt");
        tree.Render(treeDiv);

        eTreeView tree2 = new eTreeView("tree2");
        tree2.ResourcesPath = "App_Web/emis";
        tree2.AddNode("root", "a", "甲", 1);
        tree2.AddNode("a", "a1", "甲一", 1);
        tree2.Render(this, "treeDiv2");

        eFormView form = new eFormView(formDiv, "emis");
        form.ResourcesPath = "App_Web/emis";
        form.TableName = "emis_demo";
        form.PrimaryKey = "id";
        form.KeyValue = Request["_emis_keyvalue"] ?? "d01";
        form.AddColumn(new eFormTextBoxField("name", "姓名", "name"));
        form.AddColumn(new eFormHiddenField("memo", "", "memo")).DefaultValue = "web2";
        form.AddColumn(new eFormDateField("birthday", "生日", "birthday"));
        form.AddColumn(new eFormTextAreaField("remark", "备注", "remark"));
        eFormComboxField category = new eFormComboxField("category", "类别", "category");
        category.Bind("select distinct category from emis_demo");
        form.AddColumn(category);
        eFormSelectField status = new eFormSelectField("status", "状态", "status");
        status.Bind("emis_status", "text", "value");
        form.AddColumn(status);
        eFormFileUploadField file = new eFormFileUploadField("filepath", "文件", "filepath");
        file.UploadFilePath = "upload";
        form.AddColumn(file);
        form.AddColumn(new eFormFileUploadToDbField("photo", "照片", "photo"));
        form.AddColumn(new eFormFileUpload2("attachments", "附件", "attachments", "upload2"));
        form.AddColumn(new eFormAddedField("note", "", "note"));
        if (Request["merge"] == "1")
        {
            foreach (eFormField field in form.Columns)
            {
                HtmlGenericControl span = new HtmlGenericControl("div");
                span.ID = field.ID;
                span.InnerText = field.FieldText;
                formDiv.Controls.Add(span);
            }
        }
        form.RegisterClientScript();
        form.AppendStyle();
        eCalendar.RegisterClientScript(this, "App_Web/emis");
        form.Save();
        form.Render();
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>eMIS.Web2 表格、树与表单</title>
    <link id="gridStyle" runat="server" />
    <script type="text/javascript">
        function openRecord(key) { location.href = 'Web2.aspx?_emis_keyvalue=' + encodeURIComponent(key) + location.search.replace('?', '&'); }
        function nodeClicked(key) { document.getElementById('clicked').innerText = key; }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <div id="gridDiv" runat="server"></div>
        <div id="statusDiv" runat="server"></div>
        <div>点击的节点：<span id="clicked"></span></div>
        <div id="treeDiv" runat="server"></div>
        <div id="treeDiv2"></div>
        <div id="formDiv" runat="server"></div>
        <input type="submit" id="save" value="保存" />
    </form>
</body>
</html>
