/*
 * Defines field descriptors that a form view fills with a record's values and turns into HTML
 * inputs. The abstract base holds a field's metadata, control type and value. Each subclass fixes
 * the control type in its constructor and implements GetHTML for one kind of input: hidden, text
 * box, date picker, text area, file uploads or a pick-list. The view sets DataValue before calling
 * GetHTML, and on save it reads the posted value back by the field's ID, so the name and id
 * attributes written here equal ID. The pick-list keeps its choices in a binding string.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using eMIS.Web3;

namespace eMIS.Web2
{
    /// <summary>
    /// 表单视图的common field,存储表单及其相关信息 
    /// </summary>
    public abstract class eFormField : eWebControl
    {
        /// <summary>
        /// Subclass constructors overwrite this. The view uses it to choose how to render, load and
        /// save the field.
        /// </summary>
        protected eControlTypes _controlType = eControlTypes.TextBox;
        protected bool _editable = true;
        /// <summary>
        /// Null until the view assigns a value. While it is null, DataValue falls back to
        /// DefaultValue.
        /// </summary>
        protected Object _dataValue = null;

        protected eFormField()
        {
        }

        /// <summary>
        /// 获取或设置表单ID
        /// </summary>
        public String FormID { get; set; }

        /// <summary>
        /// 获取或设置控件要编辑的字段名称
        /// </summary>
        public String DataField { get; set; }

        /// <summary>
        /// 获取或设置控件的提示文本
        /// </summary>
        public String FieldText { get; set; }

        /// <summary>
        /// 获取或设置控件的CSS class
        /// </summary>
        public String CssClass { get; set; }

        /// <summary>
        /// 获取控件的类型
        /// </summary>
        public eControlTypes ControlType { get { return _controlType; } }

        /// <summary>
        /// 获取或设置控件的HTML
        /// </summary>
        /// <returns>控件的HTML</returns>
        public abstract String GetHTML();

        /// <summary>
        /// 获取或设置数据验证表达式()
        /// </summary>
        public String DataValidation { get; set; }

        /// <summary>
        /// 获取或设置控件是否为只读(对Text,Memo不起作用)
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// 获取或设置控件是否可见
        /// </summary>
        public bool Visiable { get; set; }

        /// <summary>
        /// 获取或设置控件是否可编辑,
        /// </summary>
        public bool Editable { 
            get{
                // Label and Link fields report false whatever was set. The view therefore leaves
                // them out of Fields, gives them no row value and skips them on save.
                if (_controlType == eControlTypes.Label || _controlType == eControlTypes.Link)
                {
                    return false;
                }
                else
                    return _editable;
            }
            set{
                _editable=value;
            }
        }

        /// <summary>
        /// 获取或设置令控件关联的数据
        /// </summary>
        public Object DataValue
        {
            get
            {
                // A DBNull read from the database is not null, so it is returned as is.
                // DefaultValue applies only when nothing, or null, was assigned.
                if (_dataValue != null)
                {
                    return _dataValue;
                }
                else if (DefaultValue != null)
                {
                    return DefaultValue;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                _dataValue = value;
            }
        }

        /// <summary>
        /// 获取或设置控件的默认值
        /// </summary>
        public Object DefaultValue { get; set; }
    }

    /// <summary>
    /// DataAdded Field
    /// </summary>
    public class eFormAddedField : eFormField
    {
        public eFormAddedField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        public eFormAddedField(string id, string text, string field)
        {
            // Added fields produce no markup and are skipped on save. While editable, they still
            // put their column into the view's select list, so its value is read.
            _controlType = eControlTypes.Added;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public override string GetHTML()
        {
            // Nothing is rendered; the field only takes part in reading data.
            return string.Empty;
        }

    }

    /// <summary>
    /// HiddenField Field
    /// </summary>
    public class eFormHiddenField : eFormField
    {
        public eFormHiddenField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        public eFormHiddenField(string id, string text, string field)
        {
            _controlType = eControlTypes.HiddenField;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public override string GetHTML()
        {
            String html = "<input type='hidden' name='{0}' id='{0}' value='{1}'/>";
            // Convert.ToString turns null or DBNull into an empty string before attribute
            // encoding, so a missing value renders as value=''.
            return string.Format(html, ID, HttpUtility.HtmlAttributeEncode(Convert.ToString(DataValue)));
        }
    }

    /// <summary>
    /// TextBox Field
    /// </summary>
    public class eFormTextBoxField : eFormField
    {
        public eFormTextBoxField(string id, string text, string field)
        {
            _controlType = eControlTypes.TextBox;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public eFormTextBoxField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        public override string GetHTML()
        {
            // Visiable is written as its bool text, giving visible='True' or visible='False'; it
            // is an attribute in the markup, not a switch for rendering.
            String html = "<input type='text' name='{0}' id='{0}' value='{1}' visible='{2}' class='{3}' style='{4}' />";
            string strDataValue = HttpUtility.HtmlAttributeEncode(Convert.ToString(DataValue));
            // Only the value is encoded. CssClass and Style go into the attributes as given.
            return string.Format(html, ID, strDataValue, Visiable, CssClass, Style);
        }
    }

    /// <summary>
    /// Date Field
    /// </summary>
    public class eFormDateField : eFormField
    {
        public eFormDateField(string id, string text, string field)
        {
            _controlType = eControlTypes.Date;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public eFormDateField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// 获取代表本日历控件的html元素字符串
        /// </summary>
        /// <returns></returns>
        public override string GetHTML()
        {
            // The calendar takes this field's ID, so the posted date arrives under the same name
            // that Save reads.
            eCalendar cal = new eCalendar(this.ID);
            DateTime d = DateTime.Today;
            // When DataValue is null or does not parse, the calendar keeps its own default of
            // today. A stored DateTime goes through ToString and TryParse in the current culture.
            if (DataValue != null && DateTime.TryParse(DataValue.ToString(), out d))
            {
                cal.Value = d;
            }
            // Only the value is passed on, so the calendar's own style, year range and format
            // apply rather than this field's Style or CssClass.
            return cal.GetHTML();
        }
    }

    /// <summary>
    /// TextArea Field
    /// </summary>
    public class eFormTextAreaField : eFormField
    {
        public eFormTextAreaField(string id, string text, string field)
        {
            _controlType = eControlTypes.TextArea;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public eFormTextAreaField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// 获取代表此文本框控件的html元素字符串
        /// </summary>
        /// <returns></returns>
        public override string GetHTML()
        {
            StringBuilder sb = new StringBuilder();
            // name and id both take ID, so the posted text is found under it on save.
            sb.Append(string.Format("<textarea name='{0}' id='{0}' ", ID));
            if (!string.IsNullOrEmpty(Style))
            {
                // Style is quoted with double quotes and the class with single quotes. Each is
                // added only when non-empty.
                sb.Append(" style=\"").Append(Style).Append("\" ");
            }
            if (!string.IsNullOrEmpty(CssClass))
            {
                sb.Append(" class='").Append(CssClass).Append("'");
            }
            // The value goes between the tags HTML-encoded.
            sb.Append(">").Append(HttpUtility.HtmlEncode(DataValue)).Append("</textarea>");
            return sb.ToString();
        }
    }

    /// <summary>
    /// 上传控件
    /// eFormFileUploadField
    /// </summary>
    public class eFormFileUploadField : eFormField
    {
        /// <summary>
        /// Stored with slashes trimmed from both ends. Save joins it to the application's physical
        /// root and stores it, plus the saved file name, in the data field.
        /// </summary>
        private string _uploadFilePath = string.Empty;

        public eFormFileUploadField(string id, string text, string field)
        {
            _controlType = eControlTypes.FileUpload;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public eFormFileUploadField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }


        public string UploadFilePath
        {
            get { return _uploadFilePath; }
            set
            {
                // Example: "/upload/img/" becomes "upload/img". A null value fails on Trim.
                _uploadFilePath = value.Trim(new char[] { '/', '\\' });
            }
        }

        public override string GetHTML()
        {
            StringBuilder sbHtml = new StringBuilder();
            // runat='server' here is plain text in the emitted markup. Save looks up the posted
            // file in Request.Files by ID.
            sbHtml.AppendFormat("<input type='file' runat='server' name='{0}' id='{0}'/>", ID);
            return sbHtml.ToString();
        }
    }

    /// <summary>
    /// 上传控件保存到数据表中
    /// </summary>
    public class eFormFileUploadToDbField : eFormField
    {
        public eFormFileUploadToDbField(string id, string text, string field)
        {
            // On save, the file's bytes go to DataField and its client-side name to a column named
            // DataField plus "_file", which Fields adds to the select list.
            _controlType = eControlTypes.FileUploadToDb;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        public eFormFileUploadToDbField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        public override string GetHTML()
        {
            StringBuilder sbHtml = new StringBuilder();
            // Same markup as the path-based upload field. Only the control type differs, and that
            // makes Save store the file content instead of a path.
            sbHtml.AppendFormat("<input type='file' runat='server' name='{0}' id='{0}'/>", ID);
            return sbHtml.ToString();
        }
    }

    /// <summary>
    /// eFormFileUpload2
    /// </summary>
    public class eFormFileUpload2 : eFormField
    {
        public eFormFileUpload2(string id, string text, string field)
            : this(id, text, field, string.Empty)
        {
        }

        private string _uploadFilePath = string.Empty;
        /// <summary>
        /// Assigns uploadPath straight to the field, so the trimming and slash replacement of the
        /// UploadFilePath setter do not apply to values passed here.
        /// </summary>
        public eFormFileUpload2(string id, string text, string field, string uploadPath)
        {
            _controlType = eControlTypes.FileUpload2;
            this.FieldText = text;
            this.DataField = field;
            this._uploadFilePath = uploadPath;
            _id = id;

            // Defaults are random file names and 100 MB per file. Both are passed to the upload
            // page in its query string.
            this.RandomFileName = true;
            this.FileMaxSize = 100;
        }

        public eFormFileUpload2(string id)
            : this(id, string.Empty, string.Empty, string.Empty)
        {
        }
        /// <summary>
        /// 单个文件的最大值，单位为M,默认100M
        /// </summary>
        public int FileMaxSize { get; set; }

        public string UploadFilePath
        {
            get { return _uploadFilePath; }
            set
            {
                // Example: "/docs/a/" becomes "docs\a".
                _uploadFilePath = value.Trim(new char[] { '/', '\\' }).Replace('/', '\\');
            }
        }

        /// <summary>
        /// 文件名是否随机产生
        /// </summary>
        public bool RandomFileName { get; set; }

        public override string GetHTML()
        {
            StringBuilder sbHtml = new StringBuilder();
            // Wraps a file-list div, a hidden input and an iframe in one group div whose ids are
            // derived from _id.
            sbHtml.AppendFormat("<div id='{0}_fileuploadgroup'><div id=\"{0}_fileList\"></div>", _id);
            // The hidden input holds the field's value under ID. Save handles this control type in
            // its default branch, so it stores whatever the client script leaves in this input.
            sbHtml.AppendFormat("<input type=\"hidden\" id='{0}' name='{0}' value='{1}' />", _id, HttpUtility.HtmlAttributeEncode(Convert.ToString(this.DataValue)));
            // r is 1 or 0 from RandomFileName, and ms is FileMaxSize. Example: resource path
            // "/res", path "docs", id "f1" and the defaults give
            // /res/handler/eFormViewFileUpload.aspx?dir=docs&ctrlid=f1&r=1&ms=100.
            string src = string.Format("{0}/handler/eFormViewFileUpload.aspx?dir={1}&ctrlid={2}&r={3}&ms={4}",
                this._resourcesPath, this._uploadFilePath, this._id, RandomFileName ? 1 : 0, FileMaxSize);
            sbHtml.AppendFormat("<iframe id='{0}_ifrm' name='{0}_ifrm' frameborder='0' style='width:100%;height:40px;' src='{1}'></iframe>", _id, src);
            // Sets the client's resource path, then asks the client script to list the files
            // recorded for this control.
            sbHtml.AppendFormat("<script type=\"text/javascript\">_resourcePath='{1}';_showUploadFiles('{0}')</script>", _id, _resourcesPath);
            sbHtml.Append("</div>");
            return sbHtml.ToString();
        }

    }

    /// <summary>
    /// 下拉列表框
    /// </summary>
    public class eFormComboxField : eFormField
    {
        /// <summary>
        /// Holds either a select statement or a semicolon-separated list of value,text pairs. An
        /// empty string renders no choices.
        /// </summary>
        protected string _bingding = "";
        /// <summary>
        /// 构造函数 
        /// </summary>
        public eFormComboxField()
        {
            _controlType = eControlTypes.Combox;
            // The parameterless constructor always gives the same ID, so each such field on one
            // form needs its ID set.
            _id = "combox1";
        }

        public eFormComboxField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        public eFormComboxField(string id, string text, string field)
        {
            _controlType = eControlTypes.Combox;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        /// <summary>
        /// 获取绑定信息
        /// </summary>
        public string Binding
        {
            get { return _bingding; }
        }

        /// <summary>
        /// 绑定数据源表的数据
        /// </summary>
        /// <param name="srcTableName">数据表名称</param>
        /// <param name="displayMember">显示值字段</param>
        /// <param name="valueMember">值字段</param>
        public void Bind(String srcTableName, String displayMember, String valueMember)
        {
            // Column order matters: GetHTML shows column 0 and uses column 1 as the value, so
            // displayMember comes first.
            _bingding = string.Format("select {0},{1} from {2}", displayMember, valueMember, srcTableName);
        }

        /// <summary>
        /// 绑定数据源表的数据
        /// </summary>
        /// <param name="srcTableName">数据表名称</param>
        /// <param name="valueMember">取值字段</param>
        public void Bind(String srcTableName, String valueMember)
        {
            // With one column, GetHTML uses that column both as the shown text and as the value.
            _bingding = string.Format("select {0} from {1}", valueMember, srcTableName);
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="selectCommandText">select 语句,语句必须是以select开头，不能为存储过程</param>
        public void Bind(String selectCommandText)
        {
            // The view and GetHTML treat the binding as a query only when it starts with "select "
            // (case ignored). Anything else is parsed as a value,text list.
            _bingding = selectCommandText.Trim();
        }

        /// <summary>
        /// 绑定表达式
        /// </summary>
        /// <param name="values">取值字符串</param>
        /// <param name="separator">分隔符</param>
        public void Bind(String values, params char[] separator)
        {
            // A call with one string resolves to the query overload and a call with two strings to
            // the table overload. This overload needs at least one separator char.
            StringBuilder sb = new StringBuilder();
            string[] arrValues = values.Split(separator);
            // With one separator, each item becomes its own value and text: "a|b" with '|' gives
            // "a,a;b,b".
            if (separator.Length == 1)
            {
                foreach (string item in arrValues)
                {
                    sb.Append(item).Append(",").Append(item).Append(";");
                }
            }
            else
            {
                // With several separators, values are split on any of them and taken in pairs. For
                // example, "1:x|2:y" with ':' and '|' gives "1,x;2,y". A last unpaired element is
                // dropped.
                for (int i = 1; i < arrValues.Length; i = i + 2)
                {
                    sb.Append(arrValues[i - 1]).Append(",").Append(arrValues[i]).Append(";");
                }
            }
            // Removes the trailing ";" the loop leaves.
            _bingding = sb.ToString().TrimEnd(new char[] { ',', ';' });
        }

        /// <summary>
        /// 绑定数据源头
        /// </summary>
        public DataTable DataSource { get; set; }

        /// <summary>
        /// 获取下拉列表框的html
        /// </summary>
        /// <returns>下拉列表框的html</returns>
        public override string GetHTML()
        {
            StringBuilder sbHtml = new StringBuilder();
            // A text input opens the hidden choice panel on click. The panel, its table and its
            // rows use ids derived from ID.
            sbHtml.AppendFormat("<input type='text' id='{0}' name='{0}' value='{1}' class='{2}' style='{3}' onclick=\"_showComboxValuePanel('{0}')\" />", ID, HttpUtility.HtmlAttributeEncode(Convert.ToString(DataValue)), CssClass, Style);
            sbHtml.AppendFormat("<div id='{0}_values' class='emis_combox_plane' style='display:none;'>", ID);
            sbHtml.Append("<div class='emis_combox_plane_1'>");
            sbHtml.AppendFormat("<table id='{0}_table' border='0' cellpadding='2' cellspacing='2' style='width:100%;' class='emis_combox_plane_table'>", ID);
            if (Binding.Length > 0)
            {
                // Query bindings need DataSource filled first; the view does this before calling
                // GetHTML. Without it the panel has no rows.
                if (Binding.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
                {
                    if (DataSource != null)
                    {
                        foreach (DataRow dr in DataSource.Rows)
                        {
                            sbHtml.Append("<tr><td ");
                            sbHtml.Append(" onmouseout=\"this.className='tablerowout';\" onmouseover=\"this.className='tablerowover';\" ");
                            // A click passes column 1 (column 0 when there is only one) to the
                            // client script as the value, while column 0 is shown. The value is
                            // JavaScript-escaped and then attribute-encoded because it sits inside
                            // a quoted onclick.
                            sbHtml.Append(" onclick=\"_selectComboxValue('").Append(ID).Append("','").Append(HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Convert.ToString(dr[DataSource.Columns.Count == 1 ? 0 : 1])))).Append("')\">").Append(HttpUtility.HtmlEncode(dr[0])).Append("</td></tr>");
                        }
                    }
                }
                else
                {
                    // Each ;-separated item needs a comma: part 0 becomes the value passed on
                    // click, and part 1 the shown text.
                    string[] values = Binding.Split(new char[] { ';' });
                    foreach (string item in values)
                    {
                        string[] pair = item.Split(new char[] { ',' });
                        sbHtml.Append("<tr><td ");
                        sbHtml.Append(" onmouseout=\"this.className='tablerowout';\" onmouseover=\"this.className='tablerowover';\" ");
                        sbHtml.Append(" onclick=\"_selectComboxValue('").Append(ID).Append("','").Append(HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(pair[0]))).Append("')\">").Append(HttpUtility.HtmlEncode(pair[1])).Append("</td></tr>");
                    }
                }
            }
            sbHtml.Append("</table></div>");
            sbHtml.Append("<div style='text-align:right;line-height:20px;'><span style='color:blue;cursor:pointer;' onclick=\"javascript:document.getElementById('");
            // The close link hides the panel by its derived id.
            sbHtml.Append(ID).Append("_values').style.display='none';\">关闭</span></div>");

            sbHtml.Append("</div>");
            return sbHtml.ToString();
        }
    }
}
