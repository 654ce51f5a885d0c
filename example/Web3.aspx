<%@ Page Language="C#" %>
<%@ Import Namespace="eMIS.Web3" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        eToolbar toolbar = new eToolbar("toolbar3", "toolbar3");
        toolbar.ResourcesPath = "App_Web/emis";
        toolbar.Add("第一页", "App_Web/emis/images/folder.png", "tab3.selectTab(0)");
        toolbar.Add("第二页", "App_Web/emis/images/folder.png", "tab3.selectTab(1)");
        toolbar.ApplyStyle(web3Style);
        toolbar.RegisterClientScript(this);
        toolbar.Render(toolbarDiv);

        eTab tab = new eTab("tab3", "tab3");
        tab.Items.Add(new eTabItem("表格", "panel1"));
        tab.Items.Add(new eTabItem("树与下拉框", "panel2", 80));
        tab.Render(tabDiv);
        ClientScript.RegisterStartupScript(GetType(), "tab3", tab.StartScript, true);

        eGridView3 grid = new eGridView3("grid3");
        grid.UniqueID = "web3_grid3";
        grid.ResourcesPath = "App_Web/emis";
        grid.DbConfigString = "emis";
        grid.TableName = "emis_demo";
        grid.OrderBy = "id";
        grid.PrimaryKey = "id";
        grid.PageSize = 5;
        grid.AddColumn("姓名", "name", 100);
        grid.AddColumn("类别", "category", 80);
        grid.SaveToSession(this);
        grid.Render(gridDiv);
        ClientScript.RegisterStartupScript(GetType(), "grid3", "grid3.page(1);", true);

        eTreeView3 tree = new eTreeView3("tree3", "web3_tree3");
        tree.ResourcesPath = "App_Web/emis";
        tree.DbConfigString = "emis";
        tree.DataSource.SelectCommandText = "select * from emis_tree";
        tree.DataSource.ParentIdField = "parid";
        tree.DataSource.IdField = "nodeid";
        tree.DataSource.TextField = "text";
        tree.DataSource.SortField = "cx";
        tree.DataSource.EventField = "evt";
        tree.SaveToSession(this);
        tree.Render(treeDiv);

        eTreeView3 tree2 = new eTreeView3("tree4", "web3_tree4");
        tree2.ResourcesPath = "App_Web/emis";
        tree2.AddNode("root", "b", "乙", 2);
        tree2.AddNode("root", "a", "甲", 1);
        eTreeNode a1 = new eTreeNode("a", "a1", "甲一") { IsLeaf = true };
        a1.AddEventListener("nodeClicked", "a1's");
        tree2.AddNode(a1);
        tree2.SaveToSession(this);
        tree2.Render(treeDiv2);

        eSelect status = new eSelect("status3", "web3_status3");
        status.ResourcesPath = "App_Web/emis";
        status.DbConfigString = "emis";
        status.SelectCommandText = "select value, text from emis_status";
        status.SaveToSession(this);
        status.Render(selectDiv);

        eSelect nodes = new eSelect("nodes3", "web3_nodes3");
        nodes.ResourcesPath = "App_Web/emis";
        nodes.DbConfigString = "emis";
        nodes.SelectCommandText = "select nodeid, text from emis_tree where parid = '{0}' order by cx";
        nodes.FilterValues = "n1";
        nodes.SaveToSession(this);
        nodes.Render(selectDiv2);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>eMIS.Web3 控件</title>
    <link id="web3Style" runat="server" rel="stylesheet" type="text/css" />
    <script type="text/javascript">
        function nodeClicked(key) { document.getElementById('clicked').innerText = key; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="toolbarDiv" runat="server"></div>
        <div id="tabDiv" runat="server"></div>
        <div id="panel1"><div id="gridDiv" runat="server"></div></div>
        <div id="panel2">
            <div>点击的节点：<span id="clicked"></span></div>
            <div id="treeDiv" runat="server"></div>
            <div id="treeDiv2" runat="server"></div>
            <div id="selectDiv" runat="server"></div>
            <div id="selectDiv2" runat="server"></div>
        </div>
    </form>
</body>
</html>
