/*
 * Checks payment-provider results for the grid rows of a dossier and creates the destination
 * transactions for them. It also writes the outcome back to the pay tables and shows a summary of
 * what was created. FormLoad stores the app, provider, rows and receipt-date mode, and must run
 * first because every later step reads them. ProcessDossieAsync picks the provider's settings and
 * runs ProcessResponse on a worker thread. ProcessResponse groups the settings and calls
 * ProcessResponseGeneratedDocument for each row and group to build DocumentsToGenerate entries. It
 * then runs GenerateDestinationDocument on each entry, persists detail and header state, and hands
 * DocmentsCreated to the result control. Progress and log text travel through four events that the
 * constructor wires to handlers that marshal onto the UI thread.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using S50cSys22;
using SmartFramework.Core.Extensions;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using SmartFramework.Sage50c.Views.UserControls;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Convert;
using CryptoUtility = SmartFramework.Core.Utilities.CryptoUtility;
using SmartResponse = SmartFramework.Core.Utilities.SmartResponse;
using StringResources = App.Documents.StringResources;

namespace TelbeLio.Sage50c.Forms.UserControls.ReadDossier
{
    /// <summary>
    /// A wizard step that keeps the state of one run in public fields. DocmentsCreated is replaced
    /// at the start of each ProcessResponse call, so readers must take it after the call returns.
    /// </summary>
    public class ReadDossierProcess : WizardPanel
    {
        /// <summary>
        /// Used for every database query, helper construction and logger access in this class, so
        /// it must be set through FormLoad before processing starts.
        /// </summary>
        public ISmartApp SmartApp { get; set; }
        /// <summary>
        /// Selects the branch taken in ProcessDossieAsync, GenerateDestinationDocument and the
        /// post-processing steps of ProcessResponse.
        /// </summary>
        public PayProvider Provider;
        /// <summary>
        /// When NotDefined, ProcessResponseGeneratedDocument leaves DocumentCreateDate null; any
        /// other value copies the row's creation date.
        /// </summary>
        private ReceiptDateType ReceiptDateType { get; set; }

        /// <summary>
        /// Summary rows shown by the result control; they are filled only near the end of a
        /// ProcessResponse run that raises no exception.
        /// </summary>
        public List<DocumentsCreated> DocmentsCreated = new List<DocumentsCreated>();
        /// <summary>
        /// Grid rows to process; each row carries its customer, provider reference and the
        /// per-document details.
        /// </summary>
        public List<DefaultGridObj> DossierDocuments = new List<DefaultGridObj>();

        /// <summary>
        /// Raised from the worker thread; WriteMessage appends the text to the log box and to the
        /// logger.
        /// </summary>
        public event EventHandler<string> OnProcessMessage;
        /// <summary>
        /// The int argument is ignored by the handler, which always advances the bar by one.
        /// </summary>
        public event EventHandler<int> OnProgressBarStep;
        /// <summary>
        /// ProcessResponse sets this to 3, matching the three step calls it makes on a normal run.
        /// </summary>
        public event EventHandler<int> OnProgressBarSetMaximum;
        /// <summary>
        /// Raised in ProcessResponse's finally block, so the bar is filled even after an error.
        /// </summary>
        public event EventHandler<int> OnProgressBarSetValueToMaximum;

        private System.ComponentModel.IContainer components;
        private Panel panelMain;
        private TextBox txtLog;
        private ProgressBar progressBar;
        private Panel panelHeader;
        private Label lblTitle;
        private Panel panelResult;
        /// <summary>
        /// Child control that receives DocmentsCreated and the provider once processing succeeds.
        /// </summary>
        private ReadDossierProcessResult readDossierProcessResult;

        /// <summary>
        /// The handlers are subscribed here so that every event raised during processing reaches
        /// the UI.
        /// </summary>
        public ReadDossierProcess()
        {
            InitializeComponent();

            // Because these subscriptions exist from construction, the ?.Invoke calls find a
            // handler unless a caller removes it.
            OnProcessMessage += WriteMessage;
            OnProgressBarStep += OnProgressBarStepMethod;
            OnProgressBarSetMaximum += OnProgressBarSetMaximumMethod;
            OnProgressBarSetValueToMaximum += OnProgressBarSetValueToMaximumMethod;
        }

        /// <summary>
        /// Only stores the arguments, with no validation. The row list is kept by reference, so
        /// later changes the caller makes to it are seen here.
        /// </summary>
        public void FormLoad(ISmartApp smartApp, PayProvider provider, List<DefaultGridObj> dossierDocuments, ReceiptDateType receiptDateType)
        {
            SmartApp = smartApp;
            Provider = provider;
            DossierDocuments = dossierDocuments;
            ReceiptDateType = receiptDateType;
        }

        /// <summary>
        /// Merges settings that share a destination. For example, two entries for the same
        /// destination document, serie and tender, with sources ["FT"] and ["FS"], become one group
        /// with sources ["FT","FS"]. A null list yields null, and the ?.ForEach below then skips
        /// that kind.
        /// </summary>
        public bool ProcessResponse(List<GeneralSettingsDocumentsModel> documents, List<GeneralSettingsDocumentsModel> refunds)
        {
            var receipts = documents != null ? documents.GroupBy(x => new { x.TransDocumentIDestination, x.SerieDestination, x.TenderDestination })
                                                                    .Select(x => new GeneralSettingsDocumentsModel
                                                                    {
                                                                        TransDocumentIDestination = x.Key.TransDocumentIDestination,
                                                                        SerieDestination = x.Key.SerieDestination,
                                                                        TenderDestination = x.Key.TenderDestination,
                                                                        TransDocumentIDSource = x.SelectMany(y => y.TransDocumentIDSource).ToList(),
                                                                        TransSerialSource = x.SelectMany(y => y.TransSerialSource).ToList()
                                                                    }).ToList() : null;

            // Same grouping for refund settings; only DD passes a non-null list.
            var receiptsRefunds = refunds != null ? refunds.GroupBy(x => new { x.TransDocumentIDestination, x.SerieDestination, x.TenderDestination })
                                                                                .Select(x => new GeneralSettingsDocumentsModel
                                                                                {
                                                                                    TransDocumentIDestination = x.Key.TransDocumentIDestination,
                                                                                    SerieDestination = x.Key.SerieDestination,
                                                                                    TenderDestination = x.Key.TenderDestination,
                                                                                    TransDocumentIDSource = x.SelectMany(y => y.TransDocumentIDSource).ToList(),
                                                                                    TransSerialSource = x.SelectMany(y => y.TransSerialSource).ToList()
                                                                                }).ToList() : null;

            // Reset here so that a second run does not append to the previous summary.
            DocmentsCreated = new List<DocumentsCreated>();

            // Reported to the caller; it turns false only when an exception reaches the catch
            // block.
            bool refLoaded = true;
            try
            {
                OnProcessMessage?.Invoke(this, S.FilesProcessed + Environment.NewLine);

                var payHelper = new Helpers.PayHelper(SmartApp);

                var dossierDocuments = new List<DocumentsToGenerate>();
                // Three coarse phases: collecting entries, generating documents, and updating
                // headers.
                OnProgressBarSetMaximum?.Invoke(this, 3);
                OnProgressBarStep?.Invoke(this, 1);

                // Each row is paired with every receipt group and every refund group. Each pairing
                // builds a fresh entry, so a row that matches two groups yields two separate
                // entries.
                DossierDocuments.ForEach(x =>
                {
                    receipts?.ForEach(ReceiptId =>
                    {
                        ProcessResponseGeneratedDocument(ReceiptId, dossierDocuments, x, false);
                    });

                    receiptsRefunds?.ForEach(RefundId =>
                    {
                        ProcessResponseGeneratedDocument(RefundId, dossierDocuments, x, true);
                    });
                });

                // Count after matching; rows with no matched details add nothing.
                OnProcessMessage?.Invoke(this, string.Format(S.DossierProcessed, dossierDocuments.Count));

                // Runs one entry after another on this worker thread; each entry may call the
                // provider and post a transaction.
                dossierDocuments.ForEach(GenerateDestinationDocument);

                // MB only: expires pending details whose insertion is older than the configured
                // limit.
                if (Provider == PayProvider.MB)
                {
                    // The limit is parsed from the setting's text form. Unparsable text or a value
                    // of zero or less turns this check off.
                    if (int.TryParse(App.Settings.MB.LimitReferenceDate.ToString(), out int limitDays) && limitDays > 0)
                    {
                        var currentDate = new SmartFramework.Sage50c.Utilities.SQLUtility(SmartApp).GetCurrentDate();

                        foreach (var dossierDocument in dossierDocuments)
                        {
                            dossierDocument.DocumentsToGenerateDetails.ForEach(x =>
                            {
                                SmartApp.DTO
                                    .Query<UX_SD_Pay_Details>(S.UX_SD_Pay_Details, new { x.ID })
                                    .ForEach(payDetail =>
                                    {
                                        // TimeSpan.Days truncates. A detail inserted 10 days and
                                        // 20 hours ago gives 10, which with a limit of 10 is not
                                        // greater, so it stays active.
                                        var daysPass = currentDate.Subtract(payDetail.DataIns).Days;

                                        if (daysPass > limitDays)
                                        {
                                            // The header is loaded so that its state and the
                                            // stored MB reference in XML1 can be used below.
                                            payDetail.UX_SD_Pay_Headers = SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>(S.UX_SD_Pay_HeadersSelect, new { payDetail.HeaderID });
                                            payDetail.UX_SD_Pay_Headers.UX_SD_Pay_Headers_State_ID = (byte)PayHeaderState.Payed;
                                            payDetail.Active = false;

                                            // Marks the detail inactive in the database using both
                                            // the detail and header IDs.
                                            new SQL(SmartApp).InactivateDetail(payDetail.ID, payDetail.HeaderID, true);

                                            if (Provider == PayProvider.MB)
                                            {
                                                // XML1 is parsed as an MBReference; empty text gives
                                                // null, and no reference deletion follows.
                                                var mbRefJson = string.IsNullOrEmpty(payDetail.UX_SD_Pay_Headers.XML1) ? null : JsonConvert.DeserializeObject<MBReference>(payDetail.UX_SD_Pay_Headers.XML1);
                                                if (!string.IsNullOrEmpty(mbRefJson?.Reference))
                                                {
                                                    // Convert.ToInt32 throws on non-numeric text; the
                                                    // exception reaches the outer catch and ends the
                                                    // run.
                                                    var InactivateRef = new MBHelper(SmartApp).DeleteMbRefences(new List<int>() { ToInt32(mbRefJson.Reference) });
                                                }

                                            }

                                            OnProcessMessage?.Invoke(this, string.Format(S.PendingHeaderSetToPaid, payDetail.HeaderID));
                                            // The stored reference is decrypted only for this log
                                            // line.
                                            OnProcessMessage?.Invoke(this, string.Format(S.UnpaidPendingDocumentCreationDate, CryptoUtility.Decrypt(payDetail.Reference, CryptoUtility.GenericKey), payDetail.DataIns, limitDays, daysPass));
                                        }
                                    });
                            });

                        }


                    }

                }

                OnProgressBarStep?.Invoke(this, 1);

                // Distinct header IDs of all updated details; used afterwards to handle each
                // header once.
                var listHeaderId = new List<int>();

                dossierDocuments.ForEach(x =>
                {
                    x.DocumentsToGenerateDetails.ToList().ForEach(y =>
                    {
                        // Re-reads each detail by ID; if a row is missing it is skipped and gets
                        // no update.
                        var payDetail = SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Details>(StringResources.ReadString(56270), new { y.ID }, 30);

                        if (payDetail == null)
                        {
                            return;
                        }

                        // Searches every entry for the same detail ID and copies its destination
                        // document identifiers. If an ID appears in several entries, the last
                        // match wins.
                        dossierDocuments.ForEach(dossierDoc =>
                        {
                            dossierDoc.DocumentsToGenerateDetails.ForEach(detail =>
                            {
                                if (detail.ID != payDetail.ID)
                                {
                                    return;
                                }

                                payDetail.TransSerialDestination = detail.Document.TransSerialDestination;
                                payDetail.TransDocumentDestination = detail.Document.TransDocumentDestination;
                                payDetail.TransDocNumberDestination = ToInt64(detail.Document.TransDocNumberDestination);
                                payDetail.Success = detail.Success;
                            });
                        });

                        // Keeps listHeaderId free of duplicates, so each header is processed once
                        // below.
                        if (!listHeaderId.Contains(payDetail.HeaderID))
                        {
                            listHeaderId.Add(payDetail.HeaderID);
                        }

                        // With no error code object the detail is stored with error code 1; a
                        // description is written only when one is present.
                        var errorCode = y.ErrorCode;
                        payDetail.Success = y.Success;
                        payDetail.UX_SD_Pay_Details_Error_Code_ID = errorCode != null ? errorCode.ErrorCodeId : 1;

                        if (errorCode != null && !string.IsNullOrEmpty(errorCode.ErrorCodeDescription))
                        {
                            payDetail.UX_SD_Pay_Details_Error_Code_ID_Description = errorCode.ErrorCodeDescription;
                        }

                        // Persists the detail, with its destination identifiers, success flag and
                        // error code, using a 30-second timeout.
                        var updDetail = SmartApp.DTO.Execute(StringResources.ReadString(56375), payDetail, 30);
                    });

                });

#pragma warning disable Sec0004 // Possible SQL Injection detected.
                if (Provider == PayProvider.MB)
                {
                    // MB: clears the pending-process marks for every detail ID across all entries.
                    new MBHelper(SmartApp).ClearProviderPaidPendingProcess(dossierDocuments.SelectMany(x => x.DocumentsToGenerateDetails.Select(ds => ds.ID)));
                }
#pragma warning restore Sec0004 // Possible SQL Injection detected.


                var headersToSetState = Convert.ToInt16(Provider);
                // For each collected header, the PDF statement runs only if the stored state is
                // not yet Payed. The state is then set to Payed on the loaded object and logged.
                listHeaderId.ForEach(hd =>
                {
                    SmartApp.DTO.Query<UX_SD_Pay_Headers>(S.UX_SD_Pay_Headers, new { Id = hd }).ForEach(hdr =>
                    {
                        // 3 - payed
                        if (hdr.UX_SD_Pay_Headers_State_ID != (int)PayHeaderState.Payed)
                        {
                            var updDetailVoucherPDF = SmartApp.DTO.Execute(S.UX_SD_Pay_DetailsPDF, new { hdr.ID }, 30);
                        }

                        hdr.UX_SD_Pay_Headers_State_ID = (byte)PayHeaderState.Payed;

                        OnProcessMessage?.Invoke(this, string.Format(S.PendingHeaderSetToPaid, hdr.ID));
                    });
                });

                OnProgressBarStep?.Invoke(this, 1);

                // PBL: one summary row per distinct detail ID. HashSet.Add returns false for an ID
                // already seen, so a detail present in two entries appears once.
                if (Provider == PayProvider.PBL)
                {
                    var dosieresToGerarte = new HashSet<int>();
                    dossierDocuments.ForEach(document =>
                    {
                        document.DocumentsToGenerateDetails.ForEach(detail =>
                        {
                            if (!dosieresToGerarte.Add(detail.ID))
                            {
                                return;
                            }

                            // Source document shown as doc, serie and number through the
                            // ItemReference format; empty when the detail has no parsed document.
                            var processDocLog = detail.Document != null
                                ? string.Format(Strings.ItemReference, detail.Document.Doc, detail.Document.Serie, detail.Document.Number)
                                : string.Empty;
                            string transactionDuplicateOrCreationLog = null;

                            // When all three destination identifiers exist, they are joined with
                            // the separator strings into the receipt text.
                            if (!string.IsNullOrEmpty(detail.Document?.TransDocumentDestination) && !string.IsNullOrEmpty(detail.Document?.TransSerialDestination) && !string.IsNullOrEmpty(detail.Document?.TransDocNumberDestination))
                            {
                                transactionDuplicateOrCreationLog = $""
                                + $"{detail.Document?.TransDocumentDestination}{Strings.AcercentSpace}"
                                + $"{detail.Document?.TransSerialDestination}{Strings.AcercentMinus}"
                                + $"{detail.Document?.TransDocNumberDestination}";
                            }
                            else if (detail.Success && !string.IsNullOrEmpty(document.TransDocumentIDDestinationCreationMessage))
                            {
                                // Creation messages starting with Strings.ValueFound are not used
                                // as receipt text here; the status chain below picks them up
                                // instead.
                                if (!document.TransDocumentIDDestinationCreationMessage.StartsWith(Strings.ValueFound, StringComparison.OrdinalIgnoreCase))
                                {
                                    transactionDuplicateOrCreationLog = document.TransDocumentIDDestinationCreationMessage;
                                }
                            }

                            // Status priority: the bracketed receipt text, then a ValueFound
                            // creation message, then the detail's own message, then a literal
                            // success or failure marker.
                            var transactionLog = !string.IsNullOrEmpty(transactionDuplicateOrCreationLog)
                                ? $"({transactionDuplicateOrCreationLog})"
                                : !string.IsNullOrEmpty(document.TransDocumentIDDestinationCreationMessage) && document.TransDocumentIDDestinationCreationMessage.StartsWith(Strings.ValueFound, StringComparison.OrdinalIgnoreCase)
                                    ? document.TransDocumentIDDestinationCreationMessage
                                    : !string.IsNullOrEmpty(detail.Message)
                                        ? detail.Message
                                        : detail.Success
                                            ? "(Sucesso)"
                                            : "(Falhou)";

                            // The discounted amount wins when positive. For example, Value 100
                            // with ValueWithDiscount 95 gives 95; with ValueWithDiscount 0 it
                            // gives 100.
                            var value = detail.ValueWithDiscount > 0 ? detail.ValueWithDiscount : detail.Value;

                            // Receipt falls back to the status text when no receipt text was
                            // built.
                            DocmentsCreated.Add(new DocumentsCreated
                            {
                                ClientID = document.PartyID,
                                Client = document.PartyName,
                                Success = detail.Success,
                                Document = processDocLog,
                                Value = value,
                                StatusMessage = transactionLog,
                                Receipt = transactionDuplicateOrCreationLog ?? transactionLog,
                                Documents = new List<DocumentsDetailsCreated>
                                {
                                    new DocumentsDetailsCreated
                                    {
                                        // The nested row repeats the parent's data, but Receipt is
                                        // empty rather than the status text when no receipt
                                        // exists.
                                        Document = processDocLog,
                                        Id = detail.ID,
                                        Paid = detail.Success,
                                        Value = value,
                                        StatusMessage = transactionLog,
                                        Receipt = transactionDuplicateOrCreationLog ?? string.Empty
                                    }
                                }
                            });
                        });
                    });
                }
                else
                {
                    // Other providers: one summary row per entry, with success and receipt text
                    // taken from the entry after GenerateDestinationDocument.
                    dossierDocuments.ForEach(document =>
                    {
                        var documentCreated = new DocumentsCreated
                        {
                            ClientID = document.PartyID,
                            Client = document.PartyName,
                            Success = document.Success,
                            Receipt = document.TransDocumentIDDestinationCreationMessage,
                            Documents = new List<DocumentsDetailsCreated>()
                        };

                        // Only successful details are listed, so a failed entry shows with an
                        // empty document list.
                        document.DocumentsToGenerateDetails.Where(s => s.Success).ToList().ForEach(s =>
                        {
                            documentCreated.Documents.Add(new DocumentsDetailsCreated
                            {
                                Document = string.Format(Strings.ItemReference, s.Document.Doc, s.Document.Serie, s.Document.Number),
                                Id = s.ID,
                                Paid = s.Success,
                                Receipt = string.Empty
                            });
                        });

                        DocmentsCreated.Add(documentCreated);
                    });
                }

                // ProcessResponse runs on a pool thread, so the result control is updated on the
                // UI thread. Invoke blocks the worker until that update completes.
                Invoke(new MethodInvoker(() =>
                {
                    readDossierProcessResult.DocmentsCreated = DocmentsCreated;
                    readDossierProcessResult.Initialize(DocmentsCreated, Provider);
                    panelResult.Visible = true;
                }));
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining steps. If it occurs before the Invoke above,
                // the result panel is not shown and DocmentsCreated may be partly filled.
                refLoaded = false;

                // The exception message replaces the Strings.AcercentColonSpace token inside the
                // localized error text.
                OnProcessMessage?.Invoke(this, SmartFramework.Core.Localization.Global.ErrorCreatingDossie.Replace(Strings.AcercentColonSpace, ex.Message));
            }
            finally
            {
                // Runs on both success and failure, so the bar always ends full and the closing
                // message is always logged.
                OnProgressBarSetValueToMaximum?.Invoke(this, 1);
                OnProcessMessage?.Invoke(this, Environment.NewLine + S.ProcessoFinalizedOk);
            }

            return refLoaded;
        }

        /// <summary>
        /// Builds one new entry for a row and a receipt or refund group, and adds the row's details
        /// that fit the group. The entry is added to dossierDocuments at most once; the
        /// ReferenceEquals checks stop the three independent branches below from adding it twice.
        /// </summary>
        private void ProcessResponseGeneratedDocument(GeneralSettingsDocumentsModel receiptId, List<DocumentsToGenerate> dossierDocuments, DefaultGridObj docsToAssociate, bool isRefund)
        {
            var dossierDocuments2 = new DocumentsToGenerate();

            dossierDocuments2.TransDocumentIDDestination = receiptId.TransDocumentIDestination;
            dossierDocuments2.SerieDestination = receiptId.SerieDestination;
            dossierDocuments2.TenderDestination = receiptId.TenderDestination;
            dossierDocuments2.PartyID = docsToAssociate.CustomerID;
            dossierDocuments2.PartyName = docsToAssociate.CustomerName;
            dossierDocuments2.Reference = docsToAssociate.XML;
            dossierDocuments2.Value = docsToAssociate.DueAmount;
            // Null when ReceiptDateType is NotDefined. This value later reaches the JSON builders
            // as the transaction date.
            dossierDocuments2.DocumentCreateDate = ReceiptDateType != ReceiptDateType.NotDefined ? docsToAssociate.DocumentCreateDate : new DateTime?();

            docsToAssociate.Details.ForEach(processDocument =>
            {
                // Parses the detail's document text into its Doc, Serie and Number parts, which
                // are used for matching and logging.
                var docID = new Helpers.DocumentsHelper(SmartApp).FromString(processDocument.Document);

                if (!isRefund)
                {
                    // Case-insensitive match on the document type, with either no serie filter or
                    // a matching serie. For example, sources ["FT"] with no series accepts any FT
                    // detail; with series ["A"], FT A matches and FT B does not.
                    if ((receiptId.TransDocumentIDSource.Select(d => d.ToLower()).Contains(docID.Doc.ToLower()) && receiptId.TransSerialSource.Count == 0)
                        || (receiptId.TransDocumentIDSource.Select(d => d.ToLower()).Contains(docID.Doc.ToLower()) && receiptId.TransSerialSource.Select(s => s.ToLower()).Contains(docID.Serie.ToLower())))
                    {
                        var itemToinsert = new DocumentsToGenerateDetails
                        {
                            ID = processDocument.ID,
                            Reference = processDocument.Reference,
                            Value = processDocument.DetailDueAmount,
                            ValueWithDiscount = processDocument.DetailDueAmountWithDiscount,
                            DiscountValue = (decimal)processDocument.DiscountAmount,
                            Document = docID,
                            Success = processDocument.Success,
                            Message = processDocument.State,
                            ErrorCode = processDocument.ErrorCode,
                            ErrorCodeType = processDocument.ErrorCodeType,
                            TransactionConverted = processDocument.TransactionConverted,
                            TransStatus = processDocument.TransStatus,
                            DocumentDate = processDocument.DocumentDate
                        };

                        // Sticky: once any matched detail simulates payment, the whole entry does.
                        if (processDocument.SimulatePayment)
                        {
                            dossierDocuments2.SimulatePayment = true;
                        }

                        // Overwritten for each matched detail, so the entry keeps the message and
                        // success of the last one matched.
                        dossierDocuments2.Message = processDocument.State;
                        dossierDocuments2.Success = processDocument.Success;

                        dossierDocuments2.DocumentsToGenerateDetails.Add(itemToinsert);
                    }
                }

                // Refunds skip document-type matching; a detail qualifies only if it is flagged as
                // a refund and has an error code type.
                if (isRefund)
                {
                    if (processDocument.ErrorCodeType != null && processDocument.IsRefund)
                    {
                        var itemToinsert = new DocumentsToGenerateDetails
                        {
                            ID = processDocument.ID,
                            Reference = processDocument.Reference,
                            Value = processDocument.DetailDueAmount,
                            ValueWithDiscount = processDocument.DetailDueAmountWithDiscount,
                            DiscountValue = (decimal)processDocument.DiscountAmount,
                            Document = docID,
                            Success = true,
                            Message = processDocument.State,
                            ErrorCode = processDocument.ErrorCode,
                            ErrorCodeType = processDocument.ErrorCodeType,
                            TransactionConverted = processDocument.TransactionConverted,
                            TransStatus = processDocument.TransStatus,
                            DocumentDate = processDocument.DocumentDate
                        };

                        if (processDocument.SimulatePayment)
                        {
                            dossierDocuments2.SimulatePayment = true;
                        }

                        dossierDocuments2.Message = processDocument.State;
                        // Refund entries are always marked successful, whatever the detail's own
                        // state.
                        dossierDocuments2.Success = true;

                        dossierDocuments2.DocumentsToGenerateDetails.Add(itemToinsert);
                    }
                }


            });

            // The three checks are independent, so an entry can log under several of them. An
            // entry with no details fits none of them and is never added.
            if (dossierDocuments2.DocumentsToGenerateDetails.Where(s => s.TransStatus != 0).Count() > 0)
            {
                OnProcessMessage?.Invoke(this, string.Format(S.DossierToProcess, docsToAssociate.CustomerID, docsToAssociate.CustomerName, string.Join(Strings.AcercentComma, dossierDocuments2.DocumentsToGenerateDetails.Select(s => string.Format(Strings.ItemReference, s.Document.Doc, s.Document.Serie, s.Document.Number)).ToArray())));
                if (!dossierDocuments.Any(d => ReferenceEquals(d, dossierDocuments2))) dossierDocuments.Add(dossierDocuments2);
            }

            // Details already converted are logged as candidates for reprocessing.
            if (dossierDocuments2.DocumentsToGenerateDetails.Where(s => s.TransactionConverted).Count() > 0)
            {
                OnProcessMessage?.Invoke(this, string.Format(S.DossierToReprocess, docsToAssociate.CustomerID, docsToAssociate.CustomerName, string.Join(Strings.AcercentComma, dossierDocuments2.DocumentsToGenerateDetails.Select(s => string.Format(Strings.ItemReference, s.Document.Doc, s.Document.Serie, s.Document.Number)).ToArray()))); if (!dossierDocuments.Any(d => ReferenceEquals(d, dossierDocuments2))) dossierDocuments.Add(dossierDocuments2);
            }

            // Details neither converted nor carrying a transaction status are logged as errors
            // against the destination document ID.
            if (dossierDocuments2.DocumentsToGenerateDetails.Where(s => !s.TransactionConverted && s.TransStatus == 0).Count() > 0)
            {
                OnProcessMessage?.Invoke(this, string.Format(S.DossierError, receiptId.TransDocumentIDestination, docsToAssociate.CustomerID, docsToAssociate.CustomerName, string.Join(Strings.AcercentComma, dossierDocuments2.DocumentsToGenerateDetails.Select(s => string.Format(Strings.ItemReference, s.Document.Doc, s.Document.Serie, s.Document.Number)).ToArray())));
                if (!dossierDocuments.Any(d => ReferenceEquals(d, dossierDocuments2))) dossierDocuments.Add(dossierDocuments2);
            }


        }

        /// <summary>
        /// Runs the whole pipeline on a pool thread so the UI stays responsive, and returns
        /// ProcessResponse's result. Only DD passes refund settings. An unknown provider does
        /// nothing and returns true.
        /// </summary>
        public async Task<bool> ProcessDossieAsync()
        {
            var treatmentsDone = true;

            switch (Provider)
            {
                case PayProvider.MB:
                    {
                        treatmentsDone = await Task.Run(() => ProcessResponse(App.Settings.MB.Documents, null));
                        break;
                    }

                case PayProvider.PBL:
                    {
                        treatmentsDone = await Task.Run(() => ProcessResponse(App.Settings.PBL.Documents, null));
                        break;

                    }
                case PayProvider.DD:
                    {
                        treatmentsDone = await Task.Run(() => ProcessResponse(App.Settings.DD.Documents, App.Settings.DD.DocumentsRefunds));
                        break;
                    }
                default:
                    break;
            }

            return treatmentsDone;
        }

        /// <summary>
        /// Two phases. First, a payment status is set for the entry according to the provider.
        /// Then, if any detail is eligible, the destination sale or account transaction is created
        /// and its identifiers are copied onto every detail.
        /// </summary>
        private void GenerateDestinationDocument(DocumentsToGenerate dossierDocument)
        {
            // Item1 is paid, Item2 is a message, and Item3 is the payment date.
            Tuple<bool, string, DateTime?> paymentStatus = null;

            switch (Provider)
            {
                case PayProvider.MB:
                    {
                        // For MB the entry's Reference holds the MBReference JSON taken from the
                        // row.
                        var mbReference = JsonConvert.DeserializeObject<MBReference>(dossierDocument.Reference);

                        // Simulation needs both the entry flag and the app's Debug mode. It
                        // reports the entry as paid today without calling the provider.
                        if (dossierDocument.SimulatePayment && ((SmartFramework.Sage50c.Interfaces.ISmartApp)SmartApp).Debug)
                        {
                            paymentStatus = Tuple.Create(true, StringResources.ReadString(31938), (DateTime?)DateTime.Today);
                            OnProcessMessage?.Invoke(this, string.Format(StringResources.ReadString(31969), dossierDocument.PartyID, dossierDocument.PartyName, mbReference?.Reference));
                        }
                        else
                        {
                            paymentStatus = App.MB.RequestPaymentStatus(mbReference, dossierDocument.Value);
                            // Shows the provider message when the payment failed or a message is
                            // present; otherwise a success literal.
                            OnProcessMessage?.Invoke(this, string.Format(StringResources.ReadString(32159), dossierDocument.PartyID, dossierDocument.PartyName, mbReference.Reference,
                                !paymentStatus.Item1 || !string.IsNullOrEmpty(paymentStatus.Item2) ? paymentStatus.Item2 : "(Sucesso)"));
                        }

                        var isPaid = paymentStatus.Item1;
                        dossierDocument.Success = isPaid;
                        dossierDocument.DocumentsToGenerateDetails.ForEach(x => x.Success = isPaid);

                        // Only the first detail's date is compared with the payment date.
                        var documentDate = dossierDocument.DocumentsToGenerateDetails.Select(x => x.DocumentDate).FirstOrDefault();

                        // A document dated a day after the payment day makes the entry and all its
                        // details fail, although the payment itself was found.
                        if (documentDate.HasValue && paymentStatus.Item3.HasValue && documentDate.Value > paymentStatus.Item3.Value.Date)
                        {
                            OnProcessMessage?.Invoke(this, string.Format(StringResources.ReadString(32334), dossierDocument.PartyID, dossierDocument.PartyName, mbReference.Reference, documentDate.Value.Date, paymentStatus.Item3.Value.Date));

                            dossierDocument.Success = false;
                            dossierDocument.DocumentsToGenerateDetails.ForEach(x => x.Success = false);
                        }

                        // Uses the original paid flag, so entries failed only by the date check
                        // are not sent for inactivation.
                        if (!isPaid)
                        {
                            new MBHelper(SmartApp).InactivateExpiredUnpaidDetailsAfterLastCheck(dossierDocument.DocumentsToGenerateDetails.Select(x => x.ID), message => OnProcessMessage?.Invoke(this, message));
                        }

                        break;
                    }

                case PayProvider.PBL:
                    {
                        // The PBL reference may be stored encrypted. The decrypted text is used
                        // only when it starts with the expected resource prefix; a failed
                        // decryption leaves the raw reference in use.
                        var reference = dossierDocument.Reference;

                        try
                        {
                            var decryptedReference = CryptoUtility.Decrypt(reference, CryptoUtility.GenericKey);

                            if (!string.IsNullOrEmpty(decryptedReference) && decryptedReference.TrimStart().StartsWith(StringResources.ReadString(32708)))
                            {
                                reference = decryptedReference;
                            }
                        }
                        catch
                        {
                        }

                        var pblReference = JsonConvert.DeserializeObject<PBLReference>(reference);
                        var simulated = dossierDocument.SimulatePayment && ((SmartFramework.Sage50c.Interfaces.ISmartApp)SmartApp).Debug;

                        if (simulated)
                        {
                            paymentStatus = Tuple.Create(true, StringResources.ReadString(31938), (DateTime?)DateTime.Today);
                        }
                        else
                        {
                            // With no PBL client configured, the status is unpaid with a resource
                            // message instead of a provider call.
                            paymentStatus = App.PBL == null
                                ? Tuple.Create(false, StringResources.ReadString(32711), (DateTime?)null)
                                : App.PBL.RequestPaymentStatus(pblReference, dossierDocument.Value);
                        }

                        // Message priority: the simulation text, a success literal when paid with
                        // no message, the provider message, then a failure literal.
                        string statusMessage;

                        if (dossierDocument.SimulatePayment && ((SmartFramework.Sage50c.Interfaces.ISmartApp)SmartApp).Debug)
                        {
                            statusMessage = StringResources.ReadString(31938);
                        }
                        else if (paymentStatus.Item1 && string.IsNullOrEmpty(paymentStatus.Item2))
                        {
                            statusMessage = "(Sucesso)";
                        }
                        else if (!string.IsNullOrEmpty(paymentStatus.Item2))
                        {
                            statusMessage = paymentStatus.Item2;
                        }
                        else
                        {
                            statusMessage = "(Falhou)";
                        }

                        dossierDocument.Success = paymentStatus.Item1;
                        dossierDocument.Message = statusMessage;

                        // Every detail receives the same status and message, and each one is
                        // logged with its effective value.
                        dossierDocument.DocumentsToGenerateDetails.ForEach(detail =>
                        {
                            detail.Success = paymentStatus.Item1;
                            detail.Message = statusMessage;

                            var documentLog = detail.Document != null
                                ? string.Format(Strings.ItemReference, detail.Document.Doc, detail.Document.Serie, detail.Document.Number)
                                : string.Empty;
                            var value = detail.ValueWithDiscount > 0 ? detail.ValueWithDiscount : detail.Value;

                            OnProcessMessage?.Invoke(this, string.Format(StringResources.ReadString(57532), dossierDocument.PartyID, dossierDocument.PartyName, documentLog, value, statusMessage));
                        });

                        var documentDate = dossierDocument.DocumentsToGenerateDetails.Select(x => x.DocumentDate).FirstOrDefault();

                        // Same date rule as MB; here the messages of the entry and its details are
                        // also replaced.
                        if (documentDate.HasValue && paymentStatus.Item3.HasValue && documentDate.Value > paymentStatus.Item3.Value.Date)
                        {
                            OnProcessMessage?.Invoke(this, string.Format(StringResources.ReadString(32803), dossierDocument.PartyID, dossierDocument.PartyName, pblReference?.OrderId, documentDate.Value.Date, paymentStatus.Item3.Value.Date));

                            dossierDocument.Success = false;
                            dossierDocument.Message = StringResources.ReadString(33171);
                            dossierDocument.DocumentsToGenerateDetails.ForEach(x =>
                            {
                                x.Success = false;
                                x.Message = StringResources.ReadString(33171);
                            });
                        }

                        break;
                    }

                // DD makes no provider call; the status reuses the Success and Message set while
                // building the entry.
                case PayProvider.DD:
                    paymentStatus = Tuple.Create(dossierDocument.Success, dossierDocument.Message, (DateTime?)null);
                    break;
            }

            // Loads the destination document definition; its TransDocType chooses the sale or
            // account branch.
            var destinationDocument = SmartApp.DTO.QueryFirstOrDefault<SmartFramework.Sage50c.EF.Document>(StringResources.ReadString(33264), new { TransDocumentID = dossierDocument.TransDocumentIDDestination }, 30);
            var json = string.Empty;
            SmartResponse response = null;

            // Eligible details are those not converted, with transaction status 0, and either
            // successful or carrying an error code type. With none, the else branch marks the
            // entry failed.
            if (dossierDocument.DocumentsToGenerateDetails.Where(x => !x.TransactionConverted && x.TransStatus == 0 && (x.Success || x.ErrorCodeType != null)).Select(x => x.Document).ToList().Count > 0)
            {
                // Only sale and account types are handled; other types leave response null and
                // Success unchanged.
                switch ((DocumentTypeEnum)destinationDocument.TransDocType)
                {
                    case DocumentTypeEnum.dcTypeSale:
                        if (dossierDocument.Success)
                        {
                            // A null JSON means nothing is posted; response stays null and the
                            // failure message is built below.
                            json = new SQL(SmartApp).GetItemTransactionJson(dossierDocument.DocumentsToGenerateDetails, (DocumentTypeEnum)destinationDocument.TransDocType, dossierDocument.TransDocumentIDDestination, dossierDocument.SerieDestination, dossierDocument.TenderDestination, App.Settings.DD.General.BankID, App.Settings.DD.General.AccountID, dossierDocument.DocumentCreateDate);

                            if (json != null)
                            {
                                response = new ItemTransactionController(SmartApp).Post(JObject.Parse(json), true, true, false);
                            }

                            // On HTTP OK the message is the created document's reference,
                            // formatted from three members of the response Data. Otherwise it is a
                            // failure format holding the Data or empty text.
                            dossierDocument.TransDocumentIDDestinationCreationMessage = response != null && response.Status == HttpStatusCode.OK
                                ? string.Format(Strings.ItemReference, GetDataMember(response, StringResources.ReadString(29348)), GetDataMember(response, StringResources.ReadString(29375)), GetDataMember(response, StringResources.ReadString(29398)))
                                : string.Format(StringResources.ReadString(33456), response != null ? (object)response.Data : string.Empty);
                            dossierDocument.Success = response != null && response.Status == HttpStatusCode.OK;
                        }
                        else if (Provider == PayProvider.DD)
                        {
                            // For DD an unsuccessful entry still counts as handled: Success is set
                            // and its own message becomes the creation message.
                            dossierDocument.Success = true;
                            dossierDocument.TransDocumentIDDestinationCreationMessage = dossierDocument.Message;
                        }
                        break;

                    case DocumentTypeEnum.dcTypeAccount:
                        if (dossierDocument.Success)
                        {
                            // Destination natures in the refund list get no new post; their ledger
                            // account transaction is read through SQL instead.
                            if (!App.ListDDTransactionNatureIDRefund.Contains(destinationDocument.TransactionNatureID))
                            {
                                json = new SQL(SmartApp).GetAccountTransactionJson(dossierDocument, dossierDocument.TransDocumentIDDestination, dossierDocument.TenderDestination, App.Settings.DD.General.BankID, App.Settings.DD.General.AccountID, dossierDocument.SerieDestination, dossierDocument.DocumentCreateDate);

                                if (json != null)
                                {
                                    response = new AccountTransactionController(SmartApp).Post(JObject.Parse(json), true);
                                }
                            }
                            else
                            {
                                response = new SQL(SmartApp).GetLedgerAccountTransaction(dossierDocument);
                            }

                            dossierDocument.TransDocumentIDDestinationCreationMessage = response != null && response.Status == HttpStatusCode.OK
                                ? string.Format(Strings.ItemReference, GetDataMember(response, StringResources.ReadString(29348)), GetDataMember(response, StringResources.ReadString(29375)), GetDataMember(response, StringResources.ReadString(29398)))
                                : string.Format(StringResources.ReadString(33456), response != null ? (object)response.Data : string.Empty);
                            dossierDocument.Success = response != null && response.Status == HttpStatusCode.OK;
                        }
                        else if (Provider == PayProvider.DD)
                        {
                            dossierDocument.Success = true;
                            dossierDocument.TransDocumentIDDestinationCreationMessage = dossierDocument.Message;
                        }
                        break;
                }

                // Success path: every detail is marked paid and receives the destination
                // identifiers. These are null when no response exists, as in the DD
                // handled-without-post case.
                if (dossierDocument.Success)
                {
                    dossierDocument.DocumentsToGenerateDetails.ForEach(detail =>
                    {
                        detail.Success = true;
                        detail.Document.TransSerialDestination = (string)(dynamic)((object)response?.Data == null ? null : GetDataMember(response, StringResources.ReadString(29375)));
                        detail.Document.TransDocumentDestination = (string)(dynamic)((object)response?.Data == null ? null : GetDataMember(response, StringResources.ReadString(29348)));
                        // The number is passed through a System.Convert method named by a resource
                        // string, then converted to string at runtime.
                        detail.Document.TransDocNumberDestination = (string)(dynamic)InvokeConvertMember(StringResources.ReadString(57515), (object)response?.Data == null ? null : GetDataMember(response, StringResources.ReadString(29398)));

                        if (!string.IsNullOrEmpty(dossierDocument.TransDocumentIDDestinationCreationMessage))
                        {
                            detail.Message = dossierDocument.TransDocumentIDDestinationCreationMessage;
                        }
                    });

                    dossierDocument.Message = dossierDocument.TransDocumentIDDestinationCreationMessage;
                }
                else
                {
                    // Failure path: details are marked failed and receive the creation message
                    // only when one exists.
                    dossierDocument.DocumentsToGenerateDetails.ForEach(detail =>
                    {
                        detail.Success = false;

                        if (!string.IsNullOrEmpty(dossierDocument.TransDocumentIDDestinationCreationMessage))
                        {
                            detail.Message = dossierDocument.TransDocumentIDDestinationCreationMessage;
                        }
                    });

                    if (!string.IsNullOrEmpty(dossierDocument.TransDocumentIDDestinationCreationMessage))
                    {
                        dossierDocument.Message = dossierDocument.TransDocumentIDDestinationCreationMessage;
                    }
                }

                // Logs created or failed using the two different resource formats.
                if (!string.IsNullOrEmpty(dossierDocument.TransDocumentIDDestinationCreationMessage))
                {
                    var creationLog = dossierDocument.Success
                        ? string.Format(StringResources.ReadString(33662), dossierDocument.PartyID, dossierDocument.PartyName, dossierDocument.TransDocumentIDDestinationCreationMessage)
                        : string.Format(StringResources.ReadString(33557), dossierDocument.PartyID, dossierDocument.PartyName, dossierDocument.TransDocumentIDDestinationCreationMessage);

                    OnProcessMessage?.Invoke(this, creationLog);
                }
            }
            else
            {
                // No eligible details: the entry gets a resource message and fails, and no
                // transaction is posted.
                dossierDocument.TransDocumentIDDestinationCreationMessage = StringResources.ReadString(33775);
                dossierDocument.Success = false;
            }
        }

        /// <summary>
        /// Reads a member named at runtime from response.Data through the C# runtime binder, the
        /// same as dynamic member access. An absent member throws RuntimeBinderException, and a new
        /// call site is built on each call.
        /// </summary>
        private static object GetDataMember(SmartResponse response, string memberName)
        {
            object data = response.Data;
            var callSite = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, memberName, typeof(ReadDossierProcess), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));

            return callSite.Target(callSite, data);
        }

        /// <summary>
        /// Calls the static System.Convert method named methodName with argument. The overload is
        /// chosen at runtime from the argument's runtime type.
        /// </summary>
        private static object InvokeConvertMember(string methodName, object argument)
        {
            var callSite = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, methodName, null, typeof(ReadDossierProcess), new[]
            {
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
                CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
            }));

            return callSite.Target(callSite, typeof(Convert), argument);
        }

        /// <summary>
        /// Appends to the log box and the logger. From a worker thread it marshals synchronously
        /// through Invoke. Exceptions are swallowed, so logging never interrupts processing.
        /// </summary>
        private void WriteMessage(object sender, string message)
        {
            try
            {
                if (txtLog.InvokeRequired)
                {
                    txtLog.Invoke(new MethodInvoker(() =>
                    {
                        txtLog.AppendText(message + Environment.NewLine);
                        ((SmartFramework.Sage50c.Interfaces.ISmartApp)SmartApp).Logger.Info(message);
                    }));
                }
                else
                {
                    txtLog.AppendText(message + Environment.NewLine);
                    ((SmartFramework.Sage50c.Interfaces.ISmartApp)SmartApp).Logger.Info(message);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marshals through txtLog's Invoke; this works because both controls belong to the same UI
        /// thread.
        /// </summary>
        private void OnProgressBarSetMaximumMethod(object sender, int value)
        {
            try
            {
                if (progressBar.InvokeRequired)
                {
                    txtLog.Invoke(new MethodInvoker(() => { progressBar.Maximum = value; }));
                }
                else
                {
                    progressBar.Maximum = value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one regardless of the argument. Going past Maximum throws in ProgressBar, and the
        /// exception is swallowed here.
        /// </summary>
        private void OnProgressBarStepMethod(object sender, int value)
        {
            try
            {
                if (progressBar.InvokeRequired)
                {
                    txtLog.Invoke(new MethodInvoker(() => progressBar.Value++));
                }
                else
                {
                    progressBar.Value++;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the bar whatever its current value.
        /// </summary>
        private void OnProgressBarSetValueToMaximumMethod(object sender, int value)
        {
            try
            {
                if (progressBar.InvokeRequired)
                {
                    txtLog.Invoke(new MethodInvoker(() => progressBar.Value = progressBar.Maximum));
                }
                else
                {
                    progressBar.Value = progressBar.Maximum;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the progress bar and log each time the wizard shows this step, so a repeated run
        /// starts empty.
        /// </summary>
        public override void LoadPanel()
        {
            base.LoadPanel();

            progressBar.Step = 1;
            
            progressBar.Value = 0;
            txtLog.Text = string.Empty;
        }

        public override bool PanelValid()
        {
            return base.PanelValid();
        }

        /// <summary>
        /// Disposes the designer container when present, then lets the base class release the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header, progress bar and read-only log fill the main panel, and the
        /// result control is docked at the bottom. Control names, fonts and texts are read from
        /// resources, and the result control starts with SmartApp set to null.
        /// </summary>
        private void InitializeComponent()
        {
            panelMain = new Panel();
            txtLog = new TextBox();
            progressBar = new ProgressBar();
            panelHeader = new Panel();
            lblTitle = new Label();
            panelResult = new Panel();
            readDossierProcessResult = new ReadDossierProcessResult();
            panelMain.SuspendLayout();
            panelHeader.SuspendLayout();
            panelResult.SuspendLayout();
            SuspendLayout();
            // 
            // panelMain
            // 
            panelMain.Controls.Add(txtLog);
            panelMain.Controls.Add(progressBar);
            panelMain.Controls.Add(panelHeader);
            panelMain.Dock = DockStyle.Fill;
            panelMain.Location = new System.Drawing.Point(0, 0);
            panelMain.Name = StringResources.ReadString(31711);
            panelMain.Size = new System.Drawing.Size(437, 264);
            panelMain.TabIndex = 11;
            // 
            // txtLog
            // 
            txtLog.BackColor = System.Drawing.Color.White;
            txtLog.Dock = DockStyle.Fill;
            txtLog.Location = new System.Drawing.Point(0, 47);
            txtLog.Multiline = true;
            txtLog.Name = StringResources.ReadString(31728);
            txtLog.ReadOnly = true;
            txtLog.ScrollBars = ScrollBars.Both;
            txtLog.Size = new System.Drawing.Size(437, 217);
            txtLog.TabIndex = 7;
            // 
            // progressBar
            // 
            progressBar.Dock = DockStyle.Top;
            progressBar.Location = new System.Drawing.Point(0, 24);
            progressBar.Name = StringResources.ReadString(31745);
            progressBar.Size = new System.Drawing.Size(437, 23);
            progressBar.TabIndex = 10;
            // 
            // panelHeader
            // 
            panelHeader.Controls.Add(lblTitle);
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Location = new System.Drawing.Point(0, 0);
            panelHeader.Name = StringResources.ReadString(30845);
            panelHeader.Size = new System.Drawing.Size(437, 24);
            panelHeader.TabIndex = 9;
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            lblTitle.Location = new System.Drawing.Point(3, 5);
            lblTitle.Name = StringResources.ReadString(13467);
            lblTitle.Size = new System.Drawing.Size(146, 15);
            lblTitle.TabIndex = 1;
            lblTitle.Text = StringResources.ReadString(31770);
            // 
            // panelResult
            // 
            panelResult.Controls.Add(readDossierProcessResult);
            panelResult.Dock = DockStyle.Bottom;
            panelResult.Location = new System.Drawing.Point(0, 264);
            panelResult.Name = StringResources.ReadString(31819);
            panelResult.Size = new System.Drawing.Size(437, 135);
            panelResult.TabIndex = 12;
            // 
            // readDossierProcessResult
            // 
            readDossierProcessResult.Dock = DockStyle.Fill;
            readDossierProcessResult.Location = new System.Drawing.Point(0, 0);
            readDossierProcessResult.Name = StringResources.ReadString(31848);
            readDossierProcessResult.Size = new System.Drawing.Size(437, 135);
            readDossierProcessResult.SmartApp = null;
            readDossierProcessResult.TabIndex = 9;
            // 
            // ReadDossierProcess
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelMain);
            Controls.Add(panelResult);
            HeaderText = StringResources.ReadString(20514);
            Name = StringResources.ReadString(31901);
            Size = new System.Drawing.Size(437, 399);
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            panelHeader.ResumeLayout(false);
            panelHeader.PerformLayout();
            panelResult.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
