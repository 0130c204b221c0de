/*
 * Places an HtmlEditor beside a list of variable names. Callers set HtmlContent and VariableList,
 * then call Load, which starts the editor and fills the list. The stored HTML reaches the editor
 * only after its browser reports ready, through a one-millisecond timer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    public partial class HtmlEditorWithVariables : UserControl
    {
        private System.Timers.Timer LicenseCheckTimer = new System.Timers.Timer(1);

        private string htmlContent = string.Empty;
        private List<string> variableList = new List<string>();

        public HtmlEditorWithVariables()
        {
            InitializeComponent();
        }

        public string HtmlContent
        {
            get => htmlEditor.HtmlContent;
            // Set only stores the value; get reads the editor itself, so a set shows through get
            // only after the timer pushes it.
            set => htmlContent = value;
        }

        public List<string> VariableList
        {
            get => variableList;
            set => variableList = value;
        }

        public new void Load()
        {
            htmlEditor.CreateEditor();
            PopulateVariables();
        }

        private void PopulateVariables()
        {
            listBoxVariables.Items.Clear();
            VariableList.ForEach(v => listBoxVariables.Items.Add(v));
        }

        private void HtmlEditorControl_OnBrowserReady(object sender, EventArgs e)
        {
            // wait a littleb before loading the html content
            LicenseCheckTimer.Enabled = true;
            LicenseCheckTimer.Elapsed += LicenseCheckTimer_Elapsed;
            LicenseCheckTimer.Start();
        }

        private void LicenseCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first so the content push runs once.
            LicenseCheckTimer.Stop();
            LicenseCheckTimer.Enabled = false;
            htmlEditor.HtmlContent = htmlContent;
        }
    }
}
