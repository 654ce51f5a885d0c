/*
 * A grid that takes a single id. Its constructor first runs the parameterless eGridView
 * constructor implicitly, so those grid1 defaults apply, and then it assigns ID and repeats the
 * same display defaults.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using eMIS.Web.Authorization;
using eMIS.Mysql.Data;
using System.Data.Common;

namespace eMIS.Web3
{
	/// <summary>
	/// web grid，用输出table的html写出grid结果,此版本比较精简
	/// </summary>
	[Serializable]
	public class eGridView3 : eGridView
	{
		/// <summary>
		/// 构造函数，接受页面的ID
		/// </summary>
		public eGridView3(string id)
		{
			ID = id;
			BorderWidth = 1;
			BorderColor = "#000000";
			PageIndex = 1;
			RowHeight = 20;
			AllowPaging = false;
			AllowSorting = false;
			DisplayGrid = true;
			DisplayForm = false;
			CssClass = "grid_class0";
			RowDoubleClickHandler = string.Empty;
		}

		public eGridView3():this("grid1")
		{ }
	}
}
