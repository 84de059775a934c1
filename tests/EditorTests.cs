using System;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using CALVADOR.Library.Web.TextEditorControl;
using Xunit;

namespace CALVADOR.Library.Tests
{
    public class EditorTests
    {
        private class Probe : TextEditor
        {
            public void Load() { OnLoad(EventArgs.Empty); }
        }

        private static Probe NewEditor()
        {
            // The control reads the current request when it is made.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "Default.aspx", "", new StringWriter()));
            return new Probe();
        }

        private static string Render(TextEditor editor)
        {
            // FindControl makes the child controls, as the page's PreRender does.
            editor.FindControl("none");
            StringWriter sw = new StringWriter();
            editor.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        private static readonly string[] OptionalButtons =
        {
            "OpenUpload()", "WBTB_img()", "WBTB_forswf()", "WBTB_forwmv()", "WBTB_forrm()", "WBTB_code()",
            "WBTB_InsertHtml('" + TextEditor.SPLIT_TEXT + "')"
        };

        [Fact]
        public void RendersTheTextEncodedAndOnlyTheButtonsSwitchedOn()
        {
            Probe plain = NewEditor();
            plain.Text = "<p>\"a\" & b</p>";
            string html = Render(plain);
            Assert.Contains("name=\"Body\" id=\"Body\" value=\"&lt;p&gt;&quot;a&quot; &amp; b&lt;/p&gt;\"", html);
            Assert.Contains("WBTB_InitDocument('Body','GB2312')", html);
            foreach (string button in OptionalButtons)
            {
                Assert.DoesNotContain(button, html);
            }

            Probe full = NewEditor();
            full.UploadFile = full.InsertImage = full.InsertFlash = full.WindowMediaPlayer = true;
            full.RealPlayer = full.Code = full.SplitPage = true;
            html = Render(full);
            Assert.Contains("value=\"\"", html);
            foreach (string button in OptionalButtons)
            {
                Assert.Contains(button, html);
            }
        }

        [Fact]
        public void LoadPostDataTakesAChangedBodyOnly()
        {
            Probe editor = NewEditor();
            editor.Text = "old";
            NameValueCollection post = new NameValueCollection();
            post["Body"] = "<b>new</b>";
            Assert.True(editor.LoadPostData("Editor", post));
            Assert.Equal("<b>new</b>", editor.Text);
            Assert.False(editor.LoadPostData("Editor", post));
            Assert.Equal("<b>new</b>", editor.Text);
        }

        [Fact]
        public void OnLoadRefusesAnEditorWithoutID()
        {
            Probe editor = NewEditor();
            Assert.Throws<Exception>(() => editor.Load());
            editor.ID = "Editor";
            editor.Load();
        }
    }
}
