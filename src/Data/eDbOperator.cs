/*
 * Writes data through a provider factory and connection string, opening a new connection for each
 * call. Save turns each added row into an insert and each modified row into an update keyed by the
 * row's original key value. It runs these on one connection and then accepts the table's changes.
 * The ExecuteNonQuery overloads run a single statement; the second builds @p0, @p1... parameters
 * with eDataAdapter's helpers.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace eMIS.Data
{
    /// <summary>
    /// 数据操作类：保存数据表、执行语句
    /// </summary>
    public class eDbOperator
    {
        private DbProviderFactory _factory;
        private string _connString;

        public eDbOperator(DbProviderFactory factory, string connString)
        {
            _factory = factory;
            _connString = connString;
        }

        private DbConnection Open()
        {
            DbConnection cn = _factory.CreateConnection();
            cn.ConnectionString = _connString;
            cn.Open();
            return cn;
        }

        /// <summary>
        /// 保存数据：新行插入，修改过的行按主键更新
        /// </summary>
        /// <param name="data">数据表</param>
        /// <param name="tableName">数据库表名</param>
        /// <param name="primaryKey">主键</param>
        public void Save(DataTable data, string tableName, string primaryKey)
        {
            using (DbConnection cn = Open())
            {
                foreach (DataRow row in data.Rows)
                {
                    // Only Added and Modified rows produce a command; Unchanged, Deleted and
                    // Detached rows are passed over.
                    if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
                    {
                        continue;
                    }
                    DbCommand cmd = cn.CreateCommand();
                    List<string> names = new List<string>();
                    List<string> values = new List<string>();
                    List<string> sets = new List<string>();
                    // Every column, key included, becomes a parameter in column order. For columns
                    // name, born, id this gives insert into t_save (name,born,id) values
                    // (@p0,@p1,@p2). Table and column names go into the text as they are.
                    foreach (DataColumn col in data.Columns)
                    {
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = "@p" + names.Count;
                        p.Value = row[col];
                        cmd.Parameters.Add(p);
                        names.Add(col.ColumnName);
                        values.Add(p.ParameterName);
                        sets.Add(col.ColumnName + "=" + p.ParameterName);
                    }
                    if (row.RowState == DataRowState.Added)
                    {
                        cmd.CommandText = string.Format("insert into {0} ({1}) values ({2})", tableName,
                            string.Join(",", names), string.Join(",", values));
                    }
                    else
                    {
                        DbParameter key = cmd.CreateParameter();
                        key.ParameterName = "@key";
                        // The original version of the key finds the row even when its key column
                        // was edited.
                        key.Value = row[primaryKey, DataRowVersion.Original];
                        cmd.Parameters.Add(key);
                        cmd.CommandText = string.Format("update {0} set {1} where {2}=@key", tableName,
                            string.Join(",", sets), primaryKey);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
            // Runs only after every command has succeeded, turning rows Unchanged so a second Save
            // writes only what changed since. If a command throws, this is not reached and every
            // row keeps its state, including rows already written.
            data.AcceptChanges();
        }

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            using (DbConnection cn = Open())
            {
                DbCommand cmd = cn.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行SQL语句：格式语句中的'{0}'或{0}、{1}...换成参数，values依次作为参数的值
        /// </summary>
        public int ExecuteNonQuery(string format, params string[] values)
        {
            using (DbConnection cn = Open())
            {
                DbCommand cmd = cn.CreateCommand();
                // A call with only a statement binds to the overload above, so its braces are not
                // formatted. With values, ({0},'root') and the value C:\ become (@p0,'root') with
                // @p0 set to C:\.
                cmd.CommandText = eDataAdapter.ToParameterNames(format, values.Length);
                eDataAdapter.AddParameters(cmd, values);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
