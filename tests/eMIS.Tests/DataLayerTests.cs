/*
 * Runs the data layer against the databases named in the test Web.config. It covers paging and
 * counting, Save's insert followed by an update, provider lookup, and paging through a directly
 * built adapter. Each body runs through ConfiguredDomain so the configuration is read as in a web
 * application. Parallel runs are turned off because the tests share that domain and the database.
 */
using System.Data;
using eMIS.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eMIS.Tests
{
    public class DataLayerTests
    {
        private static eDbOperator Operator()
        {
            return new eDbManager("emis").CreateDbOperator();
        }

        [Fact]
        public void PagedFillReturnsThatPageAndTheRecordCount()
        {
            ConfiguredDomain.Run(PagedFill);
        }

        private static void PagedFill()
        {
            eDbOperator op = Operator();
            // Recreating the table lets each run start from an empty table.
            op.ExecuteNonQuery("create or replace table t_page (id int primary key, name varchar(20))");
            op.ExecuteNonQuery("insert into t_page values (1,'a'),(2,'b'),(3,'c'),(4,'d'),(5,'e'),(6,'f'),(7,'g')");

            eDataAdapter da = new eDbManager("emis").CreateDataAdapter();
            da.SelectCommandText = "select * from t_page order by name desc";
            DataTable dt = new DataTable();
            // Ordered by name desc, the ids run 7 down to 1; page 2 of size 3 skips three rows and
            // gives 4, 3, 2.
            da.Fill(dt, 2, 3);

            Assert.Equal(new object[] { 4, 3, 2 }, new object[] { dt.Rows[0]["id"], dt.Rows[1]["id"], dt.Rows[2]["id"] });
            // The trailing order by is removed before counting, which gives all 7 rows.
            Assert.Equal(7, da.GetRecordCount());

            DataTable last = new DataTable();
            da.Fill(last, 3, 3);
            // Page 3 starts at row 6 and finds only the last row.
            Assert.Single(last.Rows);
        }

        [Fact]
        public void SaveInsertsANewRowThenUpdatesItByItsKey()
        {
            ConfiguredDomain.Run(SaveThenUpdate);
        }

        private static void SaveThenUpdate()
        {
            eDbOperator op = Operator();
            op.ExecuteNonQuery("create or replace table t_save (id varchar(32) primary key, name varchar(20), born date)");
            eDataAdapter da = new eDbManager("emis").CreateDataAdapter();
            // where 1=2 returns no rows but does return the table's columns, in the order name,
            // born, id.
            da.SelectCommandText = "select name,born,id from t_save where 1=2";
            DataTable dt = new DataTable();
            da.Fill(dt);

            DataRow row = dt.NewRow();
            row["id"] = "k1";
            row["name"] = "first";
            // The born column was read as a date, so the string is converted when it is set.
            row["born"] = "2020-05-06";
            dt.Rows.Add(row);
            // The row is Added, so this is an insert. Save then accepts changes, and the edit
            // below makes the row Modified, so the second Save updates by id k1.
            op.Save(dt, "t_save", "id");

            row["name"] = "second";
            op.Save(dt, "t_save", "id");

            da.SelectCommandText = "select * from t_save";
            DataTable saved = new DataTable();
            da.Fill(saved);
            // A single row shows the second Save updated the row rather than inserting it again.
            Assert.Single(saved.Rows);
            Assert.Equal("second", saved.Rows[0]["name"]);
            Assert.Equal(new System.DateTime(2020, 5, 6), saved.Rows[0]["born"]);
        }
    
        [Fact]
        public void ProviderNamePicksTheDatabaseAndAMissingNameIsAnError()
        {
            ConfiguredDomain.Run(DecodeConfig);
        }

        private static void DecodeConfig()
        {
            Assert.Equal(eDbcnProviders.eMySqlClient, WebConfigManager.Decode("emis").Provider);
            WebConfigItem item = WebConfigManager.Decode("sqlserver");
            Assert.Equal(eDbcnProviders.eSqlClient, item.Provider);
            Assert.Contains("Integrated Security=true", item.ConnectionString);
            // Assert.Throws needs exactly Exception, and the message must name the missing entry.
            Assert.Contains("nothere", Assert.Throws<System.Exception>(() => WebConfigManager.Decode("nothere")).Message);
        }

        [Fact]
        public void ThePlainAdapterPagesLikeTheMySqlOne()
        {
            ConfiguredDomain.Run(PlainPaging);
        }

        private static void PlainPaging()
        {
            Operator().ExecuteNonQuery("create or replace table t_plain (id int primary key)");
            Operator().ExecuteNonQuery("insert into t_plain values (1),(2),(3),(4),(5)");
            // The base adapter is built directly over the MySqlConnector factory and must page
            // like the adapter eDbManager gives. Page 2 of size 2 skips two rows and gives 3, 4.
            eDataAdapter da = new eDataAdapter(MySqlConnector.MySqlConnectorFactory.Instance, WebConfigManager.Decode("emis").ConnectionString);
            da.SelectCommandText = "select id from t_plain order by id";
            DataTable dt = new DataTable();
            da.Fill(dt, 2, 2);
            Assert.Equal(new object[] { 3, 4 }, new object[] { dt.Rows[0][0], dt.Rows[1][0] });
            Assert.Equal(5, da.GetRecordCount());
        }
    }
}
