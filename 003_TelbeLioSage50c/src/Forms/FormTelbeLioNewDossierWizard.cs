/*
 * Runs a three-step wizard for creating a new dossier, made of a start panel, a review panel and a
 * process panel. On load, the start panel receives the app and provider, and then the wizard base
 * is initialised. Before the review panel is shown, it is filled from the start panel's name,
 * debit date and documents. Before the process panel is shown, processing runs asynchronously with
 * the form disabled, and the wizard finishes whatever the outcome. The start panel is the single
 * source of data for both later steps.
 */
using App.Documents;
using SmartFramework.Core;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Sage50c.Forms.UserControls.NewDossier;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms
{
    public class FormTelbeLioNewDossierWizard : SmartFramework.Sage50c.Views.WizardView
    {
        #region Fields

        private IContainer components = null;
        private NewDossierStart newDossierStart1;
        private NewDossierReview newDossierReview1;
        private NewDossierProcess newDossierProcess1;

        #endregion Fields

        #region Properties

        public ISmartApp SmartApp { get; set; }
        public PayProvider Provider { get; set; }

        #endregion Properties

        #region Constructors

        public FormTelbeLioNewDossierWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Load handler reads SmartApp and Provider, so they must be set before the form is
        /// shown.
        /// </summary>
        public FormTelbeLioNewDossierWizard(ISmartApp smartApp, PayProvider provider) : this()
        {
            SmartApp = smartApp;
            Provider = provider;
        }

        #endregion Constructors

        #region Private Methods

        private void LoadForm()
        {
            newDossierStart1.FormLoad(SmartApp, Provider);
        }

        /// <summary>
        /// The form stays disabled while processing is awaited. The finally block re-enables it,
        /// sets the subtitle and calls WizardFinish even if loading or processing throws.
        /// </summary>
        private async void ProcessDossie()
        {
            Enabled = false;
            try
            {
                newDossierProcess1.FormLoad(SmartApp, Provider, newDossierStart1.FilterRules, newDossierStart1.DocumentsToProcess);
                await newDossierProcess1.ProcessDossieAsync();
            }
            finally
            {
                Enabled = true;
                labelTitleSub.Text = ResourcesReader.GetDescription(46444 /*Exécution terminée */);
                WizardFinish();
            }
        }

        /// <summary>
        /// In a custom format string, '/' is replaced by the current culture's date separator, so
        /// the text may not contain slashes.
        /// </summary>
        private void LoadReview()
        {
            //Set Label Dossie name
            newDossierReview1.FormLoad(SmartApp, newDossierStart1.DossieName, newDossierStart1.DebitDate.ToString("dd/MM/yyyy"), newDossierStart1.DocumentsToProcess);
        }

        #endregion Private Methods

        #region Private Events

        private void FormTelbeLioNewDossierWizard_Load(object sender, EventArgs e)
        {
            LoadForm();
            WizardLoad();
        }

        /// <summary>
        /// The argument is the panel about to be shown, and it is matched by reference against the
        /// designer-created instances. The review is reloaded on every entry, so changes made after
        /// going back to the start panel are picked up.
        /// </summary>
        private void FormTelbeLioNewDossierWizard_OnMoveBeforeSwitch(object sender, SmartFramework.Sage50c.Views.UserControls.WizardPanel e)
        {
            //Si control review, on rentre dans le handler
            if (e == newDossierReview1)
            {
                LoadReview();
            }

            //Si control process (etape finale), on rentre dans le handler
            if (e == newDossierProcess1)
            {
                // This call is not awaited. It returns at its first await, and the panel switch
                // continues while processing runs.
                ProcessDossie();
            }
        }

        #endregion Private Events

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer gives the start, review and process panels Order values 0, 1 and 2. The
        /// Load and OnMoveBeforeSwitch handlers are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.newDossierReview1 = new NewDossierReview();
            this.newDossierStart1 = new NewDossierStart();
            this.newDossierProcess1 = new NewDossierProcess();
            this.panelBottom.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.HeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Location = new Point(0, 527);
            this.panelBottom.Size = new Size(680, 56);
            // 
            // buttonNext
            // 
            this.buttonNext.FlatAppearance.BorderColor = Color.FromArgb(179, 188, 201);
            this.buttonNext.Location = new Point(544, 15);
            this.buttonNext.Margin = new Padding(2);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.Location = new Point(413, 15);
            this.buttonPrevious.Margin = new Padding(2);
            // 
            // buttonQuit
            // 
            this.buttonQuit.Location = new Point(282, 15);
            this.buttonQuit.Margin = new Padding(2);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.newDossierProcess1);
            this.panelMain.Controls.Add(this.newDossierReview1);
            this.panelMain.Controls.Add(this.newDossierStart1);
            this.panelMain.Location = new Point(0, 69);
            this.panelMain.Size = new Size(680, 458);
            // 
            // labelTitle
            // 
            this.labelTitle.Margin = new Padding(2, 0, 2, 0);
            this.labelTitle.Size = new Size(221, 16);
            this.labelTitle.Text = StringResources.ReadString(20768);
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.Size = new Size(680, 69);
            // 
            // newDossierReview1
            // 
            this.newDossierReview1.HeaderText = StringResources.ReadString(20833);
            this.newDossierReview1.Id = StringResources.ReadString(21077);
            this.newDossierReview1.Location = new Point(389, 6);
            this.newDossierReview1.Name = StringResources.ReadString(21150);
            this.newDossierReview1.Order = 1;
            this.newDossierReview1.Size = new Size(175, 176);
            this.newDossierReview1.SmartApp = null;
            this.newDossierReview1.TabIndex = 1;
            // 
            // newDossierStart1
            // 
            this.newDossierStart1.FilterRules = null;
            this.newDossierStart1.HeaderText = StringResources.ReadString(21185);
            this.newDossierStart1.Id = StringResources.ReadString(21441);
            this.newDossierStart1.Location = new Point(0, 0);
            this.newDossierStart1.Margin = new Padding(4);
            this.newDossierStart1.Name = StringResources.ReadString(21514);
            this.newDossierStart1.Order = 0;
            this.newDossierStart1.Size = new Size(494, 199);
            this.newDossierStart1.TabIndex = 0;
            // 
            // newDossierProcess1
            // 
            this.newDossierProcess1.CurrentUICulture = new CultureInfo(StringResources.ReadString(21547));
            this.newDossierProcess1.FilterRules = null;
            this.newDossierProcess1.HeaderText = StringResources.ReadString(20514);
            this.newDossierProcess1.Id = StringResources.ReadString(21558);
            this.newDossierProcess1.Location = new Point(246, 206);
            this.newDossierProcess1.Name = StringResources.ReadString(21631);
            this.newDossierProcess1.Order = 2;
            this.newDossierProcess1.Size = new Size(227, 154);
            this.newDossierProcess1.SmartApp = null;
            this.newDossierProcess1.TabIndex = 2;
            // 
            // FormTelbeLioNewDossierWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 583);
            this.Margin = new Padding(2);
            this.Name = StringResources.ReadString(21668);
            this.OnMoveBeforeSwitch += new EventHandler<SmartFramework.Sage50c.Views.UserControls.WizardPanel>(this.FormTelbeLioNewDossierWizard_OnMoveBeforeSwitch);
            this.Load += new EventHandler(this.FormTelbeLioNewDossierWizard_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.HeaderPanel.ResumeLayout(false);
            this.HeaderPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
