/*
 * Renders a horizontal toolbar as HTML: an outer div with the background image and colour, then
 * one cell per button in the order added. Each button shows an image and text and runs its
 * ClickHandler as script on click. Buttons are held in a private list filled through Add, and the
 * toolbar stores nothing in session.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Web.UI;
using System.Web;
using eMIS.Web.Authorization;

namespace eMIS.Web3
{
	public class eToolbar : eWebControl
	{
		public eToolbar(string id, string uniqueId)
		{
			this._id = id;
			this._uniqueId = uniqueId;
		}

		private IList<eToolbarButton> _buttons = new List<eToolbarButton>();

		/// <summary>
		/// Written straight into a CSS url(), so a relative name resolves against the page's
		/// address.
		/// </summary>
		private string _bgImage = "toolbar_bg.gif";
		/// <summary>
		/// 背景图
		/// </summary>
		public string BackgroundImage
		{
			get { return this._bgImage; }
			set { this._bgImage = value; }
		}

		private string _bgColor = "#efefef";
		/// <summary>
		/// 背景颜色
		/// </summary>
		public string BackgroundColor
		{
			get { return _bgColor; }
			set { _bgColor = value; }
		}

		public int Count
		{
			get
			{
				return this._buttons.Count;
			}
		}

		/// <summary>
		/// 增加一个按钮
		/// </summary>
		/// <param name="text"></param>
		/// <param name="imgUrl"></param>
		/// <param name="clickHandler"></param>
		public eToolbarButton Add(string text, string imgUrl, string clickHandler)
		{
			// Returns the created button so callers can adjust it after adding.
			eToolbarButton button = new eToolbarButton(text, imgUrl, clickHandler);
			this._buttons.Add(button);
			return button;
		}

		/// <summary>
		/// 增加一个按钮
		/// </summary>
		/// <param name="toolbarButton"></param>
		public int Add(eToolbarButton toolbarButton)
		{
			this._buttons.Add(toolbarButton);
			// Returns the new button's position: with two buttons already added, this returns 2.
			return this._buttons.Count - 1;
		}

		/// <summary>
		/// 显示到div
		/// </summary>
		public override void Render(HtmlGenericControl div1)
		{
			div1.InnerHtml = this.Render();
		}

		/// <summary>
		/// 输出字符串
		/// </summary>
		public override string Render()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<div id='{0}' style='background-image:url({1});background-color:{2};height:25px;width:100%;'>", this._id, this._bgImage, this._bgColor);
			sb.Append("<table border='0' cellspacing='0' cellpadding='0' width='100%'><tr><td>");
			sb.Append("<table height='24' border='0' cellspacing='1' cellpadding='0' style='font-size:12px;'>");
			sb.Append("<tr style='vertical-align:center'>");
			sb.Append("<td></td>");
			foreach (eToolbarButton b in this._buttons)
			{
				sb.Append("<td>");
				// ClickHandler is placed unchanged inside a double-quoted onclick attribute, so it
				// must be script without unescaped double quotes.
				sb.Append("<div onclick=\"").Append(b.ClickHandler).Append("\" ");
				// Hover swaps between the over and out classes, and the out class is also the
				// starting class.
				sb.Append(" onmouseout=\"this.className='controls_toolbar_outbutton';\" ");
				sb.Append("	onmouseover=\"this.className='controls_toolbar_overbutton';\" class='controls_toolbar_outbutton'>");
				sb.Append("<table border='0' cellspacing='0' cellpadding='0' style='font-size:9pt;'>");
				sb.Append("<tr><td class='controls_toolbar_p'>");
				// ImgUrl goes into src unchanged, so it must already be a usable URL for the page.
				sb.Append("<img src='").Append(b.ImgUrl).Append("'>");
				sb.Append("</td><td class='controls_toolbar_t'>").Append(b.Text).Append("</td>");
				sb.Append("</tr></table></div></td>");
			}
			sb.Append("</tr></table>");
			sb.Append("</td>");
			sb.Append("<td align=right style='font-size:9pt;'></td></tr>");
			sb.Append("</table></div>");
			return sb.ToString();
		}

		public override void SaveToSession(Page page)
		{
		}
	}

	/// <summary>
	/// toolbar的按钮
	/// </summary>
	public class eToolbarButton
	{
		/// <summary>
		/// 显示文本
		/// </summary>
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// 图片url
		/// </summary>
		public string ImgUrl
		{
			get;
			set;
		}

		/// <summary>
		/// 点击调用的函数
		/// </summary>
		public string ClickHandler
		{
			get;
			set;
		}

		/// <summary>
		/// All three values are stored unchanged and written as they are by Render.
		/// </summary>
		public eToolbarButton(string text, string imgUrl, string clickHandler)
		{
			this.Text = text;
			this.ImgUrl = imgUrl;
			this.ClickHandler = clickHandler;
		}
	}
}
