/*
 * Renders a tab strip. First comes a script that creates the client tab object and lists each tab
 * as a pair of tab cell id and panel id. Then comes a one-row table whose cells carry those ids
 * and call selectTab with their index. StartScript returns the init call the page runs afterwards,
 * and nothing is kept in session.
 */
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI;

namespace eMIS.Web3
{
	public class eTab : eWebControl
	{
		private IList<eTabItem> _items = new List<eTabItem>();

		public eTab(string id, string uniqueId)
		{
			this._id = id;
			this._uniqueId = uniqueId;
			this.BackgroundColor = "#ffffff";
			this.FontSize = "12px";
		}

		public IList<eTabItem> Items
		{
			get { return _items; }
		}

		public string FontSize { get; set; }

		public string BackgroundColor { get; set; }

		public override void Render(HtmlGenericControl div1)
		{
			div1.InnerHtml = this.Render();
		}

		public override string Render()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine("<script type='text/javascript'>");
			// The client object is stored in a variable named after the id and receives the unique
			// id first and the id second.
			sb.AppendFormat("var {0} = new eTab(\"{1}\", \"{0}\");", this._id, this._uniqueId);
			sb.AppendFormat("{0}.tabs = [", _id);
			for (int i = 0; i < this._items.Count; i++)
			{
				// Each entry ends with a comma, and the trailing comma is cut below; with no items
				// nothing is cut and the array is written as [].
				sb.AppendFormat("{{'tid':'{0}_tab_{1}','pid':'{2}'}},", _id, i, this._items[i].PanelId);
			}
			if (this._items.Count > 0)
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.AppendLine("];");
			sb.AppendLine("</script>");
			sb.AppendFormat("<table border='0' style='width:100%;font-size:{0};' cellpadding='0' cellspacing='0'>", this.FontSize).AppendLine();
			sb.AppendLine("<tr style='height:25px;'>");
			sb.Append("<td style='width:5px;' class='emis-web-tab-blank'>&nbsp;</td>");
			for (int i = 0; i < this._items.Count; i++)
			{
				// The cell id repeats the tid built for the same index, so script entries and
				// cells match by position; Width is written in pixels.
				sb.AppendFormat("<td style='width:{0}px;' id='{1}_tab_{2}' onclick=\"{1}.selectTab({2});\">{3}</td>", this._items[i].Width, this._id, i, this._items[i].Text);
			}
			sb.Append("<td class='emis-web-tab-blank'>");
			sb.AppendLine("<div style='width:100%;'>&nbsp;</div></td>");
			sb.AppendLine("</tr>");
			sb.AppendLine("</table>");
			return sb.ToString();
		}

		public string StartScript
		{
			get
			{
				return string.Format("{0}.init();", _id);
			}
		}

		public string GetHTML()
		{
			return this.Render();
		}

		public override void SaveToSession(Page page)
		{
		}
	}

	public class eTabItem
	{
		/// <summary>
		/// text to display
		/// </summary>
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// text width
		/// </summary>
		public int Width
		{
			get;
			set;
		}

		/// <summary>
		/// id of panel control
		/// </summary>
		public string PanelId
		{
			get;
			set;
		}

		public eTabItem(string text, string panelId, int width)
		{
			this.Text = text;
			this.Width = width;
			this.PanelId = panelId;
		}

		public eTabItem(string text, string panelId)
		{
			this.Text = text;
			// Tabs created without a width are 60px wide.
			this.Width = 60;
			this.PanelId = panelId;
		}
	}
}
