using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace eMIS.Properties
{
    /// <summary>
    /// 强类型资源访问类
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// 资源管理器
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager manager = new ResourceManager("eMIS.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 资源查找所用的区域性
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Calendar3
        {
            get { return ResourceManager.GetString("Calendar3", resourceCulture); }
        }

        internal static string css1
        {
            get { return ResourceManager.GetString("css1", resourceCulture); }
        }

        internal static string default_css
        {
            get { return ResourceManager.GetString("default_css", resourceCulture); }
        }

        internal static string doubleListBox2_js
        {
            get { return ResourceManager.GetString("doubleListBox2_js", resourceCulture); }
        }

        internal static string emis_web_doublelistbox_js
        {
            get { return ResourceManager.GetString("emis_web_doublelistbox_js", resourceCulture); }
        }

        internal static string emis_web_formview_css
        {
            get { return ResourceManager.GetString("emis_web_formview_css", resourceCulture); }
        }

        internal static string emis_web_formview_js
        {
            get { return ResourceManager.GetString("emis_web_formview_js", resourceCulture); }
        }

        internal static string emis_web_gridview_css
        {
            get { return ResourceManager.GetString("emis_web_gridview_css", resourceCulture); }
        }

        internal static string emis_web_gridview_js
        {
            get { return ResourceManager.GetString("emis_web_gridview_js", resourceCulture); }
        }

        internal static string emis_web_js
        {
            get { return ResourceManager.GetString("emis_web_js", resourceCulture); }
        }

        internal static string emis_web_tab_css
        {
            get { return ResourceManager.GetString("emis_web_tab_css", resourceCulture); }
        }

        internal static string emis_web_tab_js
        {
            get { return ResourceManager.GetString("emis_web_tab_js", resourceCulture); }
        }

        internal static string emis_web_toolbar_css
        {
            get { return ResourceManager.GetString("emis_web_toolbar_css", resourceCulture); }
        }

        internal static string emis_web_toolbar_js
        {
            get { return ResourceManager.GetString("emis_web_toolbar_js", resourceCulture); }
        }

        internal static string emis_web_treeview_css
        {
            get { return ResourceManager.GetString("emis_web_treeview_css", resourceCulture); }
        }
    }
}
