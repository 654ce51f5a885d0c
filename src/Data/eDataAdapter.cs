/*
 * Reads query results into DataTables through any ADO.NET provider factory. SetSelectCommand turns
 * a format string into a statement with @p0, @p1... placeholders and keeps the values. Each Fill
 * or GetRecordCount then builds a fresh connection, command and provider adapter around
 * SelectCommandText, with those values as parameters. Paging uses the provider adapter's Fill
 * overload that skips rows, and the count wraps the statement in a count subquery.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace eMIS.Data
{
    /// <summary>
    /// 数据适配器：按SelectCommandText读取数据
    /// </summary>
    public class eDataAdapter
    {
        protected DbProviderFactory _factory;
        protected string _connString;
        /// <summary>
        /// These are the values from the last SetSelectCommand. Setting SelectCommandText directly
        /// keeps them, and every later command gets them as parameters.
        /// </summary>
        private string[] _values = new string[0];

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
        /// 以格式语句设置查询语句：其中的'{0}'或{0}、{1}...换成参数，values依次作为参数的值传给数据库
        /// </summary>
        public void SetSelectCommand(string format, params string[] values)
        {
            _values = values;
            SelectCommandText = ToParameterNames(format, values.Length);
        }

        /// <summary>
        /// 把格式语句中的'{0}'或{0}、{1}...换成参数名@p0、@p1...
        /// </summary>
        internal static string ToParameterNames(string format, int count)
        {
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = "@p" + i;
                // Quoted placeholders lose their quotes, so the parameter isn't read as a literal:
                // with one value, "where parid = '{0}'" becomes "where parid = @p0". Any other
                // brace in format must be doubled, because string.Format reads it.
                format = format.Replace("'{" + i + "}'", "{" + i + "}");
            }
            return string.Format(format, names);
        }

        /// <summary>
        /// 把values依次作为参数@p0、@p1...的值加入命令
        /// </summary>
        internal static void AddParameters(DbCommand cmd, string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i];
                cmd.Parameters.Add(p);
            }
        }

        /// <summary>
        /// 以查询语句创建.NET数据适配器
        /// </summary>
        protected DbDataAdapter CreateAdapter(string sql)
        {
            DbConnection cn = _factory.CreateConnection();
            cn.ConnectionString = _connString;
            DbCommand cmd = cn.CreateCommand();
            cmd.CommandText = sql;
            AddParameters(cmd, _values);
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
                // Page 2 of size 3 starts at record (2-1)*3 = 3 and takes records 3 to 5. A page
                // of 0 or below is treated as page 1.
                return da.Fill((Math.Max(pageIndex, 1) - 1) * pageSize, pageSize, dataTable);
            }
        }

        /// <summary>
        /// SelectCommandText的全部记录数；末尾的order by不进子查询(SQL Server不允许子查询中的order by)
        /// </summary>
        public int GetRecordCount()
        {
            DataTable dt = new DataTable();
            // Drops a trailing order by whose text holds no brackets or quotes. For example,
            // "select * from t order by name desc" is counted as select count(*) from (select *
            // from t) t_count.
            string sql = Regex.Replace(SelectCommandText, @"\s+order\s+by\s+[^()']+$", "", RegexOptions.IgnoreCase);
            using (DbDataAdapter da = CreateAdapter(string.Format("select count(*) from ({0}) t_count", sql)))
            {
                da.Fill(dt);
            }
            // Convert.ToInt32 accepts whatever integer type the provider returns for count(*).
            return Convert.ToInt32(dt.Rows[0][0]);
        }
    }
}
