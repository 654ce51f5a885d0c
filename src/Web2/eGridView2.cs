/*
 * Builds an HTML table from a DataTable, with one cell per configured column, plus a pager strip
 * beneath it. Callers set DataSource and PrimaryKey and add columns through the AddColumn,
 * AddLinkColumn and AddFileUpload2Column helpers. They then either call Render, or set RenderTo
 * and call ShowGrid. Render stores the grid in session under a hash of the page URL and registers
 * scripts that create and load a client-side eGridView object. ShowGrid writes GetHTML's markup
 * into the container. GetHTML formats each value from the column's DataType and DataFormat, then
 * chooses link, file-list or plain cell markup by the column's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace eMIS.Web2
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// 网格
    /// </summary>
    [Serializable]
    public class eGridView2 : eWebControl
    {
        /// <summary>
        /// Starts at -1 and becomes 0 when SelectCommandText is assigned or 1 when TableName is
        /// assigned; whichever setter ran last decides the value.
        /// </summary>
        private int _dataSourceFlag = -1;
        private IList<eGridViewField> _columns = new List<eGridViewField>();
        private string _selectCommandText = string.Empty;
        private string _tableName = string.Empty;
        private string _orderBy = string.Empty;
        private string _where = string.Empty;
        /// <summary>
        /// A negative count means the total is unknown, and PageCount then reports 0 pages.
        /// </summary>
        private int _recordCount = -1;
        /// <summary>
        /// Container that ShowGrid writes into; it is set by the RenderTo property or by Render.
        /// </summary>
        private HtmlGenericControl _div1 = null;
        private DataTable _dataTable = null;
        private int _pageSize = 10;
        private HiddenField _actionField = new HiddenField();
        private HiddenField _keyValueField = new HiddenField();
        private HiddenField _pageIndexField = new HiddenField();

        public bool DisplayGrid { get; set; }//自动构建界面,渲染到指定容器中.
        public bool DisplayForm { get; set; }//自动构建表单界面,渲染到指定容器中.
        public int BorderWidth { get; set; }//边框粗细
        public string BorderColor { get; set; }//边框颜色

        #region 属性
        /// <summary>
        /// 数据源标记(-1:未确定;0:SQL语句;1:表格)
        /// </summary>
        public int DataSourceFlag { get { return _dataSourceFlag; } }
        /// <summary>
        /// Assigning a page size also switches paging on, so AllowPaging must be set after PageSize
        /// if paging has to stay off.
        /// </summary>
        public int PageSize { get { return _pageSize; } set { _pageSize = value; this.AllowPaging = true; } }
        /// <summary>
        /// One-based page number; GetHTML raises any value below 1 to 1 before rendering.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageCount
        {
            get
            {
                // Rounds up to cover a partly filled last page: 23 records at 10 per page gives
                // ceil(2.3) = 3 pages.
                return this._recordCount < 0 ? 0 : (int)Math.Ceiling(Convert.ToDouble(this._recordCount) / Convert.ToDouble(this._pageSize));
            }
        }
        public int RecordCount { get { return _recordCount; } set { _recordCount = value; } }
        public int RowHeight { get; set; }
        public bool AllowPaging { get; set; }
        public bool AllowSorting { get; set; }

        public string CssClass { get; set; }
        /// <summary>
        /// Writes the base field directly, so unlike the base class's ResourcesPath setter it keeps
        /// a trailing slash.
        /// </summary>
        public string ResourcePath { get { return this._resourcesPath; } set { this._resourcesPath = value; } }
        public string SelectCommandText
        {
            get { return this._selectCommandText; }
            set 
            { 
                this._selectCommandText = value;
                this._dataSourceFlag = 0;//selectcommandtext
                 
            }
        }
        public string TableName
        {
            get { return this._tableName; }
            set 
            { 
                this._tableName = value;
                this._dataSourceFlag = 1;//tablename
                 
            }
        }
        /// <summary>
        /// OrderBy and Sort share one field, and Where, Filter and FilterExpression share another,
        /// so setting any alias replaces what the others return.
        /// </summary>
        public string OrderBy { get { return _orderBy; } set { _orderBy = value; } }
        public string Sort { get { return _orderBy; } set { _orderBy = value; } }
        public string Where { get { return _where; } set { _where = value; } }
        public string Filter { get { return _where; } set { _where = value; } }
        public string FilterExpression { get { return _where; } set { _where = value; } }
        public DataTable DataSource
        {
            get { return this._dataTable; }
            set{this._dataTable = value;}
        }
        /// <summary>
        /// GetHTML renders the header cells and row cells in the order of this list.
        /// </summary>
        public IList<eGridViewField> Columns { get { return this._columns; } }
        /// <summary>
        /// Column name read from every data row in GetHTML; the DataRow indexer throws if it does
        /// not name a column of DataSource.
        /// </summary>
        public string PrimaryKey { get; set; }
        public HtmlGenericControl RenderTo { set { _div1 = value; } }
        /// <summary>
        /// Name of a client function; when non-empty, each row's double click calls it with that
        /// row's key value.
        /// </summary>
        public string RowDoubleClickHandler { get; set; }
        #endregion

        #region 公共方法
        /// <summary>
        /// A grid built without an id is named grid1.
        /// </summary>
        public eGridView2():this("grid1"){}
        public eGridView2(string id)
        {
            this.BorderWidth = 1;
            this.BorderColor = "#000000";
            this.PageIndex = 1;
            this.RowHeight = 22;
            this.AllowPaging=false;
            this.AllowSorting=false;
            this.DisplayGrid = true;
            this.CssClass="grid_class0";
            this.DisplayForm = false;
            // The id becomes the client variable name and the prefix of element ids in the
            // generated script and markup, so it must be a valid script identifier.
            this._id = id;
            RowDoubleClickHandler = string.Empty;
        }

        public HiddenField _ActionState { get { return this._actionField; } }

        /// <summary>
        /// 添加字段
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="dataField"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public eGridViewField AddColumn(string headerText, string dataField, double width)
        {
            // DataFormat stays empty here, so GetHTML shows the raw value's ToString for this
            // column.
            eGridViewField col = new eGridViewField(headerText, dataField);
            col.Width = width;
            this._columns.Add(col);
            return col;
        }

        /// <summary>
        /// A non-empty format makes GetHTML convert the value by dbType before formatting it; for
        /// example, DbType.Double with "0.00" renders 3.14159 as 3.14.
        /// </summary>
        public eGridViewField AddColumn(string headerText, string dataField, double width, DbType dbType, string format)
        {
            eGridViewField col = new eGridViewField(headerText, dataField);
            col.Width = width;
            col.DataType = dbType;
            col.DataFormat = format;
            this._columns.Add(col);
            return col;
        }

        /// <summary>
        /// 添加链接字段
        /// </summary>
        /// <param name="headerText"></param>
        /// <param name="dataField"></param>
        /// <param name="displayField"></param>
        /// <param name="clickHandler"></param>
        /// <param name="nullOrEmptyText"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public eGridViewField AddLinkColumn(string headerText, string dataField, string displayField, 
            string clickHandler, string nullOrEmptyText, double width)
        {
            // displayField selects the column shown as link text, and dataField supplies the value
            // passed to clickHandler. nullOrEmptyText replaces an empty display value.
            eGridViewLinkField col = new eGridViewLinkField(headerText, dataField);
            col.Width = width;
            col.ClickHandler = clickHandler;
            col.DisplayField = displayField;
            col.NullOrEmptyText = nullOrEmptyText;
            this._columns.Add(col);
            return col;
        }

        public eGridViewField AddLinkColumn(string headerText, string dataField, string clickHandler,
            string text, double width)
        {
            // A non-empty text is shown as the link text in every row instead of the cell value.
            eGridViewLinkField col = new eGridViewLinkField(headerText, dataField, text);
            col.Width = width;
            col.ClickHandler = clickHandler;
            this._columns.Add(col);
            return col;
        }

        public eGridViewField AddLinkColumn(string headerText, string dataField, string clickHandler,
             double width)
        {
            // With no display field and no text, the column's Text falls back to HeaderText, so
            // every row's link reads as the header text.
            eGridViewLinkField col = new eGridViewLinkField(headerText, dataField);
            col.Width = width;
            col.ClickHandler = clickHandler;
            this._columns.Add(col);
            return col;
        }

        public eGridViewFileUpload2Field AddFileUpload2Column(string headerText, string dataField, string uploadPath,
             double width)
        {
            // This constructor sets HideFileName, so file names are shown as numbered labels
            // unless the caller clears it.
            eGridViewFileUpload2Field col = new eGridViewFileUpload2Field(headerText, dataField);
            col.Width = width;
            // The setter turns backslashes into slashes and drops trailing slashes; a null value
            // makes Replace throw.
            col.UploadPath = uploadPath;
            this._columns.Add(col);
            return col;
        }

        public void Render(HtmlGenericControl div1)
        {
            // Keeps the container so that ShowGrid can be called later without passing it again.
            this._div1 = div1;
            // The key is a hash of the request URL plus _id, so the same grid on the same URL maps
            // to the same session entry. The entry holds the whole control, including its columns
            // and data table.
            UniqueID = this.GetUniqueID(div1.Page.Request.Url.ToString());
            div1.Page.Session[UniqueID] = this;
            RegisterClientScript(div1.Page);

            StringBuilder sb = new StringBuilder();

            // The {0} argument carries the session key and {1} becomes a global client variable;
            // for the id grid1 this emits var grid1 = new eGridView('<key>','grid1');
            sb.AppendFormat("var {1} = new eGridView('{0}','{1}');", UniqueID, this.ID);
            sb.AppendFormat("{0}.renderTo='{1}';",this.ID,div1.ID);
            sb.AppendFormat("_resourcesPath =\"{0}\";",this._resourcesPath);
            // Both keys include _id so that two grids on one page register separate blocks.
            // ClientScriptManager ignores a second registration with the same type and key.
            div1.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), string.Format("_grid_{0}_config", this._id), sb.ToString(), true);
            // The startup script is emitted after the config block, so the variable that load() is
            // called on already exists.
            div1.Page.ClientScript.RegisterStartupScript(this.GetType(),"_grid_" + this._id + "_load",this._id+".load();",true);

        }

        public void RegisterClientScript(System.Web.UI.Page page)
        {
            // The checks let several grids on one page include each script file only once.
            if (!page.ClientScript.IsClientScriptIncludeRegistered("_emis_web2_grid_js"))
                page.ClientScript.RegisterClientScriptInclude("_emis_web2_grid_js", string.Format("{0}/js/emis.web2.gridview.js", this._resourcesPath));
            if (!page.ClientScript.IsClientScriptIncludeRegistered("_emis_web2_js"))
                page.ClientScript.RegisterClientScriptInclude("_emis_web2_js", string.Format("{0}/js/emis.web.js", this._resourcesPath));
        }

        /// <summary>
        /// 展示界面
        /// </summary>
        public void ShowGrid()
        {
            // ShowGrid throws unless RenderTo or Render has supplied a container first.
            if (this._div1 == null)
            {
                throw new Exception("呈现容器未指定");
            }
            _div1.InnerHtml= this.GetHTML();
        }

        /// <summary>
        /// Requires DataSource to be set, because the row loop reads it directly, and PrimaryKey to
        /// name one of its columns.
        /// </summary>
        public string GetHTML()
        {
            if (this.PageIndex < 1)
                this.PageIndex = 1;

            StringBuilder sb = new 
                StringBuilder();

            sb.Append("<table border='1' cellspacing='0' cellpadding='4' class='").Append(this.CssClass).Append("'>");
            //显示列表标题行
            sb.Append("<tr style='background-color:#eeeeee;font-weight:bold;'>");
            // The grid's client variable is passed unquoted, so _selectAll receives the object
            // itself rather than its name.
            sb.AppendFormat("<td style='width:15px;'><input type='checkbox' id='{0}_ckbSelectAll' onclick='_selectAll({0},this)'></td>", _id);
            foreach (eGridViewField col in this.Columns)
            {
                sb.Append("<td >").Append(col.HeaderText).Append("</td>");
            }
            sb.Append("</tr>");

            //显示数据内容行
            string cellValue = "", keyValue="";
            int rowIndex = 0;
            foreach (DataRow row in this._dataTable.Rows)
            {
                keyValue = Convert.ToString(row[PrimaryKey]);
                sb.Append("<tr onmouseover=\"this.className='gridhover'\" onmouseout=\"this.className='gridout'\"");
                if (this.RowDoubleClickHandler.Length > 0)
                {
                    // JsAttr escapes the key for a script string literal and then for an HTML
                    // attribute, because the call sits inside a quoted ondblclick.
                    sb.AppendFormat(" ondblclick=\"{0}('{1}')\"", this.RowDoubleClickHandler, JsAttr(keyValue));
                }
                sb.Append(">");
                //加载选择行.
                sb.AppendFormat("<td><input type='checkbox' name='{2}_ckbrow' id='{2}_ckb{0}' value='{1}'/></td>", rowIndex, HttpUtility.HtmlAttributeEncode(keyValue), this._id);
                foreach (eGridViewField col in this.Columns)
                {
                    // Without a format, the raw value's ToString is used, and a DBNull value turns
                    // into an empty string.
                    if (col.DataFormat.Length == 0)
                    {
                        cellValue = row[col.DisplayField].ToString();
                    }else
                    {
                        if (Convert.IsDBNull(row[col.DisplayField]))
                        {
                            cellValue = "";
                        }else
                        {
                            object o=row[col.DisplayField];
                            // DataType selects the conversion that the format applies to. Any
                            // other DbType ignores DataFormat and produces the plain string.
                            switch (col.DataType)
                            {
                                case DbType.Date:
                                    case DbType.DateTime:
                                    case DbType.Time:
                                        cellValue = Convert.ToDateTime(o).ToString(col.DataFormat);
                                        break;
                                    case DbType.Double:
                                    case DbType.VarNumeric:
                                        cellValue = Convert.ToDouble(o).ToString(col.DataFormat);
                                        break;
                                    case DbType.Decimal:
                                        cellValue = Convert.ToDecimal(o).ToString(col.DataFormat);
                                        break;
                                    default:
                                        cellValue = Convert.ToString(o);
                                        break;
                            }
                        }
                    }
                    // An empty link value is replaced by NullOrEmptyText exactly as given, while
                    // real values are HTML-encoded before output.
                    if (col is eGridViewLinkField)
                    {
                        if (cellValue.Length==0)
                        {
                            cellValue = col.NullOrEmptyText;
                        }
                        else
                        {
                            cellValue = HttpUtility.HtmlEncode(cellValue);
                        }
                        // The handler receives the DataField value, which can differ from the
                        // displayed DisplayField. A non-empty col.Text replaces the cell text
                        // shown.
                        sb.AppendFormat("<td><span class='celllink' onclick=\"{0}('{1}')\">{2}</span></td>",
                            ((eGridViewLinkField)col).ClickHandler, JsAttr(Convert.ToString(row[col.DataField])),col.Text.Length>0?col.Text:cellValue);
                    } else if(col is eGridViewFileUpload2Field){
                        // The cell holds file names separated by '|', and empty pieces are
                        // skipped. For example, a.pdf||b.doc yields two links, numbered 1 and 2
                        // when names are hidden.
                        string[] files=cellValue.Split('|');
                        StringBuilder fileSb = new StringBuilder();
                        int i=0;
                        foreach (string item in files) {
                            if(item.Length>0){
                                i++;
                                eGridViewFileUpload2Field fileField=(eGridViewFileUpload2Field)col;
                                // Hidden names get a fixed 30px width, otherwise
                                // FileNameDisplayWidth is used. _showFile receives UploadPath, a
                                // slash and the file name.
                                fileSb.AppendFormat("<span class='fileupload' onclick=\"_showFile('{1}/{0}')\" title='{4}' style='width:{3}'>{2}</span>&nbsp;&nbsp;",
                                    JsAttr(item),fileField.UploadPath,fileField.HideFileName?string.Format("附件{0}",i):HttpUtility.HtmlEncode(item),fileField.HideFileName?"30px":fileField.FileNameDisplayWidth,
                                    HttpUtility.HtmlAttributeEncode(item));
                            }
                        }
                        sb.AppendFormat("<td>{0}</td>", fileSb.ToString());
                    }else{
                        // A plain cell's click passes the grid variable and the zero-based row
                        // index to _onrowclick.
                        sb.AppendFormat("<td onclick='_onrowclick({0},{1})'>{2}</td>", this._id, rowIndex, HttpUtility.HtmlEncode(cellValue));
                    }
                }
                sb.Append("</tr>");
                rowIndex++;
            }
            sb.Append("</table>");
            // The pager lists page 1, a window of up to three pages on each side of PageIndex, and
            // the last page. For PageCount 20 and PageIndex 10, i = 7 and j = 13, giving [1] ...
            // [7]..[13] ... [20].
            if (AllowPaging) {
                //显示分页
                int i = Math.Max(2, this.PageIndex - 3);
                // Capping the window at PageCount - 1 keeps the last page out of it, so the last
                // page is added exactly once below.
                int j = Math.Min(this.PageCount - 1, this.PageIndex + 3);
                IList<int> pages = new List<int>();
                pages.Add(1);
                for (int p = i; p <= j; p++)
                {
                    pages.Add(p);
                }
                // When PageCount is 0 or 1 the window is empty and nothing is added here, so only
                // page 1 is listed.
                if (this.PageCount > pages[pages.Count - 1])
                {
                    pages.Add(this.PageCount);
                }
                sb.Append("<div>");
                for (int p = 0; p < pages.Count; p++)
                {
                    if (p > 0)
                    {
                        // An ellipsis marks each place where consecutive listed page numbers skip
                        // values.
                        if (pages[p] - pages[p - 1] > 1)
                        {
                            sb.Append("&nbsp;...&nbsp;");
                        }
                    }
                    // The current page is bold and not clickable.
                    if (pages[p] == this.PageIndex)
                    {
                        sb.Append("&nbsp;<span><b>[").Append(pages[p]).Append("]</b></span>&nbsp;");
                    }
                    else
                    {
                        // Every other page calls the client grid's page method with its number.
                        sb.Append(string.Format("&nbsp;<span class='celllink' onclick='{0}.page({1})'>[{1}]</span>&nbsp;", this._id, pages[p]));
                    }
                }
                sb.Append("</div>");
            }
            return sb.ToString();
        }

        private static string JsAttr(string value)
        {
            // A null value becomes an empty string. Script escaping is applied first and attribute
            // encoding last, because the browser decodes the attribute before the script parser
            // reads the string.
            return HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(value ?? string.Empty));
        }

        private void Delete()
        {
        }
        private void Modify()
        {

        }
        #endregion

        /// <summary>
        /// Read through an eGridView2 reference, this computed URL is returned in place of the base
        /// class's stored Style value.
        /// </summary>
        public String Style
        {
            get
            {
                return _resourcesPath.TrimEnd('/') + "/css/emis_web2_gridview.css";
            }
        }
        public void AppendStyle(HtmlLink link)
        {
            // Existing attributes are removed first, so the link ends up carrying only these
            // three. For example, a resources path of /res/ gives /res/css/emis_web2_gridview.css.
            link.Attributes.Clear();
            link.Attributes.Add("type", "text/css");
            link.Attributes.Add("rel", "Stylesheet");
            link.Attributes.Add("href", _resourcesPath.TrimEnd('/') + "/css/emis_web2_gridview.css");
        }
    }

}
