/*
 * Reads one page of a query from MySQL or MariaDB by appending a limit clause to the base class's
 * select text and filling the table through an adapter built for that text.
 */
using System;
using System.Data;
using System.Data.Common;
using eMIS.Data;

namespace eMIS.Mysql.Data
{
    /// <summary>
    /// MySQL/MariaDB数据适配器，分页由数据库的limit完成
    /// </summary>
    public class eMySqlDataAdapter : eDataAdapter
    {
        public eMySqlDataAdapter(DbProviderFactory factory, string connString)
            : base(factory, connString)
        {
        }

        /// <summary>
        /// 读取一页数据，页码从1开始；limit加在查询本身之后，其order by对每一页都有效
        /// </summary>
        public override int Fill(DataTable dataTable, int pageIndex, int pageSize)
        {
            // Pages below 1 are clamped to 1, so the offset is (page − 1) × size; for example,
            // page 3 with size 20 gives limit 40,20, and page 0 gives limit 0,20.
            string sql = string.Format("{0} limit {1},{2}",
                SelectCommandText, (Math.Max(pageIndex, 1) - 1) * pageSize, pageSize);
            using (DbDataAdapter da = CreateAdapter(sql))
            {
                return da.Fill(dataTable);
            }
        }
    }
}
