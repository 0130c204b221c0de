/*
 * Hosts a TinyMCE page inside a WebBrowser control and moves HTML in and out of it through script
 * calls. CreateEditor loads a page from beside the assembly. When it finishes loading,
 * OnBrowserReady is raised, and from then on the browser Document exists. Before that, HtmlContent
 * reads as empty and content or fullscreen requests are dropped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    public partial class HtmlEditor : UserControl
    {
        private const string GetContentFunction = "tinyMCE.activeEditor.getContent()";
        /// <summary>
        /// A bare function name: the setter passes the HTML as its single argument in the
        /// InvokeScript array.
        /// </summary>
        private const string SetContentFunction = "tinyMCE.activeEditor.setContent";
        private const string SetFullScreenFunction = "tinyMCE.execCommand('mceFullScreen')";

        /// <summary>
        /// Backslashes suit the on-disk existence check; the page path below uses forward slashes
        /// because it becomes a file URL.
        /// </summary>
        private const string TinyMceJsPath = @"Scripts\tinymce\js\tinymce\tinymce.min.js";
        private const string TinyMceHtmPath = @"Scripts/tinymce/tinymce.htm";

        /// <summary>
        /// Occurs when the browser is ready to process scripts
        /// </summary>
        public event EventHandler OnBrowserReady;

        /// <summary>HTML content of the editor</summary>
        public string HtmlContent
        {
            get
            {
                var html = string.Empty;

                if (this.editorControl.Document != null)
                {
                    // The as cast gives null when the script returns anything other than a string.
                    html = this.editorControl.Document.InvokeScript(GetContentFunction) as string;
                }

                return html;
            }
            set
            {
                // Callers such as a System.Timers.Timer handler may run off the UI thread, so the
                // call is marshalled to the control's thread; the return after it stops the script
                // running twice.
                if (this.editorControl.InvokeRequired)
                {
                    _ = this.editorControl.Invoke(
                        (Action)(() =>
                        {
                            var browserDocument = this.editorControl.Document;
                            if (browserDocument is null) { return; }
                            _ = browserDocument.InvokeScript(SetContentFunction, new object[] { value });
                        }));

                    return;
                }
                var document = this.editorControl.Document;
                if (document is null) { return; }
                _ = document.InvokeScript(SetContentFunction, new object[] { value });
            }
        }

        /// <summary>
        /// Sets the editor in fullscreen mode
        /// </summary>
        public void SetFullscreen()
        {
            var document = this.editorControl.Document;
            if (document is null) { return; }
            _ = document.InvokeScript(SetFullScreenFunction);
        }

        /// <summary>
        /// Creates the editor
        /// </summary>
        public void CreateEditor()
        {
            var strCurrentPath = Assembly.GetExecutingAssembly().Location;

            this.editorControl.ScriptErrorsSuppressed = true;
            // If the script file is missing, no Url is set, so no page loads and OnBrowserReady is
            // not raised.
            if (File.Exists(Path.Combine(Path.GetDirectoryName(strCurrentPath), TinyMceJsPath)))
            {
                this.editorControl.Url = new Uri("file://" + Path.Combine(Path.GetDirectoryName(strCurrentPath), TinyMceHtmPath).Replace('\\', '/'));
            }
        }

        public HtmlEditor()
        {
            this.InitializeComponent();
        }

        private void EditorControl_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.OnBrowserReady?.Invoke(this, e);
        }
    }
}
