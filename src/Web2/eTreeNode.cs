/*
 * Holds one tree node's parent id, id, text, icon key, sort value, leaf flag and client click
 * script. AddEventListener builds that script as a function call from a name and an argument list.
 * eTreeView copies these values into its node table and renders them.
 */
using System;

namespace eMIS.Web2
{
    using System.Text;

    /// <summary>
    /// 树节点
    /// </summary>
    public class eTreeNode
    {
        private string _text = string.Empty;
        private string _id = string.Empty;
        private string _eventHandler = string.Empty;
        /// <summary>
        /// 父节点Id
        /// </summary>
        public string ParentId { get; set; }
        /// <summary>
        /// 任意的TAG,记录节点信息
        /// </summary>
        public System.Object Tag { get;set;}
        /// <summary>
        /// 节点图标key，被用于"TreeView.ImageList"中
        /// </summary>
        public string ImageKey { get; set; }
        /// <summary>
        /// 排序值
        /// </summary>
        public int Sort { get; set; }
        /// <summary>
        /// 节点键值
        /// </summary>
        public string ID { get { return this._id; } set { this._id = value; } }
        /// <summary>
        /// Name of the Node
        /// </summary>
        public string Name { get { return this._id; } set { this._id = value; } }
        /// <summary>
        /// the defining text for the current tree node.
        /// </summary>
        public string Text { get { return this._text; } set { this._text = value; } }
        /// <summary>
        /// 事件处理
        /// </summary>
        public string ClientEventHandler { get { return this._eventHandler; } set { this._eventHandler = value; } }
        /// <summary>
        /// 是否为叶节点
        /// </summary>
        public bool IsLeaf { get; set; }
        /// <summary>
        /// Parent, id and text all start empty.
        /// </summary>
        public eTreeNode():this(string.Empty,string.Empty,string.Empty){}
        /// <summary>
        /// The single text serves as both id and text, with "root" as the parent.
        /// </summary>
        public eTreeNode(string text):this("root",text,text){}
        public eTreeNode(string id, string text) : this("root", id, text) { }

        public eTreeNode(string parentId, string id,string text)
        {
            this._text = text;
            this._id = id;
            this.ImageKey = string.Empty;
            this.Sort = 0;
            this.ParentId = parentId;
            this.IsLeaf = false;
        }

        public void AddEventListener(string functionName, params object[] args)
        {
            // Strings are escaped for a script literal and wrapped in single quotes, other values
            // are written with ToString, and null is written as null. For example, ("open", "a'b",
            // 5, null) gives open('a\'b',5,null).
            StringBuilder sb = new StringBuilder();
            foreach (object o in args)
            {
                if (o is string)
                {
                    sb.Append("'").Append(System.Web.HttpUtility.JavaScriptStringEncode((string)o)).Append("',");
                }
                else
                    sb.Append(o ?? "null").Append(",");
            }
            // The trailing comma is trimmed, so no arguments give open(); each call replaces any
            // earlier handler.
            this._eventHandler = string.Format("{0}({1})", functionName, sb.ToString().TrimEnd(new char[]{','}));
        }
    }
}
