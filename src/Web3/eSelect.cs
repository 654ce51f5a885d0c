using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using System.Web;

namespace eMIS.Web3
{
	/// <summary>
	/// 下拉选择控件
	/// </summary>
	public class eSelect : eWebControl
	{
		/// <summary>
		/// sql for select item,if use SelectSql,then must define two fileds in the result,first is the value member ,the second is the text member
		/// </summary>
		public string SelectCommandText
		{
			get;
			set;
		}

		public string DbConfigString
		{
			get;
			set;
		}

		/// <summary>
		/// 显示的字段
		/// </summary>
		public string DisplayMember
		{
			get;
			set;
		}

		/// <summary>
		/// 值
		/// </summary>
		public string ValueMember
		{
			get;
			set;
		}

		/// <summary>
		/// filter 
		/// the elements order as the order you set in the sql statement column
		/// divide by ','
		/// </summary>
		public string FilterValues
		{
			get;
			set;
		}

		public eSelect(string id, string uniqueId)
			: base()
		{
			this._id = id;
			this._uniqueId = uniqueId;
			this.FilterValues = string.Empty;
			this.SelectCommandText = string.Empty;
		}

		public override void Render(HtmlGenericControl div1)
		{
			div1.InnerHtml = this.Render();
		}

		/// <summary>
		/// 输出js脚本
		/// </summary>
		public override string Render()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<span id='{0}_span_001'></span>", _id);
			sb.AppendLine("<script type='text/javascript'>");
			sb.AppendLine("//<![CDATA[");
			// The span and the script variable are both named from _id, so _id must be a valid
			// script identifier and unique on the page.
			sb.AppendFormat("var {0}=new eSelect('{0}','{1}');", _id, _uniqueId);
			sb.AppendFormat("{0}.resourcesPath = '{1}';", _id, _resourcesPath);
			// FilterValues goes inside single quotes, comma separated in the order of the query's
			// columns.
			sb.AppendFormat("{0}.filterValues = '{1}';", _id, this.FilterValues);
			sb.AppendFormat("{0}.load();", _id);
			sb.AppendLine("//]]>");
			sb.AppendLine("</script>");
			return sb.ToString();
		}

		public override void SaveToSession(Page page)
		{
			// The whole control is stored under _uniqueId, so a later control with the same key
			// replaces it.
			page.Session[this._uniqueId] = this;
		}
	}
}
