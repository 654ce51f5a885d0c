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

            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new SimpleWorkerRequest("handler/eHandler.ashx", "cid=g1&page=3", output));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            context.Session["g1"] = grid;
            new eHandler().ProcessRequest(context);
            context.Response.Flush();

            string html = output.ToString();
            Assert.Contains("value='r7'", html);
            Assert.DoesNotContain("value='r6'", html);
            Assert.Contains("grid1.page(2)", html);
            Assert.Equal(7, grid.DataSource.Rows.Count);
        }
    }
}
