/*
 * Describes one node of a tree: id, parent id, text, icon key, sort order, leaf flag, an arbitrary
 * tag and a client-side handler string. Every constructor chains to the three-argument one, which
 * sets each field. AddEventListener builds the handler as a JavaScript call from a function name
 * and arguments. The class is marked serializable.
 */
using System;
using System.Text;

namespace eMIS.Web3
{
    /// <summary>
    /// 树形控件节点类型
    /// </summary>
    [Serializable]
    public class eTreeNode
    {
        /// <summary>
        /// 父节点Id
        /// </summary>
        public String ParentId { get; set; }

        /// <summary>
        /// 节点Tag
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// 节点图标显示Key
        /// </summary>
        public String ImageKey { get; set; }

        /// <summary>
        /// 节点排序号
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// 节点ID，必填的属性
        /// </summary>
        public String ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 节点名称
        /// </summary>
        public String Name
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// 节点文本
        /// </summary>
        public String Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }

        /// <summary>
        /// 节点事件句柄
        /// </summary>
        public String ClientEventHandler
        {
            get
            {
                return _eventHandler;
            }
            set
            {
                _eventHandler = value;
            }
        }

        /// <summary>
        /// 判断此节点是否为叶子
        /// </summary>
        public bool IsLeaf { get; set; }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public eTreeNode()
            : this(string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// 带有节点文本构构造函数
        /// </summary>
        /// <param name="text"></param>
        public eTreeNode(String text)
            : this("root", text, text)
        {
        }

        /// <summary>
        /// 节点id和节点文本构造函数
        /// </summary>
        /// <param name="id">节点id</param>
        /// <param name="text">节点文本</param>
        public eTreeNode(String id, String text)
            : this("root", id, text)
        {
        }

        private String _text = string.Empty;
        private String _id = string.Empty;
        /// <summary>
        /// Replaced by AddEventListener or set directly through ClientEventHandler.
        /// </summary>
        private String _eventHandler = string.Empty;

        /// <summary>
        /// 父节点id,节点id和节点文本构造函数
        /// </summary>
        /// <param name="parentId">父节点id</param>
        /// <param name="id">节点id</param>
        /// <param name="text">节点文本</param>
        public eTreeNode(String parentId, String id, String text)
        {
            // The one-argument constructor passes its text as both id and text under parent
            // "root". The two-argument one also uses parent "root", and the parameterless one
            // passes empty strings.
            _text = text;
            _id = id;
            // Because all constructors chain here, every node starts with an empty icon key, sort
            // 0 and not a leaf.
            this.ImageKey = string.Empty;
            this.Sort = 0;
            this.ParentId = parentId;
            this.IsLeaf = false;//默认不是叶子
        }

        /// <summary>
        /// 添加事件的侦听器
        /// </summary>
        /// <param name="functionName">js的function名称</param>
        /// <param name="args">传递的参数</param>
        public void AddEventListener(String functionName, params Object[] args)
        {
            StringBuilder funcArgs = new StringBuilder();
            // Strings are quoted and JavaScript-escaped. Other values are appended in their string
            // form, and null as the word null.
            foreach (Object item in args)
            {
                if (item is String)
                {
                    funcArgs.Append("'").Append(System.Web.HttpUtility.JavaScriptStringEncode((String)item)).Append("',");
                }
                else
                {
                    funcArgs.Append(item ?? "null").Append(",");
                }
            }
            // Joins the pieces without a trailing comma. Example: "open" with "n1", 3 and null
            // gives open('n1',3,null); no arguments give open().
            _eventHandler = string.Format("{0}({1})", functionName, funcArgs.ToString().TrimEnd(new char[] { ',' }));
        }
    }
}
