/*
 * Implements the host's child-panel and child-window contract for the dossier form and holds its
 * button handlers. The host reads the fixed titles and the window handle, and resizes the form in
 * twips through SetSize. BeforeOk, BeforeCancel and CheckIDValue all return true, so they never
 * block the host. Most buttons first call CheckMandatoryFields, which checks App.Settings for the
 * provider stored by ShowWindow, and show a warning naming that provider when it fails. The new,
 * read, delete and import handlers then re-run the search so the grid reflects the change; the
 * others pass the grid to a helper or open a dialog without reloading.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Documents;
using Microsoft.VisualBasic.Compatibility.VB6;
using S50cBL22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Localization;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.EF;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Forms.Extra;
using TelbeLio.Sage50c.Helpers;
using VBA;
using DDHelper = TelbeLio.Sage50c.Helpers.DDHelper;

namespace TelbeLio.Sage50c.Forms
{
    partial class FormTelbeLio : IChildPanel, _IChildPanel
    {
        #region _IChildPanel

        /// <summary>
        /// Fixed text the host shows for the panel; Title below returns the same string.
        /// </summary>
        public string Description
        {
            get
            {
                return "TelbeLio";
            }
        }

        /// <summary>
        /// Exposes the form's window handle to the host as a 32-bit integer.
        /// </summary>
        public int Handler
        {
            get
            {
                return Handle.ToInt32();
            }
        }

        /// <summary>
        /// No image is supplied, so the host gets null for the panel picture.
        /// </summary>
        public stdole.StdPicture Picture
        {
            get
            {
                return null;
            }
        }

        public string Title
        {
            get
            {
                return "TelbeLio";
            }
        }

        #endregion


        #region _IChildWindow

        /// <summary>
        /// BeforeCancel, BeforeOk and CheckIDValue accept unconditionally; the ID field they relate
        /// to is hidden in ShowWindow.
        /// </summary>
        public bool BeforeCancel()
        {
            return true;
        }

        public bool BeforeOk()
        {
            return true;
        }

        public bool CheckIDValue(string value)
        {
            return true;
        }

        /// <summary>
        /// Returns true only when the settings for _payProvider are complete enough to act on; a
        /// provider with no case, or a case whose test fails, falls through to false. A
        /// null-conditional count such as Documents?.Count makes the comparison null &gt; 0, which
        /// is false, so a missing document list fails the same way an empty one does.
        /// </summary>
        private bool CheckMandatoryFields()
        {
            switch (_payProvider)
            {
                case PayProvider.DirectDebit:
                    // Direct debit needs a general block with a positive account ID, either a
                    // positive bank ID or a non-empty SEPA ID, a non-empty SEPA type and at least
                    // one document. Example: AccountID 5, BankID 0 and an empty SEPAID fail even
                    // when SEPAType and documents are set.
                    if (App.Settings.DD.General != null
                        && App.Settings.DD.General.AccountID > 0
                        && ((App.Settings.DD.General.BankID > 0 || !string.IsNullOrEmpty(App.Settings.DD.General.SEPAID))
                        && (!string.IsNullOrEmpty(App.Settings.DD.General.SEPAType)
                        && (App.Settings.DD.Documents?.Count > 0))))
                    {
                        return true;
                    }

                    break;
                case PayProvider.Multibanco:
                    // The provider string picks one of three grids; it is compared in lower case,
                    // so differing capitalisation in the settings still matches.
                    if (!string.IsNullOrEmpty(App.Settings.MB.Provider))
                    {
                        // Each branch needs a grid with at least one row and at least one
                        // configured document. The first branch also fails if any row lacks
                        // back-office key, workstation, sub-entity or entity, the second has no
                        // per-row check, and the third fails if any row lacks bearer token, client
                        // ID or entity or has terminal ID 0.
                        if ((App.Settings.MB.Provider.ToLower() == "ifthenpay"
                            && App.Settings.MB.Ifthenpay.Grid != null
                            && App.Settings.MB.Ifthenpay.Grid.Count > 0
                            && App.Settings.MB.Documents?.Count > 0
                            && !App.Settings.MB.Ifthenpay.Grid.Any(p => string.IsNullOrEmpty(p.BackOfficeKey)
                                                                        || string.IsNullOrEmpty(p.WorkstationID)
                                                                        || string.IsNullOrEmpty(p.SubEntity)
                                                                        || string.IsNullOrEmpty(p.Entity))
                            )
                            ||
                            (App.Settings.MB.Provider.ToLower() == "easypay"
                             && App.Settings.MB.Easypay.Grid != null
                             && App.Settings.MB.Easypay.Grid.Count > 0
                             && App.Settings.MB.Documents?.Count > 0)
                            ||
                            ((App.Settings.MB.Provider.ToLower() == "sibs"
                            && App.Settings.MB.Sibs.Grid != null
                            && App.Settings.MB.Sibs.Grid.Count > 0
                            && App.Settings.MB.Documents?.Count > 0
                            && !App.Settings.MB.Sibs.Grid.Any(p => string.IsNullOrEmpty(p.BearerToken)
                                                                   || string.IsNullOrEmpty(p.ClientID)
                                                                   || string.IsNullOrEmpty(p.Entity)
                                                                   || p.TerminalID == 0)
                            )))
                        {
                            return true;
                        }
                    }

                    break;
                case PayProvider.MultiMB:
                    //multibanco por ifthenpay
                    if (App.Settings.PBL != null
                        && App.Settings.PBL.Ifthenpay?.Grid != null
                        && App.Settings.PBL.Ifthenpay.Grid.Count > 0
                        && App.Settings.PBL.Documents?.Count > 0
                        && !App.Settings.PBL.Ifthenpay.Grid.Any(p => string.IsNullOrEmpty(p.GatewayKey)))
                    {
                        return true;
                    }

                    break;

            }

            return false;
        }

        public bool OnMenuItem(string MenuItemID)
        {
            return true;
        }

        public void SetBackcolor(int value)
        {
            // The host passes a packed ARGB integer, which Color.FromArgb unpacks.
            BackColor = System.Drawing.Color.FromArgb(value);
        }

        public void SetFocus()
        {
        }

        /// <summary>
        /// The host gives sizes in twips; they are converted to pixels for the current screen, so
        /// at 96 DPI (15 twips per pixel) 15000 by 9000 becomes 1000 by 600. The form is placed at
        /// the origin of the host area and only then made visible; any exception here is swallowed.
        /// </summary>
        public void SetSize(float Width, float Height)
        {
            try
            {
                int lWidth = (int)Support.TwipsToPixelsX(Width);

                int lHeight = (int)Support.TwipsToPixelsY(Height);

                SetBounds(0, 0, lWidth, lHeight);

                Visible = true;
            }
            catch
            {
            }
        }

        #endregion


        #region Dispose

        /// <summary>
        /// Only drops the references to the host window and UI managers; ShowWindow fills each of
        /// them again when it finds it null, so a later call fetches new instances.
        /// </summary>
        public void Dispose()
        {
            if (childWindow != null)
            {
                childWindow = null;
            }

            if (uiTransactionManager != null)
            {
                uiTransactionManager = null;
            }

            if (uiMasterTableManager != null)
            {
                uiMasterTableManager = null;
            }

            if (uiMenuManager != null)
            {
                uiMenuManager = null;
            }
        }

        #endregion


        #region Botoes

        // Atualizar Datagrid com valores da pesquisa do utilizador
        private void BtPesquisar_Click(object sender, EventArgs e)
        {
            // Other handlers call this after changing dossiers so the grid reloads with the
            // current filters.
            RefreshDataGridValues();
        }

        private void cmd_Delete(object sender, KeyEventArgs e)
        {
            // The Delete key in the grid is sent as the same menu ID held by DELETE, then focus
            // returns to the grid so further keys reach it.
            if (e.KeyCode == Keys.Delete)
            {
                OnMenuItem("xdelete");
                dataGrid.Focus();
            }
        }

        //Criar novo dossier
        private void btn_New_Click(object sender, EventArgs e)
        {
            // Stops before the wizard opens when provider settings are incomplete; the warning
            // replaces the {FORMA_DE_PAGAMENTO} placeholder with the provider enum's description.
            // The other guarded handlers repeat this same check and message.
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // The wizard is modal and disposed on close; the search runs afterwards whatever the
            // dialog result, because ShowDialog's result is not read.
            using (FormTelbeLioNewDossierWizard form = new FormTelbeLioNewDossierWizard(SmartApp, _payProvider))
            {
                form.ShowDialog();
            }
            BtPesquisar_Click(sender, e);
        }

        //Ler Dossier
        private void btn_Read_Click(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Same modal pattern as New, with the read wizard, followed by a reload.
            using (FormTelbeLioReadDossierWizard form = new FormTelbeLioReadDossierWizard(SmartApp, _payProvider))
            {
                form.ShowDialog();
            }

            BtPesquisar_Click(sender, e);
        }

        //Apagar dossier por baixo da linha selecionada
        private void btn_Delete_Click(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // DDHelper is given the grid and the provider; the grid is then reloaded so the
            // outcome of the delete is visible.
            new DDHelper(SmartApp).DeleteDDFiles(dataGrid, _payProvider);
            BtPesquisar_Click(sender, e);
        }

        //DownloadDossier
        private void btn_Download_Click(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Reached only for direct debit, since ShowWindow shows this button for no other
            // provider.
            new DDHelper(SmartApp).ExportDDFiles(dataGrid);
        }

        //Visualizar detalhe do dossier na grid
        private void btn_menuDossieDetail_Click(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Reads the HeaderID values of the selected grid cells and wraps each in a header
            // object that has only its ID set, which is all the detail form receives.
            var xxx = dataGrid.GetSelectedCellValues<int>(nameof(HeaderDefaultGridObj.HeaderID)).Select(p => new UX_SD_Pay_Headers { ID = p }).ToList();

            using (FormDossierDetail form = new FormDossierDetail(SmartApp, xxx))
            {
                DialogResult result = form.ShowDialog();
            }
        }

        //Gerar ficheiro xml de devolucao 
        private void btn_GenerateTestReturnFile(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Both test-return buttons share this handler: the error button's Tag is parsed as a
            // bool, while the plain button has no Tag, so TryParse fails and hasError stays false.
            // Both buttons are shown only in debug mode.
            bool.TryParse(((Button)sender)?.Tag?.ToString(), out bool hasError);
            new DDHelper(SmartApp).GenerateReturnFile(dataGrid, hasError);
        }

        private void cmd_DelHeaderWithoutDetails_Click(object sender, EventArgs e)
        {

            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Does not use the grid; ShowWindow shows this button only for Multibanco in debug
            // mode.
            new MBHelper(SmartApp).DeleteHeaderWithoutDetails();
        }

        private void btn_ResendDossierEmail_Click(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Passes the grid to DDHelper; ShowWindow shows this button only for direct debit, and
            // no reload follows.
            new DDHelper(SmartApp).ResendDossieEmail(dataGrid);
        }

        private void cmd_FixEmptyReferences_Click(object sender, EventArgs e)
        {
            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Hands the grid to DDHelper without reloading afterwards.
            new DDHelper(SmartApp).ReactivateDossieDetails(dataGrid);
        }

        private void cmd_ViewPartiesAuthorization_Click(object sender, EventArgs e)
        {
            // Opens the audit dialog without the settings check, so it opens even when the
            // provider is not configured.
            using (FormPartyAuthorizationAudit form = new FormPartyAuthorizationAudit(SmartApp))
            {
                DialogResult result = form.ShowDialog();
            }
        }

        private void btnMBFixEmptyRefs_Click(object sender, EventArgs e)
        {
            // Also skips the settings check; ShowWindow shows this button only for Multibanco.
            using (FormCheckMBReferences form = new FormCheckMBReferences(SmartApp))
            {
                DialogResult result = form.ShowDialog();
            }
        }

        private void cmd_ImportDDDossier_Click(object sender, EventArgs e)
        {
            // The provider test comes before the settings check, so on a form for any other
            // provider the user sees this specific message and not the configuration warning.
            if (_payProvider != PayProvider.DirectDebit)
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(StringResources.ReadString(22247), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            if (!CheckMandatoryFields())
            {
                VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoConfigurationFoundForProvider.Replace("{FORMA_DE_PAGAMENTO}", EnumHelper.GetDescription(_payProvider)), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // Modal import, after which the search reruns to list what was imported.
            using (Forms.Extra.FormImportDDDossier form = new Forms.Extra.FormImportDDDossier(SmartApp))
            {
                form.ShowDialog();
            }
            BtPesquisar_Click(sender, e);
        }

        #endregion
    }
}
