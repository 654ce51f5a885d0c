/*
 * Describes one eGridView column: header text, the field that supplies its value, an optional
 * separate display field, a format with its DbType, and a click handler that turns it into a link
 * column. Text and DisplayField fall back to other values when empty, which decides what a link
 * cell shows.
 */
using System;
using System.Data;

namespace eMIS.Web
{
    public class eGridViewField
    {
        public string HeaderText { get; set; }// for header text

        public string DataFormat { get; set; }
        protected double _width = 100.0;
        public double Width
        {
            get {
                return _width;
            }

            set {
                _width = value;
            }
        }
        public string DataField { get; set; } // for value

        public string NullOrEmptyText { get; set; }

        public bool Display { get; set; }

        public string ClickHandler { get; set; }

        public string ImgUrl { get; set; }

        public DbType DataType { get; set; }            //datatype for use with int ,double,date,  default is string    

        #region 
        private string _text = String.Empty;

        private string _displayField = String.Empty;
        #endregion

        
        public eGridViewField(string headerText, string dataField)
            : this(headerText, dataField, String.Empty)
	{
        }

        public eGridViewField(string headerText, string dataField, string text)
        {
            this.HeaderText = headerText;
            this.DataField = dataField;
            this.Display = true;
            this._text = text;
            // ClickHandler and DataFormat start empty rather than null, because IsLinkColumn and
            // ShowGrid read their Length.
            this.ClickHandler = String.Empty;
            this.DataFormat = String.Empty;
        }

        public bool IsLinkColumn
        {
            get
            {
                return ClickHandler.Length > 0;
            }
        }

        public string Text
        {
            get
            {
                // With no display field, Text is the given text or else HeaderText, so a
                // two-argument link column shows its header; with a display field it is empty and
                // each row's value shows.
                if (_displayField.Length == 0)
                {
                    return _text.Length == 0 ? HeaderText : _text;
                }
                else
                {
                    return String.Empty;
                }
            }
            set
            {
                _text = value;
            }
        }

        public string DisplayField
        {
            get
            {
                // Falls back to DataField, so cell values come from the data field unless a
                // separate display field is set.
                return _displayField.Length == 0 ? DataField : _displayField;
            }
            set
            {
                _displayField = value;
            }
        }
    }
}
