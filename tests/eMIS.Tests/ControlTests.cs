/*
 * Checks rendered output of several controls: null event arguments, file upload column widths, a
 * combox field's type, and the resource path of a form on a site at the root. The resource path
 * test runs inside ConfiguredDomain so that Web.config is read.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Xunit;

namespace eMIS.Tests
{
    public class ControlTests
    {
        [Fact]
        public void EventListenersPassANullArgumentAsNull()
        {
            eMIS.Web2.eTreeNode node2 = new eMIS.Web2.eTreeNode("a", "A");
            // A null argument is written as a bare null, strings go in single quotes, and numbers
            // appear as they are.
            node2.AddEventListener("go", "a", null, 2);
            Assert.Equal("go('a',null,2)", node2.ClientEventHandler);
            eMIS.Web3.eTreeNode node3 = new eMIS.Web3.eTreeNode("a", "A");
            node3.AddEventListener("go", "a", null, 2);
            Assert.Equal("go('a',null,2)", node3.ClientEventHandler);

            eMIS.Web.eDoubleListBox2 list2 = new eMIS.Web.eDoubleListBox2("list2");
            list2.AddSourceBoxDblClickEventListener("go", null, "a");
            Assert.Contains("function(){go(null,'a');}", list2.Render());
            eMIS.Web.eDoubleListBox list1 = new eMIS.Web.eDoubleListBox("list1");
            list1.AddValueBoxDblClickEventListener("go", "a", null);
            HtmlGenericControl div = new HtmlGenericControl("div");
            div.Page = new Page();
            list1.Render(div);
            // Inside an attribute, the single quotes are encoded as &#39;.
            Assert.Contains("ondblclick=\"go(&#39;a&#39;,null)\"", div.InnerHtml);
        }

        [Fact]
        public void FileUploadColumnsKeepTheirWidthAndAComboxItsType()
        {
            Assert.Equal(120, new eMIS.Web2.eGridView2("grid2").AddFileUpload2Column("附件", "attachments", "upload2", 120).Width);
            Assert.Equal(120, new eMIS.Web3.eGridView3("grid3").AddFileUpload2Column("附件", "attachments", "upload2", 120).Width);
            // The combox field must report Combox and not another member.
            Assert.Equal(eMIS.Web2.eControlTypes.Combox, new eMIS.Web2.eFormComboxField().ControlType);
        }

        [Fact]
        public void FormResourcesOfASiteAtTheRootStartWithOneSlash()
        {
            ConfiguredDomain.Run(FormResourcesAtTheRoot);
        }

        private static void FormResourcesAtTheRoot()
        {
            ResourcePathPage page = new ResourcePathPage();
            // The request runs the page's life cycle, so OnLoad fills ResourcePath.
            page.ProcessRequest(new HttpContext(new SimpleWorkerRequest("Default.aspx", "", new StringWriter())));
            // A site at "/" must give one leading slash, not two.
            Assert.Equal("/App_Web/emis/", page.ResourcePath);
        }

        /// <summary>
        /// a page that reads the eMIS.Web eFormView's ResourcePath while it loads
        /// </summary>
        private class ResourcePathPage : Page
        {
            public string ResourcePath;

            protected override void OnLoad(EventArgs e)
            {
                HtmlForm form = new HtmlForm();
                form.Page = this;
                // ResourcePath is read while the page is loading, with the form attached to this
                // page.
                ResourcePath = new eMIS.Web.eFormView(form).ResourcePath;
            }
        }
    }
}
