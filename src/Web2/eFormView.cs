/*
 * Shows one record of a table as an HTML form and writes the posted form back to it. Callers add
 * field descriptors to Columns, then call Render. Render reads the record named by KeyValue (or by
 * the posted _emis_keyvalue) and either fills placeholders already inside the container or builds
 * a table into it. On a postback, Save reads the same record, copies each editable field's posted
 * value or file into a row and saves it. It then ends the response with a page that posts the key
 * back, so the form reopens in edit mode.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


using System.Collections.Generic;
using eMIS.Web3;
using eMIS.Data;

namespace eMIS.Web2
{
    /// <summary>
    /// 以表单方式显示主表数据。
    /// </summary>
    public class eFormView : eWebControl
    {
        /// <summary>
        /// 与数据库交互的管理类
        /// </summary>
        private eDbManager manager;

        /// <summary>
        /// 基本数据实体表名称.
        /// </summary>
        public String TableName { get; set; }

        /// <summary>
        /// 实体数据的主键名称,仅支持单主键.
        /// </summary>
        public String PrimaryKey { get; set; }

        /// <summary>
        /// Form表单的Cssclass
        /// </summary>
        public string CssClass { get; set; }

        private System.Web.UI.WebControls.HiddenField _actionField = new System.Web.UI.WebControls.HiddenField();
        /// <summary>
        /// Carries the record key between requests under the name _emis_keyvalue. Render writes the
        /// key into it, and the next request reads it back.
        /// </summary>
        private System.Web.UI.WebControls.HiddenField _keyValueField = new System.Web.UI.WebControls.HiddenField();

        /// <summary>
        /// 获取或设置是否保存成功后打开关联的GridView,如果为false则关闭当前任务
        /// </summary>
        public bool ToGridAfterSave { get; set; }

        /// <summary>
        /// 页面构造函数
        /// </summary>
        /// <param name="div1"></param>
        public eFormView(System.Web.UI.HtmlControls.HtmlGenericControl div1)
        {
            CssClass = "form_class0";

            TableName = string.Empty;
            PrimaryKey = string.Empty;
            _actionField.ID = "_emis_action";
            _keyValueField.ID = "_emis_keyvalue";
            _div1 = div1;
            _page = div1.Page;
            // Turns off view state for the whole page.
            _page.EnableViewState = false;
            _form1 = div1.Page.Form;
            // The key field is added once. Exist checks only the form's direct children.
            if (!Exist(_keyValueField.ID))
            {
                _form1.Controls.Add(_keyValueField);
            }
            ToGridAfterSave = false;
        }
        /// <summary>
        /// 页面构造函数
        /// </summary>
        /// <param name="div1"></param>
        /// <param name="configString">配置文件中connectionstring的name值</param>
        public eFormView(System.Web.UI.HtmlControls.HtmlGenericControl div1, string configString)
            : this(div1)
        {
            // Render and Save query through manager, and only this constructor and the next one
            // create it.
            manager = new eDbManager(configString);
        }

        /// <summary>
        /// 页面构造函数
        /// </summary>
        /// <param name="div1"></param>
        /// <param name="connString">数据库的连接字符串</param>
        /// <param name="provider">数据库的类型</param>
        public eFormView(System.Web.UI.HtmlControls.HtmlGenericControl div1, string connString, eDbcnProviders provider)
            : this(div1)
        {
            manager = new eDbManager(connString, provider);
        }

        private bool Exist(string ctlId)
        {
            // Only direct children of the form are searched, not nested controls.
            foreach (System.Web.UI.Control ctl in _form1.Controls)
            {
                if (ctl.ID == ctlId)
                {
                    return true;
                }
            }
            return false;
        }


        private IList<eFormField> _columns = new List<eFormField>();

        /// <summary>
        /// 获取视图的于字段相关的列信息
        /// </summary>
        public IList<eFormField> Columns { get { return _columns; } }


        private HtmlForm _form1 = null;
        private HtmlGenericControl _div1;
        private Page _page;

        private String _keyValue = string.Empty;

        /// <summary>
        /// 获取或设置表单上主键字段的值。
        /// </summary>
        public String KeyValue
        {
            get
            {
                return _keyValue;
            }
            set
            {
                _keyValue = value;
            }
        }

        /// <summary>
        /// 添加一个列信息
        /// </summary>
        /// <param name="field"></param>
        public eFormField AddColumn(eFormField field)
        {
            _columns.Add(field);
            // Copies the view's resource path at the time of adding. A later change to the view's
            // path does not reach fields already added.
            field.ResourcesPath = _resourcesPath;
            return field;
        }

        /// <summary>
        /// 输出此编辑视图
        /// </summary>
        public void Render()
        {
            if (String.IsNullOrEmpty(_keyValue))
            {
                // Falls back to the request value, so the record is kept across the post that
                // Save's reload page sends.
                _keyValue = _form1.Page.Request["_emis_keyvalue"];
            }

            //重新赋值
            foreach (Control ctr in _form1.Controls)
            {
                // Copies the key into the hidden field so the next post carries it again.
                if (ctr.ID == "_emis_keyvalue")
                {
                    ((HiddenField)ctr).Value = _keyValue;
                }
            }

            int count = -1;
            try
            {
                // InnerText throws HttpException when the div holds non-literal child controls.
                // That case counts as content, so the view merges.
                count = _div1.InnerText.Trim().Length;
            }
            catch (HttpException) { count = 100; }

            // A div with child controls and some text, or with server controls inside, is treated
            // as a template to fill. Otherwise a table is generated into it.
            if (_div1.HasControls() && count > 0)
            {
                Merge();
            }
            else
            {
                Show();
            }

        }

        /// <summary>
        /// 将表的值嵌入到div容器中
        /// </summary>
        private void Merge()
        {
            DataTable dt = ReadData();

            // Non-editable fields, and every field when no row was found, get null, which
            // DataValue turns into DefaultValue.
            foreach (eFormField ff in _columns)
            {
                if (dt.Rows.Count > 0 && ff.Editable)
                {
                    ff.DataValue = dt.Rows[0][ff.DataField];
                }
                else
                {
                    ff.DataValue = null;
                }

                // Placeholders are found by the field's ID anywhere in the form. Fields without
                // one are skipped.
                Control ctl = _form1.FindControl(ff.ID);
                if (ctl == null)
                {
                    continue;
                }


                // Only a control whose type is exactly HtmlGenericControl is filled; other
                // controls with that ID are left alone.
                if (ctl.GetType() == typeof(HtmlGenericControl))
                {
                    // Select fields derive from the combox type, so both get their query results
                    // loaded here before GetHTML reads DataSource.
                    if (ff is eFormComboxField && ((eFormComboxField)ff).Binding.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
                    {
                        eDataAdapter adapter = manager.CreateDataAdapter();
                        adapter.SelectCommandText = ((eFormComboxField)ff).Binding;
                        ((eFormComboxField)ff).DataSource = new DataTable("table1");
                        adapter.Fill(((eFormComboxField)ff).DataSource);
                    }
                    // The placeholder is renamed so the input generated inside it can carry the
                    // field's ID itself.
                    ctl.ID = ctl.ID + "_span";
                    ((HtmlGenericControl)ctl).InnerHtml = ff.GetHTML();
                }
            }
        }

        /// <summary>
        /// 将客户端javascript函数注入到页面中
        /// </summary>
        public void RegisterClientScript()
        {
            if (!_page.ClientScript.IsClientScriptIncludeRegistered("_emis_web_form_js"))
            {
                // Registered once per page under a fixed key, at the resource path plus
                // /js/emis.web2.formView.js.
                _page.ClientScript.RegisterClientScriptInclude(GetType(), "_emis_web_form_js",
                     this._resourcesPath.TrimEnd(new char[] { '/' }) + "/js/emis.web2.formView.js");
            }
            StringBuilder script = new StringBuilder();
            script.Append("_resourcePath='").Append(_resourcesPath).Append("';");
            // Sets the client-side resource path at page startup. The key is built from the form's
            // ID, so repeated calls register it once.
            _page.ClientScript.RegisterStartupScript(GetType(), _form1.ID + "_formview_startup", script.ToString(), true);
        }

        /// <summary>
        /// 将css添加到页面上
        /// </summary>
        /// <param name="link">页面的资源连接(如设计视图上的)</param>
        public void AppendStyle(HtmlLink link)
        {
            // Removes the link's existing attributes before the stylesheet attributes are set.
            link.Attributes.Clear();
            link.Attributes.Add("type", "text/css");
            link.Attributes.Add("rel", "Stylesheet");
            link.Attributes.Add("href", this._resourcesPath.TrimEnd(new char[] { '/' }) + "/css/emis_web2_formview.css");
        }

        /// <summary>
        /// 将css添加到页面上
        /// </summary>
        public void AppendStyle()
        {
            // Adds nothing when a link with this ID is already a direct child of the header.
            foreach (Control ctr in _page.Header.Controls)
            {
                if (ctr.ID == "_emis_web_formview_style")
                {
                    return;
                }
            }

            HtmlGenericControl link = new HtmlGenericControl("link");
            link.ID = "_emis_web_formview_style";
            link.Attributes.Add("type", "text/css");
            link.Attributes.Add("rel", "Stylesheet");
            link.Attributes.Add("href", this._resourcesPath.TrimEnd(new char[] { '/' }) + "/css/emis_web2_formview.css");
            _page.Header.Controls.Add(link);
        }

        private void Show()
        {
            DataTable dt = ReadData();
            StringBuilder html = new StringBuilder();
            // CssClass goes on the table. Each non-hidden field becomes one row, with its label on
            // the left and its control on the right.
            html.Append("<table border='1' cellspacing='0' cellpadding='4' class='").Append(CssClass).Append("'>");
            foreach (eFormField ff in _columns)
            {
                if (dt.Rows.Count > 0 && ff.Editable)
                {
                    ff.DataValue = dt.Rows[0][ff.DataField];
                }
                else
                {
                    ff.DataValue = null;
                }
                if (ff.ControlType == eControlTypes.HiddenField)
                {
                    // Hidden fields are written without a row or label.
                    html.Append(ff.GetHTML());
                    continue;
                }

                html.Append("<tr><td style='background-color:#eeeeee;width:100px;'>");
                html.Append(ff.FieldText);
                html.Append("</td>");
                html.Append("<td style='background-color:#ffffff'>");

                switch (ff.ControlType)
                {
                    case eControlTypes.Combox:
                    case eControlTypes.Select:
                        // Query bindings are run through the manager into a fresh DataTable just
                        // before the field renders.
                        if (((eFormComboxField)ff).Binding.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
                        {
                            eDataAdapter adapter = manager.CreateDataAdapter();
                            adapter.SelectCommandText = ((eFormComboxField)ff).Binding;
                            ((eFormComboxField)ff).DataSource = new DataTable("table1");
                            adapter.Fill(((eFormComboxField)ff).DataSource);
                        }
                        break;
                }
                html.Append(ff.GetHTML());
                html.Append("</td>");
                html.AppendLine("</tr>");
            }
            html.Append("</table>");

            // Replaces whatever the container held.
            _div1.InnerHtml = html.ToString();
        }

        private DataTable ReadData()
        {
            eDataAdapter adapter = manager.CreateDataAdapter();
            DataTable dtTable = new DataTable();


            string keyValue = _keyValue;
            string sqlCmd = "";
            // Without a key, the where 1=2 query returns no rows but still the table's columns, so
            // Save can build a new row with the right schema. The generated GUID then has no
            // placeholder to fill.
            if (string.IsNullOrEmpty(keyValue))
            {
                keyValue = System.Guid.NewGuid().ToString("N");
                sqlCmd = "select {0} from {1} where 1=2";
            }
            else
            {
                // The doubled braces survive String.Format as a single {0}, which SetSelectCommand
                // then fills with the key. Example: Fields "name,id", table "t" and key "id" give
                // select name,id from t where id = '{0}'.
                sqlCmd = "select {0} from {1} where {2} = '{{0}}'";
            }
            sqlCmd = String.Format(sqlCmd, Fields, TableName, PrimaryKey);
            adapter.SetSelectCommand(sqlCmd, keyValue);
            adapter.Fill(dtTable);
            return dtTable;
        }

        /// <summary>
        /// 将数据保存到数据库中
        /// </summary>
        public void Save()
        {

            // Does nothing on a first load.
            if (_page.IsPostBack)
            {
                // Read before a new key is made, so a missing key gives the empty, schema-only
                // table.
                DataTable tb = ReadData();

                string keyValue = _keyValue;
                if (String.IsNullOrEmpty(keyValue))
                {
                    // A new record gets a GUID formatted as 32 hex digits without hyphens. It is
                    // kept in _keyValue for the reload page.
                    keyValue = Guid.NewGuid().ToString("N");
                    _keyValue = keyValue;
                }
                DataRow dr;
                // With no row, a new one is built holding the key; otherwise the existing row is
                // changed in place.
                if (tb.Rows.Count == 0)
                {
                    dr = tb.NewRow();
                    if (!String.IsNullOrEmpty(keyValue))
                    {
                        dr[PrimaryKey] = keyValue;
                    }
                }
                else
                {
                    dr = tb.Rows[0];
                }

                string strVal;
                foreach (eFormField ff in _columns)
                {
                    // The key column is never taken from the form, and non-editable fields keep
                    // what was read.
                    if (ff.DataField == PrimaryKey || !ff.Editable)
                    {
                        continue;
                    }
                    switch (ff.ControlType)
                    {
                        case eControlTypes.FileUpload:
                            HttpFileCollection files = HttpContext.Current.Request.Files;
                            for (int i = 0; i < files.Keys.Count; i++)
                            {
                                // Only the posted file whose form key equals the field ID is used.
                                // An empty or absent upload leaves the column unchanged.
                                if (files.Keys[i] == ff.ID)
                                {
                                    HttpPostedFile hpf = files[i];
                                    if (hpf == null || hpf.ContentLength == 0)
                                    {
                                        break;
                                    }
                                    string strFileName = hpf.FileName;
                                    FileInfo info = new FileInfo(strFileName);

                                    string webPath = ((eFormFileUploadField)ff).UploadFilePath;

                                    // Builds the target folder from the application's physical
                                    // root and the field's relative path, creating it if needed.
                                    string uploadPath =
                                        _form1.Page.Request.PhysicalApplicationPath.TrimEnd(new char[] { '\\' }) + "\\"
                                        + webPath.Replace("/", "\\");
                                    if (!Directory.Exists(uploadPath))
                                    {
                                        Directory.CreateDirectory(uploadPath);
                                    }
                                    // The stored name comes from GetUploadFileName in the eMIS.Web
                                    // form view, given the folder and the client's file name.
                                    string fileName = eMIS.Web.eFormView.GetUploadFileName(uploadPath, info.Name);
                                    string phisicPath = uploadPath.TrimEnd(new char[] { '\\' }) + "\\" + fileName;
                                    hpf.SaveAs(phisicPath);

                                    // The column gets the relative web path, such as
                                    // upload/img/name.jpg, not the physical path.
                                    dr[ff.DataField] = webPath + "/" + fileName;
                                    break;
                                }
                            }
                            break;

                        case eControlTypes.FileUploadToDb:
                            HttpFileCollection files2 = HttpContext.Current.Request.Files;
                            for (int i = 0; i < files2.Keys.Count; i++)
                            {
                                if (files2.Keys[i] == ff.ID)
                                {
                                    HttpPostedFile hpf = files2[i];
                                    if (hpf == null || hpf.ContentLength == 0)
                                    {
                                        break;
                                    }
                                    // The client-side file name goes to the companion _file
                                    // column, and the content to the field's own column.
                                    dr[ff.DataField + "_file"] = hpf.FileName;
                                    byte[] arrBytes = new byte[hpf.ContentLength];
                                    hpf.InputStream.Read(arrBytes, 0, hpf.ContentLength);
                                    dr[ff.DataField] = arrBytes;

                                    break;
                                }
                            }
                            break;

                        case eControlTypes.Added:
                            // continue inside the switch moves on to the next field.
                            continue;

                        default:
                            // Request[] also searches the query string, cookies and server
                            // variables, not only the form.
                            strVal = _form1.Page.Request[ff.ID];
                            if (String.IsNullOrEmpty(strVal))
                            {
                                // An empty post stores DefaultValue, or DBNull when there is none.
                                // Other values are stored trimmed.
                                dr[ff.DataField] = ff.DefaultValue == null ? DBNull.Value : ff.DefaultValue;
                            }
                            else
                            {
                                dr[ff.DataField] = strVal.Trim();
                            }
                            break;
                    }
                }
                // Attaches the new row only now, after all columns are set.
                if (tb.Rows.Count == 0)
                {
                    tb.Rows.Add(dr);
                }
                eDbOperator op = manager.CreateDbOperator();
                // The whole table, holding its single row, is handed to the database layer with
                // the table name and key column.
                op.Save(tb, TableName, PrimaryKey);
                string url = _form1.Page.Request.Url.ToString();
                // Replaces the page output with a small page that posts action edit and the key
                // back to the same URL. The form then reopens on the saved record, and a browser
                // refresh repeats that post rather than the data post.
                _form1.Page.Response.Clear();

                StringBuilder sbScrip = new StringBuilder();
                sbScrip.Append("<html><body>");
                sbScrip.Append("<form name='form1' method='post' action='" + HttpUtility.HtmlAttributeEncode(url) + "'>");
                sbScrip.Append("<input type='hidden' name='_emis_action' value=\"edit\" />");
                sbScrip.Append("<input type='hidden' name='_emis_keyvalue' value='" + HttpUtility.HtmlAttributeEncode(_keyValue) + "'/>");
                sbScrip.Append("</form>保存成功！");
                sbScrip.Append("</body></html>");
                sbScrip.Append("<script type='text/javascript'>form1.submit();</script>");

                _form1.Page.Response.Write(sbScrip.ToString());
                // Response.End stops the request here, so nothing after Save runs on this request.
                _form1.Page.Response.End();

            }
        }

        /// <summary>
        /// 地址跳转，为了防止刷新页面后的重复提交表单数据
        /// </summary>
        private void DoPostBack()
        {
            string url = _form1.Page.Request.Url.AbsolutePath;
            StringBuilder result = new StringBuilder();
            string tempName = "";
            result.Append(url).Append("?__c=1");
            for (int i = 0; i < _form1.Page.Request.Form.Count; i++)
            {
                tempName = _form1.Page.Request.Form.Keys[i];
                if (tempName.StartsWith("_emis_"))
                {
                    result.Append("&");
                    result.Append(tempName).Append("=");
                    if (tempName == "_emis_action")
                    {
                        result.Append("edit");
                    }
                    else
                    {
                        result.Append(_form1.Page.Request.Form[i]);
                    }
                }
            }
            _form1.Page.Server.Transfer(result.ToString(), false);
        }
        /// <summary>
        /// 获取所有要编辑的列
        /// </summary>
        public String Fields
        {

            get
            {
                // Lists each editable field's column, a _file companion for database upload
                // fields, and the key last, then trims stray commas. Example: an editable name, a
                // database upload photo and a Label title, with key id, give
                // name,photo,photo_file,id.
                StringBuilder sb = new StringBuilder();
                foreach (eFormField ff in _columns)
                {
                    if (ff.Editable)
                    {
                        sb.Append(ff.DataField).Append(",");
                    }
                    if (ff.ControlType == eControlTypes.FileUploadToDb)
                    {
                        sb.Append(ff.DataField).Append("_file,");
                    }
                }
                sb.Append(PrimaryKey);
                return sb.ToString().Trim(new char[] { ',' });
            }
        }
    }
}
