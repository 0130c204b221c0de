/*
 * Runs a two-step wizard for reading a dossier, made of a start panel and a process panel. On
 * load, the start panel receives the app and provider. When the wizard switches to the process
 * panel, that panel is loaded with the start panel's grid defaults and receipt date type, then run
 * asynchronously with the form disabled. A response is saved only when processing returns true and
 * the start panel holds a processing file. The saved record holds the encrypted XML, the
 * database's current date, the original header ID and the lowercased message ID. A failed save is
 * logged and shown to the user, and the wizard still finishes.
 */
using App.Documents;
using SmartFramework.Core;
using SmartFramework.Core.Converters;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using SmartFramework.Sage50c.Views;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Sage50c.Forms.UserControls.ReadDossier;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms
{
    public class FormTelbeLioReadDossierWizard : WizardView
    {
        #region Fields

        private IContainer components = null;
        private ReadDossierStart readDossierStart1;
        private ReadDossierProcess readDossierProcess1;

        #endregion Fields

        #region Properties

        public ISmartApp SmartApp { get; set; }
        public PayProvider Provider { get; set; }

        #endregion Properties

        #region Constructors

        public FormTelbeLioReadDossierWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The Load handler passes SmartApp and Provider to the start panel, so set them before the
        /// form is shown.
        /// </summary>
        public FormTelbeLioReadDossierWizard(ISmartApp smartApp, PayProvider provider) : this()
        {
            SmartApp = smartApp;
            Provider = provider;
        }

        #endregion Constructors

        #region Private Methods

        private void LoadForm()
        {
            readDossierStart1.FormLoad(SmartApp, Provider);
        }

        /// <summary>
        /// The finally block re-enables the form, sets the subtitle and calls WizardFinish even
        /// when processing throws. SaveResponseInDB catches its own exceptions, so a failed save
        /// does not skip these steps.
        /// </summary>
        private async void ProcessDossie()
        {
            Enabled = false;
            try
            {
                readDossierProcess1.FormLoad(SmartApp, Provider, readDossierStart1.DataGridProcessingDefaultData, readDossierStart1.ReceiptDateType);
                var result = await readDossierProcess1.ProcessDossieAsync();
                // When the result is false, nothing is saved, and the form still reaches the
                // finished state.
                if (result)
                {
                    if (readDossierStart1.ProcessingFile != null)
                    {
                        SaveResponseInDB();
                    }
                }
            }
            finally
            {
                Enabled = true;
                labelTitleSub.Text = ResourcesReader.GetDescription(46363 /*Terminée */);
                WizardFinish();
            }
        }

        /// <summary>
        /// There are two failure paths, an id of zero or less and any exception, and both log and
        /// then show the same message box.
        /// </summary>
        private void SaveResponseInDB()
        {
            try
            {
                //Get current dat from db
                var curentDate = new SQLUtility(SmartApp).GetCurrentDate();

                // The XML text kept by the start panel is used when it is present. Only when that
                // text is null is the parsed file serialised again.
                var xml = readDossierStart1.ProcessingFileXml ?? XmlConverter.SerializeToString(readDossierStart1.ProcessingFile);

                // The XML is encrypted with the generic key before it is inserted, and the date
                // comes from the database rather than the local clock. A null anywhere along the
                // MsgId path throws here and is caught below.
                var id = new SQL(SmartApp).InsertResponse(new Models.UxSDPayResponses()
                {
                    XML = CryptoUtility.Encrypt(xml, CryptoUtility.GenericKey),
                    Date = curentDate,
                    HeaderID = readDossierStart1.OriginalHeaderID,
                    MsgId = readDossierStart1.ProcessingFile.CstmrPmtStsRpt.GrpHdr.MsgId.ToLower()
                });

                //log error if id <=0
                if (id <= 0)
                {
                    SmartApp.Logger.Error(ResourcesReader.GetDescription(46497 /*Error during insertion of response in Database.*/));
                    MessageSaveXmlError();
                }
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex);
                MessageSaveXmlError();
            }
        }

        /// <summary>
        /// The message box result is assigned but never read, so the box only informs the user.
        /// </summary>
        private void MessageSaveXmlError()
        {
            var msgResult = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(ResourcesReader.GetDescription(46634 /*Erreur survenue lors de l'enregistrement du fichier XML en base de donnée, veuillez contacter l'équipe de support de TelbeLio Gateway*/),
                                                                                 VBA.VbMsgBoxStyle.vbExclamation,
                                                                                 ResourcesReader.GetTitle(546 /*Erreur*/));
        }

        #endregion Private Methods

        #region Private Events

        private void FormTelbeLioReadDossierWizard_Load(object sender, EventArgs e)
        {
            LoadForm();
            WizardLoad();
        }

        /// <summary>
        /// Only the process panel triggers work. Switching back to the start panel runs nothing.
        /// </summary>
        private void FormTelbeLioReadDossierWizard_OnMoveBeforeSwitch(object sender, SmartFramework.Sage50c.Views.UserControls.WizardPanel e)
        {
            //Si control process (etape finale), on rentre dans le handler
            if (e == readDossierProcess1)
            {
                // This call is not awaited, so the switch to the process panel goes on while
                // processing runs.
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
        /// The designer gives the start panel Order 0 and the process panel Order 1, and fixes the
        /// border style. The Load and OnMoveBeforeSwitch handlers are wired last.
        /// </summary>
        private void InitializeComponent()
        {
            this.readDossierStart1 = new ReadDossierStart();
            this.readDossierProcess1 = new ReadDossierProcess();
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
            this.panelMain.Controls.Add(this.readDossierProcess1);
            this.panelMain.Controls.Add(this.readDossierStart1);
            this.panelMain.Location = new Point(0, 69);
            this.panelMain.Size = new Size(680, 458);
            // 
            // labelTitle
            // 
            this.labelTitle.Margin = new Padding(2, 0, 2, 0);
            this.labelTitle.Size = new Size(274, 16);
            this.labelTitle.Text = StringResources.ReadString(20101);
            // 
            // HeaderPanel
            // 
            this.HeaderPanel.Size = new Size(680, 69);
            // 
            // readDossierStart1
            // 
            this.readDossierStart1.HeaderText = StringResources.ReadString(20178);
            this.readDossierStart1.Id = StringResources.ReadString(20406);
            this.readDossierStart1.Location = new Point(26, 36);
            this.readDossierStart1.Margin = new Padding(4);
            this.readDossierStart1.Name = StringResources.ReadString(20479);
            this.readDossierStart1.Order = 0;
            this.readDossierStart1.Size = new Size(339, 294);
            this.readDossierStart1.TabIndex = 0;
            // 
            // readDossierProcess1
            // 
            this.readDossierProcess1.HeaderText = StringResources.ReadString(20514);
            this.readDossierProcess1.Id = StringResources.ReadString(20593);
            this.readDossierProcess1.Location = new Point(413, 121);
            this.readDossierProcess1.Name = StringResources.ReadString(20666);
            this.readDossierProcess1.Order = 1;
            this.readDossierProcess1.Size = new Size(191, 209);
            this.readDossierProcess1.SmartApp = null;
            this.readDossierProcess1.TabIndex = 1;
            // 
            // FormTelbeLioReadDossierWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 583);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(2);
            this.Name = StringResources.ReadString(20705);
            this.OnMoveBeforeSwitch += new EventHandler<SmartFramework.Sage50c.Views.UserControls.WizardPanel>(this.FormTelbeLioReadDossierWizard_OnMoveBeforeSwitch);
            this.Load += new EventHandler(this.FormTelbeLioReadDossierWizard_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.HeaderPanel.ResumeLayout(false);
            this.HeaderPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Designer
    }
}
