/*
 * Holds a toolbar button list and a base path; the parameterless constructor takes the current
 * request's application path without its trailing slash, so it needs an active HttpContext.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Text;

namespace eMIS.Web
{
    public class eJToolbar
    {
        private IList<eToolbarButton> _buttons = new List<eToolbarButton>();
        private string _behindCodePath = "";

        public eJToolbar()
            : this(HttpContext.Current.Request.ApplicationPath.TrimEnd('/'))
        {

        }

        public eJToolbar(string behindCodePath)
        {
            _behindCodePath = behindCodePath;
        }

        public string Encode()
        {
            StringBuilder ret = new StringBuilder();
            return ret.ToString();
        }

        public void Decode(string str)
        {

        }

        public string GetHTML()
        {
            StringBuilder ret = new StringBuilder();
            return ret.ToString();
        }
    }
}
