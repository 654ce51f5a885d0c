/*
 * Builds a read-only text input that opens a client-side date picker when clicked. The constructor
 * sets defaults: a year range ten years either side of the current year, an inline style, and a
 * shown value. Callers adjust the properties, then either Render adds the input to a container or
 * GetHTML returns its markup. Both go through CreateTextBox, so they produce the same element.
 * RegisterClientScript adds the picker's script file to a page once.
 */
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;


namespace eMIS.Web2
{
    /// <summary>
    /// 日历控件
    /// </summary>
    public class eCalendar
    {
        /// <summary>
        /// Starts as today. Text formats this value, and the input shows it unless IsEmptyValue is
        /// set.
        /// </summary>
        DateTime _value = DateTime.Today;
        String _dateFormat = "yyyy-MM-dd";
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="controlId"></param>
        public eCalendar(string controlId)
        {
            ID = controlId;
            BeginYear = DateTime.Today.Year - 10;
            EndYear = DateTime.Today.Year + 10;
            this.Style = "width:80px;border:1px solid #718BB7;";
            this.IsEmptyValue = false;
        }

        /// <summary>
        /// 日历控件id
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 日期的起始年
        /// </summary>
        public int BeginYear { get; set; }

        /// <summary>
        /// 日期的结束年
        /// </summary>
        public int EndYear { get; set; }

        /// <summary>
        /// 日期风格
        /// </summary>
        public string Style { get; set; }

        /// <summary>
        /// 控件实际的值
        /// </summary>
        public DateTime Value { get { return _value; } set { _value = value; } }


        /// <summary>
        /// When true, the input is rendered with an empty value whatever Value holds.
        /// </summary>
        public bool IsEmptyValue { get; set; }

        /// <summary>
        /// 日期格式
        /// </summary>
        public String DateFormat
        {
            get
            {
                return _dateFormat;
            }
            set
            {
                _dateFormat = value;
            }
        }

        /// <summary>
        /// 返回值的文本
        /// </summary>
        public String Text
        {
            get
            {
                // Formats with the current culture. With the default format the result is ten
                // characters long, which matches the input's MaxLength.
                return _value.ToString(_dateFormat);
            }
        }

        /// <summary>
        /// 渲染日期控件
        /// </summary>
        /// <param name="div1"></param>
        public void Render(HtmlGenericControl div1)
        {
            HtmlInputText dateBox = CreateTextBox();
            div1.Controls.Add(dateBox);
        }

        /// <summary>
        /// 返回日历控件的html字符串
        /// </summary>
        /// <returns>日历控件的html字符串</returns>
        public string GetHTML()
        {
            HtmlInputText dateBox = CreateTextBox();

            // Renders the input on its own into a string writer rather than into a page, so the
            // markup can be placed inside other generated HTML.
            StringWriter tw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(tw);
            dateBox.RenderControl(hw);
            return tw.ToString();
        }

        /// <summary>
        /// 创建文本框控件
        /// </summary>
        /// <returns></returns>
        private HtmlInputText CreateTextBox()
        {
            // BeginYear, EndYear and the format are written into the onclick script as literals
            // when the box is created, so a later property change only affects boxes created
            // afterwards.
            string script = String.Format("new Calendar({0},{1},0,'-','{2}','ymd').show(this);", BeginYear, EndYear, _dateFormat);

            HtmlInputText dateBox = new HtmlInputText();
            dateBox.ID = ID;
            dateBox.MaxLength = 10;
            dateBox.Attributes.Add("onclick", script);
            // readonly stops typing, so the value only changes through the picker.
            dateBox.Attributes.Add("readonly", "readonly");

            if (!string.IsNullOrEmpty(Style))
            {
                dateBox.Attributes.Add("style", Style);
            }
            if (IsEmptyValue)
            {
                dateBox.Value = "";
            }
            else
                dateBox.Value = Text;

            return dateBox;
        }

        /// <summary>
        /// 将日期控件脚本引用加入到页面中
        /// </summary>

        public static void RegisterClientScript(System.Web.UI.Page page, string sourcePath)
        {
            // The fixed key means repeated calls on the same page register the script once.
            // Trailing slashes are trimmed, so a base of "/res/" yields "/res/js/Calendar3.js".
            if (!page.ClientScript.IsClientScriptIncludeRegistered("_emis_ecalendar_js"))
            {
                page.ClientScript.RegisterClientScriptInclude("_emis_ecalendar_js", sourcePath.TrimEnd(new char[] { '/' }) + "/js/Calendar3.js");
            }

        }
    }
}
