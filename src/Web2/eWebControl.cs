/*
 * Base class for the Web2 controls. It holds the client ID, the per-page session key and the
 * resources path that subclasses prefix to script, image and style URLs.
 */
using System;

namespace eMIS.Web2
{
    using System.Web.Security;

    [Serializable]
    public abstract class eWebControl
    {
        protected string _id = string.Empty;
        protected string _uniqueId = "";
        protected string _resourcesPath = string.Empty;

        public string ID { get { return this._id; } set { this._id = value; } }
        public string UniqueID { get { return this._uniqueId; } set { this._uniqueId = value; } }
        /// <summary>
        /// 资源路径
        ///  不同层级的子元素指向根路径的方法是:<br/>
        ///     '../images/abc.jpg' -- 上一级别目录[images]下的文件 abc.jpg<br/>
        ///     'resources/css/abc.css' -- 当级目录[resources]下的目录[css]下的文件 abc.css
        /// </summary>
        public string ResourcesPath { get { return this._resourcesPath; } set { this._resourcesPath = value.TrimEnd('/'); } }

        /// <summary>
        /// A plain stored value; eGridView2 declares its own computed Style, which hides this one.
        /// </summary>
        public String Style { get; set; }

        protected eWebControl(){}

        protected string GetUniqueID(string seed)
        {
            // Returns the MD5 digest of seed plus ID as a hex string, so controls with different
            // IDs on one URL get different keys.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(seed + this._id, "md5");
        }
    }
}
