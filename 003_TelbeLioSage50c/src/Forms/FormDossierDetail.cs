/*
 * Shows a collection dossier's detail by hosting a DossierDetail user control docked to fill the
 * form. The caller's application and payment headers are held until Load, where they are copied
 * onto the control so both are set before LoadData runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Sage50c.Forms
{
    public class FormDossierDetail : Form
    {
        #region Variables
        private ISmartApp _smartApp;
        private System.ComponentModel.IContainer components;
        private UserControls.DossierDetail UCDossierDetail;
        /// <summary>
        /// Starts as an empty list, so the parameterless constructor hands the control no headers
        /// and a null SmartApp.
        /// </summary>
        private List<UX_SD_Pay_Headers> _headers = new List<UX_SD_Pay_Headers>();
        #endregion

        #region Constructors
        public FormDossierDetail()
        {
            InitializeComponent();
        }

        public FormDossierDetail(ISmartApp smartApp, List<UX_SD_Pay_Headers> headers) : this()
        {
            SmartApp = smartApp;
            Headers = headers;
        }
        #endregion

        #region Properties
        private ISmartApp SmartApp { get => _smartApp; set => _smartApp = value; }
        private List<UX_SD_Pay_Headers> Headers { get => _headers; set => _headers = value; }
        #endregion

        #region Events 
        private void FormDossierDetail_Load(object sender, EventArgs e)
        {
            UCDossierDetail.SmartApp = SmartApp;
            // The control receives the same list instance, not a copy, so changes it makes are
            // seen through this form's Headers.
            UCDossierDetail.Headers = Headers;
            UCDossierDetail.LoadData();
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

        private void InitializeComponent()
        {
            UCDossierDetail = new UserControls.DossierDetail();
            SuspendLayout();

            UCDossierDetail.Dock = DockStyle.Fill;
            UCDossierDetail.Location = new Point(0, 0);
            UCDossierDetail.Name = "UCDossierDetail";
            UCDossierDetail.Size = new Size(640, 360);
            UCDossierDetail.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(UCDossierDetail);
            Name = "Collection Dossier";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Collection Dossier Detail";
            Load += FormDossierDetail_Load;
            ResumeLayout(false);
        }
        #endregion
    }
}
