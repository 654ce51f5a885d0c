/*
 * Collects toolbar buttons in insertion order and renders them as nested tables inside a
 * container. Each button is a div whose class toggles on mouse over and out and whose onclick runs
 * the button's script text. Render writes the markup, registers the toolbar script once per page
 * and adds the toolbar stylesheet to the page header once, so the page needs a server-side head
 * element. eToolbarButton only holds a button's text, image URL and click script.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using eMIS.Properties;

namespace eMIS.Web
{
    /// <summary>
    /// 工具栏
    /// </summary>
    public class eToolbar
    {
        /// <summary>
        /// Buttons render in the order they were added. Render reads them all at once, so buttons
        /// added after Render do not appear.
        /// </summary>
        IList<eToolbarButton> _buttons = new List<eToolbarButton>();
        /// <summary>
        /// This is a relative image path, so the browser resolves it against the page's URL, not
        /// the application root.
        /// </summary>
        string _bgImage = "toolbar_bg.gif";
        string _bgColor = "#efefef";
        private HtmlGenericControl _div1 = new HtmlGenericControl();

        /// <summary>
        /// 构造函数
        /// </summary>
        public eToolbar()
        {

        }

        /// <summary>
        /// 背景图片，
        /// </summary>
        public string BackgroundImage
        {
            get
            {
                return _bgImage;
            }
            set
            {
                _bgImage = value;
            }
        }

        /// <summary>
        /// 背景颜色，
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return _bgColor;
            }
            set
            {
                _bgColor = value;
            }
        }

        /// <summary>
        /// 按钮数量
        /// </summary>
        public int Count
        {
            get
            {
                return _buttons.Count;
            }
        }

        /// <summary>
        /// 创建按钮并添加到集合的结尾处
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imgUrl"></param>
        /// <param name="clickHandler"></param>
        /// <returns></returns>
        public eToolbarButton Add(string text, string imgUrl, string clickHandler)
        {
            eToolbarButton btn = new eToolbarButton(text, imgUrl, clickHandler);
            _buttons.Add(btn);
            return btn;
        }

        /// <summary>
        /// 向集合的结尾处添加按钮，
        /// </summary>
        /// <param name="toolbarButton"></param>
        /// <returns></returns>
        public int Add(eToolbarButton toolbarButton)
        {
            _buttons.Add(toolbarButton);
            // Returns the zero-based index of the added button. For example, after two earlier
            // buttons it returns 2.
            return _buttons.Count - 1;
        }

        /// <summary>
        /// 输出
        /// </summary>
        /// <param name="div1"></param>
        public void Render(HtmlGenericControl div1)
        {
            _div1 = div1;
            StringBuilder sb = new StringBuilder();
            string applicationPath = div1.Page.Request.ApplicationPath;
            // The outer div always has the fixed id _toolbar, so element ids stay unique only when
            // one toolbar is rendered per page.
            sb.Append("<div id='_toolbar' style='background-image:url(").Append(_bgImage);
            sb.Append(");background-color:").Append(_bgColor).Append(@";height:25px;width:100%;'>");
            sb.Append(@"<table border='0' cellspacing='0' cellpadding='0' width='100%'><tr><td>");
            sb.Append(@"<table height='24' border='0' cellspacing='1' cellpadding='0' style='font-size:12px;'>");
            sb.Append("<tr style='vertical-align:center'>");
            sb.Append("<td></td>");//页面显示留一边白色部分

            foreach (eToolbarButton button in _buttons)
            {
                sb.Append("<td>");
                // ClickHandler is placed verbatim inside a double-quoted onclick attribute, so any
                // quotes within the script must be single quotes.
                sb.Append(@"<div onclick=""").Append(button.ClickHandler).Append(@""" ");
                sb.Append(" onmouseout=\"this.className='controls_toolbar_outbutton';\" ");
                sb.Append("\tonmouseover=\"this.className='controls_toolbar_overbutton';\" class='controls_toolbar_outbutton'>");
                sb.Append(@"<table border='0' cellspacing='0' cellpadding='0' style='font-size:9pt;'>");
                sb.Append(@"<tr><td class='controls_toolbar_p'>");
                // ImgUrl and Text are inserted as given, so a relative image URL resolves against
                // the page's URL.
                sb.Append("<img src='").Append(button.ImgUrl).Append("'>");
                sb.Append(@"</td><td class='controls_toolbar_t'>").Append(button.Text).Append("</td>");
                sb.Append(@"</tr></table></div></td>");
            }
            sb.Append(@"</tr></table>");
            sb.Append(@"</td>");
            sb.Append(@"<td align=right style='font-size:9pt;'></td></tr>");
            sb.Append(@"</table></div>");

            //输出
            div1.InnerHtml = sb.ToString();

            // The fixed key means several toolbars on a page share one copy of the toolbar script.
            if (!div1.Page.ClientScript.IsClientScriptBlockRegistered("emis_web_toolbar_js"))
            {
                div1.Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
                    "emis_web_toolbar_js", Resources.emis_web_toolbar_js, true);
            }
            // The stylesheet is added to the header only after the markup is written. It supplies
            // the controls_toolbar_* classes the buttons use.
            AppendStyle(div1.Page);
        }

        /// <summary>
        /// 添加工具栏样式
        /// </summary>
        /// <param name="page"></param>
        void AppendStyle(Page page)
        {
            // Scanning the header for the fixed id means a second toolbar, or a second Render
            // call, adds no duplicate style element. page.Header is null when the page has no
            // server-side head.
            foreach (System.Web.UI.Control ctrl in page.Header.Controls)
                if (ctrl.ID == "_emis_web_toolbar_style")
                    return;

            // The fixed ID is what the scan above looks for, so the two must stay the same.
            HtmlGenericControl style = new HtmlGenericControl("style");
            style.ID = "_emis_web_toolbar_style";
            style.Attributes.Add("type", "text/css");
            style.InnerHtml = Resources.emis_web_toolbar_css;
            page.Header.Controls.Add(style);
        }
    }

    /// <summary>
    /// 工具栏按钮
    /// </summary>
    public class eToolbarButton
    {
        /// <summary>
        /// 按钮文本
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 按钮图片
        /// </summary>
        public string ImgUrl { get; set; }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        public string ClickHandler { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="text">按钮文本</param>
        /// <param name="imgUrl">按钮图片</param>
        /// <param name="clickHandler">按钮点击事件</param>
        public eToolbarButton(string text, string imgUrl, string clickHandler)
        {
            this.Text = text;
            this.ImgUrl = imgUrl;
            this.ClickHandler = clickHandler;
        }
    }
}
