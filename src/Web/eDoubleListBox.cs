/*
 * Generates a two-list picker as raw HTML. The first select shows ValueItems, the second shows
 * SourceItems, and a hidden input named by the control ID carries the ValueItems values joined by
 * commas. Callers fill both item lists, may replace the default double-click calls, and then call
 * Render. Render writes the whole table into a container's InnerHtml and registers the list script
 * once per page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using eMIS.Properties;

namespace eMIS.Web
{
    /// <summary>
    /// 双列表选择
    /// </summary>
    public class eDoubleListBox
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="controlId">要显示的控件ID</param>
        public eDoubleListBox(string controlId)
        {
            // Size is the visible row count of both selects. The string properties default to
            // empty rather than null because Render reads their Length.
            Size = 5;
            ID = controlId;
            CssClass = string.Empty;
            Style = string.Empty;
            Attributes = string.Empty;
        }

        /// <summary>
        /// 客户端选定指定的值事件响应方法
        /// </summary>
        public const string c_value_dblClickHander = "_eDbouleListBox_V_dblClick";

        /// <summary>
        /// 客户端取消选定指定的值事件响应方法
        /// </summary>
        public const string c_source_dblClickHander = "_eDbouleListBox_S_dblClick";
        /// <summary>
        /// Empty means Render uses the built-in client function for that box. Each
        /// Add...EventListener call overwrites the previous value, so only the last listener per
        /// box is kept.
        /// </summary>
        private string _customValueBoxDblClickHandler = string.Empty;
        private string _customSourceBoxDblClickHandler = string.Empty;
        /// <summary>
        /// The lists are exposed only through getters but are mutable, so callers add ListItem
        /// objects directly. Render reads them once at output time.
        /// </summary>
        private IList<ListItem> _sourceList = new List<ListItem>();
        private IList<ListItem> _valueList = new List<ListItem>();

        /// <summary>
        /// 控件ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 左边列表
        /// </summary>
        public IList<ListItem> SourceItems
        {
            get
            {
                return _sourceList;
            }
        }

        /// <summary>
        /// 右边列表
        /// </summary>
        public IList<ListItem> ValueItems
        {
            get
            {
                return _valueList;
            }
        }

        public int Size { get; set; }

        public string CssClass { get; set; }

        public string Style { get; set; }

        public string Attributes { get; set; }

        /// <summary>
        /// 添加左边双击触发事件监听
        /// </summary>
        /// <param name="functionName">js方法名</param>
        /// <param name="args">参数，字符串必须带引号</param>
        public void AddSourceBoxDblClickEventListener(string functionName, params object[] args)
        {
            _customSourceBoxDblClickHandler = AddEventListener(functionName, args);
        }

        /// <summary>
        /// 添加右边双击触发事件监听
        /// </summary>
        /// <param name="functionName">js方法名</param>
        /// <param name="args">参数，字符串必须带引号</param>
        public void AddValueBoxDblClickEventListener(string functionName, params object[] args)
        {
            _customValueBoxDblClickHandler = AddEventListener(functionName, args);
        }

        /// <summary>
        /// Builds a call expression as text. String arguments are JavaScript-escaped and
        /// single-quoted, other arguments are appended through their ToString, and null becomes the
        /// literal null. For example, f with ("x", 3, null) gives 'x',3,null, and after the
        /// trailing comma is trimmed the result is f('x',3,null). With no arguments the result is
        /// f().
        /// </summary>
        private string AddEventListener(string functionName, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object obj in args)
            {
                if (obj is string)
                {
                    sb.Append("'").Append(HttpUtility.JavaScriptStringEncode((string)obj)).Append("',");
                }
                else
                {
                    sb.Append(obj ?? "null").Append(",");
                }
            }
            return string.Format("{0}({1})", functionName, sb.ToString().TrimEnd(','));
        }

        /// <summary>
        /// 输出控件到DIV
        /// </summary>
        /// <param name="div1"></param>
        public void Render(HtmlGenericControl div1)
        {
            // ID must be non-empty because it names the hidden input and both selects, and it is
            // the argument passed to the client handlers.
            if (ID.Length == 0)
            {
                throw new Exception("ID不能为空！");
            }

            string stylestr = string.Empty;
            string srcboxStyle = string.Empty;

            if (CssClass.Length > 0)
            {
                stylestr = string.Format(" class='{0}' ", CssClass);
            }
            if (Style.Length > 0)
            {
                stylestr += string.Format(" style=\"{0}\" ", Style);
            }
            // srcboxStyle captures class and style before Attributes is appended, so custom
            // attributes land only on the first select.
            srcboxStyle = stylestr;
            if (Attributes.Length > 0)
            {
                stylestr += " " + Attributes + " ";
            }

            StringBuilder sb = new StringBuilder();

            sb.Append("<table border='0' cellpadding='0' cellspacing='0' style='font-family:宋体;font-size:12px;'><tr><td>");
            sb.Append(string.Format("<select id='{0}_VBox' name='{0}_VBox' size='{1}' ", ID, Size));
            sb.Append(stylestr);
            // Without a custom handler, the default client function receives the control ID. For
            // example, ID dept gives ondblclick="_eDbouleListBox_V_dblClick('dept')".
            if (_customValueBoxDblClickHandler.Length == 0)
            {
                sb.Append(string.Format(" ondblclick=\"{0}('{1}')\"", c_value_dblClickHander, ID));
            }
            else
            {
                // The custom call is attribute-encoded so the quotes inside it survive within the
                // double-quoted ondblclick value.
                sb.Append(" ondblclick=\"").Append(HttpUtility.HtmlAttributeEncode(_customValueBoxDblClickHandler)).Append("\"");
            }
            sb.Append(">");
            string values = "";
            foreach (ListItem item in _valueList)
            {
                sb.Append("<option value=\"").Append(HttpUtility.HtmlAttributeEncode(item.Value)).Append("\">");
                sb.Append(HttpUtility.HtmlEncode(item.Text)).Append("</option>");
                // This builds the hidden input's initial value. Items a and b give a,b, and
                // TrimEnd then leaves a,b. An empty ValueItems list gives an empty value.
                values = values + item.Value + ",";
            }
            sb.Append("</select>");
            // The hidden input uses the bare ID as its name, so the initial comma-joined values
            // are posted under that name.
            sb.Append("<input type='hidden' id='" + ID + "' name='" + ID + "' value=\"" + HttpUtility.HtmlAttributeEncode(values.TrimEnd(',')) + "\" />");
            sb.Append("</td>");

            //按钮
            sb.Append("<td style='width:40px;line-height:20px;font-weight:bold;text-align:center;vertical-align:middle'>");
            sb.Append("<div> => </div><div> <= </div>");
            sb.Append("<div style='cursor:pointer;color:blue;' onclick=\"_eDbouleListBox_selectAll('").Append(ID).Append("')\">全选</div>");
            sb.Append("<div style='cursor:pointer;color:blue;' onclick=\"_eDbouleListBox_selectNone('").Append(ID).Append("')\">清空</div>");
            sb.Append("</td>");

            sb.Append("<td>");
            // This select is named with an emis_dbListBox_ prefix, unlike the first select, which
            // uses a _VBox suffix.
            sb.Append(string.Format("<select id='emis_dbListBox_{0}' name='emis_dbListBox_{0}' size='{1}' ", ID, Size));
            sb.Append(srcboxStyle);
            if (_customSourceBoxDblClickHandler.Length == 0)
            {
                sb.Append(string.Format(" ondblclick=\"{0}('{1}')\"", c_source_dblClickHander, ID));
            }
            else
            {
                sb.Append(" ondblclick=\"").Append(HttpUtility.HtmlAttributeEncode(_customSourceBoxDblClickHandler)).Append("\"");
            }
            sb.Append(">");
            foreach (ListItem item in _sourceList)
            {
                sb.Append("<option value=\"").Append(HttpUtility.HtmlAttributeEncode(item.Value)).Append("\">");
                sb.Append(HttpUtility.HtmlEncode(item.Text)).Append("</option>");
            }
            sb.Append("</select>");
            sb.Append("</td></tr></table>");

            div1.InnerHtml = sb.ToString();

            // The fixed key keeps one copy of the list script per page however many pickers are
            // rendered. div1 must already belong to a Page, because div1.Page is dereferenced
            // here.
            if (!div1.Page.ClientScript.IsClientScriptBlockRegistered("_emis_web_doublelistbox_js"))
            {
                div1.Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                    "_emis_web_doublelistbox_js", Resources.emis_web_doublelistbox_js, true);
            }
        }
    }
}
