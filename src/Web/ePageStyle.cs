/*
 * Exposes the embedded default stylesheet's text as a read-only static property.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using eMIS.Properties;

namespace eMIS.Web
{
    public class ePageStyle
    {
        public static string PageDefaultStyle
        {
            get
            {
                return eMIS.Properties.Resources.default_css;
            }
        }
    }
}
