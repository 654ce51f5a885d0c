/*
 * Looks up a named entry in the application's connectionStrings section and returns its connection
 * string with a provider kind. A provider name containing MySql or MariaDB, in any letter case,
 * selects the MySQL client. Any other provider name, including a missing one, selects the
 * SqlClient kind.
 */
using System;
using System.Configuration;

namespace eMIS.Data
{
    /// <summary>
    /// 配置文件中connectionStrings节点的一项
    /// </summary>
    public class WebConfigItem
    {
        public eDbcnProviders Provider { get; set; }
        public string ConnectionString { get; set; }
    }

    /// <summary>
    /// 读取配置文件connectionStrings节点
    /// </summary>
    public static class WebConfigManager
    {
        /// <summary>
        /// 按名称读取connectionStrings中的连接，providerName决定数据库类型
        /// </summary>
        /// <param name="configString">connectionStrings中的name值</param>
        public static WebConfigItem Decode(string configString)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[configString];
            if (settings == null)
            {
                // An unknown name throws here instead of returning an item with no connection
                // string.
                throw new Exception("配置文件中未找到连接：" + configString);
            }
            WebConfigItem item = new WebConfigItem();
            item.ConnectionString = settings.ConnectionString;
            // A missing providerName becomes empty, so the IndexOf checks below cannot fail on
            // null and the SqlClient default applies.
            string providerName = settings.ProviderName ?? string.Empty;
            item.Provider = providerName.IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0
                || providerName.IndexOf("MariaDB", StringComparison.OrdinalIgnoreCase) >= 0
                ? eDbcnProviders.eMySqlClient : eDbcnProviders.eSqlClient;
            return item;
        }
    }
}
