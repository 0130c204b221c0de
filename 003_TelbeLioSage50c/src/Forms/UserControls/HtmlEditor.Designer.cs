namespace TelbeLio.Sage50c.Forms.UserControls
{
    partial class HtmlEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.editorControl = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // editorControl
            // 
            this.editorControl.AllowWebBrowserDrop = false;
            this.editorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editorControl.IsWebBrowserContextMenuEnabled = false;
            this.editorControl.Location = new System.Drawing.Point(0, 0);
            this.editorControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.editorControl.Name = "editorControl";
            this.editorControl.ScrollBarsEnabled = false;
            this.editorControl.Size = new System.Drawing.Size(561, 360);
            this.editorControl.TabIndex = 0;
            this.editorControl.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.EditorControl_DocumentCompleted);
            // 
            // HtmlEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.editorControl);
            this.Name = "HtmlEditor";
            this.Size = new System.Drawing.Size(561, 360);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser editorControl;
    }
}
