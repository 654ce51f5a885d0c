/*
 * Renders a pick-list field as a native select element instead of the inherited text box with a
 * choice panel. It reuses the binding string and DataSource of the base class, so the same Bind
 * calls and the view's loading of query results apply. The option whose value equals the field's
 * current value is marked as selected.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace eMIS.Web2
{
    /// <summary>
    /// 标准数据下拉框
    /// </summary>
    public class eFormSelectField : eFormComboxField
    {
        /// <summary>
        /// 构造函数 
        /// </summary>
        public eFormSelectField(string id)
            : this(id, string.Empty, string.Empty)
        {
        }

        public eFormSelectField(string id, string text, string field)
        {
            // The Select control type makes the view load query bindings, just as it does for
            // Combox.
            _controlType = eControlTypes.Select;
            this.FieldText = text;
            this.DataField = field;
            _id = id;
        }

        /// <summary>
        /// 获取下拉列表框的html
        /// </summary>
        /// <returns>下拉列表框的html</returns>
        public override string GetHTML()
        {
            StringBuilder sbHtml = new StringBuilder();
            sbHtml.Append(string.Format("<select name='{0}' id='{0}'>", ID));
            if (Binding.Length > 0)
            {
                string name, value;
                if (Binding.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
                {
                    // DataSource must be filled before this runs; the view does so for query
                    // bindings.
                    foreach (System.Data.DataRow dr in DataSource.Rows)
                    {
                        name = Convert.ToString(dr[0]);
                        // With a one-column result, the shown text also serves as the value.
                        value = DataSource.Columns.Count == 1 ? name : Convert.ToString(dr[1]);
                        sbHtml.Append(
                            string.Format("<option value='{0}' {2}>{1}</option>",
                            HttpUtility.HtmlAttributeEncode(value), HttpUtility.HtmlEncode(name),
                            DataValue == null ? "" : DataValue.ToString() == value ? "selected='selected'" : ""));

                    }
                }
                else
                {
                    string[] items = Binding.Split(new char[] { ';' });
                    foreach (string item in items)
                    {
                        string[] pair = item.Split(new char[] { ',' });
                        // In a list binding, the first part is the shown text and the second the
                        // option value.
                        value = pair[1];
                        name = pair[0];
                        sbHtml.Append(
                            string.Format("<option value='{0}' {2}>{1}</option>",
                            HttpUtility.HtmlAttributeEncode(value), HttpUtility.HtmlEncode(name),
                            DataValue == null ? "" : DataValue.ToString() == value ? "selected='selected'" : ""));

                    }
                }
            }
            sbHtml.Append("</select>");
            return sbHtml.ToString();
        }
    }
}
