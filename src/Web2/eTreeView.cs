/*
 * Renders a tree that loads one level at a time. Nodes live in an in-memory DataTable with fixed
 * column names, filled by AddNode or ImportRow, or are fetched through a query built by
 * SetDataSource. Render either writes the root row into the container or emits script that writes
 * a root placeholder. It then stores the control in session under an MD5 hash of the page URL and
 * ID, and registers a startup script that sets the toggle images and clicks the root.
 * GetChildrenHTML turns GetChildren's result into markup for one node's direct children, each with
 * an empty sub-div for its own children.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Data;
using System.Web.UI.WebControls;

namespace eMIS.Web2
{
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// 树形控件
    /// </summary>
    public class eTreeView : eWebControl
    {
        /// <summary>
        /// The constructor adds the columns. When a query source is set, this table is cleared and
        /// refilled on every GetChildren call.
        /// </summary>
        private System.Data.DataTable _treeDataTable=new System.Data.DataTable();

        /// <summary>
        /// 默认节点Key
        /// </summary>
        public const string c_defaultRootNodeKey = "root";
        /// <summary>
        /// These are the node table's column names. SetDataSource aliases the query's columns to
        /// them and GetChildren reads rows by them; "cx" is the sort column.
        /// </summary>
        private const string c_treeTableField_ParId = "parid";
        private const string c_treeTableField_NodeId = "nodeid";
        private const string c_treeTableField_Text = "text";
        private const string c_treeTableField_Sort = "cx";
        private const string c_treeTableField_Event = "event";
        private const string c_treeTableField_Image = "imgkey";
        private const string c_treeTableField_isLeaf = "isleaf";

        private const string c_treeview_js_key = "_emis_web2_treeview";

        /// <summary>
        /// Maps a node's ImageKey to an icon URL; a key that is not found falls back to
        /// NodeImageUrl.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> _imageList = new System.Collections.Generic.Dictionary<string, string>();
        /// <summary>
        /// The root node has an empty parent, with "root" as both its id and its text.
        /// </summary>
        private eTreeNode _rootNode = new eTreeNode("", eTreeView.c_defaultRootNodeKey,eTreeView.c_defaultRootNodeKey);

        /// <summary>
        /// These defaults apply while the matching override fields are empty. They are relative, so
        /// GetAbsoluteUrl puts the resources path in front of them.
        /// </summary>
        private string c_collapseImageUrl = "images/img-plus.gif";
        private string c_expandImageUrl = "images/img-minus.gif";
        private string c_nodeImageUrl = "images/folder.png";
        private string _collapseImageUrl = string.Empty;
        private string _expandImageUrl = string.Empty;
        private string _noExpandImageUrl = string.Empty;
        private string _nodeImageUrl=string.Empty;

        /// <summary>
        /// Becomes non-empty after SetDataSource, which switches GetChildren from the in-memory
        /// table to a database query.
        /// </summary>
        private string _dataSource_sql = string.Empty;
        /// <summary>
        /// 初始化TreeView控件的构造函数
        /// </summary>
        /// <param name="id"></param>
        public eTreeView(string id) 
        {
            this._id = id;
            this.ShowRoot = true;
            this.NodeIndent = "20px";
            this.FontSize = "12px";
            this._treeDataTable.Columns.Add(c_treeTableField_ParId,typeof(string));
            this._treeDataTable.Columns.Add(c_treeTableField_NodeId, typeof(string));
            this._treeDataTable.Columns.Add(c_treeTableField_Text, typeof(string));
            // The sort column is an integer, so values that are not numbers cannot be stored in
            // it.
            this._treeDataTable.Columns.Add(c_treeTableField_Sort, typeof(int));
            this._treeDataTable.Columns.Add(c_treeTableField_Image, typeof(string));
            DataColumn column;
            // The event and isleaf columns get defaults, so rows added without them read as empty
            // script and non-leaf.
            column = this._treeDataTable.Columns.Add(c_treeTableField_Event, typeof(string)); column.DefaultValue=string.Empty;
            column = this._treeDataTable.Columns.Add(c_treeTableField_isLeaf, typeof(int)); column.DefaultValue = 0;
        }
        /// <summary>
        /// 节点图标
        /// </summary>
        public string NodeImageUrl { get { return this._nodeImageUrl.Length == 0 ? this.c_nodeImageUrl : this._nodeImageUrl; } set { this._nodeImageUrl = value; } }
        /// <summary>
        /// 根节点键值
        /// </summary>
        public string RootNodeKey { get { return this._rootNode.ID; } set { this._rootNode.ID = value; } }
        /// <summary>
        /// 根节点名称
        /// </summary>
        public string RootNodeText { get { return this._rootNode.Text; } set { this._rootNode.Text = value; } }
        /// <summary>
        /// 根节点
        /// </summary>
        public eTreeNode RootNode { get { return _rootNode; } }

        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string DbConfigString { get; set; }
        /// <summary>
        /// 节点间距
        /// </summary>
        public string NodeIndent { get; set; }
        /// <summary>
        /// 图片列表
        /// </summary>
        public System.Collections.Generic.IDictionary<string, string> ImageList{get{return this._imageList;}}
        /// <summary>
        /// Node Collapse Image URL
        /// </summary>
        public string CollapseImageUrl { get { return this._collapseImageUrl.Length == 0 ? this.c_collapseImageUrl : this._collapseImageUrl; } set { this._collapseImageUrl=value; } }
        /// <summary>
        /// NodeExpand Image URL
        /// </summary>
        public string ExpandImageUrl { get { return this._expandImageUrl.Length == 0 ? this.c_expandImageUrl : this._expandImageUrl; } set { this._expandImageUrl=value; } }
        /// <summary>
        /// No Expand Node Image URL
        /// </summary>
        public string NoExpandImageUrl { get { return this._noExpandImageUrl; } set { this._noExpandImageUrl=value; } }
        /// <summary>
        /// 是否显示伸缩图标
        /// </summary>
        public bool ShowExpandCollapse { get; set; }
        /// <summary>
        /// 是否显示根节点
        /// </summary>
        public bool ShowRoot { get; set; }
        /// <summary>
        /// 文本字体
        /// </summary>
        public string FontSize { get; set; }
        /// <summary>
        /// a collection that allows the user to specify node appearance for leaf nodes
        /// </summary>
        public TreeNodeStyle LeafNodeStyle { get; set; }
        /// <summary>
        /// a collection that allows the user to specify node appearance for parent nodes.
        /// </summary>
        public TreeNodeStyle ParentNodeStyle { get; set; }
        /// <summary>
        /// a collection that allows the user to specify the appearance of the selected node
        /// </summary>
        public TreeNodeStyle SelectedNodeStyle { get; set; }

        /// <summary>
        /// 在指定容器中渲染树形菜单
        /// </summary>
        /// <param name="div1"></param>
        public void Render(HtmlGenericControl div1)
        {
            StringBuilder script = new StringBuilder();
            // FormsAuthentication returns the MD5 digest of the URL plus ID, so the same tree on
            // the same URL always gets the same session key.
            string key = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(div1.Page.Request.Url.ToString() + this.ID, "md5");
            // Set before GetRootHTML because each node's cid attribute carries this key.
            _uniqueId = key;
            // The root markup is written server-side here, so the script passed on starts empty.
            div1.InnerHtml = this.GetRootHTML();
            this.RenderTo(div1.Page, script);
        }

        public void Render(System.Web.UI.Page page, string div1)
        {
            StringBuilder script = new StringBuilder();
            string key = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile( page.Request.Url.ToString() + this.ID, "md5");
            _uniqueId = key;
            // This overload renders no table on the server. The script sets the container's
            // innerHTML to a root span and an empty sub-div, whose ids follow {_id}_{RootNodeKey}.
            script.AppendFormat("document.getElementById('{0}').innerHTML ="+
                "\"<span id='{1}_{3}' cid='{2}' nodekey='{3}'></span>"+
                "<div id='{1}_{3}_subdiv' style='text-align:left;vertical-align:top;font-size:{4}'></div>\";",
                 div1, this._id, key, this.RootNodeKey, FontSize); 
            script.AppendLine("");
            
            this.RenderTo(page, script);
        }

        private void RenderTo(System.Web.UI.Page page, StringBuilder sb)
        {
            // The whole control is stored in session under the key that node elements carry as
            // cid.
            page.Session[this._uniqueId] = this;
            if( ! page.ClientScript.IsClientScriptIncludeRegistered(c_treeview_js_key))
                page.ClientScript.RegisterClientScriptInclude(c_treeview_js_key, this.GetAbsoluteUrl("js/emis.web2.eTreeView.js"));
            sb.AppendLine("");
            sb.Append("_resourcesPath = '").Append(this._resourcesPath).AppendLine("';");
            // Slots 0 and 1 of the client image list receive the collapse and expand icons.
            sb.Append("_treeViewImageList[0].src ='").Append(this.GetAbsoluteUrl(CollapseImageUrl)).AppendLine("';");
            sb.Append("_treeViewImageList[1].src ='").Append(this.GetAbsoluteUrl(ExpandImageUrl)).AppendLine("';");
            // Clicking the root element from script loads its first level of children; the id
            // matches the {_id}_{node id} pattern used for every node span.
            sb.AppendFormat("_clickTreeViewNode(document.getElementById('{0}_{1}'));", this._id, this.RootNodeKey);
            // The key includes the tree ID, so two trees on one page register separate startup
            // scripts.
            page.ClientScript.RegisterStartupScript(this.GetType(), "_treeview_" + this.ID, sb.ToString(),true);
        }

        private string GetRootHTML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table border='0' cellpadding='0' cellspacing='0'>");
            // A one-pixel first row with an empty second cell sets up the table's two columns
            // before any node row.
            sb.Append("<tr style='height:1px;'><td style='font-size:1px;'>&nbsp;</td><td></td></tr>");
            // With ShowRoot false the root's own row is hidden, but its child container row is
            // still emitted.
            sb.Append(this.GetTreeNodeHTML(this._rootNode,ShowRoot));
            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// 获取指定节点直属子节点HTML代码
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public string GetChildrenHTML(string nodeId)
        {
            StringBuilder sb = new StringBuilder();
            IList<eTreeNode> nodes = this.GetChildren(nodeId);
            // A node without children yields an empty string rather than an empty table.
            if (nodes.Count == 0)
            {
                return string.Empty;
            }
            sb.Append("<div style='vertical-align:top;'>");
            sb.Append("<table border='0' cellpadding='0' cellspacing='0'>");
            foreach (eTreeNode node in nodes)
            {
                sb.Append(this.GetTreeNodeHTML(node));
            }
            sb.Append("</table>");
            sb.Append("</div>");
            return sb.ToString();
        }

        private string GetTreeNodeHTML(eTreeNode node)
        {
            return this.GetTreeNodeHTML(node, true);
        }
        /// <summary>
        /// A false display hides only the node's own row; the sub-div row that follows stays, so
        /// children can still appear.
        /// </summary>
        private string GetTreeNodeHTML(eTreeNode node,bool display)
        {
            StringBuilder sb = new StringBuilder();
            string nodeId;
            string imgUrl = "";

            // Element ids join the tree ID and the node ID, so node ids must be unique within one
            // tree.
            nodeId = HttpUtility.HtmlAttributeEncode(this._id + "_" + node.ID);

            // The icon comes from ImageList when the node's key is found there, otherwise from
            // NodeImageUrl.
            imgUrl = this._imageList.ContainsKey(node.ImageKey) ? this._imageList[node.ImageKey] : this.NodeImageUrl;

            sb.AppendFormat("<tr {0}>",display?string.Empty:"style='display:none'");
            //伸缩图标
            if (node.IsLeaf)
            {
                // A leaf gets an empty indent cell and no expand toggle.
                sb.AppendFormat("<td style='width:{0};'></td>", this.NodeIndent);
            }
            else
            {
                // A non-leaf gets a toggle span with isExpand='-1' that starts with the collapse
                // image. The span's nodeId attribute links it to the node's elements.
                sb.AppendFormat("<td style='width:{3};'><span id='{0}_img_' nodeId='{0}' isExpand='-1' onclick=\"_expandCollapseTreeViewNode(this)\" style='cursor:pointer;'><img src='{1}'/></span></td>", nodeId, this.GetAbsoluteUrl(CollapseImageUrl), this.GetAbsoluteUrl(ExpandImageUrl), NodeIndent);
            }
            // cid carries the session key and nodekey the raw node ID, both for the client click
            // handler. evt holds the node's ClientEventHandler script, attribute-encoded.
            sb.AppendFormat("<td><img id='{0}_img' src='{1}'/>&nbsp;" +
                "<span id='{0}' cid='{3}' nodekey='{4}' evt=\"{5}\" onclick=\"_clickTreeViewNode(this)\" style='cursor:pointer;white-space:nowrap;'>{2}</span></td>",
                nodeId, this.GetAbsoluteUrl(imgUrl), HttpUtility.HtmlEncode(node.Text),this._uniqueId,HttpUtility.HtmlAttributeEncode(node.ID),HttpUtility.HtmlAttributeEncode(node.ClientEventHandler));
            sb.Append("</tr>");
            //子节点
            sb.AppendFormat("<tr><td></td><td><div id='{0}_subdiv' style='display:none;'></div></td></tr>", nodeId);
            return sb.ToString();
        }

        #region 数据来源
        /// <summary>
        /// 获取根节点直属节点集合
        /// </summary>
        /// <returns></returns>
        public IList<eTreeNode> GetChildren()
        {
            return GetChildren(this.RootNodeKey);
        }

        /// <summary>
        /// 获取子节点集合
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public IList<eTreeNode> GetChildren(string nodeId)
        {
            IList<eTreeNode> all=new List<eTreeNode>();
            DataRow[] dataRows;
            // Single quotes are doubled to form a DataTable filter literal, so a'b becomes 'a''b'.
            string safeNodeId = (nodeId ?? string.Empty).Replace("'", "''");
            if (this._dataSource_sql.Length > 0)
            {
                // Clears earlier rows so the table holds only this node's fetched children.
                this._treeDataTable.Rows.Clear();

                eMIS.Data.eDbManager dbm = new eMIS.Data.eDbManager(this.DbConfigString);
                eMIS.Data.eDataAdapter da = dbm.CreateDataAdapter();
                // The query text from SetDataSource is passed together with the node id, which
                // stands for its parent-id placeholder.
                da.SetSelectCommand(this._dataSource_sql, nodeId ?? string.Empty);
                da.Fill(this._treeDataTable);
                // Select with no filter returns every fetched row; their order comes from the
                // query's order by clause.
                dataRows = this._treeDataTable.Select();
            }
            else
            {
                // In the in-memory case, rows are filtered by parent id and sorted by the cx
                // column in ascending order.
                dataRows = this._treeDataTable.Select("parId='" + safeNodeId + "'", c_treeTableField_Sort);
            }
            foreach (DataRow row in dataRows)
            {
                eTreeNode node = new eTreeNode();
                node.ID = row[c_treeTableField_NodeId].ToString();
                node.Text = row[c_treeTableField_Text].ToString();
                node.ParentId = row[c_treeTableField_ParId].ToString();
                // DBNull columns keep the eTreeNode defaults: an empty image key, an empty handler
                // and non-leaf.
                if (!Convert.IsDBNull(row[c_treeTableField_Image]))
                {
                    node.ImageKey = row[c_treeTableField_Image].ToString();
                }
                if (!Convert.IsDBNull(row[c_treeTableField_Event]))
                {
                    node.ClientEventHandler= row[c_treeTableField_Event].ToString();
                }
                if (!Convert.IsDBNull(row[c_treeTableField_isLeaf]))
                {
                    // Any non-zero isleaf value marks a leaf; a value outside the Int16 range
                    // makes ToInt16 throw.
                    node.IsLeaf = Convert.ToInt16(row[c_treeTableField_isLeaf])!=0;
                }
                all.Add(node);
            }
            return all;
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="row"></param>
        public void ImportRow(DataRow row)
        {
            // Columns are matched by name, so the source row should use parid, nodeid, text, cx,
            // imgkey, event and isleaf.
            this._treeDataTable.ImportRow(row);
        }
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="nodeId"></param>
        /// <param name="text"></param>
        /// <param name="sort"></param>
        public void AddNode(string parId, string nodeId, string text,int sort)
        {
            eTreeNode node = new eTreeNode();
            node.Text = text;
            node.ID = nodeId;
            // The image is left DBNull while event and isleaf take their defaults, so this node
            // reads as a non-leaf with no handler.
            DataRow row = this._treeDataTable.NewRow();
            row[c_treeTableField_ParId] = parId;
            row[c_treeTableField_NodeId] = nodeId;
            row[c_treeTableField_Text] = text;
            row[c_treeTableField_Sort] = sort;
            this._treeDataTable.Rows.Add(row);
        }

        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="node"></param>
        public void AddNode(eTreeNode node)
        {
            DataRow row = this._treeDataTable.NewRow();
            row[c_treeTableField_ParId] = node.ParentId;
            row[c_treeTableField_NodeId] = node.ID;
            row[c_treeTableField_Sort] = node.Sort;
            row[c_treeTableField_Text] = node.Text;
            row[c_treeTableField_Image] = node.ImageKey;
            row[c_treeTableField_Event] = node.ClientEventHandler;
            // The leaf flag is stored as 1 or 0 in the integer column that GetChildren reads back.
            row[c_treeTableField_isLeaf] = node.IsLeaf ? 1 : 0;
            this._treeDataTable.Rows.Add(row);
        }

        /// <summary>
        /// 设置数据库表数据源
        /// </summary>
        /// <param name="sql">数据库语句，要求能选至少以下字符串内列:父节点ID字段，节点ID字段，节点排序字段，节点文本字段，节点图片，节点单击脚本，是否为叶子节点。
        /// </param>
        /// <param name="parentIdField">父节点字段,取值为NULL时表示根节点</param>
        /// <param name="idField">节点ID字段</param>
        /// <param name="textField">节点文本字段</param>
        /// <param name="imageKeyField">节点图标字段</param>
        /// <param name="sortField">节点字段</param>
        /// <param name="eventField">节点时间处理字段</param>
        public void SetDataSource(string sql, string parentIdField, string idField, string textField, string imageKeyField, string sortField, string eventField)
        {
            // Passes the literal 0 as the isleaf expression, so every fetched node is a non-leaf
            // with an expand toggle.
            this.SetDataSource(sql, parentIdField, idField, textField, imageKeyField, sortField, eventField, "0");
        }
        /// <summary>
        /// 设置数据库表数据源
        /// </summary>
        /// <param name="sql">数据库语句，要求能选至少以下字符串内列:父节点ID字段，节点ID字段，节点排序字段，节点文本字段，节点图片，节点单击脚本，是否叶子节点。
        /// </param>
        /// <param name="parentIdField">父节点字段,取值为NULL时表示根节点</param>
        /// <param name="idField">节点ID字段</param>
        /// <param name="textField">节点文本字段</param>
        /// <param name="imageKeyField">节点图标字段</param>
        /// <param name="sortField">节点字段</param>
        /// <param name="eventField">节点时间处理字段</param>
        /// <param name="isLeafField">表示该节点是否为叶子节点，仅当该字段值为0时表示非叶子节点。为了提升效率，该字段的值在前端将直接被使用。</param>
        public void SetDataSource(string sql, string parentIdField, string idField, string textField, string imageKeyField, string sortField, string eventField, string isLeafField)
        {
            StringBuilder sb = new StringBuilder();
            
            // Wraps the caller's query as derived table t and renames its columns to the fixed
            // aliases. With parentIdField pid and idField id this begins select pid as parid,id as
            // nodeid and ends from (sql) t where pid='{0}' order by the sort field.
            sb.AppendFormat("select {0} as {1}", parentIdField, c_treeTableField_ParId);
            sb.AppendFormat(",{0} as {1}",idField, c_treeTableField_NodeId);
            sb.AppendFormat(",{0} as {1}", textField, c_treeTableField_Text);
            // An empty imageKeyField selects an empty string literal in its place.
            sb.AppendFormat(",{0} as {1}",imageKeyField.Length==0?"''":imageKeyField, c_treeTableField_Image);
            sb.AppendFormat(",{0} as {1}", eventField, c_treeTableField_Event);
            sb.AppendFormat(",{0} as {1}", isLeafField, c_treeTableField_isLeaf);
            sb.AppendFormat(" from ({0}) t where {1}", sql, parentIdField);
            sb.Append("='{0}'");
            sb.AppendFormat(" order by {0}", sortField);
            this._dataSource_sql = sb.ToString();
        }
        #endregion 

        /// <summary>
        /// 获取绝对路径
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private string GetAbsoluteUrl(string url)
        {
            string result=string.Empty;
            // A root-relative URL passes through unchanged.
            if (url.StartsWith("/"))
            {
                result = url;
            }
            else
            {
                // Other URLs are joined to the resources path with exactly one slash, so "res/"
                // and "/js/a.js" give res/js/a.js; an empty resources path gives /js/a.js.
                result = string.Format("{0}/{1}", this._resourcesPath.TrimEnd('/'), url.TrimStart('/'));
            }
            return result;
        }
    }
}
