/*
 * Renders a tree as nested HTML tables. Render writes only the root node row and its hidden
 * children div, followed by a script that creates the client tree object and passes it the root
 * key, the resources path and the absolute collapse and expand image URLs. Child rows come from
 * the public GetTreeNodeHTML overload for a list of nodes, whose output can fill a node's children
 * div. DataSourceSql gives the query template for loading one parent's children. Nodes added
 * through AddNode collect in DefaultNodeList, and SaveToSession keeps the whole control in session
 * under its unique id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Web.UI;
using eMIS.Web.Authorization;
using eMIS.Mysql.Data;
using System.Data.Common;

namespace eMIS.Web3
{
	/// <summary>
	/// 树型控件
	/// </summary>
	[Serializable]
	public class eTreeView3 : eWebControl
	{
		/// <summary>
		/// 默认根节点Key
		/// </summary>
		public const string c_defaultRootNodeKey = "root";

		/// <summary>
		/// 指明dataTable字段：父节点Id
		/// </summary>
		private const string c_treeTableField_ParId = "parid";
		/// <summary>
		/// 指明dataTable字段：节点Id
		/// </summary>
		private const string c_treeTableField_NodeId = "nodeid";
		/// <summary>
		/// 指明dataTable字段：节点文本
		/// </summary>
		private const string c_treeTableField_Text = "text";
		/// <summary>
		/// 指明dataTable字段：节点序号
		/// </summary>
		private const string c_treeTableField_Sort = "cx";
		/// <summary>
		/// 指明dataTable字段：节点事件
		/// </summary>
		private const string c_treeTableField_Event = "event";
		/// <summary>
		/// 指明dataTable字段：节点关联的图片
		/// </summary>
		private const string c_treeTableField_Image = "imgkey";
		/// <summary>
		/// 指明dataTable字段：是否叶节点
		/// </summary>
		private const string c_treeTableField_isLeaf = "isleaf";

		/// <summary>
		/// 图片列表
		/// </summary>
		private Dictionary<string, string> _imageList = new Dictionary<string, string>();

		/// <summary>
		/// 默认收起按钮图片路径
		/// </summary>
		private string c_collapseImageUrl = "images/img-plus.gif";
		/// <summary>
		/// 默认展开按钮图片路径
		/// </summary>
		private string c_expandImageUrl = "images/img-minus.gif";
		/// <summary>
		/// 默认节点图片路径
		/// </summary>
		private string c_nodeImageUrl = "images/folder.png";

		/// <summary>
		/// Empty means not set, and the getter then falls back to the default image path. The
		/// expand and node image properties below work the same way, while NoExpandImageUrl has no
		/// default.
		/// </summary>
		private string _collapseImageUrl = string.Empty;
		/// <summary>
		/// 收起按钮图片路径
		/// </summary>
		public string CollapseImageUrl
		{
			get { return _collapseImageUrl.Length == 0 ? c_collapseImageUrl : _collapseImageUrl; }
			set { this._collapseImageUrl = value; }
		}

		private string _expandImageUrl = string.Empty;
		/// <summary>
		/// 展开按钮图片路径
		/// </summary>
		public string ExpandImageUrl
		{
			get { return this._expandImageUrl.Length == 0 ? c_expandImageUrl : this._expandImageUrl; }
			set { this._expandImageUrl = value; }
		}

		private string _noExpandImageUrl = string.Empty;
		/// <summary>
		/// 无按钮图片路径
		/// </summary>
		public string NoExpandImageUrl
		{
			get { return _noExpandImageUrl; }
			set { _noExpandImageUrl = value; }
		}

		private string _nodeImageUrl = string.Empty;
		/// <summary>
		/// 节点图片路径
		/// </summary>
		public string NodeImageUrl
		{
			get { return this._nodeImageUrl.Length == 0 ? c_nodeImageUrl : this._nodeImageUrl; }
			set { this._nodeImageUrl = value; }
		}

		/// <summary>
		/// 根节点的key
		/// </summary>
		public string RootNodeKey
		{
			// Reads and writes the root node itself, so changing the key also changes the rootKey
			// and the element ids that Render writes for the root.
			get { return _rootNode.ID; }
			set { _rootNode.ID = value; }
		}

		/// <summary>
		/// 根结点的文本
		/// </summary>
		public string RootNodeText
		{
			get { return _rootNode.Text; }
			set { _rootNode.Text = value; }
		}

		/// <summary>
		/// Created by the field initializer before any constructor body runs, so RootNodeKey and
		/// RootNodeText always have a node to forward to.
		/// </summary>
		private eTreeNode _rootNode = new eTreeNode("", c_defaultRootNodeKey, c_defaultRootNodeKey);
		/// <summary>
		/// 根结点
		/// </summary>
		public eTreeNode RootNode
		{
			get { return _rootNode; }
		}

		/// <summary>
		/// 初始结点结合
		/// </summary>
		private IList<eTreeNode> _defaultNodeList = new List<eTreeNode>();
		public IList<eTreeNode> DefaultNodeList
		{
			get { return _defaultNodeList; }
		}

		/// <summary>
		/// 数据源的数据连接
		/// </summary>
		public string DbConfigString { get; set; }

		/// <summary>
		/// 节点缩进值
		/// </summary>
		public string NodeIndent { get; set; }

		/// <summary>
		/// 图片列表
		/// </summary>
		public IDictionary<string, string> ImageList
		{
			get { return _imageList; }
		}

		/// <summary>
		/// 是否显示收起展开图标
		/// </summary>
		public bool ShowExpandCollapse { get; set; }

		/// <summary>
		/// 是否显示根节点
		/// </summary>
		public bool ShowRoot { get; set; }

		/// <summary>
		/// 字体大小
		/// </summary>
		public string FontSize
		{
			get;
			set;
		}

		private eTreeDataSource _dataSource = new eTreeDataSource();
		/// <summary>
		/// 数据源
		/// </summary>
		public eTreeDataSource DataSource
		{
			get { return this._dataSource; }
			set { this._dataSource = value; }
		}

		/// <summary>
		/// 构造函数，接受页面的ID和UniqueID
		/// </summary>
		public eTreeView3(string id, string uniqueId)
		{
			this._id = id;
			this._uniqueId = uniqueId;
			// The root row is shown unless ShowRoot is turned off; indentation defaults to 20px
			// and font size to 12px.
			ShowRoot = true;
			NodeIndent = "20px";
			FontSize = "12px";
		}
		
		public override void Render(HtmlGenericControl div1)
		{
			div1.InnerHtml = this.Render();
		}

		/// <summary>
		/// 取得tree的HTML
		/// </summary>
		public override string Render()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("<table border='0' cellpadding='0' cellspacing='0' style='font-size:12px;'>");
			sb.Append("<tr style='height:1px;'><td style='font-size:1px;'>&nbsp;</td><td></td></tr>");
			// Only the root is rendered here. Setting ShowRoot to false hides its row with
			// display:none, but the row holding its empty children div is still written.
			sb.Append(this.GetTreeNodeHTML(_rootNode, ShowRoot));
			sb.Append("</table>").AppendLine("");

			sb.AppendLine("<script type='text/javascript'>");
			sb.AppendLine("//<![CDATA[");
			sb.AppendFormat("var {0}=new eTreeView3('{0}','{1}');", _id, _uniqueId);
			sb.AppendFormat("{0}.rootKey = '{1}';", _id, this._rootNode.ID);
			sb.AppendFormat("{0}.resourcesPath = '{1}';", _id, this._resourcesPath);
			// Index 0 of the client image list gets the collapse image, and index 1 gets the
			// expand image.
			sb.AppendFormat("{0}.treeViewImageList[0].src='{1}';", _id, this.GetAbsoluteUrl(CollapseImageUrl));
			sb.AppendFormat("{0}.treeViewImageList[1].src='{1}';", _id, this.GetAbsoluteUrl(ExpandImageUrl));
			sb.AppendLine("//]]>");
			sb.AppendLine("</script>");

			return sb.ToString();
		}

		public override void SaveToSession(Page page)
		{
			page.Session[this._uniqueId] = this;
		}

		public string GetTreeNodeHTML(IList<eTreeNode> nodes)
		{
			StringBuilder sb = new StringBuilder();
			// An empty list gives an empty string rather than an empty table.
			if (nodes.Count == 0)
			{
				return string.Empty;
			}

			sb.Append("<div style='vertical-align:top;'>");
			sb.Append("<table border='0' cellpadding='0' cellspacing='0'>");
			foreach (eTreeNode node in nodes)
			{
				// Each node in the list is rendered visible.
				sb.Append(this.GetTreeNodeHTML(node));
			}
			sb.Append("</table>");
			sb.Append("</div>");

			return sb.ToString();
		}

		/// <summary>
		/// 取得节点的HTML
		/// </summary>
		private string GetTreeNodeHTML(eTreeNode node)
		{
			return this.GetTreeNodeHTML(node, true);
		}

		private string GetTreeNodeHTML(eTreeNode node, bool display)
		{
			StringBuilder sb = new StringBuilder();

			// nodeKey prefixes the node id with the tree id. With tree1 and node 42 the row uses
			// tree1_42_img_, tree1_42_img, tree1_42 and tree1_42_subdiv, which keeps ids apart
			// across trees on one page.
			string nodeKey;
			// An ImageList entry for node.ImageKey takes precedence over NodeImageUrl. ImageKey
			// must not be null, because Dictionary.ContainsKey rejects null keys.
			string imgUrl = "";

			//显示的key
			nodeKey = this._id + "_" + node.ID;

			//显示的图片
			imgUrl = this._imageList.ContainsKey(node.ImageKey) ? this._imageList[node.ImageKey] : this.NodeImageUrl;

			sb.AppendFormat("<tr {0}>", display ? string.Empty : "style='display:none'");
			// Leaves get an empty indent cell. Other nodes get an expander span that starts with
			// the collapse image and isExpand set to -1, and calls expandCollapseTreeViewNode on
			// click.
			if (node.IsLeaf)
			{
				sb.AppendFormat("<td style='width:{0};'></td>", this.NodeIndent);
			}
			else
			{
				sb.AppendFormat("<td style='width:{3};'><span id='{0}_img_' nodeId='{0}' nodekey='{5}' isExpand='-1' onclick=\"{4}.expandCollapseTreeViewNode(this)\" style='cursor:pointer;'><img src='{1}'/></span></td>", nodeKey, GetAbsoluteUrl(CollapseImageUrl) , GetAbsoluteUrl(ExpandImageUrl), this.NodeIndent, this._id, node.ID);
			}
			// Node text is HTML-encoded and the client event handler is attribute-encoded before
			// both are placed in the label span.
			sb.AppendFormat("<td><img id='{0}_img' src='{1}'/>&nbsp;<span id='{0}' nodekey='{4}' parnodekey='{6}' evt=\"{5}\" onclick=\"{3}.clickTreeViewNode(this)\" style='cursor:pointer;white-space:nowrap;'>{2}</span></td>", nodeKey, GetAbsoluteUrl(imgUrl), HttpUtility.HtmlEncode(node.Text), this._id, node.ID, HttpUtility.HtmlAttributeEncode(node.ClientEventHandler), node.ParentId);
			sb.Append("</tr>");
			// The children div sits in its own row after the node row and starts hidden; it is
			// written even when the node row itself is hidden.
			sb.AppendFormat("<tr><td></td><td><div id='{0}_subdiv' style='display:none;'></div></td></tr>", nodeKey);
			return sb.ToString();
		}

		/// <summary>
		/// 增加节点
		/// </summary>
		/// <param name="parId">the parent node key </param>
		/// <param name="nodeId">the nodeKey must be unique</param>
		/// <param name="text">nodeText</param>
		public void AddNode(string parId, string nodeId, string text, int sort)
		{
			eTreeNode node = new eTreeNode();
			node.Text = text;
			node.ID = nodeId;
			node.ParentId = parId;
			node.Sort = sort;
			// Nodes are appended in call order, with no duplicate check on nodeId.
			_defaultNodeList.Add(node);
		}

		/// <summary>
		/// 增加节点
		/// </summary>
		public void AddNode(eTreeNode node)
		{
			_defaultNodeList.Add(node);
		}

		/// <summary>
		/// datasource sql
		/// </summary>
		public string DataSourceSql
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// The doubled braces leave a literal {0} for a later string.Format. With
				// SelectCommandText select * from node, ParentIdField parid and SortField cx, the
				// result is select * from (select * from node) t where parid='{0}' order by cx.
				sb.AppendFormat("select * from ({0}) t where {1}='{{0}}' order by {2}", this.DataSource.SelectCommandText, this.DataSource.ParentIdField, this.DataSource.SortField);
				return sb.ToString();
			}
		}
	}

	/// <summary>
	/// 树结点数据源类
	/// </summary>
	[Serializable]
	public class eTreeDataSource
	{
		/// <summary>
		/// 结点对应字段表
		/// </summary>
		public string SelectCommandText
		{
			get;
			set;
		}

		public string ParentIdField
		{
			get;
			set;
		}

		public string IdField
		{
			get;
			set;
		}

		public string TextField
		{
			get;
			set;
		}

		public string ImageKeyField
		{
			get;
			set;
		}

		public string SortField
		{
			get;
			set;
		}

		public string EventField
		{
			get;
			set;
		}

		public string IsLeafField
		{
			get;
			set;
		}

		/// <summary>
		/// Each Defined flag is true only when its field name is neither null nor empty.
		/// </summary>
		public bool DefinedImage
		{
			get { return !(string.IsNullOrEmpty(ImageKeyField)); }
		}

		public bool DefinedEvent
		{
			get { return !(string.IsNullOrEmpty(EventField)); }
		}

		public bool DefinedIsLeaf
		{
			get { return !(string.IsNullOrEmpty(IsLeafField)); }
		}
	}
}
