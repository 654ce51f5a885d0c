<%@ Page Language="C#" %>
<%@ Import Namespace="System.Web.UI.WebControls" %>
<%@ Import Namespace="eMIS.Web" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        eStyleManager.Apply(defaultStyle);
        eStyleManager.Apply(themeStyle, 1);
        eStyleManager.RegisterStyle(this);
        eWebControl.ApplyStyle(webStyle);
        eWebControl.RegisterCommonClientScript(this);
        pageStyle.InnerHtml = ePageStyle.PageDefaultStyle;

        eDoubleListBox list1 = new eDoubleListBox("list1");
        list1.SourceItems.Add(new ListItem("北京", "bj"));
        list1.SourceItems.Add(new ListItem("上海", "sh"));
        list1.SourceItems.Add(new ListItem("广州", "gz"));
        list1.SourceItems.Add(new ListItem("R&D <Team>", "r&d"));
        list1.Render(listDiv1);

        eDoubleListBox2 list2 = new eDoubleListBox2("list2");
        list2.AddSourceBoxDblClickEventListener("showClicked", "list2's source");
        list2.Render(listDiv2);
        ClientScript.RegisterStartupScript(GetType(), "list2_items",
            "var s = document.getElementById('list2_SBox'); s.add(new Option('红', 'red')); s.add(new Option('绿', 'green')); s.add(new Option('蓝', 'blue'));", true);

        eTabPanel tabs = new eTabPanel("tabs1");
        tabs.Add("第一页", "第一页的内容");
        tabs.Add("第二页", "第二页的内容");
        tabs.Add("第三页", "第三页的内容");
        tabs.Render(tabDiv);

        eTabPanel tabs2 = new eTabPanel("tabs2");
        tabs2.Add("甲", "甲的内容");
        tabs2.Add("乙", "乙的内容");
        tabs2.Render(tabDiv2);

        eToolbar2 toolbar = new eToolbar2();
        toolbar.Add("按钮一", "App_Web/emis/images/folder.png", "document.getElementById('clicked').innerText='按钮一'");
        toolbar.Add("按钮二", "App_Web/emis/images/folder.png", "document.getElementById('clicked').innerText='按钮二'");
        toolbar.Render(toolbarDiv);

        eCalendar calendar = new eCalendar("date1");
        calendar.Render(calendarDiv);

        if (IsPostBack)
        {
            posted.InnerText = string.Format("list1={0};list2={1};date1={2}", Request["list1"], Request["list2"], Request["date1"]);
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>eMIS.Web 控件</title>
    <style id="defaultStyle" runat="server"></style>
    <style id="themeStyle" runat="server"></style>
    <style id="webStyle" runat="server"></style>
    <style id="pageStyle" runat="server"></style>
    <script type="text/javascript">
        function showClicked(text) { document.getElementById('clicked').innerText = text; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="toolbarDiv" runat="server"></div>
        <div>点击：<span id="clicked"></span></div>
        <div id="listDiv1" runat="server"></div>
        <div id="listDiv2" runat="server"></div>
        <div id="tabDiv" runat="server" style="width:400px;height:120px;"></div>
        <div id="tabDiv2" runat="server" style="width:300px;height:100px;"></div>
        <div id="calendarDiv" runat="server"></div>
        <input type="submit" id="submit1" value="提交" />
        <div id="posted" runat="server"></div>
    </form>
</body>
</html>
