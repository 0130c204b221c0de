/*
 * Handles actions on dossiers selected in a C1FlexGrid: exporting their stored XML, cancelling
 * them, generating return files, resending notification emails and reactivating document details.
 * Each public method first returns on a null grid, then reads the selection through
 * FlexGridHelper, and reports an empty selection in a message box through SmartApp's
 * CoreGlobalSettings. For each selected ID, header records are loaded from UX_SD_Pay_Headers
 * through SmartApp.DTO. Output folders are chosen with a FolderBrowserDialog before any file is
 * written. The only shared state is the SmartApp instance given to the constructor, which the
 * methods use for queries and messages, so they can be called in any order.
 */
using C1.Win.FlexGrid;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Interfaces;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms.Extra;
using TelbeLio.Sage50c.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VBA;

namespace TelbeLio.Sage50c.Helpers
{
    public class DDHelper
    {
        #region "Constructor"

        /// <summary>
        /// Stores the application instance without a null check, so a null value only fails once a
        /// method reaches a SmartApp member.
        /// </summary>
        public DDHelper(ISmartApp smartApp)
        {
            this.SmartApp = smartApp;
        }

        /// <summary>
        /// Publicly settable, so replacing it changes the database and message target for every
        /// later call on this instance.
        /// </summary>
        public ISmartApp SmartApp { get; set; }

        #endregion

        /// <summary>
        /// Writes one decrypted XML file per selected dossier ID into a user-chosen folder, then
        /// opens that folder.
        /// </summary>
        public void ExportDDFiles(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return;
            }

            // Returns the ID column values of the selected rows as ints, so the lookups below work
            // on record IDs, not grid row positions.
            var rows = FlexGridHelper.GetSelectedCellValues<int>(grid, GlobalNames.ID);

            if (rows.Count > 0)
            {
                var Folder = string.Empty;

                using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                {
                    // The dialog result is not checked; an empty SelectedPath is what stops the
                    // export below.
                    DialogResult result = fbd.ShowDialog();
                    Folder = fbd.SelectedPath;
                }

                if (!string.IsNullOrEmpty(Folder))
                {
                    // A path that no longer exists ends the method without any message.
                    if (Directory.Exists(Folder))
                    {

                        // IDs with no matching header row are skipped without notice, and the
                        // success message below is still shown.
                        rows.ForEach(row =>
                        {
                            var result = this.SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>(@" [ID] = @1 ", row);
                            if (result != null)
                            {
                                // The name is the current time in yyyyMMddHHmmss form plus the ID,
                                // for example DDFile_<timestamp>_42.xml; the time is read per row,
                                // so files from one export can carry different seconds.
                                var FileName = Path.Combine(Folder, string.Format("DDFile_{0:yyyyMMddHHmmss}_{1}.xml", DateTime.Now, row));
                                if (File.Exists(FileName))
                                {
                                    File.Delete(FileName);
                                }

                                // The XML column is stored encrypted and is decrypted with
                                // CryptoUtility.GenericKey before being written as plain text.
                                File.WriteAllText(FileName, CryptoUtility.Decrypt(result.XML, CryptoUtility.GenericKey));
                            }
                        });

                        this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoFileExportedWithSuccess, VbMsgBoxStyle.vbExclamation, "");
                        // Passing a folder path to Process.Start opens it in the shell's file
                        // browser.
                        System.Diagnostics.Process.Start(Folder);
                    }
                }
            }
            else
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoPleaseSelectDossie, VbMsgBoxStyle.vbExclamation, "");
            }
        }

        /// <summary>
        /// Cancels the selected dossiers rather than deleting them: after validation, confirmation
        /// and a reason, each header gets state Cancelado and the reason text, and for Mutibanco
        /// its generated MB reference is removed.
        /// </summary>
        public void DeleteDDFiles(C1FlexGrid grid, PayProvider Provider)
        {
            if (grid == null)
            {
                return;
            }

            // Unlike the other methods, this works on grid row indices, and reads the IdState and
            // ID cells of each row.
            var rows = FlexGridHelper.GetSelectedRowIndices(grid);

            if (rows.Count == 0)
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.ErrorPleaseSelectDossie, VbMsgBoxStyle.vbExclamation, "");
                return;
            }
            bool Result = false;
            // A single row outside the allowed states blocks the whole selection; for example, one
            // Submetido row plus one Processado row passes for Mutibanco but fails for any other
            // provider.
            if (Provider == PayProvider.Mutibanco)
            {
                Result = !rows.Any(row => Convert.ToInt32(grid[row, "IdState"]) != (int)PayState.Submetido && Convert.ToInt32(grid[row, "IdState"]) != (int)PayState.Processado);
            }
            else
            {
                Result = !rows.Any(row => Convert.ToInt32(grid[row, "IdState"]) != (int)PayState.Submetido);
            }

            if (Result)
            {
                // Only Yes continues; No and Cancel both leave every dossier unchanged.
                if (this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoDeleteDossie, VbMsgBoxStyle.vbYesNoCancel, "") == VbMsgBoxResult.vbYes)
                {
                    string result = string.Empty;
                    using (FormAnnulmentReason far = new FormAnnulmentReason())
                    {
                        DialogResult a = far.ShowDialog();
                        // An unsuccessful or dismissed reason form yields an empty reason, which
                        // aborts the cancellation without a message.
                        result = far.Success ? far.Reason : string.Empty;
                    }

                    if (!string.IsNullOrEmpty(result))
                    {
                        rows.ToList().ForEach(row =>
                        {
                            var id = Convert.ToInt32(grid[row, GlobalNames.ID]);
                            // The header is reloaded by ID so the UPDATE below can take its
                            // parameters from the record object.
                            var result2 = this.SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>(@" [ID] = @1 ", id);
                            if (result2 != null)
                            {
                                // Values are set on the loaded object so that @StateReason,
                                // @UX_SD_Pay_Headers_State_ID and @ID in the UPDATE bind to its
                                // properties; the state is cast to byte to fit that property.
                                result2.StateReason = result;
                                result2.UX_SD_Pay_Headers_State_ID = (byte)PayState.Cancelado;
                                var save = this.SmartApp.DTO.Execute(@" UPDATE UX_SD_Pay_Headers SET [StateReason] = @StateReason, [UX_SD_Pay_Headers_State_ID] = @UX_SD_Pay_Headers_State_ID WHERE ID = @ID "
                                                           , result2);
                                // For Mutibanco, XML1 holds a JSON MBReference; its Reference
                                // string goes through Convert.ToInt32, so a non-numeric value
                                // throws, and an empty XML1 or Reference skips the removal.
                                if (Provider == PayProvider.Mutibanco)
                                {
                                    // Eliminar os mb eventualmente gerados
                                    var mbReference = string.IsNullOrEmpty(result2.XML1) ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<MBReference>(result2.XML1);
                                    if (!string.IsNullOrEmpty(mbReference?.Reference))
                                    {
                                        bool Removed = new MBHelper(SmartApp).DeleteMbRefences(new List<int>() { Convert.ToInt32(mbReference.Reference) });
                                    }
                                }
                            }
                        });

                        // Shown once after all rows, whatever MBHelper returned.
                        this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoDossieDeleted, VbMsgBoxStyle.vbExclamation, "");
                    }
                }
            }
            else
            {
                string MsgError;
                // The error text matches the state rule that failed for this provider.
                if (Provider == PayProvider.Mutibanco)
                {
                    MsgError = SmartFramework.Core.Localization.Global.ErrorDossieDeleteOnlySubmetidoProcessado;
                }
                else
                {
                    MsgError = SmartFramework.Core.Localization.Global.ErrorDossieDeleteOnlySubmetido;
                }
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(MsgError, VbMsgBoxStyle.vbExclamation, "");
            }
        }

        /// <summary>
        /// Returns Folder combined with a Year-Month subfolder for the current date, creating it
        /// when missing; the month is padded to two digits, so month 3 of year Y gives "Y-03".
        /// </summary>
        public string ValidateIfFolderExist(string Folder)
        {
            var NewFolder = string.Format("{0}-{1:00}", DateTime.Now.Year, DateTime.Now.Month);
            if (!Directory.Exists(Path.Combine(Folder, NewFolder)))
            {
                DirectoryInfo di = Directory.CreateDirectory(Path.Combine(Folder, NewFolder));
            }
            return Path.Combine(Folder, NewFolder);
        }
        /// <summary>
        /// Asks TelbeLio.Helpers.DDHelper, a separate class with the same name, to build a return
        /// file for each selected ID, and writes each successful result into a chosen folder.
        /// </summary>
        public void GenerateReturnFile(C1FlexGrid grid, bool isRefundFile = false)
        {
            if (grid == null)
            {
                return;
            }

            var rows = FlexGridHelper.GetSelectedCellValues<int>(grid, GlobalNames.ID);
            if (rows.Count > 0)
            {
                var Folder = string.Empty;

                using (FolderBrowserDialog fbd = new FolderBrowserDialog())
                {
                    DialogResult result = fbd.ShowDialog();
                    Folder = fbd.SelectedPath;
                }

                // Cancelling the dialog or choosing a missing folder ends the method without any
                // message.
                if (!string.IsNullOrEmpty(Folder) && Directory.Exists(Folder))
                {
                    rows.ForEach(row =>
                    {
                        TelbeLio.Helpers.DDHelper dDHelper = new TelbeLio.Helpers.DDHelper(this.SmartApp);
                        // isRefundFile picks the refund constant; .Result waits for the task on
                        // the calling thread, and the tuple carries a success flag in Item1 and
                        // either the file text or an error message in Item2.
                        var result = dDHelper.GenerateSepaReturnFile(row, isRefundFile ? DDConst.PAY_PROVIDER_RETURN_FILE_REFUND : DDConst.PAY_PROVIDER_RETURN_FILE).Result;
                        if (result.Item1)
                        {
                            var FileName = Path.Combine(Folder, string.Format("DDFile_{0:yyyyMMddHHmmss}_{1}.xml", DateTime.Now, row));
                            if (File.Exists(FileName))
                            {
                                File.Delete(FileName);
                            }

                            // Unlike the export, the content is written as returned, with no
                            // decryption step.
                            File.WriteAllText(FileName, result.Item2);
                        }
                        else
                        {
                            // A failure shows one box per ID, with [ID] and [ERRORMSG] replaced,
                            // and the loop then goes on to the next ID.
                            this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Localization.Global.InfoExportedProcessError.Replace("[ID]", row.ToString()).Replace("[ERRORMSG]", result.Item2), VbMsgBoxStyle.vbExclamation, "");
                        }
                    });

                    // Shown after the loop even when some or all IDs failed.
                    this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Localization.Global.InfoGenerateProcessFinished, VbMsgBoxStyle.vbExclamation, "");
                }
            }
            else
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoPleaseSelectDossie, VbMsgBoxStyle.vbExclamation, "");
            }
        }

        /// <summary>
        /// Resends the notification email for each selected dossier to customers picked in
        /// FormResendDossierEmail, using the configured template, subject and table settings.
        /// </summary>
        public void ResendDossieEmail(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return;
            }

            var rows = FlexGridHelper.GetSelectedCellValues<int>(grid, GlobalNames.ID);
            if (rows.Count > 0)
            {
                // The sending user is the SystemUserGUID from the settings, or the current system
                // user when that setting is empty.
                var emailConfig = new UserController().GetUserEmailConfiguration(App.SystemUsers,
                                                                                 string.IsNullOrEmpty(App.Settings.DD.General.SystemUserGUID) ? this.SmartApp.Engine.SystemSettings.User.SystemUserGUID : App.Settings.DD.General.SystemUserGUID);
                if (emailConfig != null)
                {
                    // The TLS 1.2 choice comes from the settings, not from the user's stored
                    // configuration.
                    emailConfig.ForceTls12 = App.Settings.DD.General.EmailForceTls12;
                }

                // Envio de Email?
                if (App.Settings.DD.General.EmailSendEmail && emailConfig != null)
                {
                    var ex = new ExtensibilityHelper(this.SmartApp);
                    List<long> Customers = null;
                    // The form receives the selected header IDs; Customers stays null unless the
                    // user confirms with OK.
                    using (FormResendDossierEmail frs = new FormResendDossierEmail(this.SmartApp, rows))
                    {
                        if (frs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Customers = frs.SelectedCustomersIDs;
                        }
                    }

                    if (Customers == null)
                    {
                        // Ignorar Operação
                        return;
                    }
                    
                    rows.ForEach(row =>
                    {
                        var result = this.SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>(@" [ID] = @1 ", row);
                        if (result != null)
                        {
                            // Details are loaded separately and attached to the header; the
                            // anonymous object's ID property binds to @ID.
                            result.UX_SD_Pay_Details = this.SmartApp.DTO.Query<UX_SD_Pay_Details>("SELECT * FROM UX_SD_Pay_Details WHERE HeaderID = @ID", new { result.ID });
                            // Empty template or subject settings fall back to the built-in
                            // resource and the localized default subject.
                            var htmlBody = string.IsNullOrEmpty(App.Settings.DD.General.EmailHtmlTemplate) ? Resources.emailDDPayment : App.Settings.DD.General.EmailHtmlTemplate;
                            var subject = string.IsNullOrEmpty(App.Settings.DD.General.EmailSubject) ? Global.EmailSubjectDD : App.Settings.DD.General.EmailSubject;

                            // The customer list chosen in the form is passed on, so loading is
                            // limited to those customers.
                            var gridObjs = ex.LoadDossier(new List<UX_SD_Pay_Headers> { result }, true, Customers);
                            // Formatar Values do Documento
                            gridObjs.ForEach(element =>
                            {
                                element.Documents.ForEach(doc =>
                                {
                                    // Each loaded document's DocumentDueAmmount is overwritten
                                    // with DocumentPendingAmmountWithDiscount before the objects
                                    // are passed to the send call.
                                    doc.DocumentDueAmmount = doc.DocumentPendingAmmountWithDiscount;
                                });
                            });

                            var sent = false;
                            // A null column configuration picks the first send method; otherwise
                            // V2 also gets the template query, column and mapping settings and the
                            // table colours and border style.
                            if (App.Settings.DD.General.DataGridViewConfigurationColumns == null)
                            {
                                sent = ex.SendDDNotificationEmail(gridObjs, result.DueDate, emailConfig, subject, htmlBody, CCEmail: false, CreateCC: false,
                                                          AttachTableAsPdf: App.Settings.DD.General.AttachTableAsPdf, PdfLayoutID: App.Settings.DD.General.PdfLayoutID);
                            }
                            else
                            {
                                sent = ex.SendDDNotificationEmailV2(gridObjs, App.Settings.DD.General.EmailTemplateQuery, App.Settings.DD.General.DataGridViewConfigurationColumns, App.Settings.DD.General.MappingFields, result.DueDate, emailConfig,
                                                                          subject, htmlBody, CCEmail: false, RowBacColor: App.Settings.DD.General.RowBackColor, AlternateRowBacColor: App.Settings.DD.General.AlternateRowBackColor, HeaderRowBackColor: App.Settings.DD.General.HeaderRowBackColor,
                                                                          TableBorderColor: App.Settings.DD.General.TableBorderColor, TableBordersWidth: App.Settings.DD.General.BorderWidth, TableBorderStyle: App.Settings.DD.General.BorderStyle,
                                                                          AttachTableAsPdf: App.Settings.DD.General.AttachTableAsPdf, PdfLayoutID: App.Settings.DD.General.PdfLayoutID);
                            }

                            // The outcome is reported in one box per dossier, so a multi-row
                            // selection gives several prompts.
                            if (sent)
                            {
                                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoEmailSentSuccessfully, VbMsgBoxStyle.vbExclamation, "");
                            }
                            else
                            {
                                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoEmailSentSuccessfullyNot, VbMsgBoxStyle.vbExclamation, "");
                            }
                        }
                    });
                }
                else
                {
                    // Also reached when EmailSendEmail is off but a configuration exists, so this
                    // message covers both cases.
                    this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoEmailConfigurationFound, VbMsgBoxStyle.vbExclamation, "");
                }
            }
            else
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoPleaseSelectDossie, VbMsgBoxStyle.vbExclamation, "");
            }
        }

        /// <summary>
        /// Lets the user pick document details of the selected dossiers and runs one state update
        /// over the chosen document IDs.
        /// </summary>
        public void ReactivateDossieDetails(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return;
            }
            var rows = FlexGridHelper.GetSelectedCellValues<int>(grid, GlobalNames.ID);

            if (rows.Count > 0)
            {
                List<long> documentIDs = null;
                // The form receives the selected header IDs and, on OK, returns the document IDs
                // the user chose.
                using (FormReactivateDossieDetails frdd = new FormReactivateDossieDetails(this.SmartApp, rows))
                {
                    if (frdd.ShowDialog() == DialogResult.OK)
                    {
                        documentIDs = frdd.SelectedDocumentIDs;
                    }
                }

                if (documentIDs == null)
                {
                    // Se null no é para correr o update
                    return;
                }

                // OK with nothing chosen gives an empty list, which skips the update but still
                // shows the success message.
                if (documentIDs.Count > 0)
                {
                    // The whole list is passed in one statement as the SelectedDocumentIDs
                    // parameter, so all chosen details are updated by a single call.
                    var result = this.SmartApp.DTO.Execute(Queries.UPDATE_DOSSIEDETAILS_STATE, new
                    {
                        SelectedDocumentIDs = documentIDs
                    });
                }

                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoSaveSuccess, VbMsgBoxStyle.vbExclamation, "");
            }
            else
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.InfoPleaseSelectDossie, VbMsgBoxStyle.vbExclamation, "");
            }
        }
    }
}
