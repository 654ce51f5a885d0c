/*
 * Checks the Web2 eTreeView in three ways. Children are read by SQL with their sort and event
 * columns. Nodes added in code follow their numeric sort and keep leaf and event. Rows imported
 * from a DataTable land under their parent. Only the SQL test needs ConfiguredDomain for its
 * database.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using eMIS.Web2;
using Xunit;

namespace eMIS.Tests
{
    public class TreeViewTests
    {
        [Fact]
        public void TreeFromSqlListsTheRowsUnderANode()
        {
            ConfiguredDomain.Run(TreeFromSql);
        }

        private static void TreeFromSql()
        {
            eMIS.Data.eDbOperator op = new eMIS.Data.eDbManager("emis").CreateDbOperator();
            op.ExecuteNonQuery("create or replace table t_tree (nodeid varchar(10), parid varchar(10), text varchar(20), cx int, evt varchar(50))");
            // The rows go in out of order, so the result must come from the cx sort.
            op.ExecuteNonQuery("insert into t_tree values ('b','root','B',2,'go(2)'),('a','root','A',1,'go(1)'),('a1','a','A one',1,'')");

            
            eTreeView tree = new eTreeView("tree1");
            
            tree.DbConfigString = "emis";
            // The column names match the table: parid, nodeid, text, cx and evt, with one argument
            // left empty.
            tree.SetDataSource("select * from t_tree", "parid", "nodeid", "text", "", "cx", "evt");

            IList<eTreeNode> roots = tree.GetChildren();
            Assert.Equal(new[] { "a", "b" }, roots.Select(n => n.ID).ToArray());
            Assert.Equal("go(1)", roots[0].ClientEventHandler);

            string html = tree.GetChildrenHTML("a");
            Assert.Contains("nodekey='a1'", html);
            Assert.Contains("A one", html);
            Assert.DoesNotContain("nodekey='b'", html);
            // A node without children gives an empty string.
            Assert.Equal(string.Empty, tree.GetChildrenHTML("a1"));

            // a node key with a backslash reaches the database as it is
            op.ExecuteNonQuery("insert into t_tree values ({0},'b','C',1,''),('c1',{0},'C one',1,'')", @"c\");
            // The parent key c\ is passed as a value, so its backslash survives.
            Assert.Contains("nodekey='c1'", tree.GetChildrenHTML(@"c\"));
        }

        [Fact]
        public void AddedNodesFollowTheirNumericSortAndKeepLeafAndEvent()
        {
            eTreeView tree = new eTreeView("tree1");
            tree.AddNode("root", "ten", "Ten", 10);
            tree.AddNode("root", "two", "Two", 2);
            eTreeNode leaf = new eTreeNode("root", "one", "One");
            leaf.Sort = 1;
            leaf.IsLeaf = true;
            leaf.AddEventListener("nodeClicked", "one's");
            tree.AddNode(leaf);

            // The sort is numeric, giving 1, 2, 10, where text order would put ten before two.
            Assert.Equal(new[] { "one", "two", "ten" }, tree.GetChildren().Select(n => n.ID).ToArray());
            string html = tree.GetChildrenHTML("root");
            // A leaf renders no element whose id starts with tree1_one_img_.
            Assert.DoesNotContain("tree1_one_img_", html);
            Assert.Contains("evt=\"nodeClicked(&#39;one\\u0027s&#39;)\"", html);
        }

        [Fact]
        public void ImportedRowsBecomeNodesUnderTheirParent()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("parid");
            rows.Columns.Add("nodeid");
            rows.Columns.Add("text");
            rows.Columns.Add("cx");
            rows.Rows.Add("root", "b", "B", "2");
            rows.Rows.Add("b", "b1", "B one", "1");

            eTreeView tree = new eTreeView("tree1");
            tree.AddNode("root", "a", "A", 1);
            // b goes under root beside a, and b1 goes under b.
            tree.ImportRow(rows.Rows[0]);
            tree.ImportRow(rows.Rows[1]);

            Assert.Equal(new[] { "a", "b" }, tree.GetChildren().Select(n => n.ID).ToArray());
            Assert.Equal("B one", tree.GetChildren("b").Single().Text);
        }
    }
}
