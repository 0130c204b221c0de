/*
 * Checks and creates payment references for documents through host extender events, using two
 * providers, MB and PBL, each active when its TelbeLio.App instance is non-null. SetEventHandler
 * wires the events in this order of use: initialization captures the host's business transaction
 * object, new or before-load clears a snapshot of the stored reference values, load fills that
 * snapshot, validation rejects a document whose stored reference was edited, and save either keeps
 * the loaded reference or requests a new one and records a dossier entry. Every handler shares the
 * snapshot fields, so they rely on that event order. Deletion removes dossier details, and menu
 * commands go to FuncPOS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Extensions;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Constants;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.Grid;

namespace App.Documents
{
    /// <summary>
    /// One instance serves one ExtenderEvents source, and its snapshot fields describe only the
    /// document most recently loaded through it.
    /// </summary>
    internal class PaymentEventHandler
    {
        private ISmartApp _app;
        /// <summary>
        /// Set by the initialization event. The save handlers use its Transaction for the payment
        /// request and also write the reference into it.
        /// </summary>
        private S50cBL22.BSOItemTransaction _bsoItemTransaction;
        private S50cBL22.ExtenderEvents _events;
        /// <summary>
        /// True after new or before-load and false after a load completes. While it is true, the
        /// validation and save checks treat the document as having no stored reference.
        /// </summary>
        private bool _preDocLoadEFEmpty;
        /// <summary>
        /// MB reference text read from the document at load. It becomes null when the field is
        /// absent, and the checks treat that the same as empty.
        /// </summary>
        private string _preDocLoadEFValue = string.Empty;
        /// <summary>
        /// Same snapshot for the PBL reference field.
        /// </summary>
        private string _preDocLoadPBLValue = string.Empty;

        public PaymentEventHandler(ISmartApp app)
        {
            SmartApp = app;
        }

        public ISmartApp SmartApp
        {
            get { return _app; }
            set { _app = value; }
        }

        /// <summary>
        /// Call this once per events source before any document work. OnNew and OnBeforeLoad share
        /// one handler, so both a fresh document and a reload start from an empty snapshot.
        /// </summary>
        public void SetEventHandler(S50cBL22.ExtenderEvents e)
        {
            _events = e;
            _events.OnInitialize += _InitializationEnd;
            _events.OnNew += _DocumentLoadBegin;
            _events.OnBeforeLoad += _DocumentLoadBegin;
            _events.OnLoad += _DocumentLoadEnd;
            _events.OnValidating += _DocumentLoad;
            _events.OnSave += _SaveDocumentBegin;
            _events.OnDelete += _DeleteDocumentBegin;
            _events.OnMenuItem += _CommandExecute;
        }

        #region Events

        /// <summary>
        /// Runs on validation. Success is set true first, so every early return passes validation,
        /// including one caused by a missing configuration ID. Only a changed reference sets it
        /// false.
        /// </summary>
        private void _DocumentLoad(object o, S50cBL22.ExtenderEventArgs e)
        {
            try
            {
                e.result.SetPropertyIgnoreCase(CoreConstants.PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS, true);

                // When TransactionInit reports false, nothing is checked and validation succeeds.
                if (!TelbeLio.App.TransactionInit())
                    return;

                var sourceItemTransaction = (S50cBO22.ItemTransaction)
                    ((S50cSys22.ExtendedPropertyList)e.data)[CoreConstants.PROPERTY_DOCUMENT_ITEM_TRANSACTION];

                var dsoDocument = SmartApp.Engine.DSOCache.DocumentProvider;
                var transDocument = sourceItemTransaction.TransDocument;
                var serieTo = string.Empty;
                // GetDocumentEx resolves the document definition for the transaction's document
                // code. IS_COND and IS_PBL use its SignTaxReport.
                var document = dsoDocument.GetDocumentEx(transDocument, ref serieTo);

                if (TelbeLio.App.MB != null && IS_COND(sourceItemTransaction, document))
                {
                    if (!GetExtraFieldID(TelbeLio.App.Settings.MB?.RefEFID, out var refExtraFieldId))
                        return;

                    var extraField = GetExtraField(sourceItemTransaction.ExtraFieldList, refExtraFieldId);

                    // Blocks when a reference existed at load and the MB document list is
                    // configured, but the field is now missing or its text differs. For example,
                    // loaded "123" and now "124", or removed, gives a warning and false.
                    if (!_preDocLoadEFEmpty && !string.IsNullOrEmpty(_preDocLoadEFValue) &&
                        TelbeLio.App.Settings?.MB?.Documents != null && TelbeLio.App.Settings.MB.Documents.Any() &&
                        (extraField == null || extraField.TextAnswer != _preDocLoadEFValue))
                    {
                        SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                            MultibancoMessages.FrontOffice.PaymentRefCheck, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));

                        e.result.SetPropertyIgnoreCase(CoreConstants.PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS, false);
                        return;
                    }
                }

                // The PBL branch also runs after the MB branch passes, so a document matching both
                // providers must keep both references unchanged.
                if (TelbeLio.App.PBL != null && IS_PBL(sourceItemTransaction, document))
                {
                    // Unlike MB, the field ID comes from PBLHelper. A non-positive ID ends
                    // validation with success still true.
                    var refExtraFieldId = new PBLHelper(SmartApp).EnsureRefExtraFieldId();
                    if (refExtraFieldId <= 0)
                        return;

                    var extraField = GetExtraField(sourceItemTransaction.ExtraFieldList, refExtraFieldId);

                    if (!_preDocLoadEFEmpty && !string.IsNullOrEmpty(_preDocLoadPBLValue) &&
                        TelbeLio.App.Settings?.PBL?.Documents != null && TelbeLio.App.Settings.PBL.Documents.Any() &&
                        (extraField == null || extraField.TextAnswer != _preDocLoadPBLValue))
                    {
                        SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                            PowerBankLimerickMessages.FrontOffice.PaymentRefCheck, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));

                        e.result.SetPropertyIgnoreCase(CoreConstants.PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS, false);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user but leave the success flag as it was, which is
                // true unless a mismatch already set it false.
                var innerExMsg = ex.InnerException?.Message ?? string.Empty;
                _ = MessageBox.Show(string.Format(StringResources.ReadString(12156), ex.Message, innerExMsg));
            }
        }

        /// <summary>
        /// Clearing here stops values from a previously loaded document being compared with the
        /// next one.
        /// </summary>
        private void _DocumentLoadBegin(object o, S50cBL22.ExtenderEventArgs e)
        {
            _preDocLoadEFValue = string.Empty;
            _preDocLoadPBLValue = string.Empty;
            _preDocLoadEFEmpty = true;
        }

        /// <summary>
        /// Records the reference text each provider stored on the just-loaded document, then marks
        /// the snapshot as filled. Here e.data is the transaction itself, not a property list.
        /// </summary>
        private void _DocumentLoadEnd(object o, S50cBL22.ExtenderEventArgs e)
        {
            try
            {
                var sourceItemTransaction = (S50cBO22.ItemTransaction)e.data;

                if (TelbeLio.App.MB != null)
                {
                    if (GetExtraFieldID(TelbeLio.App.Settings.MB?.RefEFID, out var refExtraFieldId))
                    {
                        var extraField = GetExtraField(sourceItemTransaction.ExtraFieldList, refExtraFieldId);
                        // If the configured ID is invalid, the value stays as emptied by
                        // _DocumentLoadBegin.
                        _preDocLoadEFValue = extraField?.TextAnswer;
                    }
                }

                if (TelbeLio.App.PBL != null)
                {
                    if (GetExtraFieldID(TelbeLio.App.Settings.PBL?.RefEFID, out var refExtraFieldId))
                    {
                        var extraField = GetExtraField(sourceItemTransaction.ExtraFieldList, refExtraFieldId);
                        _preDocLoadPBLValue = extraField?.TextAnswer;
                    }
                }

                // Reached only after both reads. If either throws, the flag stays true and the
                // document is handled as if it had no stored reference.
                _preDocLoadEFEmpty = false;
            }
            catch (Exception ex)
            {
                var innerExMsg = ex.InnerException?.Message ?? string.Empty;
                _ = MessageBox.Show(string.Format(MultibancoMessages.FrontOffice.DocumentLoadException, ex.Message, innerExMsg));
            }
        }

        /// <summary>
        /// Keeps the host's BSOItemTransaction, taken from the property list under
        /// "m_BSOItemTransaction". MB_GenMBRef and PBL_GenPBLRef read its Transaction.
        /// </summary>
        private void _InitializationEnd(object o, S50cBL22.ExtenderEventArgs e)
        {
            var evtData = (S50cSys22.ExtendedPropertyList)e.data;
            _bsoItemTransaction = (S50cBL22.BSOItemTransaction)evtData["m_BSOItemTransaction"];
        }

        private void _SaveDocumentBegin(object o, S50cBL22.ExtenderEventArgs e)
        {
            // Declared outside the try so the catch knows whether a provider branch ran, and fails
            // the save only then.
            var isProvider = false;
            try
            {
                // Defaults to success, so documents that match no provider save normally.
                e.result.SetPropertyIgnoreCase(CoreConstants.PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS, true);

                if (!TelbeLio.App.TransactionInit())
                    return;

                var sourceItemTransaction = (S50cBO22.ItemTransaction)
                    ((S50cSys22.ExtendedPropertyList)e.data)[CoreConstants.PROPERTY_DOCUMENT_ITEM_TRANSACTION];

                var dsoDocument = SmartApp.Engine.DSOCache.DocumentProvider;
                var transDocument = sourceItemTransaction.TransDocument;
                var serieTo = string.Empty;
                var document = dsoDocument.GetDocumentEx(transDocument, ref serieTo);

                var correspondCharges = true;
                var preDocSuccess = true;

                // Both providers can apply to one document, so each result is kept separately and
                // combined below. isProvider is set before the call so that an exception inside it
                // fails the save.
                if (TelbeLio.App.MB != null && IS_COND(sourceItemTransaction, document))
                {
                    isProvider = true;
                    correspondCharges = MB_GenMBRef(e, sourceItemTransaction);
                }

                if (TelbeLio.App.PBL != null && IS_PBL(sourceItemTransaction, document))
                {
                    isProvider = true;
                    preDocSuccess = PBL_GenPBLRef(e, sourceItemTransaction);
                }

                // No provider matched, so the success set at the start stands.
                if (!isProvider)
                    return;

                // The save succeeds only when every provider that ran returned true. For example,
                // MB true and PBL false gives false.
                e.result.SetPropertyIgnoreCase(CoreConstants.PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS,
                    correspondCharges && preDocSuccess);

                if (correspondCharges && preDocSuccess)
                    return;

                // On failure, a new BSOItemTransactionClass is built around
                // TenderLineItemsUtility.Clean of the transaction. It replaces _bsoItemTransaction
                // only when nothing was captured at initialization.
                var bso = new S50cBL22.BSOItemTransactionClass();
                bso.Transaction = TenderLineItemsUtility.Clean(sourceItemTransaction);
                if (_bsoItemTransaction == null)
                    _bsoItemTransaction = bso;
            }
            catch (Exception ex)
            {
                // An exception thrown before a provider branch leaves the save allowed, and a
                // later one fails it. Both show a message.
                var innerExMsg = ex.InnerException?.Message ?? string.Empty;
                if (isProvider)
                    e.result.SetPropertyIgnoreCase(CoreConstants.PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS, false);
                _ = MessageBox.Show(string.Format(MultibancoMessages.FrontOffice.SaveDocException, ex.Message, innerExMsg));
            }
        }

        /// <summary>Main Multibanco validation in _SaveDocumentBegin</summary>
        private bool MB_GenMBRef(S50cBL22.ExtenderEventArgs e, S50cBO22.ItemTransaction transItem)
        {
            // Returns true and lets the save go on when the MB field ID in settings is blank, the
            // fixed excluded string, unparsable or not positive.
            if (!GetExtraFieldID(TelbeLio.App.Settings.MB?.RefEFID, out var refExtraFieldId))
                return true;

            var extraField = GetExtraField(transItem.ExtraFieldList, refExtraFieldId);

            // Same edited-reference check as at validation. A mismatch returns false and fails the
            // save.
            if (!_preDocLoadEFEmpty && !string.IsNullOrEmpty(_preDocLoadEFValue) &&
                TelbeLio.App.Settings?.MB?.Documents != null && TelbeLio.App.Settings.MB.Documents.Any() &&
                (extraField == null || extraField.TextAnswer != _preDocLoadEFValue))
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    MultibancoMessages.FrontOffice.PaymentRefCheck, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));

                return false;
            }

            // A document loaded with a reference keeps it, so no new payment is requested. Only
            // new documents, or ones loaded without a reference, reach RequestPayment.
            if (!_preDocLoadEFEmpty && !string.IsNullOrEmpty(_preDocLoadEFValue))
                return true;

            // Requests a payment for the document total against the captured BSO transaction.
            // Item1 signals success and Item3 carries the Reference.
            var result = TelbeLio.App.MB.RequestPayment(transItem.TotalAmount,
                _bsoItemTransaction.Transaction, true);

            if (!result.Item1)
                return false;

            var resultSaveDossie = false;
            // Holds one entry built from the document's code, serial, number and total.
            var dossieDetails = IO_GetDossieDetailList(transItem);

            // Writes the reference into the saving transaction and, when the captured BSO holds a
            // different transaction object, into that one too. If Reference is empty, no field is
            // written but the dossier is still saved.
            if (!string.IsNullOrEmpty(result.Item3?.Reference))
            {
                IO_AddExtraFieldOnDocIni(transItem, refExtraFieldId, result.Item3.Reference);
                if (_bsoItemTransaction?.Transaction != null)
                {
                    if (_bsoItemTransaction.Transaction != transItem)
                        IO_AddExtraFieldOnDocIni(_bsoItemTransaction.Transaction, refExtraFieldId, result.Item3.Reference);
                }
            }

            // The result is SaveDossie's Item1, so a dossier failure fails the document save. The
            // description is "Fatura-" plus the party organization name.
            resultSaveDossie = new PayHelper(SmartApp).SaveDossie(
                Convert.ToInt32(transItem.PartyID), dossieDetails, DateTime.Now, result.Item3, "Fatura-" + transItem.PartyOrganizationName, PayProvider.Multibanco).Item1;
            return resultSaveDossie;
        }

        /// <summary>Main PBL validation in _SaveDocumentBegin</summary>
        private bool PBL_GenPBLRef(S50cBL22.ExtenderEventArgs e, S50cBO22.ItemTransaction transItem)
        {
            // A missing PBL field ID is treated as a configuration error here: it shows a warning
            // and fails the save, whereas validation only skips the check.
            var refExtraFieldId = new PBLHelper(SmartApp).EnsureRefExtraFieldId();
            if (refExtraFieldId <= 0)
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    PowerBankLimerickMessages.FrontOffice.PBLNotProperlyConfigured, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return false;
            }

            var extraField = GetExtraField(transItem?.ExtraFieldList, refExtraFieldId);

            // Same edited-reference check as in _DocumentLoad, followed by the same keep-existing
            // rule as MB_GenMBRef.
            if (!_preDocLoadEFEmpty && !string.IsNullOrEmpty(_preDocLoadPBLValue) &&
                TelbeLio.App.Settings?.PBL?.Documents != null && TelbeLio.App.Settings.PBL.Documents.Any() &&
                (extraField == null || extraField.TextAnswer != _preDocLoadPBLValue))
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    PowerBankLimerickMessages.FrontOffice.PaymentRefCheck, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return false;
            }

            if (!_preDocLoadEFEmpty && !string.IsNullOrEmpty(_preDocLoadPBLValue))
                return true;

            // Uses the captured BSO transaction when there is one, otherwise the saving
            // transaction. The amount always comes from the saving transaction.
            var activeTransItem = _bsoItemTransaction?.Transaction ?? transItem;
            var result = TelbeLio.App.PBL.RequestPayment(transItem.TotalAmount, activeTransItem, false);

            if (result.Item1)
            {
                var dossieDetails = IO_GetDossieDetailList(transItem);
                // PaymentUrl is preferred, and PinCode is used when it is null or empty. When both
                // are empty nothing is written, because the extra-field helpers ignore empty
                // values.
                var paymentRef = result.Item3?.PaymentUrl ?? string.Empty;
                if (string.IsNullOrEmpty(paymentRef))
                    paymentRef = result.Item3?.PinCode ?? string.Empty;

                IO_AddExtraFieldOnDocIni(transItem, refExtraFieldId, paymentRef);
                if (_bsoItemTransaction?.Transaction != null)
                {
                    if (_bsoItemTransaction.Transaction != transItem)
                        IO_AddExtraFieldOnDocIni(_bsoItemTransaction.Transaction, refExtraFieldId, paymentRef);
                }

                // Writes a third copy into the BSO's own extra-field list, creating that list if
                // it has none.
                IO_AddExtraFieldViaBSO(_bsoItemTransaction, refExtraFieldId, paymentRef, transItem);

                var resultSaveDossie = new PayHelper(SmartApp).SaveDossie(
                    Convert.ToInt32(transItem.PartyID), dossieDetails, DateTime.Now, result.Item3,
                    "Fatura-" + transItem.PartyOrganizationName, PayProvider.PBL).Item1;

                // Schedules the deferred write for the first and only dossier detail, passing the
                // field ID as text. This runs whatever SaveDossie returned.
                _SaveDossieExtraFields(dossieDetails[0], paymentRef, refExtraFieldId.ToString());

                return resultSaveDossie;
            }

            // A failed request shows the provider's error text when given, otherwise a generic
            // message. The save fails in both cases.
            if (!string.IsNullOrEmpty(result.Item2))
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Erro ao gerar referência In Loco Pay: " + result.Item2, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
            else
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Referência de pagamento não foi gerada.\r\nDeseja continuar?", VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));

            return false;
        }

        /// <summary>
        /// Writes the reference into the dossier detail's extra fields after a 2000 ms delay on a
        /// Windows Forms timer. Its Tick runs on the UI message loop, so only after this save
        /// handler has returned. Nothing happens if the detail, the reference or the ID text is
        /// null or empty.
        /// </summary>
        private void _SaveDossieExtraFields(GridObjDetail documentDetail, string paymentRef, string refExtraFieldIdStr)
        {
            if (documentDetail == null || string.IsNullOrEmpty(paymentRef) || string.IsNullOrEmpty(refExtraFieldIdStr))
                return;

            // Copies only the six identifying fields into a new detail, so the deferred call does
            // not see later changes to the list entry.
            var captureDocDetail = new TelbeLio.Models.Grid.GridObjDetail
            {
                Doc = documentDetail.Doc,
                DocSerie = documentDetail.DocSerie,
                DocNumber = documentDetail.DocNumber,
                TransDocument = documentDetail.TransDocument,
                TransSerial = documentDetail.TransSerial,
                TransDocNumber = documentDetail.TransDocNumber,
            };

            var captureRefExtId = refExtraFieldIdStr;
            var captureRef = paymentRef;
            var captureApp = SmartApp;

            // Each timer stops and disposes itself on its first tick, so it fires once.
            var timer = new System.Windows.Forms.Timer { Interval = 2000 };

            timer.Tick += (s, args) =>
            {
                timer.Stop();
                timer.Dispose();
                try
                {
                    new PayHelper(captureApp).SaveExtraFields(captureDocDetail, captureRef, captureRefExtId);
                    captureApp.Logger.Info("ExtraFields de conta-corrente guardados (InLoco) para TransDoc:" + captureDocDetail.TransDocument + " Serie:" + captureDocDetail.TransSerial + " N:" + captureDocDetail.DocNumber + " Ref:" + captureRefExtId);
                }
                catch (Exception ex)
                {
                    captureApp.Logger.Error("Erro timer ExtraFields (InLoco): " + ex.Message);

                    // A failure gets exactly one retry after 3000 ms. A failed retry is only
                    // logged, and errors while creating the retry timer are swallowed.
                    try
                    {
                        var retryTimer = new System.Windows.Forms.Timer { Interval = 3000 };
                        retryTimer.Tick += (s2, args2) =>
                        {
                            retryTimer.Stop();
                            retryTimer.Dispose();
                            try
                            {
                                new PayHelper(captureApp).SaveExtraFields(captureDocDetail, captureRef, captureRefExtId);
                            }
                            catch (Exception ex2)
                            {
                                captureApp.Logger.Error("Erro timer ExtraFields retry (InLoco): " + ex2.Message);
                            }
                        };
                        retryTimer.Start();
                    }
                    catch { /* ignore */ }
                }
            };

            timer.Start();
        }

        /// <summary>
        /// e.data carries the selected menu item text, which FuncPOS.OnFuncPOS handles. Errors are
        /// logged rather than shown, and the event result is not touched.
        /// </summary>
        private void _CommandExecute(object o, S50cBL22.ExtenderEventArgs e)
        {
            try
            {
                string text = (string)e.data;
                new FuncPOS(SmartApp).OnFuncPOS(text);
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(
                    string.Format(TelbeLioLogs.DatabankEvent, ex.Message,
                        ex.InnerException?.Message ?? string.Empty), ex.StackTrace);
            }
        }

        /// <summary>
        /// Removes dossier details tied to the deleted document, identified by document code,
        /// serial and number converted to Int64. This handler never sets the event result, and
        /// failures are only logged.
        /// </summary>
        private void _DeleteDocumentBegin(object o, S50cBL22.ExtenderEventArgs e)
        {
            try
            {
                if (!TelbeLio.App.TransactionInit())
                    return;

                var sourceItemTransaction = (S50cBO22.ItemTransaction)e.data;
                if (sourceItemTransaction == null)
                    return;

                new PayHelper(SmartApp).DeleteDetailOnDocumentDeletion(
                    sourceItemTransaction.TransDocument,
                    sourceItemTransaction.TransSerial,
                    Convert.ToInt64(sourceItemTransaction.TransDocNumber));
            }
            catch (Exception ex)
            {
                var innerExMsg = ex.InnerException?.Message ?? string.Empty;
                SmartApp.Logger.Error(ex, string.Format(TelbeLioLogs.DocumentLoadEndEvent, ex.Message, innerExMsg, ex.StackTrace));
            }
        }

        #endregion

        #region Helpers

        /// <summary> Verificar a condições de envio da referência </summary>
        private static bool IS_COND(S50cBO22.ItemTransaction transItem, S50cSys22.Document document)
        {
            // A document qualifies for MB only when all of these hold: MB document rules exist;
            // the country list is empty or contains the zone's CountryID in lower case;
            // SignTaxReport is not DoNotPrintInternalSummary; the total is positive; and some rule
            // lists the document code with a serial list that is empty or contains the serial. For
            // example, a rule for "FT" with no serials matches FT in any serial.
            if (TelbeLio.App.Settings.MB?.Documents == null || TelbeLio.App.Settings.MB.Documents.Count == 0)
                return false;

            if (TelbeLio.App.Settings.MB.ListCountriesAllow != null && TelbeLio.App.Settings.MB.ListCountriesAllow.Count > 0 && !TelbeLio.App.Settings.MB.ListCountriesAllow.Select(s => s.ToLower()).Contains(transItem?.Zone?.CountryID.ToLower()))
                return false;

            if (document.SignTaxReport == DocumentConstants.DoNotPrintInternalSummary)
                return false;

            if (transItem.TotalAmount <= 0)
                return false;

            var transDoc = transItem.TransDocument ?? string.Empty;
            var transSer = transItem.TransSerial   ?? string.Empty;

            // Code and serial comparisons ignore case. Null codes or serials become empty strings,
            // which match only an empty entry.
            return TelbeLio.App.Settings.MB.Documents.Any(f =>
                f.TransDocumentIDSource != null && f.TransDocumentIDSource.Any(s => string.Equals(s, transDoc, StringComparison.OrdinalIgnoreCase)) &&
                    (f.TransSerialSource == null || f.TransSerialSource.Count == 0 || f.TransSerialSource.Any(s => string.Equals(s, transSer, StringComparison.OrdinalIgnoreCase))));
        }

        /// <summary> Verificar a condições de envio da referência PBL </summary>
        private static bool IS_PBL(S50cBO22.ItemTransaction transItem, S50cSys22.Document document)
        {
            // Same rules as IS_COND without the country filter. A null PBL settings object also
            // returns false.
            if (TelbeLio.App.Settings.PBL == null || TelbeLio.App.Settings.PBL.Documents == null || TelbeLio.App.Settings.PBL.Documents.Count == 0)
                return false;

            if (transItem.TotalAmount <= 0)
                return false;

            if (document.SignTaxReport == DocumentConstants.DoNotPrintInternalSummary)
                return false;

            var transDoc = transItem.TransDocument ?? string.Empty;
            var transSer = transItem.TransSerial   ?? string.Empty;

            return TelbeLio.App.Settings.PBL.Documents.Any(f =>
                f.TransDocumentIDSource != null && f.TransDocumentIDSource.Any(s => string.Equals(s, transDoc, StringComparison.OrdinalIgnoreCase)) &&
                    (f.TransSerialSource == null || f.TransSerialSource.Count == 0 ||
                     f.TransSerialSource.Any(s => string.Equals(s, transSer, StringComparison.OrdinalIgnoreCase))));
        }

        /// <summary> Obter ID da configuração </summary>
        private static bool GetExtraFieldID(string extraFieldIdFromSettings, out int refExtraFieldId)
        {
            // Parses a setting into a positive field ID. "42" gives true and 42, while null,
            // blank, the fixed excluded string, "abc", "0" or "-3" give false. The out value is 0
            // unless parsing succeeded; a parsed non-positive number, such as -3, is left in it
            // while false is returned.
            refExtraFieldId = 0;

            if (string.IsNullOrWhiteSpace(extraFieldIdFromSettings) || extraFieldIdFromSettings.Equals("XXXXXXXXXXXXXXX", StringComparison.OrdinalIgnoreCase))
                return false;

            return int.TryParse(extraFieldIdFromSettings, out refExtraFieldId) && refExtraFieldId > 0;
        }

        /// <summary>
        /// Linear search that returns the first entry whose ExtraFieldID converts to the wanted ID.
        /// Null entries and IDs that fail to convert are skipped. A null list or a non-positive ID
        /// gives null.
        /// </summary>
        private static S50cSys22.ExtraField GetExtraField(S50cSys22.ExtraFieldList extraFieldsList, int refExtraFieldId)
        {
            if (extraFieldsList == null || refExtraFieldId <= 0)
                return null;

            foreach (S50cSys22.ExtraField ef in extraFieldsList)
            {
                if (ef != null)
                {
                    try
                    {
                        if (Convert.ToInt32(ef.ExtraFieldID) == refExtraFieldId)
                            return ef;
                    }
                    catch
                    {
                        /* ignore */
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets or adds the reference on a transaction's extra-field list. An existing entry is
        /// overwritten; otherwise a new entry keyed by the transaction's serial, code and number is
        /// appended. A null transaction or list, a non-positive ID or an empty value does nothing.
        /// </summary>
        private static void IO_AddExtraFieldOnDocIni(S50cBO22.ItemTransaction documentItemCustom, int refExtraFieldId, string refExtraFieldValue)
        {
            if (documentItemCustom == null || refExtraFieldId <= 0 || string.IsNullOrEmpty(refExtraFieldValue))
                return;

            // Values longer than 255 characters keep the first 255, so a 300-character URL loses
            // its last 45.
            if (refExtraFieldValue.Length > 255)
                refExtraFieldValue = refExtraFieldValue.Substring(0, 255);

            if (documentItemCustom.ExtraFieldList == null)
                return;

            var extraField = GetExtraField(documentItemCustom.ExtraFieldList, refExtraFieldId);
            if (extraField != null)
            {
                extraField.TextAnswer = refExtraFieldValue;
                return;
            }

            // Failures while creating or adding the entry are swallowed, so the reference may
            // simply be absent afterwards.
            try
            {
                var extraFieldList = documentItemCustom.ExtraFieldList;
                var newExtraField = new S50cSys22.ExtraFieldClass();
                newExtraField.TransSerial = documentItemCustom.TransSerial;
                newExtraField.TransDocument = documentItemCustom.TransDocument;
                newExtraField.TransDocNumber = documentItemCustom.TransDocNumber;
                newExtraField.ExtraFieldID = refExtraFieldId;
                newExtraField.TextAnswer = refExtraFieldValue;
                extraFieldList.Add(newExtraField);
            }
            catch (Exception)
            {
                /* ignore */
            }
        }

        /// <summary>
        /// Reaches the BSO's ExtraFieldList through dynamic binding, creating and assigning a list
        /// first when it has none. An existing entry is overwritten. A new entry takes its keys
        /// from transItem and its value is cut to 255 characters. Any failure, including a binding
        /// error, is swallowed.
        /// </summary>
        private static void IO_AddExtraFieldViaBSO(S50cBL22.BSOItemTransaction bsoTransaction, int refExtraFieldId, string refExtraFieldValue, S50cBO22.ItemTransaction transItem)
        {
            if (bsoTransaction == null || refExtraFieldId <= 0 || string.IsNullOrEmpty(refExtraFieldValue))
                return;

            try
            {
                var efList = ((dynamic)bsoTransaction).ExtraFieldList as S50cSys22.ExtraFieldList;
                if (efList == null)
                {
                    efList = new S50cSys22.ExtraFieldListClass();
                    ((dynamic)bsoTransaction).ExtraFieldList = efList;
                }

                var ef = GetExtraField(efList, refExtraFieldId);
                if (ef != null)
                {
                    ef.TextAnswer = refExtraFieldValue;
                    return;
                }

                var capturedTransSerial = transItem.TransSerial;
                var capturedTransDocument = transItem.TransDocument;
                var capturedTransDocNumber = transItem.TransDocNumber;

                var newEf = new S50cSys22.ExtraFieldClass();
                newEf.TransSerial = capturedTransSerial;
                newEf.TransDocument = capturedTransDocument;
                newEf.TransDocNumber = capturedTransDocNumber;
                newEf.ExtraFieldID = refExtraFieldId;
                newEf.TextAnswer = refExtraFieldValue.Length > 255 ? refExtraFieldValue.Substring(0, 255) : refExtraFieldValue;
                efList.Add(newEf);
            }
            catch (Exception)
            {
                /* ignore */
            }
        }

        /// <summary>
        /// Builds a one-entry detail list. Document reads as code-serial/number, for example
        /// "FT-A/15", and the due amount starts equal to the total.
        /// </summary>
        private static List<GridObjDetail> IO_GetDossieDetailList(S50cBO22.ItemTransaction transItem)
        {
            return new List<GridObjDetail>()
            {
                new GridObjDetail()
                {
                    Doc = transItem.TransDocument,
                    DocSerie = transItem.TransSerial,
                    DocNumber = transItem.TransDocNumber.ToString(),
                    DocumentTotalAmmount = transItem.TotalAmount,
                    DocumentDueAmmount = transItem.TotalAmount,
                    Document = $"{transItem.TransDocument}-{transItem.TransSerial}/{transItem.TransDocNumber}",
                    TransSerial = transItem.TransSerial,
                    TransDocument = transItem.TransDocument,
                    TransDocNumber = Convert.ToInt64(transItem.TransDocNumber),
                    DeferredPaymentDate = transItem.DeferredPaymentDate
                }
            };
        }

        #endregion
    }
}
