namespace TelbeLio.Sage50c.Forms.UserControls
{
    partial class HtmlEditorWithVariables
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
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.htmlEditor = new TelbeLio.Sage50c.Forms.UserControls.HtmlEditor();
            this.pnlVariables = new System.Windows.Forms.Panel();
            this.listBoxVariables = new System.Windows.Forms.ListBox();
            this.pnlVariablesLabels = new System.Windows.Forms.Panel();
            this.labelVariables = new System.Windows.Forms.Label();
            this.pnlContainer.SuspendLayout();
            this.pnlVariables.SuspendLayout();
            this.pnlVariablesLabels.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContainer
            // 
            this.pnlContainer.Controls.Add(this.htmlEditor);
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlContainer.Margin = new System.Windows.Forms.Padding(4);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(563, 443);
            this.pnlContainer.TabIndex = 2;
            // 
            // htmlEditor
            // 
            this.htmlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlEditor.HtmlContent = "";
            this.htmlEditor.Location = new System.Drawing.Point(0, 0);
            this.htmlEditor.Margin = new System.Windows.Forms.Padding(5);
            this.htmlEditor.Name = "htmlEditor";
            this.htmlEditor.Size = new System.Drawing.Size(563, 443);
            this.htmlEditor.TabIndex = 0;
            this.htmlEditor.OnBrowserReady += new System.EventHandler(this.HtmlEditorControl_OnBrowserReady);
            // 
            // pnlVariables
            // 
            this.pnlVariables.Controls.Add(this.listBoxVariables);
            this.pnlVariables.Controls.Add(this.pnlVariablesLabels);
            this.pnlVariables.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlVariables.Location = new System.Drawing.Point(563, 0);
            this.pnlVariables.Margin = new System.Windows.Forms.Padding(4);
            this.pnlVariables.Name = "pnlVariables";
            this.pnlVariables.Size = new System.Drawing.Size(185, 443);
            this.pnlVariables.TabIndex = 3;
            // 
            // listBoxVariables
            // 
            this.listBoxVariables.BackColor = System.Drawing.SystemColors.Control;
            this.listBoxVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxVariables.FormattingEnabled = true;
            this.listBoxVariables.ItemHeight = 16;
            this.listBoxVariables.Location = new System.Drawing.Point(0, 42);
            this.listBoxVariables.Margin = new System.Windows.Forms.Padding(4);
            this.listBoxVariables.Name = "listBoxVariables";
            this.listBoxVariables.Size = new System.Drawing.Size(185, 401);
            this.listBoxVariables.TabIndex = 1;
            // 
            // pnlVariablesLabels
            // 
            this.pnlVariablesLabels.Controls.Add(this.labelVariables);
            this.pnlVariablesLabels.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlVariablesLabels.Location = new System.Drawing.Point(0, 0);
            this.pnlVariablesLabels.Margin = new System.Windows.Forms.Padding(4);
            this.pnlVariablesLabels.Name = "pnlVariablesLabels";
            this.pnlVariablesLabels.Size = new System.Drawing.Size(185, 42);
            this.pnlVariablesLabels.TabIndex = 0;
            // 
            // labelVariables
            // 
            this.labelVariables.Location = new System.Drawing.Point(23, 6);
            this.labelVariables.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelVariables.Name = "labelVariables";
            this.labelVariables.Size = new System.Drawing.Size(133, 27);
            this.labelVariables.TabIndex = 0;
            this.labelVariables.Text = "Variables";
            this.labelVariables.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // HtmlEditorWithVariables
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.pnlVariables);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "HtmlEditorWithVariables";
            this.Size = new System.Drawing.Size(748, 443);
            this.pnlContainer.ResumeLayout(false);
            this.pnlVariables.ResumeLayout(false);
            this.pnlVariablesLabels.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlContainer;
        private HtmlEditor htmlEditor;
        private System.Windows.Forms.Panel pnlVariables;
        private System.Windows.Forms.ListBox listBoxVariables;
        private System.Windows.Forms.Panel pnlVariablesLabels;
        private System.Windows.Forms.Label labelVariables;
    }

}
