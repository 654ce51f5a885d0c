/*
 * Renders a server-side data grid into an HTML div and routes the posted action between the grid
 * and a companion eFormView. The constructors add hidden action, key and page-index fields to the
 * form. Render then reads the posted action, deletes the posted keys when asked, and either builds
 * the grid markup or hands the div to FormView. Rows come from SQL text, from a table name with
 * Where and OrderBy, or from a supplied DataTable, whichever setter ran last. They are paged and
 * written with checkboxes and page links as one HTML string, and the shared scripts and stylesheet
 * are registered.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data;
using System.Collections.Generic;

using eMIS.Data;
using eMIS.Properties;

namespace eMIS.Web
{
    public class eGridView
    {
        public bool DisplayGrid { get; set; }
        public bool DisplayForm { get; set; }

        private HtmlForm _form1 = null;
        private HtmlGenericControl _div1 = null;
        private string _connString = null;
        /// <summary>
        /// Default provider; the single-form constructor keeps it and leaves _connString null, so
        /// database loading and Delete rely on one of the other two constructors.
        /// </summary>
        private eDbcnProviders _provider = eDbcnProviders.eSqlClient;

        /// <summary>
        /// The three hidden fields carry the client-side action, the selected keys and the page
        /// number back on postback; their IDs come from Namer and their values are read back
        /// through Request.
        /// </summary>
        private HiddenField _actionField = new HiddenField();
        private HiddenField _keyValueField = new HiddenField();
        private HiddenField _pageIndexField = new HiddenField();

        /// <summary>
        /// -1 means no source has been set, which makes LoadData throw; each source setter
        /// overwrites the flag, so only the most recently assigned source is used.
        /// </summary>
        private int _dataSourceFlag = -1;                     //0 for select command text, 1 for tablename ,2 for datatable
        private IList<eGridViewField> _columns = new List<eGridViewField>();
        private string _selectCommandText = String.Empty;
        private string _tableName = String.Empty;
        private string _orderBy = String.Empty;
        private string _where = String.Empty;
        private string _resourcePath = String.Empty;

        /// <summary>
        /// Stays -1 until a paged database load or a DataTable load sets it; PageCount treats a
        /// negative count as zero pages.
        /// </summary>
        private int _recordCount = -1;    //totalcount
        private DataTable _dataTable = null;

        public int BorderWidth { get; set; }
        public string BorderColor { get; set; }

        #region 属性
        private int _pageSize = 10;
        /// <summary>
        /// Assigning a page size also turns paging on; setting AllowPaging to false afterwards
        /// turns it off again.
        /// </summary>
        public int PageSize
        {
            get
            {
                return _pageSize;
            }
            set
            {
                _pageSize = value;
                this.AllowPaging = true;
            }
        }
        /// <summary>
        /// One-based; ShowGrid overwrites it from the posted page field before loading, so a value
        /// set in code is replaced on each grid render.
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// Rounds up: 25 records at 10 per page give 2.5, so 3 pages; before any count is known the
        /// result is 0.
        /// </summary>
        public int PageCount
        {
            get
            {
                return _recordCount < 0 ? 0 : (int)Math.Ceiling(Convert.ToDouble(_recordCount) / Convert.ToDouble(_pageSize));
            }
        }
        public int RowHeight { get; set; }

        public bool AllowPaging { get; set; }
        public bool AllowSorting { get; set; }
        public string CssClass { get; set; }

        /// <summary>
        /// 引用资源存储路径，例如   /emis/images/
        /// </summary>
        public string ResourcePath
        {
            get
            {
                return _resourcePath;
            }
            set
            {
                _resourcePath = value;
            }
        }

        /// <summary>
        /// Used as-is as the adapter's select text; Where and OrderBy are not applied in this mode.
        /// </summary>
        public string SelectCommandText
        {
            get
            {
                return _selectCommandText;
            }
            set
            {
                _selectCommandText = value;
                _dataSourceFlag = 0;
            }
        }

        /// <summary>
        /// Selects table mode, in which LoadData composes the select from this name plus Where and
        /// OrderBy.
        /// </summary>
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
                _dataSourceFlag = 1;
            }
        }

        public string OrderBy
        {
            get
            {
                return _orderBy;
            }
            set
            {
                _orderBy = value;
            }
        }

        /// <summary>
        /// Same backing field as OrderBy, so either name reads and writes the same ordering.
        /// </summary>
        public string Sort
        {
            get
            {
                return _orderBy;
            }
            set
            {
                _orderBy = value;
            }
        }

        public string Where
        {
            get
            {
                return _where;
            }
            set
            {
                _where = value;
            }
        }

        /// <summary>
        /// Filter and FilterExpression are aliases of Where over the same field.
        /// </summary>
        public string Filter
        {
            get
            {
                return _where;
            }
            set
            {
                _where = value;
            }
        }

        public string FilterExpression
        {
            get
            {
                return _where;
            }
            set
            {
                _where = value;
            }
        }

        /// <summary>
        /// Write-only; the DataTable is kept by reference and, with paging on, LoadData removes
        /// rows from that same table.
        /// </summary>
        public DataTable DataSource
        {
            set
            {
                _dataTable = value;
                _dataSourceFlag = 2;
            }
        }

        /// <summary>
        /// Alias of DataSource with the same effect on the source flag.
        /// </summary>
        public DataTable Data
        {
            set
            {
                _dataTable = value;
                _dataSourceFlag = 2;
            }
        }

        public IList<eGridViewField> Columns
        {
            get
            {
                return _columns;
            }
        }

        /// <summary>
        /// Column read from each row for the checkbox value and the double-click argument; it must
        /// exist in the loaded table, or the DataRow lookup throws.
        /// </summary>
        public string PrimaryKey { get; set; }
        /// <summary>
        /// Sets the container without rendering; Render later replaces it with its own argument.
        /// </summary>
        public HtmlGenericControl RenderTo
        {
            set
            {
                _div1 = value;
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// When enabled, each row's ondblclick calls the JavaScript function named by
        /// RowDoubleClickHandler with that row's key.
        /// </summary>
        public bool EnableRowDoubleClick { get; set; }
        public string RowDoubleClickHandler { get; set; }
        #endregion

        /// <summary>
        /// Turns off view state for the whole page and adds the three hidden fields to the form; a
        /// second instance on the same form would add fields with the same IDs again.
        /// </summary>
        public eGridView(HtmlForm form1)
        {
            this.BorderWidth = 1;
            this.BorderColor = "#000000";
            this.PageIndex = 1;
            this.RowHeight = 22;
            this.AllowPaging = false;
            this.AllowSorting = false;
            this.DisplayGrid = true;
            this.DisplayForm = false;
            this.CssClass = "grid_class0";

            _form1 = form1;
            _form1.Page.EnableViewState = false;

            this.EnableRowDoubleClick = true;
            this.RowDoubleClickHandler = "_onrowdblclick";

            _actionField.ID = Namer.c_emis_action_field_name;
            _form1.Controls.Add(_actionField);
            _keyValueField.ID = Namer.c_emis_keyValue_field_name;
            _keyValueField.Value = "";
            _form1.Controls.Add(_keyValueField);
            _pageIndexField.ID = Namer.c_emis_page_field_name;
            _form1.Controls.Add(_pageIndexField);
        }

        /// <summary>
        /// Takes the provider and connection string from the decoded config item and builds the
        /// companion FormView against the same connection.
        /// </summary>
        public eGridView(HtmlForm form1, string configString): this(form1)
        {
            WebConfigItem ci = WebConfigManager.Decode(configString);
            _provider = ci.Provider;
            _connString = ci.ConnectionString;
            FormView = new eFormView(form1, _connString, _provider);
        }


        public eGridView(HtmlForm form1, string connString, eDbcnProviders provider): this(form1)
        {
            _connString = connString;
            _provider = provider;
            FormView = new eFormView(_form1, _connString, _provider);
        }

        /// <summary>
        /// The two connection-aware constructors create it; with the single-form constructor it
        /// stays null, yet Render's edit, save and add branches and Delete all use it.
        /// </summary>
        public eFormView FormView;

        /// <summary>
        /// Exposes the action hidden field so page code can read or preset the action.
        /// </summary>
        public HiddenField _ActionState
        {
            get
            {
                return _actionField;
            }
        }

        /// <summary>
        /// add a column
        /// </summary>
        /// <param name="headerText">header text displayed on the view head</param>
        /// <param name="dataField">the data field of data source for this column</param>
        /// <param name="width">width</param>
        /// <returns></returns>
        public eGridViewField AddColumn(string headerText, string dataField, double width)
        {
            // Columns are appended in call order, which becomes the left-to-right order of header
            // and data cells; the returned object can still be adjusted.
            eGridViewField column = new eGridViewField(headerText, dataField);
            column.Width = width;
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// The format only takes effect for date, time, double, VarNumeric and decimal types; any
        /// other DbType shows the value unformatted.
        /// </summary>
        public eGridViewField AddColumn(string headerText, string dataField, double width, DbType dbType, string format)
        {
            eGridViewField column = new eGridViewField(headerText, dataField);
            column.Width = width;
            column.DataType = dbType;
            column.DataFormat = format;
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// The handler receives the dataField value while the cell shows displayField; because a
        /// display field is set, Text is empty, so each row shows its own value, or nullOrEmptyText
        /// when that is empty.
        /// </summary>
        public eGridViewField AddLinkColumn(string headerText, string dataField, string displayField, string clickHandler, string nullOrEmptyText, double width)
        {
            eGridViewField column = new eGridViewField(headerText, dataField);
            column.Width = width;
            column.ClickHandler = clickHandler;
            column.DisplayField = displayField;
            column.NullOrEmptyText = nullOrEmptyText;
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// Every row shows the same fixed text as the link label, while the handler still receives
        /// that row's dataField value.
        /// </summary>
        public eGridViewField AddLinkColumn(string headerText, string dataField, string clickHandler, string text, double width)
        {
            eGridViewField column = new eGridViewField(headerText, dataField, text);
            column.Width = width;
            column.ClickHandler = clickHandler;
            _columns.Add(column);
            return column;
        }

        /// <summary>
        /// add a link column
        /// </summary>
        /// <param name="headerText">header text displayed on the view head</param>
        /// <param name="dataField">the data field of data source for this column</param>
        /// <param name="clickHandler">the handler</param>
        /// <param name="width">width</param>
        /// <returns></returns>
        public eGridViewField AddLinkColumn(string headerText, string dataField, string clickHandler, double width)
        {
            // No text or display field is given, so Text falls back to headerText and every row's
            // link shows the header text.
            eGridViewField column = new eGridViewField(headerText, dataField);
            column.Width = width;
            column.ClickHandler = clickHandler;
            _columns.Add(column);
            return column;
        }

        public void Render(HtmlGenericControl div1)
        {
            Render(div1, true);
        }

        public void Render(HtmlGenericControl div1, bool isAppendStyle)
        {
            _div1 = div1;
            // Reads the posted value from Request rather than from the hidden field's Value; an
            // empty or absent action means a plain grid display.
            String action = _form1.Page.Request[Namer.c_emis_action_field_name];//because of the problem of caching

            if (String.IsNullOrEmpty(action))
            {
                action = Namer.c_emis_action_select;
            }
            // An action outside the five known values renders nothing into the div, but scripts
            // and styles are still registered below.
            switch (action)
            {
                case Namer.c_emis_action_select:
                    {
                        ShowGrid();
                        break;
                    }
                case Namer.c_emis_action_delete:
                    {
                        // Deletion runs before ShowGrid so that the reloaded rows no longer
                        // include the deleted keys.
                        Delete();
                        ShowGrid();
                        break;
                    }
                case Namer.c_emis_action_edit:
                case Namer.c_emis_action_save:
                case Namer.c_emis_action_add:
                    {
                        // The form view takes over the same div, so no grid is built on these
                        // requests.
                        FormView.Render(div1);
                        break;
                    }
            }

            RegisterClientScript(div1.Page);
            if (isAppendStyle)
            {
                AppendStyle(div1.Page);
            }
        }

        /// <summary>
        /// Maps the posted action the same way Render does and returns grid or form, so page code
        /// can show the matching panel; an unknown action gives an empty string.
        /// </summary>
        public string DisplayPanel
        {
            get
            {
                string ret = "";
                string action = _form1.Page.Request[Namer.c_emis_action_field_name];
                if (String.IsNullOrEmpty(action))
                {
                    action = Namer.c_emis_action_select;
                }
                switch (action)
                {
                    case Namer.c_emis_action_select:
                    case Namer.c_emis_action_delete:
                        {
                            ret = "grid";
                            break;
                        }
                    case Namer.c_emis_action_edit:
                    case Namer.c_emis_action_save:
                    case Namer.c_emis_action_add:
                        {
                            ret = "form";
                            break;
                        }
                }
                return ret;
            }
        }

        /// <summary>
        /// Both blocks are registered under fixed keys and this type, so rendering several times on
        /// one page adds each script once.
        /// </summary>
        private void RegisterClientScript(System.Web.UI.Page page)
        {
            if (!page.ClientScript.IsClientScriptBlockRegistered("_emis_web_grid_js"))
            {
                page.ClientScript.RegisterClientScriptBlock(GetType(), "_emis_web_grid_js", Resources.emis_web_gridview_js, true);
            }
            if (!page.ClientScript.IsClientScriptBlockRegistered("_emis_web_js"))
            {
                page.ClientScript.RegisterClientScriptBlock(GetType(), "_emis_web_js", Resources.emis_web_js, true);
            }
        }

        #region load data
        /// <summary>
        /// Fills _dataTable and _recordCount from the chosen source; with paging on, only the
        /// requested page's rows remain, and a database load without paging leaves the count
        /// unchanged.
        /// </summary>
        private void LoadData()
        {
            if (_dataSourceFlag == 2)
            {
                // Counted before trimming, so PageCount reflects the whole table rather than the
                // current page.
                _recordCount = _dataTable.Rows.Count;
                if (AllowPaging)
                {
                    // Rows before the page are dropped from the front: page 3 at size 10 removes
                    // 20 rows, so a 25-row table keeps its last 5.
                    int firstRemoveIndex = (PageIndex - 1) * _pageSize;//according to cs logic .but JS is different
                    while (firstRemoveIndex > 0 && _dataTable.Rows.Count > 0)
                    {
                        _dataTable.Rows.RemoveAt(0);
                        firstRemoveIndex--;
                    }

                    // Whatever exceeds one page is then cut from the end; with 35 rows left at
                    // size 10, 25 rows are removed.
                    while (_dataTable.Rows.Count > _pageSize)
                    {
                        _dataTable.Rows.RemoveAt(_pageSize);
                    }
                }
            }
            else
            {
                eDbManager dbmgr = new eDbManager(_connString, _provider);
                eDataAdapter da = dbmgr.CreateDataAdapter();
                if (_dataSourceFlag == 0)
                {
                    _dataTable = new DataTable();
                    da.SelectCommandText = SelectCommandText;
                    if (AllowPaging)
                    {
                        // The adapter receives PageIndex as held here, one-based, together with
                        // PageSize; the total is fetched after the fill.
                        da.Fill(_dataTable, PageIndex, PageSize);
                        _recordCount = da.GetRecordCount();
                    }
                    else
                    {
                        da.Fill(_dataTable);
                    }
                }
                else if (_dataSourceFlag == 1)
                {
                    _dataTable = new DataTable();
                    string sql = "select * from {0} {1} {2}";

                    // Empty Where or OrderBy drops its clause; table Orders with Where status=1
                    // and no ordering gives select * from Orders where status=1 followed by a
                    // blank.
                    da.SelectCommandText = String.Format(sql, TableName, _where.Length == 0 ? "" : "where " + _where, _orderBy.Length == 0 ? "" : " order by " + _orderBy);
                    _dataTable.TableName = TableName;
                    if (AllowPaging)
                    {
                        da.Fill(_dataTable, PageIndex, PageSize);
                        _recordCount = da.GetRecordCount();
                    }
                    else
                    {
                        da.Fill(_dataTable);
                    }
                }
                else if (_dataSourceFlag == 2)
                {
                    //done
                    return;
                }
                else
                {
                    // Reached only when no source setter has run.
                    throw new Exception("未定义数据来源！");
                }
            }

        }
        #endregion

        /// <summary>
        /// Throws without a container from Render or RenderTo; otherwise it reads the page number,
        /// writes the header, loads data, emits one row per DataRow and optional page links, then
        /// replaces the div's whole content.
        /// </summary>
        private void ShowGrid()
        {
            if (this._div1 == null)
            {
                throw new Exception("呈现容器未指定");
            }

            if (String.IsNullOrEmpty(_form1.Page.Request[Namer.c_emis_page_field_name]))
            {
                PageIndex = 1;
            }
            else
            {
                // Convert.ToInt16 throws on non-numeric text and on values above 32767, so the
                // page field must hold a small integer.
                PageIndex = Convert.ToInt16(_form1.Page.Request[Namer.c_emis_page_field_name]);
            }

            StringBuilder ret = new StringBuilder();
            ret.Append("<table border='1' cellspacing='0' cellpadding='4' class='" + CssClass + "'>");

            //add a check box before  the first
            ret.Append("<tr style='background-color:#eeeeee;font-weight:bold;'>");
            // The select-all box calls the client _selectAll function; the row checkboxes below
            // share the name _ckbrow.
            ret.Append("<td style='width:15px;'><input type='checkbox' id='ckbSelectAll' onclick='_selectAll(this)'></td>");
            //Header
            foreach (eGridViewField c in Columns)
            {
                ret.Append(String.Format("<td >{0}</td>", c.HeaderText));
            }
            ret.Append("</tr>");

            //Fill Data
            LoadData();
            string val = ""; string keyvalue = "";
            // Numbers rendered rows from 0 on this page and ties checkbox id _ckb{n} to the
            // _onrowclick(n) calls in the same row.
            int rowid = 0;
            foreach (DataRow row in _dataTable.Rows)
            {
                // Convert.ToString turns a DBNull key into an empty string.
                keyvalue = Convert.ToString(row[PrimaryKey]);
                ret.Append("<tr onmouseover=\"this.className='gridhover'\" onmouseout=\"this.className='gridout'\" ");

                if (EnableRowDoubleClick)
                {
                    // The key is escaped for a JavaScript string first and then for the HTML
                    // attribute, matching the two contexts it is placed in.
                    ret.Append("ondblclick=\"" + RowDoubleClickHandler + "('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(keyvalue)) + "')\"");
                }
                ret.Append(">");
                ret.Append(String.Format("<td><input type='checkbox' name='_ckbrow' id='_ckb{0}' value='{1}'></td>", rowid, HttpUtility.HtmlAttributeEncode(keyvalue)));
                foreach (eGridViewField column in Columns)
                {
                    // Without a format the raw ToString is used, so DBNull shows as empty and
                    // numbers and dates appear in the server culture's default form.
                    if (column.DataFormat.Length == 0)
                    {
                        val = row[column.DisplayField].ToString();
                    }
                    else
                    {
                        if (Convert.IsDBNull(row[column.DisplayField]))
                        {
                            val = "";
                        }
                        else
                        {
                            object ot = row[column.DisplayField];
                            // The type picks the conversion the format applies to; a Decimal
                            // column with format N2 and value 1234.5 shows 1,234.50 under an
                            // English culture.
                            switch (column.DataType)
                            {
                                case DbType.Date:
                                case DbType.DateTime:
                                case DbType.Time:
                                    val = Convert.ToDateTime(ot).ToString(column.DataFormat);
                                    break;
                                case DbType.Double:
                                case DbType.VarNumeric:
                                    val = Convert.ToDouble(ot).ToString(column.DataFormat);
                                    break;
                                case DbType.Decimal:
                                    val = Convert.ToDecimal(ot).ToString(column.DataFormat);
                                    break;
                                // Other types ignore DataFormat.
                                default:
                                    val = Convert.ToString(ot);
                                    break;
                            }
                        }
                    }

                    if (column.IsLinkColumn)
                    {
                        // The substitute text is shown only when Text is empty, as it is for
                        // columns with a display field.
                        if (val.Length == 0)
                        {
                            val = column.NullOrEmptyText;
                        }

                        // The handler argument comes from DataField, while the visible value came
                        // from DisplayField.
                        ret.Append(String.Format("<td><span class='celllink' onclick=\"{0}('{1}')\">{2}</span></td>",
                            column.ClickHandler, HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Convert.ToString(row[column.DataField]))), column.Text.Length > 0 ? column.Text : HttpUtility.HtmlEncode(val)));
                    }
                    else
                    {
                        // Plain cells pass the row number, not the key, to _onrowclick.
                        ret.Append(String.Format("<td  onclick='_onrowclick({0})'>{1}</td>", rowid, HttpUtility.HtmlEncode(val)));
                    }
                }

                ret.Append("</tr>");
                rowid++;
            }
            ret.Append("</table>");

            #region page navigation
            // Shows page 1, up to three pages on either side of the current one, and the last
            // page, with ellipses over gaps: page 10 of 20 gives 1 ... 7 to 13 ... 20.
            if (AllowPaging)
            {
                int c1 = Math.Max(2, PageIndex - 3);
                // With PageCount 0 or 1, c2 falls below c1, the loop adds nothing and only [1] is
                // shown.
                int c2 = Math.Min(PageCount - 1, PageIndex + 3);

                IList<int> indexList = new List<int>();
                indexList.Add(1);
                for (int i = c1; i <= c2; i++)
                {
                    indexList.Add(i);
                }
                // The last page is added only when the window did not already end on it.
                if (PageCount > indexList[indexList.Count - 1])
                {
                    indexList.Add(PageCount);
                }
                ret.Append("<div>");
                for (int i = 0; i < indexList.Count; i++)
                {
                    if (i > 0)
                    {
                        if ((indexList[i] - indexList[i - 1]) > 1)
                        {
                            ret.Append("&nbsp;...&nbsp;");
                        }
                    }

                    // The current page is bold and not clickable; the others call the client _page
                    // function with their number.
                    if (indexList[i] == PageIndex)
                    {
                        ret.Append("&nbsp;<span><b>[" + indexList[i] + "]</b></span>&nbsp;");
                    }
                    else
                    {
                        ret.Append(String.Format("&nbsp;<span class='celllink' onclick='_page({0})'>[{0}]</span>&nbsp;", indexList[i]));
                    }
                }
                ret.Append("</div>");
            }
            #endregion
            _div1.InnerHtml = ret.ToString();
        }

        private void Execute(string action)
        {
            switch (action)
            {
                case Namer.c_emis_action_delete: Delete(); break;
                case Namer.c_emis_action_save: FormView.Save(); break;
            }
        }

        /// <summary>
        /// Deletes from FormView's table by FormView's key, not the grid's. The posted keys 3,7
        /// split into two values, the text becomes delete from T where K in('{0}','{1}'), and the
        /// key array is passed with it to ExecuteNonQuery. The key field must be present, since
        /// Split runs on it directly.
        /// </summary>
        private void Delete()
        {
            eDbManager dbmgr = new eDbManager(_connString, _provider);
            string sql = "delete from {0} where {1} in('{2}')";
            string keyvalue = _form1.Page.Request[Namer.c_emis_keyValue_field_name];
            string[] keys = keyvalue.Split(',');
            string[] marks = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                marks[i] = "{" + i + "}";
            }
            sql = String.Format(sql, FormView.TableName, FormView.PrimaryKey, string.Join("','", marks));
            eDbOperator dbo = dbmgr.CreateDbOperator();
            dbo.ExecuteNonQuery(sql, keys);
        }

        private void Modify()
        {

        }

        /// <summary>
        /// insert the css code in the page header .it only insert once ,even the render method invoke twice or more .
        /// </summary>
        /// <param name="page"></param>
        public void AppendStyle(Page page)
        {
            // Needs a server-side head; any header control with this ID, including one added by
            // other code, prevents insertion.
            foreach (System.Web.UI.Control c in page.Header.Controls)
            {
                if (c.ID == "_emis_web_gridview_style")
                {
                    return;
                }
            }
            HtmlGenericControl style1 = new HtmlGenericControl("style");
            style1.ID = "_emis_web_gridview_style";
            style1.Attributes.Add("type", "text/css");
            style1.InnerHtml = Properties.Resources.emis_web_gridview_css;
            page.Header.Controls.Add(style1);
        }
    }

    /// <summary>
    /// The field-name constants are the hidden field IDs and the Request keys eGridView reads, and
    /// the action constants are the values Render and DisplayPanel switch on, so client script must
    /// post exactly these strings.
    /// </summary>
    public class Namer
    {
        public const string c_emis_param_header = "_emis_";
        public const string c_emis_action_field_name = "_emis_action";
        public const string c_emis_keyValue_field_name = "_emis_keyvalue";
        public const string c_emis_page_field_name = "_emis_grid_pageindex";

        public const string c_emis_action_select = "select";
        public const string c_emis_action_delete = "delete";
        public const string c_emis_action_save = "save";
        public const string c_emis_action_edit = "edit";
        public const string c_emis_action_add = "add";

        public const string c_emis_function_name_save = "_save()";
        public const string c_emis_function_name_delete = "_delete()";
        public const string c_emis_function_name_return = "_return()";
        public const string c_emis_function_name_add = "_add()";
        public const string c_emis_function_name_modify = "_modify()";
        public const string c_emis_function_name_reload = "_reload()";
        public const string c_emis_function_name_select = "_select()";
        public const string c_emis_function_name_page = "_page()";
    }
}
