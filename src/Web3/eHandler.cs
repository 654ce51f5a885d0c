/*
 * Answers client requests for controls that a page left in Session under their UniqueID. The cid
 * parameter selects the control, its runtime type picks the branch, and the resulting HTML is
 * written as text/html. Grids get one page of rows, either sliced from memory or read through
 * eDataAdapter. Trees get a node's children, and selects get options from a parameterised query.
 * An unknown cid gives a 404 with a message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using eMIS.Data;

namespace eMIS.Web3
{
    /// <summary>
    /// 处理控件的客户端请求(ResourcesPath/handler/eHandler.ashx?cid=)：按页面保存在Session中的UniqueID(cid)找到控件，
    /// 返回网格的一页(page)、树节点的子节点(node)或下拉框(filter)的HTML
    /// </summary>
    public class eHandler : IHttpHandler, IRequiresSessionState
    {
        /// <summary>
        /// No per-request state is kept in fields, so one instance can serve many requests.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            // A missing cid looks up the empty key, which normally finds nothing and ends in the
            // 404 branch.
            object control = context.Session[context.Request["cid"] ?? string.Empty];
            string node = context.Request["node"] ?? string.Empty;
            int pageIndex;
            // A missing, non-numeric or below-1 page becomes 1.
            if (!int.TryParse(context.Request["page"], out pageIndex) || pageIndex < 1)
            {
                pageIndex = 1;
            }

            string html;
            if (control is eMIS.Web2.eGridView2)
            {
                // This grid type reads the configured default database rather than a connection
                // name of its own.
                html = GetGridHTML(control, eMIS.Web.eWebConfigReader.DefaultDb, pageIndex);
            }
            else if (control is eGridView)
            {
                html = GetGridHTML(control, ((eGridView)control).DbConfigString, pageIndex);
            }
            else if (control is eMIS.Web2.eTreeView)
            {
                html = ((eMIS.Web2.eTreeView)control).GetChildrenHTML(node);
            }
            else if (control is eTreeView3)
            {
                html = GetTreeHTML((eTreeView3)control, node);
            }
            else if (control is eSelect)
            {
                html = GetSelectHTML((eSelect)control, context.Request["filter"]);
            }
            else
            {
                context.Response.StatusCode = 404;
                html = "控件不存在或Session已过期";
            }
            context.Response.ContentType = "text/html";
            context.Response.Write(html);
        }

        /// <summary>
        /// 网格(eMIS.Web2.eGridView2或eGridView)的一页：数据来自DataSource，或在configString数据库上执行SelectCommandText、TableName(含Where、OrderBy)
        /// </summary>
        private static string GetGridHTML(dynamic grid, string configString, int pageIndex)
        {
            // grid is dynamic, so one method serves both grid types; a member either type lacks
            // fails only at run time.
            DataTable source = grid.DataSource;
            DataTable page;
            int recordCount;
            if (grid.DataSourceFlag < 0)
            {
                // A negative DataSourceFlag means the rows are in memory. Example: with 7 rows,
                // PageSize 3 and page 3, the loop runs i from 6 to min(7, 9) = 7, so only the
                // seventh row is imported. A page past the end is empty.
                page = source;
                recordCount = source.Rows.Count;
                if (grid.AllowPaging)
                {
                    page = source.Clone();
                    for (int i = (pageIndex - 1) * grid.PageSize; i < Math.Min(recordCount, pageIndex * grid.PageSize); i++)
                    {
                        page.ImportRow(source.Rows[i]);
                    }
                }
            }
            else
            {
                eDataAdapter da = new eDbManager(configString).CreateDataAdapter();
                // Flag 0 uses SelectCommandText. Any other non-negative flag builds select * from
                // TableName, adding where and order by only when Where or OrderBy is non-empty, so
                // neither may be null.
                da.SelectCommandText = grid.DataSourceFlag == 0 ? grid.SelectCommandText : string.Format("select * from {0} {1} {2}",
                    grid.TableName, grid.Where.Length == 0 ? "" : "where " + grid.Where, grid.OrderBy.Length == 0 ? "" : "order by " + grid.OrderBy);
                page = new DataTable();
                if (grid.AllowPaging)
                {
                    da.Fill(page, pageIndex, grid.PageSize);
                    recordCount = da.GetRecordCount();
                }
                else
                {
                    // Without paging, the number of rows filled is the record count.
                    recordCount = da.Fill(page);
                }
            }
            // The page is swapped in only for GetHTML and the original source put back. The grid
            // stays in Session, and later page requests need all its rows.
            grid.PageIndex = pageIndex;
            grid.RecordCount = recordCount;
            grid.DataSource = page;
            string html = grid.GetHTML();
            grid.DataSource = source;
            return html;
        }

        /// <summary>
        /// 树节点的子节点：来自DataSource(DbConfigString上的DataSourceSql)，没有数据源时来自DefaultNodeList
        /// </summary>
        private static string GetTreeHTML(eTreeView3 tree, string parentId)
        {
            List<eTreeNode> nodes = new List<eTreeNode>();
            eTreeDataSource ds = tree.DataSource;
            // With no query, the children come from DefaultNodeList, matched by exact ParentId and
            // ordered by Sort.
            if (string.IsNullOrEmpty(ds.SelectCommandText))
            {
                foreach (eTreeNode node in tree.DefaultNodeList)
                {
                    if (node.ParentId == parentId)
                    {
                        nodes.Add(node);
                    }
                }
                nodes.Sort(delegate(eTreeNode a, eTreeNode b) { return a.Sort.CompareTo(b.Sort); });
                return tree.GetTreeNodeHTML(nodes);
            }

            eDataAdapter da = new eDbManager(tree.DbConfigString).CreateDataAdapter();
            // DataSourceSql is formatted with the node id as its only value, so the id reaches the
            // database as parameter @p0 whatever characters it holds. The rows keep the order the
            // query returns.
            da.SetSelectCommand(tree.DataSourceSql, parentId);
            DataTable dt = new DataTable();
            da.Fill(dt);
            foreach (DataRow row in dt.Rows)
            {
                eTreeNode node = new eTreeNode(Convert.ToString(row[ds.ParentIdField]), Convert.ToString(row[ds.IdField]), Convert.ToString(row[ds.TextField]));
                // Image, event and leaf columns are read only when the data source defines them; a
                // non-zero leaf value marks a leaf.
                if (ds.DefinedImage)
                {
                    node.ImageKey = Convert.ToString(row[ds.ImageKeyField]);
                }
                if (ds.DefinedEvent)
                {
                    node.ClientEventHandler = Convert.ToString(row[ds.EventField]);
                }
                if (ds.DefinedIsLeaf)
                {
                    node.IsLeaf = Convert.ToInt32(row[ds.IsLeafField]) != 0;
                }
                nodes.Add(node);
            }
            return tree.GetTreeNodeHTML(nodes);
        }

        /// <summary>
        /// 下拉框：DbConfigString上SelectCommandText的值和文本(或ValueMember、DisplayMember)，FilterValues依次作为语句中'{0}'或{0}、{1}...的参数值
        /// </summary>
        private static string GetSelectHTML(eSelect select, string filterValues)
        {
            // The request's filter takes precedence over the control's FilterValues. Splitting on
            // commas means a single value cannot contain one, and an empty filter still gives one
            // empty value.
            string[] values = (filterValues ?? select.FilterValues).Split(',');
            eDataAdapter da = new eDbManager(select.DbConfigString).CreateDataAdapter();
            da.SetSelectCommand(select.SelectCommandText, values);
            DataTable dt = new DataTable();
            da.Fill(dt);

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<select id='{0}' name='{0}'>", select.ID);
            foreach (DataRow row in dt.Rows)
            {
                // Value comes from ValueMember or the first column. Text comes from DisplayMember
                // or the second column, falling back to the first when there is only one. Both are
                // HTML-encoded.
                object value = string.IsNullOrEmpty(select.ValueMember) ? row[0] : row[select.ValueMember];
                object text = string.IsNullOrEmpty(select.DisplayMember) ? row[dt.Columns.Count > 1 ? 1 : 0] : row[select.DisplayMember];
                sb.AppendFormat("<option value=\"{0}\">{1}</option>", HttpUtility.HtmlAttributeEncode(Convert.ToString(value)), HttpUtility.HtmlEncode(text));
            }
            sb.Append("</select>");
            return sb.ToString();
        }
    }
}
