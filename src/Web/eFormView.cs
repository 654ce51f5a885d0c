/*
 * Renders and saves an edit form for one row of one table, which is looked up by PrimaryKey and
 * KeyValue. Render reads the requested action and the key from the request, and calls Save when
 * the action is "save". It then either fills placeholder elements already inside the container div
 * (Merge) or writes a generated table into it (Show). Finally it registers the client script and
 * the style. ReadData selects the columns listed in Fields for the current key. Save reads that
 * row, applies the posted values and uploaded files, writes the row back, and on postback
 * redirects or reposts. Columns must be added before Render, since every step iterates _columns.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Web;
using eMIS.Data;
using System.Collections;
using System.IO;
using System.Web.UI.WebControls;

namespace eMIS.Web
{
    /// <summary>
    /// web窗体处理扩展类
    /// </summary>
    public class eFormView
    {
        /// <summary>
        /// Only the constructors taking connection details assign this, and ReadData, Save and the
        /// list queries all use it.
        /// </summary>
        private eDbManager manager;
        #region 外部窗体控件
        private HtmlGenericControl _div1;
        private HtmlForm _form1;
        #endregion
        #region 控制状态存储字段
        /// <summary>
        /// Carries the requested action under the name "_emis_action", which Render reads back from
        /// the request.
        /// </summary>
        private HiddenField _actionField = new HiddenField();
        #endregion
        #region 私有变量声明
        private string _resourcePath = string.Empty;
        /// <summary>
        /// An empty key means a new record. ReadData then returns no rows, and Save creates the
        /// key.
        /// </summary>
        private string _keyValue = string.Empty;
        private IList<eFormField> _columns = new List<eFormField>();
        #endregion
        #region 公共属性
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName { get; set; }
        //主键
        public string PrimaryKey { get; set; }
        /// <summary>
        /// 列表样式名（格式程序自动生成）
        /// </summary>
        public string CssClass { get; set; }
        /// <summary>
        /// 是否有保存取消按钮
        /// </summary>
        public bool ShowButtons { get; set; }
        /// <summary>
        /// 是否保存成功返回表格页或跳转到表单页
        /// </summary>
        public bool ToGridAfterSave { get; set; }
        #endregion

        #region 构造函数
        public eFormView(HtmlForm form1)
        {
            CssClass = "form_class0";
            _form1 = form1;
            // Turns view state off for the whole page, not just this form.
            _form1.Page.EnableViewState = false;
            TableName = string.Empty;
            PrimaryKey = string.Empty;
            _actionField.ID = "_emis_action";
            ShowButtons = false;
            // Only the form's direct children are checked. This stops a second view on the same
            // form from adding the hidden field twice.
            if (!Exist(_actionField.ID))
            {
                _form1.Controls.Add(_actionField);
            }
            ToGridAfterSave = false;
        }
        public eFormView(HtmlForm form1, string configString)
            : this(form1)
        {
            this.manager = new eDbManager(configString);
        }
        public eFormView(HtmlForm form1, string connString, eDbcnProviders provider)
            : this(form1)
        {
            this.manager = new eDbManager(connString, provider);
        }
        private bool Exist(string ctlId)
        {
            foreach (Control ctl in _form1.Controls)
            {
                if (ctl.ID == ctlId)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region 定制服务
        /// <summary>
        /// 添加字段列
        /// </summary>
        /// <param name="text">显示内容，支持HTML</param>
        /// <param name="dataField">数据绑定的数据库字段，只能是单个数据记录的表的字段名称</param>
        /// <param name="controlType">控件类型，确定表格的字段用什么控件表现</param>
        /// <returns></returns>
        public eFormField AddColumn(string text, string dataField, eControlTypes controlType)
        {
            // Returns the field so the caller can go on to call Bind or set DefaultValue, Style
            // and so on.
            eFormField ctl = new eFormField(text, dataField);
            ctl.ControlType = controlType;
            _columns.Add(ctl);
            return ctl;
        }
        /// <summary>
        /// 添加AddFileUploadColumn列
        /// </summary>
        /// <param name="text">显示内容，支持HTML</param>
        /// <param name="dataField">数据绑定的数据库字段，只能是单个数据记录的表的字段名称</param>
        /// <param name="physicalPath">上传文件的保存目录（网站根目录相对目录）</param>
        /// <returns></returns>
        public eFormField AddFileUploadColumn(string text, string dataField, string physicalPath)
        {
            eFormField ctl = new eFormField(text, dataField);
            // The control type is set first because the UploadFilePath setter throws for any other
            // type.
            ctl.ControlType = eControlTypes.FileUpload;
            ctl.UploadFilePath = physicalPath;
            _columns.Add(ctl);
            return ctl;
        }


        /// <summary>
        /// 字段列表
        /// </summary>
        public IList<eFormField> Columns
        {
            get { return _columns; }
        }
        public string KeyValue
        {
            get { return _keyValue; }
            set { _keyValue = value; }
        }
        /// <summary>
        /// 资源（css,image,js）请求路径，生成的控件中资源使用这个目录，默认值为应用程序路径下的/App_Web/emis/
        /// </summary>
        public string ResourcePath
        {
            get
            {
                if (_resourcePath.Length == 0)
                {

                    // The default follows the application path: "/" gives "/App_Web/emis/", and
                    // "/app" gives "/app/App_Web/emis/".
                    return string.Format("{0}/App_Web/emis/", _form1.Page.Request.ApplicationPath.TrimEnd('/'));
                }
                return _resourcePath;

            }
            set { _resourcePath = value; }
        }
        #endregion
        #region 输出html

        /// <summary>
        /// Render the HTML for the web myform controls.
        /// </summary>
        /// <param name="div1">The contrainer div to render inner html to.</param>
        public void Render(HtmlGenericControl div1)
        {
            this.Render(div1, true);

        }
        public void Render(HtmlGenericControl div1, bool isAppendStyle)
        {
            this._div1 = div1;

            #region 数据准备
            // A missing action counts as "select". Only "save" changes behaviour here.
            string action = _form1.Page.Request["_emis_action"];
            if (string.IsNullOrEmpty(action))
            {
                action = "select";
            }

            // A key set in code takes priority. Otherwise it comes from the posted or query value
            // "_emis_keyvalue", which may be absent and then leaves the key null.
            if (_keyValue.Length == 0)
            {
                _keyValue = _form1.Page.Request["_emis_keyvalue"];
            }

            // Copies the key into a top-level control with ID "_emis_keyvalue". Such a control
            // must be a HiddenField, or the cast throws.
            foreach (Control c in _form1.Controls)
            {
                if (c.ID == "_emis_keyvalue")
                {
                    ((HiddenField)c).Value = _keyValue;
                }
            }
            #endregion
            #region 处理用户请求
            if (action == "save")
            {
                // On postback Save ends the response, by redirect or Response.End. So the
                // rendering below follows a save only when the request is not a postback.
                Save();
            }

            int contentLen = -1;
            try
            {

                // The InnerText getter throws HttpException when the div holds non-literal child
                // controls. That case is treated as having content, so any positive number would
                // work in the catch.
                contentLen = _div1.InnerText.Trim().Length;
            }
            catch (HttpException)
            {
                contentLen = 100;
            }

            // A div that already has controls and text is treated as a hand-made layout and filled
            // in place. Otherwise the div's contents are replaced by a generated table.
            if (_div1.HasControls() && contentLen > 0)
            {
                Merge();

            }
            else
            {
                Show();
            }

            this.RegisterClientScript(_div1.Page);
            if (isAppendStyle)
            {
                AppendStyle(_div1.Page);
            }
            #endregion
        }

        /// <summary>
        /// 注册客户端脚本函数
        /// </summary>
        /// <param name="page"></param>
        private void RegisterClientScript(Page page)
        {
            // Registered once per page under a fixed key, so several views or repeated calls add
            // the script only once.
            if (!page.ClientScript.IsClientScriptBlockRegistered("_emis_web_form_js"))
            {
                page.ClientScript.RegisterClientScriptBlock(GetType(), "_emis_web_form_js", eMIS.Properties.Resources.emis_web_formview_js, true);
            }
        }
        private void AppendStyle(Page page)
        {
            // Needs a server-side page header. The style is added only if no header control
            // already has this ID.
            foreach (Control ctl in page.Header.Controls)
            {
                if (ctl.ID == "_emis_web_formview_style")
                {
                    return;
                }
            }
            HtmlGenericControl style = new HtmlGenericControl("style");
            style.ID = "_emis_web_formview_style";
            style.Attributes.Add("type", "text/css");
            style.InnerHtml = eMIS.Properties.Resources.emis_web_formview_css;
            page.Header.Controls.Add(style);
        }

        private void Merge()
        {
            // The row is read once per render and shared by all columns. A new record yields an
            // empty table.
            DataTable data = ReadData();
            foreach (eFormField column in _columns)
            {

                // With no row, or for a non-editable field, the value becomes null, so DataValue
                // falls back to DefaultValue.
                if (data.Rows.Count > 0 && column.Editable)
                {
                    column.DataValue = data.Rows[0][column.DataField];
                }
                else
                {
                    column.DataValue = null;
                }
                // Columns with no matching control in the form are skipped, so a layout may show
                // only some of the fields.
                Control tagcontrol = _form1.FindControl(column.ID);
                if (tagcontrol == null)
                {

                    continue;
                }
                // Only a plain HtmlGenericControl placeholder, such as a server-side span or div,
                // is filled. Other control types with the same ID are left alone.
                if (tagcontrol.GetType() == typeof(HtmlGenericControl))
                {
                    string controlHtml = "";

                    switch (column.ControlType)
                    {
                        case eControlTypes.TextBox:
                            controlHtml = this.BuildTextBox(column);
                            break;
                        case eControlTypes.Combox:
                            controlHtml = BuildCombox(column);
                            break;
                        case eControlTypes.Date:
                            controlHtml = BuildDate(column);
                            break;
                        case eControlTypes.Datetime:
                            controlHtml = BuildDate(column);
                            break;
                        case eControlTypes.HiddenField:
                            controlHtml = BuildHiddenField(column);
                            break;
                        case eControlTypes.TextArea:
                            controlHtml = BuildTextArea(column);
                            break;
                        case eControlTypes.FileUpload:
                            controlHtml = BuildFileUpload(column);
                            // A file field needs a multipart form for the file to be posted. An
                            // enctype that is already set is kept.
                            if (string.IsNullOrEmpty(_form1.Enctype))
                            {
                                _form1.Enctype = "multipart/form-data";
                            }
                            break;
                        case eControlTypes.Select:
                            controlHtml = BuildSelect(column);
                            break;
                        default:
                            controlHtml = BuildTextBox(column);
                            break;
                    }

                    // Renames the placeholder, so its id no longer matches the id of the generated
                    // input inside it.
                    tagcontrol.ID = tagcontrol.ID + "_span";
                    ((HtmlGenericControl)tagcontrol).InnerHtml = controlHtml;
                }
            }
        }

        private void Show()
        {
            DataTable data = ReadData();
            StringBuilder sb = new StringBuilder();
            // Each visible column becomes a row with a caption cell and a value cell.
            sb.Append("<table border='1' cellspacing='0' cellpadding='4' class='")
                .Append(CssClass)
                .Append("'>");
            foreach (eFormField column in _columns)
            {

                if (data.Rows.Count > 0 && column.Editable)
                {
                    column.DataValue = data.Rows[0][column.DataField];
                }
                else
                {
                    column.DataValue = null;
                }

                // Hidden fields are written straight into the markup without a row, so they take
                // up no space on screen.
                if (column.ControlType == eControlTypes.HiddenField)
                {
                    string hiddenHtml = this.BuildHiddenField(column);
                    sb.Append(hiddenHtml);
                    continue;
                }

                sb.Append("<tr><td style='background-color:#eeeeee;width:100px;'>");
                sb.Append(column.FieldText);
                sb.Append("</td>");
                sb.Append("<td style='background-color:#ffffff'>");
                // Control kinds not listed here, such as Label and Link, get a caption and an
                // empty value cell.
                switch (column.ControlType)
                {
                    case eControlTypes.TextBox:
                        sb.Append(this.BuildTextBox(column));
                        break;
                    case eControlTypes.Combox:
                        sb.Append(this.BuildCombox(column));
                        break;
                    case eControlTypes.Datetime:
                        sb.Append(this.BuildDate(column));
                        break;
                    case eControlTypes.HiddenField:
                        break;
                    case eControlTypes.TextArea:
                        sb.Append(this.BuildTextArea(column));
                        break;
                    case eControlTypes.Date:
                        sb.Append(this.BuildDate(column));
                        break;
                    case eControlTypes.FileUpload:
                        sb.Append(this.BuildFileUpload(column));
                        if (string.IsNullOrEmpty(_form1.Enctype))
                        {
                            _form1.Enctype = "multipart/form-data";
                        }
                        break;
                    case eControlTypes.Select:
                        sb.Append(this.BuildSelect(column));
                        break;
                }
                sb.Append("</td>");
                sb.Append("</tr>");
            }

            // The buttons call the client functions _save() and _return().
            if (ShowButtons)
            {
                sb.Append("<tr><td colspan='2'>");
                sb.Append("<input type='button' value='保存' onclick='_save()'/>");
                sb.Append("<input type='button' value='返回' onclick='_return()'/>");
                sb.Append("</td></tr>");
            }
            sb.Append("</table>");
            _div1.InnerHtml = sb.ToString();
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        /// <returns></returns>
        private DataTable ReadData()
        {

            eDataAdapter adapter = this.manager.CreateDataAdapter();
            DataTable dt = new DataTable();
            // With no key, the query ends in "where 1=2". It returns only the column layout with
            // no rows, which gives Save an empty table to add a new row to.
            string id = _keyValue;
            string sql = "";
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                sql = "select {0} from {1} where 1=2";
            }
            else
            {
                // The doubled braces survive the first Format as "{0}". For example, Fields
                // "Title,Body,Id", table "News" and key "Id" give "select Title,Body,Id from News
                // where Id = '{0}'", and the key goes to SetSelectCommand with it.
                sql = "select {0} from {1} where {2} = '{{0}}'";
            }
            // The table and column names are put into the command text directly.
            sql = string.Format(sql, this.Fields, this.TableName, this.PrimaryKey);
            adapter.SetSelectCommand(sql, id);
            adapter.Fill(dt);
            return dt;
        }
        #region 保存
        public void Save()
        {
            // The existing row, if any, is read first, so an update changes only the fields this
            // form posts.
            DataTable data = ReadData();
            string id = _keyValue;
            if (string.IsNullOrEmpty(id))
            {
                // A new key is a 32-character hex Guid. It is kept in _keyValue so the repost
                // below reopens the saved record.
                id = Guid.NewGuid().ToString("N");
                _keyValue = id;
            }
            DataRow dr;
            if (data.Rows.Count == 0)
            {
                dr = data.NewRow();

                if (!string.IsNullOrEmpty(id))
                {
                    // The primary key is written only on a new row. The loop below always skips
                    // it.
                    dr[this.PrimaryKey] = id;
                }
            }
            else
            {
                dr = data.Rows[0];
            }

            //添加值
            string val;

            foreach (eFormField column in Columns)
            {
                // Non-editable columns and the key column are never taken from the request.
                if (column.DataField == PrimaryKey || !column.Editable)
                {
                    continue;
                }

                if (column.ControlType == eControlTypes.FileUpload)
                {
                    HttpFileCollection files = HttpContext.Current.Request.Files;
                    // Finds the posted file whose name equals the column ID. A missing or empty
                    // file leaves the column unchanged, so an existing stored path stays as it
                    // was.
                    for (int i = 0; i < files.Keys.Count; i++)
                    {
                        if (files.Keys[i] == column.ID)
                        {
                            HttpPostedFile file1 = files[i];
                            if (file1 == null || file1.ContentLength == 0)
                            {

                                break;
                            }
                            string filePath = file1.FileName;
                            FileInfo fi = new FileInfo(filePath);
                            string uploadPath = column.UploadFilePath;
                            string saveDir = this._form1.Page.Request.PhysicalApplicationPath.TrimEnd('\\') + "\\" + uploadPath.Replace("/", "\\");
                            if (!Directory.Exists(saveDir))
                            {
                                Directory.CreateDirectory(saveDir);
                            }
                            string fileName = GetUploadFileName(saveDir, fi.Name);
                            string saveFile = saveDir.TrimEnd('\\') + "\\" + fileName;
                            file1.SaveAs(saveFile);
                            // The stored value is a site-relative path such as "upload/img/a.png".
                            // If UploadFilePath is empty, it starts with "/".
                            dr[column.DataField] = uploadPath + "/" + fileName;
                            break;
                        }
                    }

                    continue;
                }

                val = _form1.Page.Request[column.ID];

                // A missing or empty posted value stores DefaultValue, or DBNull when there is
                // none. Any other value is stored trimmed.
                if (string.IsNullOrEmpty(val))
                {

                    dr[column.DataField] = column.DefaultValue == null ? DBNull.Value : column.DefaultValue;
                }
                else
                {
                    dr[column.DataField] = val.Trim();
                }
            }
            if (data.Rows.Count == 0)
            {
                // A new row is added only after it is filled, so the table holds exactly one
                // complete row.
                data.Rows.Add(dr);
            }
            eDbOperator dop = manager.CreateDbOperator();
            dop.Save(data, TableName, this.PrimaryKey);

            // After a postback save the response is ended. ToGridAfterSave redirects to the same
            // URL as a plain request, so no action or key is posted with it.
            if (_form1.Page.IsPostBack)
            {
                string requestUrl = _form1.Page.Request.Url.ToString();
                if (ToGridAfterSave)
                {
                    _form1.Page.Response.Redirect(requestUrl, true);
                }
                else
                {
                    // Otherwise the page writes a form that posts itself at once, with action
                    // "edit" and the key, so the same URL reloads the saved record for editing.
                    _form1.Page.Response.Clear();
                    StringBuilder sbHtml = new StringBuilder();
                    sbHtml.Append("<html><body>");
                    sbHtml.Append("<form name='form1' method='post' action='" + HttpUtility.HtmlAttributeEncode(requestUrl) + "'>");
                    sbHtml.Append("<input type='hidden' name='_emis_action' value=\"edit\" />");
                    sbHtml.Append("<input type='hidden' name='_emis_keyvalue' value='" + HttpUtility.HtmlAttributeEncode(_keyValue) + "'/>");
                    sbHtml.Append("</form>保存成功！");
                    sbHtml.Append("</body></html>");
                    sbHtml.Append("<script type='text/javascript'>form1.submit();</script>");
                    _form1.Page.Response.Write(sbHtml.ToString());
                    _form1.Page.Response.End();
                }
            }
        }

        /// <summary>
        /// 服务器会执行或保护的文件扩展名，不允许上传
        /// </summary>
        private static readonly string[] c_executableExtensions = { ".aspx", ".ashx", ".asmx", ".asax", ".ascx", ".master", ".config", ".svc", ".axd", ".soap", ".rem", ".cshtml", ".vbhtml", ".asp", ".php" };

        /// <summary>
        /// 上传文件保存到saveDir时的文件名：客户端文件名本身，已有同名文件时前加唯一编码；服务器会执行的文件不允许上传
        /// </summary>
        public static string GetUploadFileName(string saveDir, string clientFileName)
        {
            // Backslashes become '/' so directories are stripped from both Windows and other
            // client paths. Trailing dots and spaces are then trimmed, so "a.aspx. " is checked as
            // "a.aspx".
            string fileName = Path.GetFileName(clientFileName.Replace('\\', '/')).TrimEnd('.', ' ');
            if (Array.IndexOf(c_executableExtensions, Path.GetExtension(fileName).ToLower()) >= 0)
            {
                // A listed extension stops the save with a 403 HttpException before anything is
                // written.
                throw new HttpException(403, "不允许上传此类型的文件：" + fileName);
            }
            if (File.Exists(saveDir.TrimEnd('\\') + "\\" + fileName))
            {
                // An existing file of the same name is not overwritten: "a.png" becomes "<32 hex
                // chars>_a.png".
                fileName = Guid.NewGuid().ToString("N") + "_" + fileName;
            }
            return fileName;
        }

        private void DoPostBack()
        {
            // Builds "path?__c=1" plus each posted field whose name starts with "_emis_". The
            // action is forced to "edit", and the request is then transferred without the original
            // form.
            string NewFilePath = this._form1.Page.Request.Url.AbsolutePath;

            StringBuilder QueryString = new StringBuilder();
            string SubKey = "";
            NewFilePath = NewFilePath + "?__c=1";
            for (int i = 0; i <= this._form1.Page.Request.Form.Count - 1; i++)
            {
                SubKey = this._form1.Page.Request.Form.Keys[i];
                if (SubKey.StartsWith("_emis_"))
                {
                    QueryString.Append("&");
                    QueryString.Append(SubKey).Append("=");
                    if (SubKey == "_emis_action")
                    {
                        QueryString.Append("edit");
                    }
                    else
                    {
                        QueryString.Append(this._form1.Page.Request.Form[i]);
                    }
                }
            }
            this._form1.Page.Server.Transfer(NewFilePath + QueryString, false);
        }



        /// <summary>
        /// 获取查询字段
        /// </summary>
        public string Fields
        {
            get
            {
                // Lists the DataField of each editable column, then PrimaryKey. For editable Title
                // and Body with key Id, the result is "Title,Body,Id".
                StringBuilder fieldNames = new StringBuilder();
                foreach (eFormField field in this._columns)
                {
                    if (field.Editable == false)
                    {
                        continue;
                    }
                    fieldNames.Append(field.DataField).Append(",");
                }
                fieldNames.Append(this.PrimaryKey);
                // Trimming commas drops the trailing separator when PrimaryKey is empty.
                return fieldNames.ToString().Trim(',');
            }
        }
        #endregion
        #region 生成客户端 HTML元素
        private string BuildHiddenField(eFormField field)
        {
            string tempHtml = "<input type='hidden' name='{0}' id='{0}' value='{1}'/>";
            // The value is attribute-encoded, so quotes in data cannot break out of the value
            // attribute.
            return string.Format(tempHtml, field.ID, HttpUtility.HtmlAttributeEncode(Convert.ToString(field.DataValue)));
        }
        private string BuildTextBox(eFormField field)
        {
            string tempHtml = "<input type='text' name='{0}' id='{0}' value='{1}' visible='{2}' class='{3}' style='{4}' />";
            string val = HttpUtility.HtmlAttributeEncode(Convert.ToString(field.DataValue));
            // Visiable is written as "True" or "False" into a visible attribute.
            return string.Format(tempHtml, field.ID, val, field.Visiable, field.CssClass, field.Style);
        }
        private string BuildCombox(eFormField field)
        {
            StringBuilder sb = new StringBuilder();
            // The text input opens a hidden panel with id "<ID>_values". Each row of the panel
            // passes its value to _selectComboxValue for that input.
            sb.Append(string.Format("<input type='text' id='{0}' name='{0}' value='{1}' class='{2}' style='{3}' onclick=\"_showComboxValuePanel('{0}')\" />",
                field.ID, HttpUtility.HtmlAttributeEncode(Convert.ToString(field.DataValue)), field.CssClass, field.Style));
            sb.Append("<div id='").Append(field.ID).Append("_values' class='emis_combox_plane' style='display:none;'>");
            sb.Append("<div class='emis_combox_plane_1'>");
            sb.Append("<table id='").Append(field.ID).Append("_table' border='0' cellpadding='2' cellspacing='2' style='width:100%;' class='emis_combox_plane_table'>");
            // Without a binding the panel is rendered empty.
            if (field.Binding.Length > 0)
            {
                if (field.Binding.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
                {
                    DataTable dt = new DataTable();
                    eDataAdapter adapter = this.manager.CreateDataAdapter();
                    adapter.SelectCommandText = field.Binding;
                    adapter.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        sb.Append("<tr><td ");
                        sb.Append(" onmouseout=\"this.className='tablerowout';\" onmouseover=\"this.className='tablerowover';\" ");
                        // A query with one column uses it as both text and value, and otherwise
                        // column 1 is the value. The value is JavaScript-encoded and then
                        // attribute-encoded because it sits in a quoted script argument inside an
                        // attribute.
                        sb.Append(" onclick=\"_selectComboxValue('").Append(field.ID).Append("','").Append(HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Convert.ToString(dr[dt.Columns.Count == 1 ? 0 : 1])))).Append("')\">").Append(HttpUtility.HtmlEncode(dr[0])).Append("</td></tr>");
                    }
                }
                else
                {
                    // In a pair list the first part is the value and the second the text:
                    // "0,Draft" shows "Draft" and selects "0". Each item must contain a comma, or
                    // keyvalues[1] throws.
                    string[] kvs = field.Binding.Split(';');
                    foreach (string kv in kvs)
                    {
                        //0,未发布;1,已发布;2,已关闭;3,已删除;4,任务超时关闭;5,附带查看
                        string[] keyvalues = kv.Split(',');
                        sb.Append("<tr><td ");
                        sb.Append(" onmouseout=\"this.className='tablerowout';\" onmouseover=\"this.className='tablerowover';\" ");
                        sb.Append(" onclick=\"_selectComboxValue('").Append(field.ID).Append("','").Append(HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(keyvalues[0]))).Append("')\">").Append(HttpUtility.HtmlEncode(keyvalues[1])).Append("</td></tr>");
                    }
                }

            }
            sb.Append("</table></div>");
            sb.Append("<div style='text-align:right;line-height:20px;'><span style='color:blue;cursor:pointer;' onclick=\"javascript:document.getElementById('").Append(field.ID).Append("_values').style.display='none';\">关闭</span></div>");
            sb.Append("</div>");
            return sb.ToString();
        }
        private string BuildSelect(eFormField field)
        {
            StringBuilder sb = new StringBuilder();
            // The current value is also kept in the ovalue attribute on the select.
            sb.Append(string.Format("<select name='{0}' id='{0}' ovalue=\"{1}\">", field.ID, HttpUtility.HtmlAttributeEncode(Convert.ToString(field.DataValue))));
            if (field.Binding.Length > 0)
            {
                string text;
                string value;
                if (field.Binding.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
                {
                    DataTable dt = new DataTable();
                    eDataAdapter adapter = this.manager.CreateDataAdapter();
                    adapter.SelectCommandText = field.Binding;
                    adapter.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        text = Convert.ToString(dr[0]);
                        // An option is marked selected only when its value string equals
                        // DataValue.ToString() exactly.
                        value = dt.Columns.Count == 1 ? text : Convert.ToString(dr[1]);
                        sb.Append(string.Format("<option value='{0}' {2}>{1}</option>", HttpUtility.HtmlAttributeEncode(value), HttpUtility.HtmlEncode(text), field.DataValue == null ? "" : (field.DataValue.ToString() == value) ? "selected='selected'" : ""));
                    }
                }
                else
                {
                    string[] kvs = field.Binding.Split(';');
                    foreach (string kv in kvs)
                    { 
                        string[] keyvalues = kv.Split(',');
                        // In a pair list the second part is the option value and the first the
                        // text: "1,Open" gives value "Open" and text "1".
                        value = keyvalues[1];
                        text = keyvalues[0];
                        sb.Append(string.Format("<option value='{0}' {2}>{1}</option>", HttpUtility.HtmlAttributeEncode(value), HttpUtility.HtmlEncode(text), field.DataValue == null ? "" : (field.DataValue.ToString() == value) ? "selected='selected'" : ""));
                    }
                }
            }
            sb.Append("</select>");
            return sb.ToString();
        }
        private string  BuildDate(eFormField field)
        {
            eCalendar c = new eCalendar(field.ID);
            DateTime dt = DateTime.Today;
            // The calendar value is set only when DataValue parses as a date. Otherwise eCalendar
            // keeps its own default.
            if (field.DataValue != null && DateTime.TryParse(field.DataValue.ToString(), out dt))
            {
                c.Value = dt;
            }
            // The calendar script is registered on the page each time a date field is built.
            c.RegisterClientScript(_form1.Page);
            return c.GetHTML();
        }
        private string BuildTextArea(eFormField field)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("<textarea name='{0}' id='{0}' ", field.ID));
            // The style and class attributes are added only when non-empty. Both must be non-null.
            if (field.Style.Length > 0)
            {
                sb.Append(" style=\"").Append(field.Style).Append("\" ");
            }
            if (field.CssClass.Length > 0)
            {
                sb.Append(" class='").Append(field.CssClass).Append("'");
            }

            // The content is HTML-encoded, so markup in the data shows as text.
            sb.Append(">").Append(HttpUtility.HtmlEncode(field.DataValue)).Append("</textarea>");

            return sb.ToString();
        }
        private string BuildFileUpload(eFormField field)
        {
            StringBuilder sb = new StringBuilder();
            // The name equals the field ID because Save finds the uploaded file by that key.
            sb.Append("<input type='file' runat='server' name='").Append(field.ID).Append("' id='").Append(field.ID).Append("'/>");
            return sb.ToString();
        }
        #endregion
        #endregion

    }
}
