namespace eMIS.Data
{
    /// <summary>
    /// 数据库连接类型
    /// </summary>
    public enum eDbcnProviders
    {
        /// <summary>
        /// SQL Server (System.Data.SqlClient)
        /// </summary>
        eSqlClient,
        /// <summary>
        /// MySQL / MariaDB (MySqlConnector)
        /// </summary>
        eMySqlClient
    }
}
