/*
 * Drives eHandler the way a browser request would. Answer builds an HttpContext that writes into a
 * string, attaches an in-process session holding the control under its cid, and returns what
 * ProcessRequest wrote. One test pages a grid over an in-memory table. The other passes values
 * with a backslash to a select and to a tree over a real table.
 */
using System.Data;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using eMIS.Web3;
using Xunit;

namespace eMIS.Tests
{
    public class HandlerTests
    {
        [Fact]
        public void AGridOverADataTableAnswersOnePageOfItsRows()
        {
            ConfiguredDomain.Run(GridPageFromDataTable);
        }

        private static void GridPageFromDataTable()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("id");
            for (int i = 1; i <= 7; i++)
            {
                rows.Rows.Add("r" + i);
            }
            eGridView3 grid = new eGridView3("grid1");
            grid.PrimaryKey = "id";
            grid.PageSize = 3;
            grid.AddColumn("id", "id", 50);
            grid.DataSource = rows;

            // With seven rows and PageSize 3, page 3 holds only r7.
            string html = Answer("cid=g1&page=3", "g1", grid);
            Assert.Contains("value='r7'", html);
            Assert.DoesNotContain("value='r6'", html);
            Assert.Contains("grid1.page(2)", html);
            // The handler put the full source back after rendering the page.
            Assert.Equal(7, grid.DataSource.Rows.Count);
        }

        /// <summary>
        /// eHandler's answer to the query, with the control saved in Session under cid
        /// </summary>
        private static string Answer(string query, string cid, object control)
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new SimpleWorkerRequest("handler/eHandler.ashx", query, output));
            // Without a session container, context.Session would be null.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            context.Session[cid] = control;
            new eHandler().ProcessRequest(context);
            // Flush pushes the buffered response into the StringWriter before it is read.
            context.Response.Flush();
            return output.ToString();
        }

        [Fact]
        public void AFilterAndANodeKeyWithABackslashReachTheDatabaseAsTheyAre()
        {
            ConfiguredDomain.Run(BackslashValues);
        }

        private static void BackslashValues()
        {
            eMIS.Data.eDbOperator op = new eMIS.Data.eDbManager("emis").CreateDbOperator();
            op.ExecuteNonQuery("create or replace table t_dirs (id varchar(10), parid varchar(10), text varchar(20), cx int)");
            // The directory C:\ goes in as parameter @p0; written as a literal, MySQL would read
            // the backslash as an escape.
            op.ExecuteNonQuery("insert into t_dirs values ({0},'root','C',1),('c1',{0},'C one',1),('d','root','D',2)", @"C:\");

            eSelect select = new eSelect("s1", "s1");
            select.DbConfigString = "emis";
            select.SelectCommandText = "select id, text from t_dirs where parid = '{0}'";
            // The filter is URL-encoded in the query string and decoded by the request, and '{0}'
            // in the statement becomes its parameter.
            string html = Answer("cid=s1&filter=" + HttpUtility.UrlEncode(@"C:\"), "s1", select);
            Assert.Contains("<option value=\"c1\">C one</option>", html);
            Assert.DoesNotContain("value=\"d\"", html);

            eTreeView3 tree = new eTreeView3("t1", "t1");
            tree.DbConfigString = "emis";
            tree.DataSource.SelectCommandText = "select * from t_dirs";
            tree.DataSource.ParentIdField = "parid";
            tree.DataSource.IdField = "id";
            tree.DataSource.TextField = "text";
            tree.DataSource.SortField = "cx";
            // The tree node C:\ must list c1, whose parent it is, and not d.
            html = Answer("cid=t1&node=" + HttpUtility.UrlEncode(@"C:\"), "t1", tree);
            Assert.Contains("nodekey='c1'", html);
            Assert.DoesNotContain("nodekey='d'", html);
        }
    }
}
