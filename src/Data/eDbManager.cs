/*
 * Builds database-specific adapters and operators from a connection string and provider kind,
 * given either directly or through a named configuration entry. The provider kind chooses the
 * ADO.NET factory and the adapter class. MySQL gets the limit-based paging adapter, and other
 * providers get the base adapter. Operators share the same factory and connection string, and each
 * call returns a new object.
 */
using System.Data.Common;
using System.Data.SqlClient;
using eMIS.Mysql.Data;
using MySqlConnector;

namespace eMIS.Data
{
    /// <summary>
    /// 数据库管理类，按连接类型创建数据适配器和操作类
    /// </summary>
    public class eDbManager
    {
        private string _connString;
        private eDbcnProviders _provider;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="configString">配置文件中connectionstring的name值</param>
        public eDbManager(string configString)
        {
            // Throws if the name is not found in the configuration file.
            WebConfigItem item = WebConfigManager.Decode(configString);
            _connString = item.ConnectionString;
            _provider = item.Provider;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connString">数据库的连接字符串</param>
        /// <param name="provider">数据库的类型</param>
        public eDbManager(string connString, eDbcnProviders provider)
        {
            _connString = connString;
            _provider = provider;
        }

        /// <summary>
        /// Any provider kind other than MySQL falls back to the SqlClient factory.
        /// </summary>
        private DbProviderFactory Factory
        {
            get
            {
                if (_provider == eDbcnProviders.eMySqlClient)
                {
                    return MySqlConnectorFactory.Instance;
                }
                return SqlClientFactory.Instance;
            }
        }

        public eDataAdapter CreateDataAdapter()
        {
            if (_provider == eDbcnProviders.eMySqlClient)
            {
                return new eMySqlDataAdapter(Factory, _connString);
            }
            return new eDataAdapter(Factory, _connString);
        }

        public eDbOperator CreateDbOperator()
        {
            return new eDbOperator(Factory, _connString);
        }
    }
}
