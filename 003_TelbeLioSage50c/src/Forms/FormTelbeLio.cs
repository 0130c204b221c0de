/*
 * Creates the dossier form and shows it inside a host child window for a single payment provider.
 * ShowWindow stores the provider, prepares the host window and managers, sets button texts and
 * visibility, and embeds and maximises the form. It then fills the filters and starts the first
 * grid load; this order matters because both steps read the provider and the filter controls.
 */
using C1.Win.FlexGrid;
using Microsoft.VisualBasic.Compatibility.VB6;
using Newtonsoft.Json;
using PresentationControls;
using S50cBL22;
using S50cBO22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Localization;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Forms.Extra;
using TelbeLio.Sage50c.Handlers;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Windows.Forms;
using PayLocalization = TelbeLio.Localization.Global;

namespace TelbeLio.Sage50c.Forms
{
    public partial class FormTelbeLio : Form
    {

        #region Construtores

        /// <summary>
        /// SmartApp must be set here, since ShowWindow and every handler use it.
        /// </summary>
        public FormTelbeLio(ISmartApp smartApp)
        {
            InitializeComponent();
            SmartApp = smartApp;
        }

        #endregion


        #region Funcoes

        public void ShowWindow(PayProvider provider)
        {
            try
            {
                // Stored first because every later step and handler reads it.
                _payProvider = provider;

                // The host window is created once and reused when ShowWindow is called again.
                if (childWindow == null)
                {
                    childWindow = SystemHandler.GeneralChildWindow2.GetNewInstance();
                }

                childWindow.BorderStyle = VBRUN.FormBorderStyleConstants.vbSizable;

                // Each provider gets its own caption and a fixed ID field value; any provider
                // other than Multibanco and MultiMB gets the direct-debit caption and value 2. The
                // ID field is hidden just below.
                if (provider == PayProvider.Multibanco)
                {
                    childWindow.Caption = Global.LabelMB;
                    childWindow.IDFieldCaption = "ID";
                    childWindow.IDFieldValue = "1";
                }
                else if (provider == PayProvider.MultiMB)
                {
                    childWindow.Caption = PayLocalization.LabelPBL;
                    childWindow.IDFieldCaption = "ID";
                    childWindow.IDFieldValue = "3";

                }
                else
                {
                    childWindow.Caption = Global.LabelDD;
                    childWindow.IDFieldCaption = "ID";
                    childWindow.IDFieldValue = "2";
                }

                childWindow.SearchButtonVisible = childWindow.NavigationButtonsVisible = childWindow.IDFieldVisible = false;

                if (uiTransactionManager == null)
                {
                    uiTransactionManager = SystemHandler.GeneralUITransaction;
                }

                if (uiMasterTableManager == null)
                {
                    uiMasterTableManager = SystemHandler.GeneralUIMasterTable;
                }

                if (uiMenuManager == null)
                {
                    uiMenuManager = SystemHandler.GeneralUIMenu;
                }

                //Texto dos botoes fixos do form
                btn_New.Text = Global.LabelNew;
                cmd_Process.Text = Global.LabelProcess;
                btn_Delete.Text = Global.LabelDeleteDossie;
                btn_Download.Text = Global.LabelDownloadDossie;
                // Download and resend e-mail show only for direct debit, both test-return buttons
                // need debug mode, and delete-without-details needs Multibanco in debug mode.
                btn_Download.Visible = provider == PayProvider.DirectDebit;
                btnGenerateTestReturnFile.Text = PayLocalization.LabelGenerateTestReturnFile;
                btnGenerateTestReturnFile.Visible = SmartApp.Debug;
                btnGenerateTestErrorReturnFile.Text = PayLocalization.LabelGenerateTestReturnFileError;
                btnGenerateTestErrorReturnFile.Visible = SmartApp.Debug;
                cmd_DelHeaderWithoutDetails.Text = PayLocalization.LabelDeleteHeaderWithoutDetails;
                cmd_DelHeaderWithoutDetails.Visible = provider == PayProvider.Multibanco && SmartApp.Debug;
                btn_ResendDossierEmail.Text = PayLocalization.LabelResendDossieEmail;
                btn_ResendDossierEmail.Visible = provider == PayProvider.DirectDebit;
                btnMBFixEmptyRefs.Visible = provider == PayProvider.Multibanco;

                childWindow.Init(this);
                // The host measures in twips, so pixel sizes are multiplied by 15, the twips per
                // pixel at 96 DPI; SetSize converts back when the host resizes the form.
                childWindow.SetClientArea(Width * 15, Height * 15);

                //dimensionar janela no centro do écrã
                childWindow.CenterOnScreen();

                childWindow.Show();

                childWindow.WindowState = VBRUN.FormWindowStateConstants.vbMaximized;

                // Moves the host out of its no-edit state when it is in it.
                if (childWindow.EditState == EditStateType.vbNoEdit)
                {
                    childWindow.EditState = EditStateType.vbEditOne;
                }

                // Filters are filled before the load, since RefreshDataGridValues reads them.
                InitializeFormProperties();

                RefreshDataGridValues();
            }
            catch (Exception e)
            {
                // Any failure while opening is logged and not shown to the user.
                SmartApp.Logger.Error(e);
            }
        }

        #endregion




    }
}
