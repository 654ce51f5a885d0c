/*
 * Builds a data grid as an HTML string. The output is a header row with a select-all checkbox and
 * one cell per column, then one row per DataSource row, each led by a checkbox holding that row's
 * PrimaryKey value, then an optional pager of page links. Columns are eGridViewField objects added
 * through the AddColumn helpers, and the link and file-upload subclasses change how their cells
 * are written. Render(div1) instead registers a script that creates the client-side grid bound to
 * a div. SaveToSession keeps the whole instance in session under its unique id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Web.UI;
using eMIS.Web.Authorization;
using eMIS.Mysql.Data;
using System.Data.Common;

namespace eMIS.Web3
{
	/// <summary>
	/// web grid，用输出table的html写出grid结果
	/// </summary>
	[Serializable]
	public class eGridView : eWebControl
	{
		/// <summary>
		/// Stays -1 until a query source is chosen; SelectCommandText sets it to 0 and TableName
		/// sets it to 1, and whichever was set last wins.
		/// </summary>
		private int _dataSourceFlag = -1;
		private IList<eGridViewField> _columns = new List<eGridViewField>();
		private string _selectCommandText = string.Empty;
		private string _tableName = string.Empty;
		private string _orderBy = string.Empty;
		private string _where = string.Empty;
		/// <summary>
		/// -1 means the count is unknown, which PageCount turns into zero pages.
		/// </summary>
		private int _recordCount = -1;
		private DataTable _dataTable = null;
		private int _pageSize = 10;

		public bool DisplayGrid { get; set; }

		public bool DisplayForm { get; set; }

		/// <summary>
		/// 边线
		/// </summary>
		public int BorderWidth { get; set; }

		public string BorderColor { get; set; }

		public string DbConfigString
		{
			get;
			set;
		}

		public int DataSourceFlag
		{
			get { return this._dataSourceFlag; }
		}

		public int PageSize
		{
			get { return _pageSize; }
			// Setting a page size also switches paging on, so Render writes the pager without
			// AllowPaging being set separately.
			set { _pageSize = value; AllowPaging = true; }
		}

		public int PageIndex { get; set; }

		public int PageCount
		{
			// Rounds up: 25 records with a page size of 10 give ceiling(2.5) = 3 pages, and 0
			// records give 0 pages.
			get { return _recordCount < 0 ? 0 : (int)Math.Ceiling(Convert.ToDouble(this._recordCount) / Convert.ToDouble(this._pageSize)); }
		}

		public int RecordCount
		{
			get { return _recordCount; }
			set { _recordCount = value; }
		}

		public int RowHeight { get; set; }

		/// <summary>
		/// 允许分页
		/// </summary>
		public bool AllowPaging { get; set; }

		/// <summary>
		/// 允许排序
		/// </summary>
		public bool AllowSorting { get; set; }

		public string CssClass { get; set; }

		/// <summary>
		/// 查询SQL语句
		/// </summary>
		public string SelectCommandText
		{
			get { return this._selectCommandText; }
			set
			{
				this._selectCommandText = value;
				_dataSourceFlag = 0;
			}
		}

		/// <summary>
		/// 表名，作为查询SQL语句简写 用法：TableName = tablename:where子句
		/// </summary>
		public string TableName
		{
			get { return this._tableName; }
			set
			{
				this._tableName = value;
				_dataSourceFlag = 1;
			}
		}

		/// <summary>
		/// 排序方式
		/// </summary>
		public string OrderBy
		{
			get { return this._orderBy; }
			set { this._orderBy = value; }
		}

		public string Sort
		{
			get { return this._orderBy; }
			set { this._orderBy = value; }
		}

		/// <summary>
		/// 过滤条件
		/// </summary>
		public string Where
		{
			// Where, Filter and FilterExpression all read and write this one condition field, just
			// as OrderBy and Sort share one sort field.
			get { return this._where; }
			set { this._where = value; }
		}

		/// <summary>
		/// 过滤条件
		/// </summary>
		public string Filter
		{
			get { return this._where; }
			set { this._where = value; }
		}

		/// <summary>
		/// 过滤条件
		/// </summary>
		public string FilterExpression
		{
			get { return this._where; }
			set { this._where = value; }
		}

		/// <summary>
		/// Render iterates this table directly, so it must be set before Render is called.
		/// </summary>
		public DataTable DataSource
		{
			get { return this._dataTable; }
			set { this._dataTable = value; }
		}

		public IList<eGridViewField> Columns
		{
			get { return this._columns; }
		}

		/// <summary>
		/// Must name a column of DataSource, because Render reads it from every row for the
		/// checkbox value and the double-click argument.
		/// </summary>
		public string PrimaryKey
		{
			get;
			set;
		}

		public string RowDoubleClickHandler
		{
			get;
			set;
		}

		/// <summary>
		/// Both the client id and the unique id default to grid1, so two grids on one page need the
		/// two-argument constructor to keep their element ids and session keys apart.
		/// </summary>
		public eGridView()
			: this("grid1", "grid1")
		{ }

		/// <summary>
		/// 构造函数，接受页面的ID和UniqueID
		/// </summary>
		public eGridView(string id, string uniqueId)
		{
			BorderWidth = 1;
			BorderColor = "#000000";
			PageIndex = 1;
			RowHeight = 20;
			AllowPaging = false;
			AllowSorting = false;
			DisplayGrid = true;
			DisplayForm = false;
			CssClass = "grid_class0";
			this._id = id;
			this._uniqueId = uniqueId;
			// Render tests this string's Length, so it starts empty rather than null; an empty
			// value means no double-click handler is written.
			RowDoubleClickHandler = string.Empty;
		}

		/// <summary>
		/// 增加一个列
		/// </summary>
		public eGridViewField AddColumn(string headerText, string dataField, double width)
		{
			eGridViewField c = new eGridViewField(headerText, dataField);
			c.Width = width;
			this._columns.Add(c);
			return c;
		}

		/// <summary>
		/// 增加一个列
		/// </summary>
		public eGridViewField AddColumn(string headerText, string dataField, double width, DbType dbType, string format)
		{
			// DataType picks the conversion Render applies before formatting with DataFormat, so
			// the format has no effect for types outside the date, double and decimal groups.
			eGridViewField c = new eGridViewField(headerText, dataField) { Width = width, DataType = dbType, DataFormat = format };
			this._columns.Add(c);
			return c;
		}

		/// <summary>
		/// 增加一个链接列
		/// </summary>
		public eGridViewField AddLinkColumn(string headerText, string dataField, string displayField, string clickHandler, string nullOrEmptyText, double width)
		{
			// Setting DisplayField makes the column's Text empty, so the cell shows the
			// DisplayField value (or nullOrEmptyText) while the click still passes the DataField
			// value.
			eGridViewLinkField c = new eGridViewLinkField(headerText, dataField) { Width = width, ClickHandler = clickHandler, DisplayField = displayField, NullOrEmptyText = nullOrEmptyText };
			this._columns.Add(c);
			return c;
		}

		/// <summary>
		/// 增加一个链接列
		/// </summary>
		public eGridViewField AddLinkColumn(string headerText, string dataField, string clickHandler, string text, double width)
		{
			eGridViewLinkField c = new eGridViewLinkField(headerText, dataField, text) { Width = width, ClickHandler = clickHandler };
			this._columns.Add(c);
			return c;
		}

		/// <summary>
		/// 增加一个链接列
		/// </summary>
		public eGridViewField AddLinkColumn(string headerText, string dataField, string clickHandler, double width)
		{
			// Neither DisplayField nor text is set, so the link label comes from Text, which falls
			// back to the header text on every row.
			eGridViewLinkField c = new eGridViewLinkField(headerText, dataField) { Width = width, ClickHandler = clickHandler };
			this._columns.Add(c);
			return c;
		}

		/// <summary>
		/// 增加一个文件上传列
		/// </summary>
		public eGridViewFileUpload2Field AddFileUpload2Column(string headerText, string dataField, string uploadPath, double width)
		{
			eGridViewFileUpload2Field c = new eGridViewFileUpload2Field(headerText, dataField) { Width = width, UploadPath = uploadPath};
			this._columns.Add(c);
			return c;
		}

		public string GetHTML()
		{
			return Render();
		}

		public override void Render(HtmlGenericControl div1)
		{
			RegisterClientScript(div1.Page);
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("var {1} = new eGridView('{0}','{1}');", this.UniqueID, this.ID);
			sb.AppendFormat("{0}.renderTo='{1}';", this.ID, div1.ID);
			sb.AppendFormat("{1}.resourcesPath =\"{0}\";", _resourcesPath, this.ID);
			// ASP.NET registers a script block only once per type and key, so repeated calls for
			// the same grid id add the configuration script a single time.
			div1.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), string.Format("_grid_{0}_config", _id), sb.ToString(), true);
		}

		/// <summary>
		/// 输出结果到web容器
		/// </summary>
		public override string Render()
		{
			// The corrected value is written back to PageIndex, so it persists after rendering.
			if (this.PageIndex < 1)
			{
				this.PageIndex = 1;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("<table border='1' cellspacing='0' cellpadding='4' class='").Append(CssClass).Append("'>");
			sb.Append("<tr style='background-color:#eeeeee;font-weight:bold;'>");
			//产生全选
			sb.AppendFormat("<td style='width:15px;'><input type='checkbox' id='{0}_ckbSelectAll' onclick='_selectAll({0},this)'></td>", _id);
			//结果
			string displayText = "";
			string primaryKey = "";
			// row_i is the zero-based index of the rendered row; it links the checkbox ids to the
			// _onrowclick calls of the plain cells.
			int row_i = 0;
			foreach (eGridViewField field in this.Columns)
			{
				sb.Append("<td >").Append(field.HeaderText).Append("</td>");
			}
			sb.Append("</tr>");
			//数据行
			foreach (DataRow row in this._dataTable.Rows)
			{
				primaryKey = Convert.ToString(row[this.PrimaryKey]);
				sb.Append("<tr onmouseover=\"this.className='gridhover'\" onmouseout=\"this.className='gridout'\"");
				//双击事件，整行双击时触发
				if (RowDoubleClickHandler.Length > 0)
				{
					// The key is JavaScript-string-encoded for the quoted argument, then
					// attribute-encoded because it sits inside a double-quoted attribute.
					sb.AppendFormat(" ondblclick=\"{0}('{1}')\"", RowDoubleClickHandler, HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(primaryKey)));
				}
				sb.Append(">");
				sb.AppendFormat("<td><input type='checkbox' name='{2}_ckbrow' id='{2}_ckb{0}' value='{1}'/></td>", row_i, HttpUtility.HtmlAttributeEncode(primaryKey), this._id);
				foreach (eGridViewField field in this.Columns)
				{
					// DataFormat must be non-null here, and the named constructors set it to
					// empty. With no format the raw value is shown, and DBNull shows as an empty
					// string.
					if (field.DataFormat.Length == 0)
					{
						displayText = row[field.DisplayField].ToString();
					}
					else
					{
						if (row[field.DisplayField] is DBNull)
						{
							displayText = "";
						}
						else
						{
							object objVal = row[field.DisplayField];
							// Example: a Decimal column with format #.00 and value 3.5 shows 3.50.
							// A column left at any other DbType falls to the default branch and is
							// shown unformatted.
							switch (field.DataType)
							{
								case DbType.Date:
								case DbType.DateTime:
								case DbType.Time:
									displayText = Convert.ToDateTime(objVal).ToString(field.DataFormat);
									break;
								case DbType.Double:
								case DbType.VarNumeric:
									displayText = Convert.ToDouble(objVal).ToString(field.DataFormat);
									break;
								case DbType.Decimal:
									displayText = Convert.ToDecimal(objVal).ToString(field.DataFormat);
									break;
								default:
									displayText = Convert.ToString(objVal);
									break;
							}
						}
					}

					//如果是链接列
					if (field is eGridViewLinkField)
					{
						// An empty value falls back to NullOrEmptyText, but that text only appears
						// when Text is empty, which is when a DisplayField is set.
						if (displayText.Length == 0)
						{
							displayText = field.NullOrEmptyText;
						}
						// The handler receives the DataField value rather than the displayed text,
						// so the two can differ when DisplayField is set.
						sb.AppendFormat("<td><span class='celllink' onclick=\"{0}('{1}')\">{2}</span></td>", ((eGridViewLinkField)field).ClickHandler, HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(Convert.ToString(row[field.DataField]))), field.Text.Length > 0 ? field.Text : HttpUtility.HtmlEncode(displayText));
					}
					else if (field is eGridViewFileUpload2Field)
					{
						// The column holds file names joined by '|', and empty pieces are skipped,
						// so a.pdf||b.doc yields two links, numbered 1 and 2 when names are
						// hidden.
						string[] files = displayText.Split('|');
						StringBuilder fileSb = new StringBuilder();
						int fi = 0;
						foreach (string f in files)
						{
							if (f.Length > 0)
							{
								fi ++;
								var fileField = (eGridViewFileUpload2Field)field;
								// Each link passes UploadPath/name to _showFile. Hidden names get
								// a fixed 30px numbered label, and the full name is kept in the
								// title tooltip.
								fileSb.AppendFormat("<span class='fileupload' onclick=\"_showFile('{1}/{0}')\" title='{4}' style='width:{3}'>{2}</span>&nbsp;&nbsp;", HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(f)), fileField.UploadPath, fileField.HideFileName ? string.Format("附件{0}", fi) : HttpUtility.HtmlEncode(f), fileField.HideFileName ? "30px" : fileField.FileNameDisplayWidth, HttpUtility.HtmlAttributeEncode(f));
							}
						}
						sb.AppendFormat("<td>{0}</td>", fileSb.ToString());
					}
					else
					{
						sb.AppendFormat("<td onclick='_onrowclick({0},{1})'>{2}</td>", _id, row_i, HttpUtility.HtmlEncode(displayText));
					}
				}
				sb.Append("</tr>");
				row_i++;
			}
			sb.Append("</table>");

			//分页
			if (AllowPaging)
			{
				//排序的原则：
				//1，最小显示数为2
				//2，从(pageIndex - 3)开始到(pageIndex + 3)显示
				//3，第一个显示始终是1，最后一个显示始终是pageCount
				int i = Math.Max(2, this.PageIndex - 3);
				// The window runs from PageIndex-3 to PageIndex+3 but stays clear of the first and
				// last pages, which are always listed. With PageIndex 8 of 20 pages the list is 1,
				// 5 to 11, and 20, printed as 1 ... 5 6 7 8 9 10 11 ... 20 with ellipses wherever
				// neighbours differ by more than one.
				int j = Math.Min(this.PageCount - 1, this.PageIndex + 3);
				IList<int> pageArray = new List<int>();
				pageArray.Add(1);
				for (int ind = i; ind <= j; ind++)
				{
					pageArray.Add(ind);
				}
				// When PageCount is 0 or 1 the window is empty and only page 1 is listed. The last
				// page is added only if it exceeds the last entry, so it is never listed twice.
				if (PageCount > pageArray[pageArray.Count - 1])
				{
					pageArray.Add(PageCount);
				}

				sb.Append("<div>");
				for (int ind = 0; ind < pageArray.Count; ind ++)
				{
					if (ind > 0)
					{
						if (pageArray[ind] - pageArray[ind - 1] > 1)
						{
							sb.Append("&nbsp;...&nbsp;");
						}
					}

					if (pageArray[ind] == PageIndex)
					{
						sb.Append("&nbsp;<span><b>[").Append(pageArray[ind]).Append("]</b></span>&nbsp;");
					}
					else
					{
						sb.Append(string.Format("&nbsp;<span class='celllink' onclick='{0}.page({1})'>[{1}]</span>&nbsp;", _id, pageArray[ind]));
					}
				}
				sb.Append("</div>");
			}
			return sb.ToString();
		}

		private void Delete()
		{ }

		private void Modify()
		{ }

		/// <summary>
		/// HelloWor
		/// </summary>
		public void HelloWord(HtmlGenericControl div1)
		{
			div1.InnerHtml = "<form name='_form123test' action='test.aspx' method='post'></form>";
		}

		public override void SaveToSession(Page page)
		{
			page.Session[_uniqueId] = this;
		}
	}

	/// <summary>
	/// grid列定义
	/// </summary>
	[Serializable]
	public class eGridViewField
	{
		/// <summary>
		/// 标题
		/// </summary>
		public string HeaderText
		{
			get;
			set;
		}

		/// <summary>
		/// 格式化字符串，如：yyyy-MM-dd，#.00等
		/// </summary>
		public string DataFormat
		{
			get;
			set;
		}

		/// <summary>
		/// 列宽度
		/// </summary>
		protected double _width = 100;
		public double Width
		{
			get { return _width; }
			set { _width = value; }
		}

		/// <summary>
		/// 结果集字段名
		/// </summary>
		public string DataField
		{
			get;
			set;
		}

		/// <summary>
		/// 当字段为null或empty时显示的文本
		/// </summary>
		public string NullOrEmptyText
		{
			get;
			set;
		}

		/// <summary>
		/// 是否显示该列，值为false或true
		/// </summary>
		protected bool _display = true;
		public bool Display
		{
			get { return _display; }
			set { _display = value; }
		}

		public string ImgUrl
		{
			get;
			set;
		}

		public DbType DataType
		{
			get;
			set;
		}

		/// <summary>
		/// 显示文本
		/// </summary>
		protected string _text = string.Empty;
		public string Text
		{
			// With no DisplayField, Text is the explicit text or else the header text. Once
			// DisplayField is set, Text is always empty, so Render shows row data instead.
			get { return this._displayField.Length == 0 ? (this._text.Length == 0 ? this.HeaderText : this._text) : ""; }
			set { this._text = value; }
		}

		/// <summary>
		/// 显示文本的字段(若设置了此项，则Text将被忽略)
		/// </summary>
		protected string _displayField = string.Empty;
		public string DisplayField
		{
			get { return _displayField.Length == 0 ? DataField : _displayField; }
			set { _displayField = value; }
		}

		public eGridViewField(string headerText, string dataField)
			: this(headerText, dataField, string.Empty)
		{
		}

		public eGridViewField(string headerText, string dataField, string text)
		{
			this.HeaderText = headerText;
			this.DataField = dataField;
			this._text = text;
			this.DataFormat = string.Empty;
		}

		/// <summary>
		/// Leaves DataFormat null, but Render reads DataFormat.Length, so DataFormat must be
		/// assigned before rendering.
		/// </summary>
		public eGridViewField()
		{ }
	}

	/// <summary>
	/// grid文件上传2列定义
	/// </summary>
	[Serializable]
	public class eGridViewFileUpload2Field : eGridViewField
	{
		protected string _uploadPath = string.Empty;
		public bool HideFileName { get; set; }

		/// <summary>
		/// 服务器文件路径，全路径，如：/Files，默认保存在web根路径
		/// </summary>
		public string UploadPath
		{
			get
			{
				return _uploadPath;
			}
			set
			{
				// Converts to forward slashes without a trailing slash, so a value such as \Files\
				// becomes /Files, and Render can join it to a file name with a single '/'.
				this._uploadPath = value.Replace('\\', '/').TrimEnd(new char[] { '/' });
			}
		}
		
		protected string _fileNameWidth = "60px";
		
		/// <summary>
		/// 附件显示宽度
		/// </summary>
		public string FileNameDisplayWidth
		{
			get{ return _fileNameWidth; }
			set{ _fileNameWidth = value; }
		}

		public eGridViewFileUpload2Field(string headerText, string dataField)
			: this(headerText, dataField, string.Empty)
		{
		}

		public eGridViewFileUpload2Field(string headerText, string dataField, string text)
		{
			this.HeaderText = headerText;
			this.DataField = dataField;
			this._text = text;
			this.DataFormat = string.Empty;
			// File names are hidden by default, so cells show numbered labels until HideFileName
			// is cleared.
			this.HideFileName = true;
		}
	}

	/// <summary>
	/// grid链接列定义
	/// </summary>
	[Serializable]
	public class eGridViewLinkField : eGridViewField
	{
		/// <summary>
		/// 链接到的js函数，定义的参数为primaryKey
		/// </summary>
		public string ClickHandler
		{
			get;
			set;
		}

		public eGridViewLinkField(string headerText, string dataField)
			: this(headerText, dataField, string.Empty)
		{
		}

		public eGridViewLinkField(string headerText, string dataField, string text)
		{
			this.HeaderText = headerText;
			this.DataField = dataField;
			this._text = text;
			this.DataFormat = string.Empty;
		}
	}
}
