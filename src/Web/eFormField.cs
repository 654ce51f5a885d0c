/*
 * Holds the settings for one form field: caption, bound column, control kind, styling, the value
 * shown or posted, and an optional list source. eFormView reads these settings when it renders the
 * field and when it saves it. The list source is kept as one string in Binding: either select
 * text, or pairs joined as "a,b;c,d", which BuildCombox and BuildSelect then split.
 */
using System;
using System.Text;

namespace eMIS.Web
{
    /// <summary>
    /// 字段
    /// </summary>
    public class eFormField
    {

        #region 字段属性
        /// <summary>
        /// Style and CssClass start as empty strings here, because BuildTextArea reads their Length
        /// and would fail on null.
        /// </summary>
        public eFormField(string text, string field)
        {
            FieldText = text;
            DataField = field;
            _controlType = eControlTypes.TextBox;
            ID = string.Empty;
            Style = string.Empty;
            CssClass = string.Empty;
        }
        public eFormField()
        {
            _controlType = eControlTypes.TextBox;
        }

        string _id = string.Empty;
        /// <summary>
        /// 编辑框标势符，在服务器端使用此属性通过定位操作客户端元素
        /// </summary>
        public string ID
        {
            // An unset ID falls back to DataField, so a field bound to "Title" gets the element
            // name and id "Title". Save later reads the posted value under that same name.
            get { return _id.Length == 0 ? DataField : _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 绑定数据库表的字段
        /// </summary>
        public string DataField { get; set; }

        /// <summary>
        /// 列标题
        /// </summary>
        public string FieldText { get; set; }
        /// <summary>
        /// 编辑框样式
        /// </summary>
        public string Style { get; set; }
        /// <summary>
        /// 编辑框客户端样式
        /// </summary>
        public string CssClass { get; set; }

        private string _uploadFilePath = string.Empty;
        /// <summary>
        /// 文件上传指定保存服务器端虚拟目录（网站根目录相对目录，如需要保存到根目录的，UploadPath="/"）
        /// </summary>
        public string UploadFilePath
        {
            get
            {
                return _uploadFilePath;
            }
            set
            {
                // ControlType must already be FileUpload before this is set. AddFileUploadColumn
                // keeps that order.
                if (_controlType != eControlTypes.FileUpload)
                {
                    throw new Exception("仅文件上传字段支持");
                }
                // Slashes and backslashes are trimmed from both ends: "/upload/img/" is stored as
                // "upload/img", and "/" becomes an empty string, meaning the site root.
                _uploadFilePath = value.Trim(new char[] { '/', '\\' });
            }
        }
        /// <summary>
        /// 控件类型
        /// </summary>
        private eControlTypes _controlType = eControlTypes.TextBox;
        public eControlTypes ControlType
        {
            get { return _controlType; }
            set { _controlType = value; }
        }
        /// <summary>
        /// 数据校验器
        /// </summary>
        public string DataValidation { get; set; }
        /// <summary>
        /// 只读
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// 可见
        /// </summary>
        public bool Visiable { get; set; }

        private bool _editable = true;

        /// <summary>
        /// 是否可以输入编辑，数据读取时使用
        /// </summary>
        public bool Editable
        {
            get
            {
                // Label and Link are never editable, whatever was assigned. This leaves them out
                // of Fields and Save, and Merge and Show give them no database value.
                if (_controlType == eControlTypes.Label || _controlType == eControlTypes.Link)
                {
                    return false;
                }
                return _editable;
            }
            set { _editable = value; }
        }


        private object _dataValue = null;
        /// <summary>
        /// 数据输入或输出的值使用此属性
        /// </summary>
        public object DataValue
        {
            get
            {
                // A stored value wins, then DefaultValue. Merge and Show assign null for a new
                // record, so the default is what gets rendered.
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
            set { _dataValue = value; }
        }
        /// <summary>
        /// 指定的默认值
        /// </summary>
        public object DefaultValue { get; set; }

        public string Binding
        {
            get
            {
                return _bingding;
            }
        }

        string _bingding = "";
        /// <summary>
        /// Builds "select display,value from table". The combo box and select show the first column
        /// and use the second as the value.
        /// </summary>
        public void Bind(string srcTableName, string displayMember, string valueMember)
        {
            _bingding = string.Format("select {0},{1} from {2}", displayMember, valueMember, srcTableName);
        }
        public void Bind(string srcTableName, string valueMember)
        {
            // With one column selected, the list uses that column as both the text and the value.
            _bingding = string.Format("select {0} from {1}", valueMember, srcTableName);
        }

        public void Bind(string selectCommandText)
        {
            // The text is only trimmed. The renderers treat it as a query when it starts with
            // "select " (in any case), and otherwise as a pair list.
            _bingding = selectCommandText.Trim();
        }

        /// <summary>
        /// Overload resolution matters here: two string arguments pick Bind(string, string), while
        /// char arguments pick this overload.
        /// </summary>
        public void Bind(string values, params char[] separator)
        {
            StringBuilder sb = new StringBuilder();
            string[] kvs = values.Split(separator);
            // With one separator, each item becomes both key and value: "A|B" split on '|' gives
            // "A,A;B,B".
            if (separator.Length == 1)
            {
                foreach (string kv in kvs)
                {
                    sb.Append(kv).Append(",").Append(kv).Append(";");
                }
            }
            else
            {
                // With several separators, items alternate key then value. "1,Open;2,Closed" split
                // on ',' and ';' gives [1,Open,2,Closed] and then "1,Open;2,Closed". A trailing
                // odd item is dropped.
                for (int i = 1; i < kvs.Length; i = i + 2)
                {
                    sb.Append(kvs[i - 1]).Append(",").Append(kvs[i]).Append(";");
                }
            }
            // Removes the final ';' from the built list.
            _bingding = sb.ToString().TrimEnd(',', ';');
        }
        #endregion
    }
}
