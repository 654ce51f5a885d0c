/*
 * Builds a read-only date text input whose onclick opens a client-side Calendar picker with the
 * year range and format held by the instance. Properties are read only when the markup is
 * generated, so they must be set before Render or GetHTML. Render adds the input to a container
 * and registers the picker script. GetHTML returns the input as an HTML string and registers
 * nothing.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.UI.HtmlControls;
using System.IO;
using eMIS.Properties;

namespace eMIS.Web
{
    /// <summary>
    /// 日历控件
    /// </summary>
    public class eCalendar
    {
        /// <summary>
        /// 控件ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 开始年份
        /// </summary>
        public int BeginYear { get; set; }
        /// <summary>
        /// 结束年份
        /// </summary>
        public int EndYear { get; set; }
        /// <summary>
        /// Defaults to today's date and stays there unless Value is assigned. Text formats whatever
        /// this holds.
        /// </summary>
        private DateTime _value = DateTime.Today;
        private string _dateFormat = "yyyy-MM-dd";
        /// <summary>
        /// 样式
        /// </summary>
        public string Style { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public eCalendar(string controlId)
        {
            ID = controlId;
            // The default picker range spans ten years either side of the current year: a current
            // year Y gives BeginYear Y-10 and EndYear Y+10.
            BeginYear = DateTime.Today.Year - 10;
            EndYear = DateTime.Today.Year + 10;
            Style = "width:80px;border:1px solid #718BB7;";
            IsEmptyValue = false;
        }

        public DateTime Value
        {
            set { _value = value; }
            get { return _value; }
        }

        public bool IsEmptyValue { get; set; }

        /// <summary>
        /// 将日期转化为文本的时所使用的格式
        /// </summary>
        public string DateFormat
        {
            set { _dateFormat = value; }
            get { return _dateFormat; }
        }

        public string Text
        {
            get
            {
                // With the default format, the result is a four-digit year, a two-digit month and
                // a two-digit day joined by hyphens, ten characters in all.
                return _value.ToString(_dateFormat);
            }
        }

        /// <summary>
        /// 将控件输出到DIV对象
        /// </summary>
        /// <param name="div1"></param>
        public void Render(HtmlGenericControl div1)
        {
            HtmlInputText txtCalendar = CreateTextBox();
            div1.Controls.Add(txtCalendar);
            RegisterClientScript(div1.Page);
        }

        /// <summary>
        /// Renders through an HtmlTextWriter backed by a StringWriter. The picker script is not
        /// registered here, so a caller using this path must call RegisterClientScript itself.
        /// </summary>
        public string GetHTML()
        {
            HtmlInputText txtInput = CreateTextBox();
            StringWriter htmlTextWriter = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(htmlTextWriter);
            txtInput.RenderControl(writer);
            return htmlTextWriter.ToString();
        }

        /// <summary>
        /// 创建日历控件
        /// </summary>
        /// <returns></returns>
        private HtmlInputText CreateTextBox()
        {
            // BeginYear and EndYear become the first two Calendar arguments. The format is
            // inserted verbatim between single quotes in the script text.
            string onclick = string.Format("new Calendar({0},{1},0,'-','{2}','ymd').show(this);",
                BeginYear, EndYear, _dateFormat);
            HtmlInputText txtCalendar = new HtmlInputText();
            txtCalendar.ID = ID;
            // Ten characters matches the output of the default yyyy-MM-dd format.
            txtCalendar.MaxLength = 10;
            txtCalendar.Attributes.Add("onclick", onclick);
            txtCalendar.Attributes.Add("readonly", "readonly");
            if (!string.IsNullOrEmpty(Style))
                txtCalendar.Attributes.Add("style", Style);
            // IsEmptyValue shows a blank box while Value still holds today or the assigned date.
            if (IsEmptyValue)
                txtCalendar.Value = "";
            else
                txtCalendar.Value = this.Text;
            return txtCalendar;
        }

        public void RegisterClientScript(Page page)
        {
            // Registration uses a fixed key, so any number of calendars on one page share a single
            // copy of the Calendar3 script.
            if (!page.ClientScript.IsClientScriptBlockRegistered("_emis_ecalendar_js"))
                page.ClientScript.RegisterClientScriptBlock(this.GetType(), "_emis_ecalendar_js", Resources.Calendar3, true);
        }
    }
}
