/*
 * Describes grid columns. The base class holds the header, source column, format and display
 * settings that eGridView2.GetHTML reads. Two subclasses add a click handler for link columns and
 * an upload folder for file columns, and GetHTML chooses each cell's markup by which subclass a
 * column is.
 */
using System;

namespace eMIS.Web2
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;

    /// <summary>
    /// Columns are part of the eGridView2 stored in session state, so they have to be serializable
    /// along with it.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 网格字段类
    /// </summary>
    public class eGridViewField
    {
        #region 属性
        /// <summary>
        /// Columns are 100 wide unless a width is given.
        /// </summary>
        protected double _width = 100;
        protected bool _display = true;
        protected string _text = string.Empty;
        protected string _displayField = string.Empty;
        /// <summary>
        /// 列标题
        /// </summary>
        public string HeaderText{get;set;}
        /// <summary>
        /// 数据格式
        /// </summary>
        public string DataFormat { get; set; }
        /// <summary>
        /// 值为空时代替的文本
        /// </summary>
        public string NullOrEmptyText { get; set; }
        /// <summary>
        /// 列宽
        /// </summary>
        public double Width { get { return _width; } set { _width = value; } }
        /// <summary>
        /// 数据字段
        /// </summary>
        public string DataField { get; set; }
        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Display { get { return _display; } set { _display = value; } }

        /// <summary>
        /// 展示图片
        /// </summary>
        public string ImgUrl { get; set; }

        /// <summary>
        /// GetHTML applies DataFormat only for Date, DateTime, Time, Double, VarNumeric and
        /// Decimal; the default value, AnsiString, falls through to the plain string.
        /// </summary>
        public DbType DataType { get; set; }  
        
        /// <summary>
        /// 展示文本
        /// </summary>
        public string Text
        {
            get
            {
                // A set DisplayField makes Text empty, so the link shows the display column's
                // value instead.
                if (this._displayField.Length > 0)
                    return string.Empty;

                // An empty _text falls back to HeaderText; a column titled Edit with no text
                // therefore reads Edit in every row.
                return this._text.Length == 0 ? this.HeaderText : this._text;
            }
            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// 显示字段<br/>
        /// 如果未指定则默认为展示与DataField值相同
        /// </summary>
        public string DisplayField
        {
            get
            {
                // An unset display field means the displayed value comes from DataField.
                return _displayField.Length == 0 ? this.DataField : this._displayField;
            }
            set
            {
                this._displayField = value;
            }
        }
        #endregion

        public eGridViewField(string headerText, string dataField)
            : this(headerText, dataField, string.Empty)
        {
        }

        public eGridViewField(string headerText, string dataField, string text)
        {
            this.HeaderText = headerText;
            this.DataField = dataField;
            this._text = text;
            // DataFormat starts empty rather than null because GetHTML reads its Length for every
            // cell.
            this.DataFormat = string.Empty;
        }

        /// <summary>
        /// Leaves DataFormat null; it must be set before the column reaches GetHTML, which reads
        /// its Length.
        /// </summary>
        public eGridViewField()
        {
        }
    }

    /// <summary>
    /// 网格附件字段类
    /// </summary>
    [Serializable]
    public class eGridViewFileUpload2Field : eGridViewField
    {
        /// <summary>
        /// Normalized by the UploadPath setter, so C:\files\ is stored as C:/files, and GetHTML
        /// then joins it to each file name with a slash.
        /// </summary>
        protected string _uploadPath = string.Empty;
        /// <summary>
        /// Width used for visible file names when HideFileName is false.
        /// </summary>
        protected string _fileNameWidth = "60px";
        /// <summary>
        /// 文件上传目录,例如http://127.0.0.1:802/file $res
        /// </summary>
        public string UploadPath { get { return _uploadPath; } set { this._uploadPath = value.Replace('\\', '/').TrimEnd('/'); } }
        /// <summary>
        /// 是否隐藏文件名
        /// </summary>
        public bool HideFileName { get; set; }
        /// <summary>
        /// 当不隐藏文件名时,文件名的显示宽度,默认为60px
        /// </summary>
        public string FileNameDisplayWidth { get { return _fileNameWidth; } set { _fileNameWidth = value; } }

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
            // File columns start with names hidden, so each file is shown as a numbered label.
            this.HideFileName = true;
        }
    }

    /// <summary>
    /// 网格href字段类
    /// </summary>
    [Serializable]
    public class eGridViewLinkField : eGridViewField
    {
        /// <summary>
        /// 事件句柄<br/>
        /// 例如"btnModify_click(this);"
        /// </summary>
        public string ClickHandler { get; set; }

        public eGridViewLinkField(string headerText, string dataField)
            : this(headerText, dataField, string.Empty)
        {
        }

        public eGridViewLinkField(string headerText, string dataField, string text)
        {
            this.HeaderText = headerText;
            this.DataField = dataField;
            // ClickHandler stays null until it is set; GetHTML inserts it as the name of the
            // function to call.
            this._text = text;
            this.DataFormat = string.Empty;
        }
    }
}
