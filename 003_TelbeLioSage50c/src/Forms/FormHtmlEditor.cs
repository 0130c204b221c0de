/*
 * Hosts an HtmlEditorWithVariables control filling the window and exposes its HTML content and
 * variable list as pass-through properties. Callers therefore read and write the control directly
 * rather than a value held by the form. Values set before the form is shown are in place when Load
 * calls the control's Load method.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms
{
    public class FormHtmlEditor : Form
    {
        #region Variables
        private System.ComponentModel.IContainer components;
        private UserControls.HtmlEditorWithVariables UCHtmlEditor;
        #endregion

        #region Constructor
        public FormHtmlEditor()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public string HtmlContent { get => UCHtmlEditor.HtmlContent; set => UCHtmlEditor.HtmlContent = value; }
        public List<string> VariableList { get => UCHtmlEditor.VariableList; set => UCHtmlEditor.VariableList = value; }
        #endregion

        #region Methods
        private void FormHtmlEditor_Load(object sender, System.EventArgs e)
        {
            UCHtmlEditor.Load();
        }
        #endregion

        #region Form Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// HtmlContent starts empty, and VariableList comes from the resource entry
        /// "UCHtmlEditor.VariableList", cast to List&lt;string&gt;, until a caller replaces it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHtmlEditor));
            UCHtmlEditor = new UserControls.HtmlEditorWithVariables();
            SuspendLayout();

            UCHtmlEditor.Dock = DockStyle.Fill;
            UCHtmlEditor.HtmlContent = "";
            UCHtmlEditor.Location = new Point(0, 0);
            UCHtmlEditor.Margin = new Padding(4);
            UCHtmlEditor.Name = "UCHtmlEditor";
            UCHtmlEditor.Size = new Size(1067, 554);
            UCHtmlEditor.TabIndex = 0;
            UCHtmlEditor.VariableList = (List<string>)resources.GetObject("UCHtmlEditor.VariableList");

            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1067, 554);
            Controls.Add(UCHtmlEditor);
            Margin = new Padding(4);
            Name = "FormHtmlEditor";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "HTML Editor";
            Load += FormHtmlEditor_Load;
            ResumeLayout(false);
        }
        #endregion
    }
}
