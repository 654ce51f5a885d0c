<%@ Page Language="C#" %>
<%@ Import Namespace="System.IO" %>
<script runat="server">
    // eFormFileUpload2's upload page, opened in its iframe: ?dir=&ctrlid=&r=&ms=
    // saves the file under dir in the application (a random name when r=1, a unique one when the name is taken,
    // none over ms MB nor of a type the server runs),
    // appends its name to the parent's hidden {ctrlid} and lists the names with _showUploadFiles.
    protected void Page_Load(object sender, EventArgs e)
    {
        HttpPostedFile file = Request.Files["file1"];
        if (!IsPostBack || file == null || file.ContentLength == 0)
        {
            return;
        }
        if (file.ContentLength > Convert.ToInt32(Request["ms"]) * 1024 * 1024)
        {
            message.InnerText = "文件不能超过" + Request["ms"] + "M";
            return;
        }
        string dir = Request.PhysicalApplicationPath.TrimEnd('\\') + "\\" + Request["dir"].Replace("/", "\\");
        Directory.CreateDirectory(dir);
        string name;
        try
        {
            name = eMIS.Web.eFormView.GetUploadFileName(dir, file.FileName);
        }
        catch (HttpException ex)
        {
            message.InnerText = ex.Message;
            return;
        }
        if (Request["r"] == "1")
        {
            name = Guid.NewGuid().ToString("N") + Path.GetExtension(name);
        }
        file.SaveAs(dir.TrimEnd('\\') + "\\" + name);
        string ctrlId = HttpUtility.JavaScriptStringEncode(Request["ctrlid"]);
        ClientScript.RegisterStartupScript(GetType(), "uploaded", string.Format(
            "var h = parent.document.getElementById('{0}'); h.value = h.value ? h.value + '|{1}' : '{1}'; parent._showUploadFiles('{0}');",
            ctrlId, HttpUtility.JavaScriptStringEncode(name)), true);
    }
</script>
<!DOCTYPE html>
<html>
<head><title>upload</title></head>
<body style="margin:0;font-size:12px;">
    <form id="form1" runat="server" enctype="multipart/form-data">
        <input type="file" name="file1" id="file1" />
        <input type="submit" id="upload" value="上传" />
        <span id="message" runat="server" enableviewstate="false" style="color:red;"></span>
    </form>
</body>
</html>
