using System;
using System.Data;
using System.Data.Common;

namespace eMIS.Data
{
    /// <summary>
    /// 数据适配器：按SelectCommandText读取数据
    /// </summary>
    public class eDataAdapter
    {
        protected DbProviderFactory _factory;
        protected string _connString;

        public eDataAdapter(DbProviderFactory factory, string connString)
        {
            _factory = factory;
            _connString = connString;
        }

        /// <summary>
        /// 查询语句
        /// </summary>
        public string SelectCommandText { get; set; }

        /// <summary>
        /// 以查询语句创建.NET数据适配器
        /// </summary>
        protected DbDataAdapter CreateAdapter(string sql)
        {
            DbConnection cn = _factory.CreateConnection();
            cn.ConnectionString = _connString;
            DbCommand cmd = cn.CreateCommand();
            cmd.CommandText = sql;
            DbDataAdapter da = _factory.CreateDataAdapter();
            da.SelectCommand = cmd;
            return da;
        }

        /// <summary>
        /// 读取全部数据
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            using (DbDataAdapter da = CreateAdapter(SelectCommandText))
            {
                return da.Fill(dataTable);
            }
        }

        /// <summary>
        /// 读取一页数据，页码从1开始
        /// </summary>
        public virtual int Fill(DataTable dataTable, int pageIndex, int pageSize)
        {
            using (DbDataAdapter da = CreateAdapter(SelectCommandText))
            {
                return da.Fill((Math.Max(pageIndex, 1) - 1) * pageSize, pageSize, dataTable);
            }
        }

        /// <summary>
        /// SelectCommandText的全部记录数
        /// </summary>
        public int GetRecordCount()
        {
            DataTable dt = new DataTable();
            using (DbDataAdapter da = CreateAdapter(string.Format("select count(*) from ({0}) t_count", SelectCommandText)))
            {
                da.Fill(dt);
            }
            return Convert.ToInt32(dt.Rows[0][0]);
        }
    }
}
