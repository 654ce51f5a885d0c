/*
 * Variant of the two-list picker built on eWebControl. It emits empty select boxes and a hidden
 * input seeded from Value, followed by an inline script. That script creates a client object named
 * after the control ID and wires double-click, select-all and clear handlers to it. No option
 * elements are written here, and the eDoubleListBox2 client type the script constructs is not
 * defined in this markup. Render(div) adds the registration of the doubleListBox2_js resource,
 * which Render() alone does not do.
 */
using System;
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
    public class eDoubleListBox2 : eWebControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="controlId">要显示的控件ID</param>
        public eDoubleListBox2(string controlId)
        {
            this.Size = 5;
            this.ID = controlId;
            this.CssClass = string.Empty;
            this.Style = string.Empty;
            this.Attributes = string.Empty;
            // Value defaults to empty so the hidden input is always written with a value
            // attribute.
            this.Value = string.Empty;
        }

        /// <summary>
        /// 客户端选定指定的值事件响应方法
        /// </summary>
        public const string c_value_dblClickHander = @"_eDbouleListBox_V_dblClick";

        /// <summary>
        /// 客户端取消选定指定的值事件响应方法
        /// </summary>
        public const string c_source_dblClickHander = @"_eDbouleListBox_S_dblClick";
        private string _customValueBoxDblClickHandler = string.Empty;
        private string _customSourceBoxDblClickHandler = string.Empty;

        /// <summary>
        /// 显示行数
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// 样式名子
        /// </summary>
        public string CssClass { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public string Attributes { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }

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
        /// This works the same way as the builder in eDoubleListBox. Strings become
        /// JavaScript-escaped, single-quoted arguments, null becomes null, and the trailing comma
        /// is trimmed, so f("a", 2) gives f('a',2).
        /// </summary>
        private string AddEventListener(string functionName, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object obj in args)
            {
                if (obj is string)
                {
                    sb.Append(@"'").Append(HttpUtility.JavaScriptStringEncode((string)obj)).Append(@"',");
                }
                else
                {
                    sb.Append(obj ?? "null").Append(@",");
                }
            }
            return string.Format("{0}({1})", functionName, sb.ToString().TrimEnd(','));
        }

        /// <summary>
        /// 输出表格HTML
        /// </summary>
        /// <returns></returns>
        public override string Render()
        {
            // ID must be non-empty. It names every element and also becomes a global script
            // variable below.
            if (ID.Length == 0)
            {
                throw new Exception("ID不能为空！");
            }

            string stylestr = string.Empty;
            string srcboxStyle = string.Empty;

            if (CssClass.Length > 0)
            {
                stylestr = string.Format(@" class='{0}' ", CssClass);
            }
            if (Style.Length > 0)
            {
                stylestr += string.Format(@" style=""{0}"" ", Style);
            }
            // The second select copies class and style before Attributes is appended, so custom
            // attributes apply only to the first select.
            srcboxStyle = stylestr;
            if (Attributes.Length > 0)
            {
                stylestr += " " + Attributes + " ";
            }

            StringBuilder sb = new StringBuilder();

            sb.Append("<table border='0' cellpadding='0' cellspacing='0' style='font-family:宋体;font-size:12px;'><tr><td>");
            sb.AppendFormat("<select id='{0}_VBox' name='{0}_VBox' size='{1}' {2}></select>",
                ID, Size, stylestr);
            // The hidden input takes its value from Value, not from any item list, because this
            // control holds no server-side items.
            sb.AppendFormat("<input type='hidden' id='{0}' name='{0}' value=\"{1}\" />", ID, Value);
            sb.Append("</td>");

            //按钮
            sb.Append("<td style='width:40px;line-height:20px;font-weight:bold;text-align:center;vertical-align:middle'>");
            sb.Append("<div> => </div><div> <= </div>");
            // The _sall and _snone ids, like the _VBox and _SBox ids, are the hooks the inline
            // script binds to. Markup and script must keep the same suffixes.
            sb.AppendFormat("<div style='cursor:pointer;color:blue;' id='{0}_sall'>全选</div>", ID);
            sb.AppendFormat("<div style='cursor:pointer;color:blue;' id='{0}_snone'>清空</div>", ID);
            sb.Append("</td>");

            //右边列表框
            sb.Append("<td>");
            sb.AppendFormat(@"<select id='{0}_SBox' name='{0}_SBox' size='{1}' {2}", ID, Size, srcboxStyle);
            sb.Append(">");
            sb.Append("</select>");
            sb.Append("</td></tr></table>");

            // The CDATA markers are wrapped in script comments, so they are ignored when the page
            // is parsed as HTML but keep the block valid when it is parsed as XHTML.
            sb.AppendLine("<script type=\"text/javascript\">");
            sb.AppendLine("//<![CDATA[");
            // Declares a global JavaScript variable named exactly as the ID. For example, ID roles
            // gives var roles=new eDoubleListBox2('roles');. The ID must therefore be a valid
            // script identifier that no other page global uses.
            sb.AppendFormat("var {0}=new eDoubleListBox2('{0}');",ID).AppendLine();
            // The doubled braces in the format string produce literal braces. With no custom
            // handler, the first box gets function(){roles.unSelect();} and the second gets
            // function(){roles.select();}. A custom call replaces that body as given.
            sb.AppendFormat("document.getElementById(\"{0}_VBox\").attachEvent(\"ondblclick\",function(){{{1};}});", ID, _customValueBoxDblClickHandler.Length == 0 ? ID + ".unSelect()" : _customValueBoxDblClickHandler);
            sb.AppendFormat("document.getElementById(\"{0}_SBox\").attachEvent(\"ondblclick\",function(){{{1};}});", ID, _customSourceBoxDblClickHandler.Length == 0 ? ID + ".select()" : _customSourceBoxDblClickHandler);
            // Both buttons reuse the ID variable created above, so these lines depend on the
            // constructor line running first.
            sb.AppendFormat("document.getElementById(\"{0}_sall\").attachEvent(\"onclick\",function(){{{0}.selectAll();}});", ID);
            sb.AppendFormat("document.getElementById(\"{0}_snone\").attachEvent(\"onclick\",function(){{{0}.selectNone();}});", ID);
            sb.AppendLine("//]]>");
            sb.AppendLine("</script>");
            return sb.ToString();
        }

        /// <summary>
        /// 输出控件到DIV
        /// </summary>
        /// <param name="div1"></param>
        public override void Render(HtmlGenericControl div1)
        {
            // Setting InnerHtml before registering is fine, because RegisterClientScriptBlock
            // output is emitted when the page renders, near the start of the form.
            div1.InnerHtml = Render();
            RegisterClientScript(div1.Page);
        }

        public override void RegisterClientScript(Page page)
        {
            // This key differs from the one eDoubleListBox uses, so both controls can register
            // their scripts on the same page.
            if (!page.ClientScript.IsClientScriptBlockRegistered("_emis_web_doublelistbox2_js"))
            {
                page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                    @"_emis_web_doublelistbox2_js", Resources.doubleListBox2_js, true);
            }
        }
    }
}
