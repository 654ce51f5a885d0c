/*
 * Builds a horizontal toolbar of image-and-text buttons as an HTML string. Buttons are appended in
 * order through either Add overload. Render() produces the markup, while Render(div) writes it
 * into a div and registers the toolbar script once per page. Each button's click handler is placed
 * verbatim in its onclick attribute, and mouse events swap two CSS classes for the hover look.
 */
using System.Text;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using eMIS.Properties;

namespace eMIS.Web
{
    public class eToolbar2 : eWebControl
    {
        private IList<eToolbarButton> _buttons = new List<eToolbarButton>();
        /// <summary>
        /// Inserted directly into the CSS url(), so a relative name is resolved by the browser
        /// against the page's own URL.
        /// </summary>
        private string _bgImage = "toolbar_bg.gif";
        private string _bgColor = "#efefef";

        public eToolbar2()
        {
        }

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
        /// number of buttons
        /// </summary>
        public int Count
        {
            get
            {
                return _buttons.Count;
            }
        }

        /// <summary>
        /// add a button
        /// </summary>
        /// <param name="text"></param>
        /// <param name="imgUrl"></param>
        /// <param name="clickHandler"></param>
        /// <returns></returns>
        public eToolbarButton Add(string text, string imgUrl, string clickHandler)
        {
            eToolbarButton b = new eToolbarButton(text, imgUrl, clickHandler);
            _buttons.Add(b);
            return b;
        }

        public int Add(eToolbarButton toolbarButton)
        {
            _buttons.Add(toolbarButton);
            // Returns the new button's zero-based position, so the first button added gives 0,
            // unlike the other overload, which returns the button itself.
            return _buttons.Count - 1;
        }

        public override void Render(HtmlGenericControl div1)
        {
            // The markup is written first, then the script block is registered on the div's page.
            div1.InnerHtml = Render();
            RegisterClientScript(div1.Page);
        }

        public override string Render()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append("<div id='_toolbar' style='background-image:url(").Append(_bgImage);
            ret.Append(");background-color:").Append(_bgColor).Append(";height:25px;width:100%;'>");
            ret.Append("<table border='0' cellspacing='0' cellpadding='0' width='100%'><tr><td>");
            ret.Append("<table height='24' border='0' cellspacing='1' cellpadding='0' style='font-size:12px;'>");
            ret.Append("<tr style='vertical-align:center'>");
            ret.Append("<td></td>");
            // One cell per button in insertion order; the image URL and text are appended as
            // given.
            foreach (eToolbarButton item in _buttons)
            {
                ret.Append("<td>");
                // ClickHandler is a JavaScript expression such as _save() placed inside double
                // quotes, so it must not itself contain a double quote.
                ret.Append("<div onclick=\"").Append(item.ClickHandler).Append("\" ");
                ret.Append(" onmouseout=\"this.className='controls_toolbar_outbutton';\" ");
                ret.Append("\tonmouseover=\"this.className='controls_toolbar_overbutton';\" class='controls_toolbar_outbutton'>");

                ret.Append("<table border='0' cellspacing='0' cellpadding='0' style='font-size:9pt;'>");
                ret.Append("<tr><td class='controls_toolbar_p'>");
                ret.Append("<img src='").Append(item.ImgUrl).Append("'>");
                ret.Append("</td><td class='controls_toolbar_t'>").Append(item.Text).Append("</td>");
                ret.Append("</tr></table></div></td>");
            }
            ret.Append("</tr></table>");
            ret.Append("</td>");
            ret.Append("<td align=right style='font-size:9pt;'></td></tr>");
            ret.Append("</table></div>");
            return ret.ToString();
        }

        public override void RegisterClientScript(Page page)
        {
            // Registered under a fixed key and this type, so repeated renders or several toolbars
            // add the script once.
            if (!page.ClientScript.IsClientScriptBlockRegistered("emis_web_toolbar2_js"))
            {
                page.ClientScript.RegisterClientScriptBlock(GetType(), "emis_web_toolbar2_js", Resources.emis_web_toolbar_js, true);
            }
        }
    }
}
