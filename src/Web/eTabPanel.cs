/*
 * Builds a tabbed panel: Add collects titles and contents, then Render writes a row of tab headers
 * above stacked content divs into a target div. The first tab starts active and visible. Clicking
 * a title calls the client _tab_click with its index, the tab count and the panel ID, which
 * together name the elements to switch. Render also queues a resize call for this panel and
 * registers the shared tab script and stylesheet once per page.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using eMIS.Properties;

namespace eMIS.Web
{
    public class eTabPanel
    {
        /// <summary>
        /// Prefix of every element ID and of the resize startup key, so two panels on one page need
        /// different IDs.
        /// </summary>
        private string ID { get; set; }
        private IList<eTabPage> _tabPages = new List<eTabPage>();
        public eTabPanel(string sid)
        {
            ID = sid;
        }


        public void Add(string title, string content)
        {
            eTabPage tp = new eTabPage();
            tp.Title = title;
            // Title and content are placed into the markup as raw HTML.
            tp.InnerHTML = content;
            _tabPages.Add(tp);
        }


        public void Render(HtmlGenericControl div)
        {
            StringBuilder ret = new StringBuilder();
            ret.Append("<table id='" + ID + "_emis_table' border=\"0\" cellpadding=\"0\" cellspacing=\"0\" class='emis_web_tab' >");
            ret.Append("<tr style='height:20px;'>");
            // Each tab adds a spacer cell and a title cell whose div has ID ID_tab_0, ID_tab_1 and
            // so on; the first uses the active class.
            for (int i = 0; i < _tabPages.Count; i++)
            {
                ret.Append("<td style=\"width:15px;\"><div class=\"biaoqian_space\">&nbsp;</div></td>");
                ret.Append("<td style=\"width:50px;\"><div class=\"");
                ret.Append(i == 0 ? "biaoqian_active" : "biaoqian");
                ret.Append("\" id=\"" + ID + "_tab_");
                ret.Append(i);
                ret.Append("\" onclick=\"_tab_click(");
                ret.Append(i).Append(",").Append(_tabPages.Count).Append(",'").Append(ID).Append("'");
                ret.Append(")\">");
                ret.Append(_tabPages[i].Title);
                ret.Append("</div></td>");
            }
            ret.Append("<td><div class=\"biaoqian_space\">&nbsp;</div></td>");
            ret.Append("</tr>");
            ret.Append("<tr style='height:5px;'><td></td></tr>");

            // The content row spans every header cell, two per tab plus the trailing spacer, so 3
            // tabs give colspan 7.
            ret.Append("<tr id='" + ID + "_emis_cont'>"
                + "<td colspan='" + Convert.ToString(_tabPages.Count * 2 + 1) + "'>");
            ret.Append("<table style='width:100%;height:100%;border-color:#000000;' border='0' cellpadding='0' cellspacing='0'><tr><td style='vertical-align:top;'>");
            for (int i = 0; i < _tabPages.Count; i++)
            {
                string displaystyle = "";
                // Only the first content div is visible at load, matching the active class on the
                // first title.
                if (i > 0)
                {
                    displaystyle = " style='display:none'";
                }
                ret.Append(String.Format("<div id='{2}_tab_{0}_cont' class='emis_tab_div_cont' {1} >", i, displaystyle, ID));
                ret.Append(_tabPages[i].InnerHTML);
                ret.Append("</div>");
            }
            ret.Append("</td></tr></table>");
            ret.Append("</td></tr>");
            ret.Append("</table>");
            div.InnerHtml = ret.ToString();
            // Keyed by panel ID, so each panel on a page gets its own resize call.
            div.Page.ClientScript.RegisterStartupScript(GetType(), "_emis_tab_load_" + ID, "_emis_tab_resize('" + ID + "');", true);

            if (!div.Page.ClientScript.IsClientScriptBlockRegistered("_emis_web_tab_script_key"))
            {
                div.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "_emis_web_tab_script_key", Resources.emis_web_tab_js, true);
            }

            // Returns early when the tab stylesheet is already in the head; this check comes last,
            // so the scripts above are registered either way.
            foreach (Control c in div.Page.Header.Controls)
            {
                if (c.ID == "_emis_web_tab_style")
                {
                    return;
                }
            }

            HtmlGenericControl style1 = new HtmlGenericControl("style");
            style1.ID = "_emis_web_tab_style";
            style1.Attributes.Add("type", "text/css");
            style1.InnerHtml = Resources.emis_web_tab_css;
            div.Page.Header.Controls.Add(style1);
        }
    }

    class eTabPage
    {
        public string Title { get; set; }
        public string InnerHTML { get; set; }
    }
}
