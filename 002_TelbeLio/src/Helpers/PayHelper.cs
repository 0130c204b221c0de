/*
 * Saves, reuses, deletes and closes payment dossiers, each a UX_SD_Pay_Headers row with one
 * UX_SD_Pay_Details row per document. The two SaveDossie overloads, one for MBReference and one
 * for PBLReference, insert the header and then one detail per grid document, writing each new
 * detail ID back onto its grid object. They keep the encrypted reference in the detail or in a
 * separate column, and copy the reference into a transaction extra field. FindOpenMBReference
 * returns an earlier open MB dossier that covers the same documents and amount so it can be
 * reused. DeleteDetailOnDocumentDeletion and CloseDossiersSettledOutsidePay remove or close
 * dossiers and hand MB reference numbers of removed headers to MBHelper. Configuration comes from
 * the static App.Settings, and trace output is written only when SmartApp.Debug is set.
 */
using Dapper;
using Newtonsoft.Json;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TelbeLio.Helpers
{
    /// <summary>
    /// Bound to one ISmartApp, which supplies database access through DTO, SQL and SQLUtility, and
    /// the loggers. Apart from that reference it keeps no state between calls.
    /// </summary>
    public class PayHelper
    {
        /// <summary>
        /// An encrypted reference of up to 200 characters goes into the detail's Reference column.
        /// A longer one leaves Reference null and is written by EncryptReferenceField into
        /// Reference_EncrytedValue, because the two length tests are exact complements.
        /// </summary>
        private const int MaxReferenceLength = 200;
        public ISmartApp SmartApp { get; set; }
        public PayHelper(ISmartApp smartApp)
        {
            this.SmartApp = smartApp;
        }
  
        /// <summary>
        /// Returns (success, dossierID). dossierID stays -1 if the header insert throws. If a later
        /// detail step throws, the result carries false together with the header ID already
        /// assigned, and the details inserted before the failure have already been written.
        /// </summary>
        public Tuple<bool, int> SaveDossie(int customeID, List<GridObjDetail> documents, DateTime deferredPaymentDate, MBReference reference, string dossierDescription, TelbeLio.Enums.PayProvider Provider)
        {
            bool success = true;
            int dossierID = -1;
            try
            {
                // The reference is serialized once. The plain JSON and an encrypted copy both go
                // to the header, and the same JSON is encrypted again below for the details. A
                // null reference serializes to the text "null".
                string json = JsonConvert.SerializeObject(reference);
                // Read once before the loop and used as the fixed point for every document's
                // deferred-date test, so all documents are judged against the same moment.
                DateTime currentDate = new SQLUtility(SmartApp).GetCurrentDate();
                // The header amount is the sum of all documents' due amounts, for example 10.50 +
                // 4.25 = 14.75. The same total is passed in all three amount positions.
                dossierID = new SQL(SmartApp).InsertDDHeader(deferredPaymentDate, Convert.ToDouble(documents.Sum(d => d.DocumentDueAmmount).ToString()), CryptoUtility.Encrypt(json, CryptoUtility.GenericKey), json, dossierDescription, Provider, 1,
                Convert.ToDouble(documents.Sum(d => d.DocumentDueAmmount).ToString()), Convert.ToDouble(documents.Sum(d => d.DocumentDueAmmount).ToString()));

                int? refExtraFieldId = null;

                // Convert.ToInt32 throws on a non-numeric RefEFID. This happens after the header
                // has been inserted, and the catch below then returns false with the header ID.
                if (!string.IsNullOrEmpty(App.Settings.MB.RefEFID))
                {
                    refExtraFieldId = Convert.ToInt32(App.Settings.MB.RefEFID);
                }

                // Encrypted once outside the loop, so every detail of this dossier stores the same
                // ciphertext.
                string encryptedJson = CryptoUtility.Encrypt(json, CryptoUtility.GenericKey);

                documents.ForEach(x =>
                {
                   

                    long TransDocNumber = Convert.ToInt64(x.DocNumber);
                    int TransHeaderID = Convert.ToInt32(x.DocNumber);
                    // TransDocNumber is cast from a nullable value, so a document without a number
                    // throws here and stops the loop. The deferred date is kept only if it lies at
                    // least one whole day after currentDate. Otherwise LimitReferenceDate days are
                    // added. For example, with a limit of 3, a date two days past gives Days = -2
                    // and becomes one day ahead. A date 23 hours ahead gives Days = 0 and also
                    // gets the 3 days added.
                    UX_SD_Pay_Details UX_SD_Pay_Details = new UX_SD_Pay_Details()
                    {
                        HeaderID = dossierID,
                        Document = x.Document ?? "",
                        DueAmount = (decimal)Math.Round(x.DocumentDueAmmount, 2),
                        PartyID = Convert.ToInt64(customeID),
                        Active = true,
                        DataIns = new SQLUtility(SmartApp).GetCurrentDate(),
                        Reference = encryptedJson.Length <= MaxReferenceLength ? encryptedJson : null,
                        TransSerial = x.TransSerial,
                        TransDocument = x.TransDocument,
                        TransDocNumber = (long)x.TransDocNumber,
                        UX_SD_Pay_Details_Error_Code_ID = 1,
                        DeferredPaymentDate = (x.DeferredPaymentDate.Subtract(currentDate).Days > 0) ? x.DeferredPaymentDate : x.DeferredPaymentDate.AddDays( App.Settings.MB.LimitReferenceDate),
                        CashDiscountTermID = x.CashDiscountTermID,
                        DaysPastDue = x.DiscountDaysPastDue,
                        DiscountPercent = x.DiscountPercent,
                        DiscountAmount = x.DiscountAmount,
                        DueAmountWithoutDiscount = (decimal)Math.Round(x.DocumentDueAmmount, 2),
                        DueAmountWithDiscount = (decimal)x.DocumentPendingAmmountWithDiscount
                    };
                    // The next line reads ID back from the same object, so this insert is relied
                    // on to fill it. The ID is copied onto the grid object so the caller can link
                    // each grid row to its stored detail.
                    new SQL(SmartApp).InsertPayDetail(UX_SD_Pay_Details);
                    x.Id = UX_SD_Pay_Details.ID;
                    
                    // Acts only when the ciphertext exceeds MaxReferenceLength. Shorter values
                    // were already placed in Reference above.
                    EncryptReferenceField(UX_SD_Pay_Details.ID, encryptedJson);

                    // Needs both a non-empty reference number and a configured MB extra-field ID.
                    // No field ID is passed, so SaveExtraFields falls back to
                    // App.Settings.MB.RefEFID. SaveExtraFields rethrows its errors, and this catch
                    // then skips the remaining documents.
                    if (!string.IsNullOrEmpty(reference?.Reference) && !string.IsNullOrEmpty(App.Settings.MB.RefEFID))
                    {
                        SaveExtraFields(x, reference.Reference);
                    }
                });
            }
            catch (Exception ex)
            {
                // The error is logged with the inner message and stack trace and is not rethrown.
                // Callers learn of the failure only through the false in the returned tuple.
                string message = $"Error PayHelper.SaveDossie. {ex.Message} " + $"InnerException = {(ex.InnerException != null ? ex.InnerException.Message : string.Empty)} " + $"StackTrace = {ex.StackTrace}";
                SmartApp.Logger.Error(message);
                success = false;
            }
            return Tuple.Create(success, dossierID);
        }


        /// <summary>
        /// Gets the open mbreference.
        /// </summary>
        /// <param name="partyID">The party identifier.</param>
        /// <param name="documents">The documents.</param>
        /// <param name="amount">The amount.</param>
        /// <returns>MBReference.</returns>
        public MBReference FindOpenMBReference(long partyID, List<GridObjDetail> documents, double amount)
        {
            try
            {
                // An empty or null list returns null at once, without querying the database.
                if (documents == null || documents.Count == 0)
                {
                    return null;
                }

                // The SQL filters rows only by the last document's TransDocument, compared against
                // the detail Document column. Matching the whole document set happens in memory
                // further down.
                var lastDoc = documents.Last();
                var provider = Convert.ToInt32(PayProvider.MB);
                // Joins details to active MB headers. The detail must be active, carry a status
                // flagged IsOpenStatus, belong to the party and have non-empty InsertParameters.
                // Each header yields one row per matching detail, and each row carries the
                // header's InsertParameters and DataIns.
                string SQL = $"select H.Id, H.InsertParameters , H.XML1, H.DataIns, D.TransDocument as Document, D.TransSerial as Serie, D.TransDocNumber as DocNumber from {"UX_SD_Pay_Details"} " +
                    $"as D inner join {"UX_SD_Pay_Headers"} as H on H.Id = D.HeaderID  and H.Active = 1  and D.Active = 1 " +
                    $"and  H.PayProviderID = {provider} and D.UX_SD_Pay_Details_PayStatus_ID in (select ID from {"UX_SD_Pay_Details_PayStatus"} where IsOpenStatus=1) " +
                    $"and D.PartyID = @PartyID and isnull(D.InsertParameters, '') <> '' and D.Document = @Document";
                DataTable pendingDocuments = SmartApp.DTO.GetDataTable(SQL, 15,
                    SmartApp.DTO.CreateParameter("@PartyID", partyID, DbType.Int64),
                    SmartApp.DTO.CreateParameter("@Document", (lastDoc.TransDocument??string.Empty), DbType.String),
                    SmartApp.DTO.CreateParameter("@Serie", (lastDoc.TransSerial ?? string.Empty), DbType.String),
                    SmartApp.DTO.CreateParameter("@DocNumber", (lastDoc.TransDocNumber ?? (object)DBNull.Value), DbType.Int64)
                );

                // Builds the normalized key set of the requested documents. Repeated documents
                // collapse into one key, so duplicates do not affect the comparison.
                HashSet<string> currentDocuments = new HashSet<string>(
                    documents.Select(x => CreateDocumentKey(
                        x.TransDocument,
                        x.TransSerial,
                        x.TransDocNumber
                    ))
                );


                // Rows are grouped by header ID and checked from the highest ID down, so the first
                // dossier that qualifies is the one returned.
                foreach (var group in pendingDocuments.Rows.Cast<DataRow>()
                                                      .GroupBy(row => Convert.ToInt32(row["Id"]))
                                                      .OrderByDescending(x => x.Key))
                {
                    // Each key is built with the same normalization as the requested set. A DBNull
                    // DocNumber becomes null, which leaves the key's last segment empty.
                    var groupStrings = new HashSet<string>(
                            group.Select(row => CreateDocumentKey(
                                Convert.ToString(row["Document"]),
                                Convert.ToString(row["Serie"]),
                                row["DocNumber"] == DBNull.Value ? null : (long?)Convert.ToInt64(row["DocNumber"])
                            ))
                        );
                    // The dossier must cover exactly the requested documents. For example,
                    // requested {FT|A|1, FT|A|2} does not match a dossier holding only FT|A|1, and
                    // it does not match one holding FT|A|1 to FT|A|3.
                    if (groupStrings.SetEquals(currentDocuments))
                    {
                        var firstRow = group.First();
                        // InsertParameters and DataIns come from the header, so every row of the
                        // group holds the same values and the first row is enough.
                        string json = firstRow["InsertParameters"] == DBNull.Value ? null : Convert.ToString(firstRow["InsertParameters"]);
                        if (!string.IsNullOrEmpty(json))
                        {
                            var mbReference = JsonConvert.DeserializeObject<MBReference>(json);
                            if (!string.IsNullOrEmpty(mbReference?.Reference))
                            {
                                // Amounts are compared at two decimals. For example, 12.344 and
                                // 12.341 both round to 12.34 and match, while 12.346 rounds to
                                // 12.35 and does not.
                                if (Math.Round(mbReference.Amount, 2) == Math.Round(amount, 2))
                                {
                                    // DataIns is the header's insertion time. An expired dossier
                                    // is passed over and the next lower header ID is tried.
                                    if (!IsReferenceDefinitelyExpired(Convert.ToDateTime(firstRow["DataIns"])))
                                    {
                                        return mbReference;
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the method falls through to return null, so the caller
                // treats it as "no reusable reference".
                SmartApp.Logger.Error(ex, "FindOpenMBReference Exception:" + ex.Message + $" Stack trace: {ex.StackTrace}");
            }
            return null;
        }

        /// <summary>
        /// Trims each part, upper-cases it with the invariant culture and joins the parts with '|'.
        /// For example, (" ft ", "a", 15) gives "FT|A|15", and a null document gives "|A|15".
        /// </summary>
        private static string CreateDocumentKey(string document, string transSerial, long? transDocNumber)
        {
            // Normaliza maiúsculas/minúsculas e espaços
            return $"{document?.Trim().ToUpperInvariant()}|{transSerial?.Trim().ToUpperInvariant()}|{transDocNumber}";
        }

        /// <summary>
        /// Gets if the reference is definitely expired.
        /// </summary>
        /// <param name="dataIns">The data entry date</param>
        /// <returns><value>true</value> if is definitively expired; otherwise <value>false</value>.</returns>
        /// <remarks>This method does not check if the reference expired in the gateway</remarks>
        private static bool IsReferenceDefinitelyExpired(DateTime dataIns)
        {
            // ifthenpay references do not expire
            if(App.MB is Providers.MB.MBIfthenpay)
            {
                return false;
            }

            // With a limit of 3, a reference inserted on day D expires at the same time of day on
            // D+3. A limit of 0 or less allows one year. The test is a strict comparison against
            // local DateTime.Now.
            var limitDays = App.Settings.MB.LimitReferenceDate;
            var expirationDate = limitDays > 0
                ? dataIns.AddDays(limitDays)
                : dataIns.AddYears(1);
            return expirationDate < DateTime.Now;
        }

        /// <summary>
        /// Same flow as the MB overload. The differences are in which value goes to the extra
        /// field, the use of the PBL settings for the extra-field ID and the date limit, and the
        /// error text.
        /// </summary>
        public Tuple<bool, int> SaveDossie(int customeID, List<GridObjDetail> documents, DateTime deferredPaymentDate, PBLReference reference, string dossierDescription, TelbeLio.Enums.PayProvider Provider)
        {
            bool success = true;
            int dossierID = -1;
            try
            {
                string json = JsonConvert.SerializeObject(reference);
                DateTime currentDate = new SQLUtility(SmartApp).GetCurrentDate();
                dossierID = new SQL(SmartApp).InsertDDHeader(deferredPaymentDate, Convert.ToDouble(documents.Sum(d => d.DocumentDueAmmount).ToString()),
                    CryptoUtility.Encrypt(json, CryptoUtility.GenericKey), json, dossierDescription, Provider, 1,
                Convert.ToDouble(documents.Sum(d => d.DocumentDueAmmount).ToString()), Convert.ToDouble(documents.Sum(d => d.DocumentDueAmmount).ToString()));

                // PaymentUrl is preferred and PinCode is the fallback. If the reference is null or
                // both values are empty, the value stays empty and no extra field is written
                // below.
                string refToStoreInDetail = reference?.PaymentUrl ?? string.Empty;
                if (string.IsNullOrEmpty(refToStoreInDetail))
                {
                    refToStoreInDetail = reference?.PinCode ?? string.Empty;
                }

                // When no PBL extra-field ID is configured, PBLHelper.EnsureRefExtraFieldId runs
                // before any detail is written. The per-document write below still depends on
                // App.Settings.PBL.RefEFID being non-empty when it is checked.
                if (string.IsNullOrEmpty(App.Settings.PBL?.RefEFID))
                {
                    int refExtraFieldId  = new PBLHelper(SmartApp).EnsureRefExtraFieldId();
                }

                string encryptedJson = CryptoUtility.Encrypt(json, CryptoUtility.GenericKey);

                documents.ForEach(x =>
                {
                    // Built like the MB detail. The deferred-date condition is written the other
                    // way round but has the same effect: dates not at least one whole day after
                    // currentDate get App.Settings.PBL.LimitReferenceDate days added.
                    UX_SD_Pay_Details UX_SD_Pay_Details = new UX_SD_Pay_Details()
                    {
                        HeaderID = dossierID,
                        Document = x.Document ?? "",
                        DueAmount = (decimal)Math.Round(x.DocumentDueAmmount, 2),
                        PartyID = Convert.ToInt64(customeID),
                        Active = true,
                        DataIns = new SQLUtility(SmartApp).GetCurrentDate(),
                        Reference = encryptedJson.Length <= MaxReferenceLength ? encryptedJson : null,
                        TransSerial = x.TransSerial,
                        TransDocument = x.TransDocument,
                        TransDocNumber = (long)x.TransDocNumber,
                        UX_SD_Pay_Details_Error_Code_ID = 1,
                        DeferredPaymentDate = (x.DeferredPaymentDate.Subtract(currentDate).Days <= 0) ? x.DeferredPaymentDate.AddDays(App.Settings.PBL.LimitReferenceDate) : x.DeferredPaymentDate,
                        CashDiscountTermID = x.CashDiscountTermID,
                        DaysPastDue = x.DiscountDaysPastDue,
                        DiscountPercent = x.DiscountPercent,
                        DiscountAmount = x.DiscountAmount,
                        DueAmountWithoutDiscount = (decimal)Math.Round(x.DocumentDueAmmount, 2),
                        DueAmountWithDiscount = (decimal)x.DocumentPendingAmmountWithDiscount
                    };
                    // As in the MB overload, the ID filled on this object is copied onto the grid
                    // row. A long ciphertext is then moved to the separate column.
                    new SQL(SmartApp).InsertPayDetail(UX_SD_Pay_Details);
                    x.Id = UX_SD_Pay_Details.ID;
                    EncryptReferenceField(UX_SD_Pay_Details.ID, encryptedJson);
                    if (!string.IsNullOrEmpty(refToStoreInDetail))
                    {
                        if (!string.IsNullOrEmpty(App.Settings.PBL?.RefEFID))
                        {
                            // The PBL field ID is passed explicitly, so SaveExtraFields uses it
                            // instead of the MB default.
                            SaveExtraFields(x, refToStoreInDetail, App.Settings.PBL.RefEFID);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // The "PBL" tag in the message tells this overload's failures apart from the MB
                // overload's. The tuple is returned in the same way.
                string message = $"Error PayHelper.SaveDossie PBL. {ex.Message} " + $"InnerException = {(ex.InnerException != null ? ex.InnerException.Message : string.Empty )} " + $"StackTrace = {ex.StackTrace}";
                SmartApp.Logger.Error(message);
                success = false;
            }
            return Tuple.Create(success, dossierID);
        }

        /// <summary>
        /// Writes only when the detail has a positive ID and the value is non-empty and longer than
        /// MaxReferenceLength. The json argument receives the already encrypted text.
        /// </summary>
        private void EncryptReferenceField(int UX_SD_Pay_Details_ID, string json)
        {
            if (UX_SD_Pay_Details_ID > 0 && !string.IsNullOrEmpty(json) && json.Length > MaxReferenceLength)
            {
                // The stored procedure runs before every update, so whatever it prepares is in
                // place before Reference_EncrytedValue is written.
                CreateReferenceEncrypedField();
                SmartApp.DTO.ExecuteCommandCommandWithAffectedRows(@"update UX_SD_Pay_Details set Reference_EncrytedValue = @Value where ID = @ID", 15,
                    SmartApp.DTO.CreateParameter("@Value", json, DbType.String),
                    SmartApp.DTO.CreateParameter("@ID", UX_SD_Pay_Details_ID, DbType.Int32)
                );
            }
        }

        private void CreateReferenceEncrypedField()
        {
            // Executed on each call with no caching, so it runs once for every detail that has a
            // long reference.
            int result = SmartApp.DTO.ExecuteCommandCommandWithAffectedRows("exec UX_SD_Pay_CreateReferenceEncryptedField", 15);
        }

        /// <summary>
        /// Upsert keyed by (TransSerial, TransDocument, TransDocNumber, ExtraFieldID), using the
        /// grid row's Doc, DocSerie and DocNumber. Errors are logged and rethrown, so a SaveDossie
        /// loop stops at the first failure.
        /// </summary>
        public void SaveExtraFields(GridObjDetail DocLine, string reference, string refEFID = null)
        {
            try
            {
            // If refEFID is empty, the MB setting is used. Convert.ToInt64 returns 0 for a null
            // string and throws on an empty or non-numeric one.
            long extraFieldID = Convert.ToInt64(string.IsNullOrEmpty(refEFID) ? App.Settings.MB.RefEFID : refEFID);
            long transDocNumber = Convert.ToInt64(DocLine.DocNumber);

            var extraFields = SmartApp.DTO.QueryFirstOrDefault<TransactionExtraField>(@"select * from [dbo].[TransactionExtraField]
                                                                                        where TransSerial=@TransSerial and TransDocument=@TransDocument and TransDocNumber=@TransDocNumber and ExtraFieldID=@ExtraFieldID",
                                                                                    new {
                                                                                            TransDocument = DocLine.Doc,
                                                                                            TransSerial = DocLine.DocSerie,
                                                                                            TransDocNumber = transDocNumber,
                                                                                            ExtraFieldID = extraFieldID}, commandTimeout: 30);

            if (extraFields != null)
            {
                if (string.IsNullOrEmpty(reference))
                {
                    extraFields.TextAnswer = reference;
                    extraFields.DateAnswer = DateTime.Now;
                }
                else
                {
                    extraFields.TextAnswer = reference;
                    extraFields.DateAnswer = DateTime.Now;
                }

                // Dapper takes the TextAnswer, DateAnswer and ID parameters from the loaded
                // entity's properties. Only those two answer columns change.
                var countTransactionExtraField = SmartApp.DTO.Execute(@"update [dbo].[TransactionExtraField] set TextAnswer=@TextAnswer, DateAnswer=@DateAnswer where ID=@ID", extraFields, commandTimeout:30);
            }
            else
            {

                // When no row exists yet, one is inserted with an empty MemoAnswer and the current
                // local time as DateAnswer.
                var countTransactionExtraField = SmartApp.DTO.Execute(@"INSERT INTO [dbo].[TransactionExtraField] ([TransSerial], [TransDocument], [TransDocNumber], [MemoAnswer], [ExtraFieldID], [TextAnswer], [DateAnswer])
                                                                                Values(@TransSerial, @TransDocument, @TransDocNumber, @MemoAnswer, @ExtraFieldID, @TextAnswer, @DateAnswer)",
                                                    new TransactionExtraField()
                                                    {
                                                        TransSerial = DocLine.DocSerie,
                                                        TransDocument = DocLine.Doc,
                                                        TransDocNumber = Convert.ToInt64(DocLine.DocNumber),
                                                        MemoAnswer = string.Empty,
                                                        ExtraFieldID = extraFieldID,
                                                        TextAnswer = reference,
                                                        DateAnswer = DateTime.Now
                                                    }, commandTimeout: 30);
            }


            }
            catch (Exception ex)
            {
                string message = $"SaveExtraFields. {ex.Message} " + $"InnerException = {(ex.InnerException != null ? ex.InnerException.Message : string.Empty)} " + $"StackTrace = {ex.StackTrace}";
                SmartApp.Logger.Error(message);
                // A bare throw keeps the original stack for the caller after logging.
                throw;
            }
        }

        /// <summary>
        /// Fills XML1 with the decrypted XML of every header whose XML starts with 'b', then saves
        /// the changed rows together.
        /// </summary>
        public void UpdateColumnXML1()
        {
            try
            {
                var headers = new List<UX_SD_Pay_Headers>();
                // Only ID and XML are selected, so each object's XML1 starts unset. A successful
                // decryption therefore differs from it and queues the row.
                SmartApp.DTO.Query<UX_SD_Pay_Headers>(@"select ID, XML from [UX_SD_Pay_Headers] where XML like 'b%'").ForEach(x =>
                {
                    string xml = x.XML1;
                    try
                    {
                        // A decryption failure is logged and leaves XML1 as it was. That row then
                        // equals its starting value and is not queued.
                        x.XML1 = CryptoUtility.Decrypt(x.XML, CryptoUtility.GenericKey);
                    }
                    catch(Exception ex)
                    {
                        SmartApp.LogController.RegisterError(ex);
                    }

                    if(x.XML1 != xml)
                    {
                        headers.Add(x);
                    }
                });

                if (headers.Count > 0)
                {
                    // Dapper runs the update once for each header in the list, all on the supplied
                    // transaction.
                    SmartApp.DTO.ExecuteInTransaction((conn, tran) => {
                        int count = conn.Execute("update [UX_SD_Pay_Headers] set XML1 = @XML1 where ID = @ID", headers, tran);
                    });
                }
            }
            catch (Exception ex)
            {
                string innerMessage = ex.InnerException != null ? ex.InnerException.Message : string.Empty;
                SmartApp.LogController.RegisterError(ex);
            }
        }

        /// <summary>
        /// Called when a document is deleted. Returns true when no detail references the document
        /// or when the deletion succeeded, and false when the deletion is blocked or fails.
        /// </summary>
        public bool DeleteDetailOnDocumentDeletion(string transDocument, string transSerial, long transDocNumber)
        {
            try
            {
                var pendingDetails = SmartApp.DTO.GetDataTable(@"select * from UX_SD_Pay_Details Where TransDocument=@TransDocument and TransSerial=@TransSerial and TransDocNumber = @TransDocNumber", 15,
                                                            SmartApp.DTO.CreateParameter("@TransDocument", transDocument, DbType.String),
                                                            SmartApp.DTO.CreateParameter("@TransSerial", transSerial, DbType.String),
                                                            SmartApp.DTO.CreateParameter("@TransDocNumber", transDocNumber, DbType.Int64)
                                                            );
                if (pendingDetails.Rows.Count == 0) return true;

                // If several details match the document, only the first returned row is handled.
                DataRow row = pendingDetails.Rows[0];

                int pendingDetailId = Convert.ToInt32(row["Id"]);
                int headerID = Convert.ToInt32(row["HeaderID"]);
                bool? internalyRemoved = row["InternalyRemoved"] == DBNull.Value ? (bool?)null : Convert.ToBoolean(row["InternalyRemoved"]);
                // A detail already flagged InternalyRemoved is not deleted again. The conflict is
                // logged and false is returned.
                if (internalyRemoved == true)
                {
                    SmartApp.Logger.Error(string.Format("A dossier ({0}) do pendente que vai ser eliminado já foi anteriormente elminado automaticamente", pendingDetailId) +
                        string.Format("o pendente  Document = {0}, Serie= {1}, DocNumber={2} não pôde ser eliminado da tabela UX_SD_Pay_Details", transDocument, transSerial, transDocNumber));
                    return false;
                }

                var header = SmartApp.DTO.GetDataTable("Select * from UX_SD_Pay_Headers where ID = @ID", 15, SmartApp.DTO.CreateParameter("@ID", headerID, DbType.Int32));

                DataRow drHeader = header.Rows.Count > 0 ? header.Rows[0] : null;
                if (drHeader != null)
                {
                    byte? dbid = drHeader["PaySetInID"] == DBNull.Value ? (byte?)null : Convert.ToByte(drHeader["PaySetInID"]);
                    // A header with PaySetInID 3 blocks the deletion. The detail and header stay
                    // untouched and false is returned.
                    if (dbid == 3)
                    {
                        SmartApp.Logger.Error(string.Format("A dossier ({0}) do pendente que vai ser eliminado está em processamento na PBL", pendingDetailId) +
                            string.Format("o pendente  Document = {0}, Serie= {1}, DocNumber={2}, PBLHeaderID={3} não pôde ser eliminado da tabela UX_SD_Pay_Details", transDocument, transSerial, transDocNumber, headerID));
                        return false;
                    }
                }

                int dossierCount = 0;

                if (drHeader != null)
                {
                    // Counts all of the header's details, including the one being deleted and any
                    // inactive ones, because no Active filter is applied.
                    dossierCount = Convert.ToInt32(SmartApp.DTO.ExecuteScalar("Select COUNT(*) from UX_SD_Pay_Details where HeaderID = @HeaderID", 15, SmartApp.DTO.CreateParameter("@HeaderID", headerID, DbType.Int32)));
                }

                // The header goes only when this detail is its last one. For example, a header
                // with 3 details gives a count of 3, so only the detail is removed.
                var deleteHeader = drHeader != null && dossierCount == 1;

                try
                {
                    // Both deletes run as one batch command. @HeaderID is always supplied, even
                    // when the header statement is not appended.
                    string query = "delete from UX_SD_Pay_Details where ID = @Id";
                    if (deleteHeader)
                    {
                        query += "; delete from UX_SD_Pay_Headers where Id = @HeaderID";
                    }
                    query += ";";
                    var cmdCount = SmartApp.DTO.ExecuteCommandCommandWithAffectedRows(query, 15,
                                                                        SmartApp.DTO.CreateParameter("@Id", pendingDetailId, DbType.Int32),
                                                                        SmartApp.DTO.CreateParameter("@HeaderID", headerID, DbType.Int32));

                }
                catch (Exception ex0)
                {
                    SmartApp.Logger.Error(ex0, "Error deleting from UX_SD_Pay_Details. " + string.Format("Document = {0}, Serie= {1}, DocNumber={2}", transDocument, transSerial, transDocNumber) + ". " + ex0.Message + "  " + ex0.StackTrace);
                    return false;
                }
                // Runs only after a successful delete that also removed the header, using the
                // header row read before the delete.
                if (deleteHeader)
                {
                    int dbid = drHeader["PaySetInID"] == DBNull.Value ? 0 : Convert.ToInt32(drHeader["PaySetInID"]);
                    string insertParameter = drHeader["InsertParameters"] == DBNull.Value ?  null : Convert.ToString(drHeader["InsertParameters"]);
                    if (dbid == 1)
                    {
                        if (!string.IsNullOrEmpty(insertParameter))
                        {
                            try
                            {
                                var mb = Newtonsoft.Json.JsonConvert.DeserializeObject<MBReference>(insertParameter);
                                if (mb != null)
                                {
                                    if (!string.IsNullOrEmpty(mb.Reference))
                                    {
                                        // Reference must parse as an integer. A failure is caught
                                        // below, and the method still returns true because the
                                        // detail is already gone.
                                        bool result = new MBHelper(SmartApp).DeleteMbRefences(new List<int> { Convert.ToInt32(mb.Reference) });

                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                SmartApp.Logger.Error(ex, "Error deleting unused MBReferences. " + string.Format("HeaderID={0}. {1}  {2}", headerID, ex.Message, ex.StackTrace));
                            }
                        }
                    }
                }
                // Chooses the log text according to whether the header was removed too.
                string msg = deleteHeader ? string.Format("Successfully Deleted Detail ID={0} and Header ID={1}", pendingDetailId, headerID) : string.Format("Successfully Deleted Detail ID={0}", pendingDetailId, headerID);
                SmartApp.Logger.Info("DeleteDetailOnDocumentDeletion Event. " + msg + ". " + $"Document = {transDocument}, Serie= {transSerial}, DocNumber={transDocNumber}");

                return true;
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex, $"Error deleting pending document on UX_SD_Pay_Details table. Document = {transDocument}, Serie= {transSerial}, DocNumber={transDocNumber}. {ex.Message}  {ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Builds a one-row sample table with fixed values and no database access. DateSend and
        /// ExpirationDate are computed on each call as today and today plus 30 days, in yyyy-MM-dd
        /// format.
        /// </summary>
        public static DataTable GetDummyDataTableForEmail()
        {
            var dt = new DataTable();
            var idColumn = dt.Columns.Add("Id", typeof(int));
            var docColumn = dt.Columns.Add("Document", typeof(string));
            var clientIdColumn = dt.Columns.Add("ClientId", typeof(int));
            var clientEmailColumn = dt.Columns.Add("ClientName", typeof(string));
            dt.Columns.Add("DateCreation", typeof(string));
            var insertDateColumn = dt.Columns.Add("DateInsert", typeof(string));
            var sendDateColumn = dt.Columns.Add("DateSend", typeof(string)); 
            var expirationDateColumn = dt.Columns.Add("ExpirationDate", typeof(string));
            var referenceColumn = dt.Columns.Add("Reference", typeof(string));
            var amountColumn = dt.Columns.Add("Amount", typeof(string));
            var statusIdColumn = dt.Columns.Add("StatusId", typeof(int));
            var statusColumn = dt.Columns.Add("Status", typeof(int));
            var idAssociatedDossierColumn = dt.Columns.Add("AssociatedDossierId", typeof(string));
            var descriptionColumn = dt.Columns.Add("Description", typeof(string));
            var entityColumn = dt.Columns.Add("Entity", typeof(string));

            var dr = dt.NewRow();
            dr["Id"] = 1;
            dr["Document"] = "VD 12";
            dr["ClientId"] = 123;
            dr["ClientName"] = "Nome Exemplo";
            dr["DateCreation"] = "2024-01-01";
            dr["DateInsert"] = "2024-01-01";
            dr["DateSend"] = DateTime.Now.ToString("yyyy-MM-dd");
            dr["ExpirationDate"] = DateTime.Now.AddDays(30).ToString("yyyy-MM-dd");
            dr["Reference"] = "999999999";
            dr["Amount"] = "10€";
            dr["StatusId"] = 10;
            dr["Status"] = 5;
            dr["AssociatedDossierId"] = "1";
            dr["Description"] = "Ok";
            dr["Entity"] = "12345";
            dt.Rows.Add(dr);

            return dt;
        }
        /// <summary>
        /// Closes open headers of one provider that have PaySetInID 3, skipping the IDs in
        /// HeadersWithAllDetailsWithPendingStatus. Their status-0 details are set to status 3.
        /// Returns the closed header IDs and text lines describing status-3 details of other
        /// parties. Errors are logged and whatever was collected up to then is returned.
        /// </summary>
        public Tuple<List<int>,List<string>> CloseDossiersSettledOutsidePay(PayProvider provider)
        {
            var ret = new List<int>();
            var idsToDelete = new List<string>();
            // The enum's integer value is used as PayProviderID in every query below.
            var statusId =Convert.ToInt32(provider);
            try
            {
                if (SmartApp.Debug)
                {
                    // The trace count covers open PaySetInID 3 headers of every provider whose ID
                    // is not 3, not only the requested provider.
                    Debug(string.Format("CloseDossiersSettledOutsidePay to provider {0}, status specified={1}, total Count of records to evaluate={2}", provider, statusId, SmartApp.DTO.ExecuteScalar(@"Select count(*) from UX_SD_Pay_Headers Where PaySetInID=3 and Active=1 and Closed=0 and PayProviderID != 3")));

                    VerifyIfReferenceStillExists(statusId);

                }

                string SQLHeaderqueryToFindSettledDetails = $@"Select Id, PartyID from UX_SD_Pay_Headers Where PaySetInID=3 and Active=1 and Closed=0 and PayProviderID = {statusId}";
                DataTable paidHeaders = SmartApp.DTO.GetDataTable(SQLHeaderqueryToFindSettledDetails);

                Debug("Found Closable Headers:" + Environment.NewLine + SQLHeaderqueryToFindSettledDetails + Environment.NewLine + "Result count: " + Environment.NewLine + DataTableToString(paidHeaders));

                var localHeaders = HeadersWithAllDetailsWithPendingStatus();
                Debug("Dossiers só com DetailPayStatus=0 (open): " + (localHeaders.Count == 0 ? "EMPTY" : string.Join(",", localHeaders)) + ".");
                // A header stays a candidate only if its Id is absent from the set returned by
                // HeadersWithAllDetailsWithPendingStatus.
                var candidates = paidHeaders.Rows.Cast<DataRow>().Where(row => !localHeaders.Contains(Convert.ToInt32(row["Id"]))).ToList();

                // With no candidates, two empty lists are returned and no update runs.
                if(candidates.Count == 0)
                {
                    Debug("No headers with status 0 on details with associated MBReference found.");
                    return Tuple.Create(ret, idsToDelete);
                }

                // Comma lists for the IN clauses. For example, header 5 with party 7 and header 9
                // with party 8 give "5,9" and "7,8". Repeated parties are listed once.
                string headers = string.Join(",", candidates.Select(x => Convert.ToInt32(x["Id"])));
                string outsidePartyIds = string.Join(",", candidates.Select(x => Convert.ToInt32(x["PartyID"])).Distinct());
                // One batch closes the headers and moves their details from status 0 to 3, but
                // only details whose PartyID is among the candidates' parties.
                string querytoUpdateDetails = $"Update UX_SD_Pay_Headers set Closed=1, DataUpd = dbo.Sysdate() Where Id in ({headers});" +
                    $"Update UX_SD_Pay_Details set UX_SD_Pay_Details_PayStatus_ID = 3 where HeaderID in ({headers}) and UX_SD_Pay_Details_PayStatus_ID = 0 " +
                    $" and PartyID in ({outsidePartyIds}); ";

                var updatedRows = SmartApp.DTO.ExecuteCommandCommandWithAffectedRows(querytoUpdateDetails);
                Debug(string.Format(@"Query: {0}{1}{2}affected rows: {3}", Environment.NewLine, querytoUpdateDetails, Environment.NewLine, updatedRows));

                if (SmartApp.Debug)
                {
                    string querySelectDetailsAftterUpdate = @"Select * from UX_SD_Pay_Details where HeaderID in (" + headers + $@") and UX_SD_Pay_Details_PayStatus_ID = 3 and PartyID in ({outsidePartyIds})";
                    DataTable paidDetailsAftterUpdate = SmartApp.DTO.GetDataTable(querySelectDetailsAftterUpdate);
                    Debug("Details updates of above headers after UPDATE was executed :" + Environment.NewLine + DataTableToString(paidDetailsAftterUpdate));
                }

                // Re-reads which candidates are now closed. These IDs become the first list
                // returned.
                string queryClosedHeaders = $@"Select ID, InsertParameters from UX_SD_Pay_Headers where Closed=1 and PaySetInID=3 and Active=1 and PayProviderID != 3 and ID in ({headers})";
                var paidHeadersIds = SmartApp.DTO.GetDataTable(queryClosedHeaders);

                 ret = paidHeadersIds.Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x["ID"])).ToList();
                Debug("Changed headers closing:" + Environment.NewLine + queryClosedHeaders + Environment.NewLine + "Result: " + (ret.Count == 0 ? "EMPTY" : string.Join(",", ret)) + ".");
                // Only for MB are the closed headers' reference numbers collected and deleted
                // through MBHelper in a single call.
                if (provider == PayProvider.MB)
                {
                    var mbIds = new List<int>();

                    foreach(DataRow row in paidHeadersIds.Rows)
                    {
                        string reference = row["InsertParameters"] == DBNull.Value ? null : Convert.ToString(row["InsertParameters"]);
                        if (!string.IsNullOrEmpty(reference))
                        {
                            try
                            {
                                // TryParse skips references that are missing or non-numeric. A
                                // JSON error is logged for that row and the loop goes on to the
                                // next.
                                if (int.TryParse(Newtonsoft.Json.JsonConvert.DeserializeObject<MBReference>(reference)?.Reference, out int value))
                                {
                                    mbIds.Add(value);
                                }
                            }
                            catch(Exception ex)
                            {

                                SmartApp.Logger.Error(ex, string.Format("Error CloseDossiersSettledOutsidePay {0}", row["Id"]));
                            }
                        }

                    }

                    if(mbIds.Count > 0)
                    {
                        bool deleted = new MBHelper(SmartApp).DeleteMbRefences(mbIds);

                        Debug($"mbIds to Delete: {string.Join(",", mbIds)} Deleted = {deleted}");
                    }
                    else
                    {
                        Debug("No mb references to delete");
                    }


                }

                // Lists status-3 details under these headers whose party is not among the
                // candidates' parties. Each one becomes a tab-separated line that is logged and
                // returned. A missing DueAmount reads as 0.
                if (provider == PayProvider.MB || provider == PayProvider.PayByLink)
                {
                    string querySelectDetailsAftterUpdateAndNewValueStills3 = @"Select ID, HeaderID, Document, PartyID, DueAmount from UX_SD_Pay_Details where UX_SD_Pay_Details_PayStatus_ID = 3 and HeaderID in (" + headers + $@") and PartyID not in ({outsidePartyIds})";

                    DataTable paidDetailsAftterUpdateAndNewValueStills3 = SmartApp.DTO.GetDataTable(querySelectDetailsAftterUpdateAndNewValueStills3);
                    Debug("Details that stilled with status=3, after the Update and were not inserted using Process Payments (query query with different party), will be converted to manual payments :" + Environment.NewLine + querySelectDetailsAftterUpdateAndNewValueStills3 + Environment.NewLine + "Result count: " + Environment.NewLine + DataTableToString(paidDetailsAftterUpdateAndNewValueStills3));

                    foreach (DataRow detailRow in paidDetailsAftterUpdateAndNewValueStills3.Rows)
                    {
                        int id = Convert.ToInt32(detailRow["Id"]);
                        string headerIds = string.Join(", ", candidates.Where(x => Convert.ToInt32(x["PartyID"]) == id).Select(x => Convert.ToString(x["ID"])));
                        double dueAmount = detailRow["DueAmount"] == DBNull.Value ? 0d : Convert.ToDouble(detailRow["DueAmount"]);
                        idsToDelete.Add(string.Format("\t\tId={0}\tDocument={1}\tHeaders={2}", id, detailRow["Document"], headerIds) + string.Format(", Provider={0}, Amount={1}", provider == PayProvider.MB ? "MB" : "PayByLink", dueAmount));
                    }

                    idsToDelete.ForEach(Info);
                }

                // Written on every run that reaches this point, whether or not SmartApp.Debug is
                // set.
                SmartApp.Logger.Info(string.Format("CloseDossiersSettledOutsidePay to provider {0}, headers={1}, closed headers={2}", provider, headers, string.Join(",", ret)));
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex, "Erro CloseDossiersSettledOutsidePay. " + ex.Message + " InnerException = " + ex.InnerException?.Message + " StackTrace = " + ex.StackTrace + ".");
            }

            return Tuple.Create(ret, idsToDelete);
        }

        /// <summary>
        /// Only reads the provider's open PaySetInID 3 headers and dumps them to the trace log.
        /// Nothing is changed, and errors are logged without being thrown.
        /// </summary>
        private void VerifyIfReferenceStillExists(int statusId)
        {
            try
            {
                var query1 = $@"Select ID, PartyID, PayProviderID, InsertParameters, XML1 from UX_SD_Pay_Headers where PaySetInID=3 and Active=1 and Closed=0 and PayProviderID = {statusId}";
                var dt = SmartApp.DTO.GetDataTable(query1);
                Debug("Open headers of the provider:" + Environment.NewLine + DataTableToString(dt));
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex, "Erro VerifyIfReferenceStillExists. " + ex.Message);
            }
        }

        /// <summary>
        /// Writes only when SmartApp.Debug is set. Arguments such as DataTableToString output are
        /// still built by the caller before this check.
        /// </summary>
        private void Debug(string message)
        {
            if (SmartApp.Debug)
            {
                SmartApp.Logger.Info("Trace" + message);
            }
        }

        /// <summary>
        /// Returns a marker text for a null or empty table. Otherwise it gives a count-and-columns
        /// line followed by one pipe-joined line per row. For example, a row (5, DBNull) gives
        /// "5|[NULL]". The trailing newline is trimmed.
        /// </summary>
        private static string DataTableToString(DataTable dataTable)
        {
            if (dataTable == null)
                return "[DataTable is null]";
            if (dataTable.Rows.Count == 0)
                return "[EmptyDatatable]";

            StringBuilder sb = new StringBuilder();
            var strBuilder = sb.AppendLine(string.Format(@"Item Count = {0}; Columns = {1}", dataTable.Rows.Count, string.Join("|", dataTable.Columns.Cast<System.Data.DataColumn>().Select(x => x.ColumnName))));

            foreach (System.Data.DataRow row in dataTable.Rows)
            {
                var strB = sb.AppendLine(string.Join("|", row.ItemArray.Select(x =>
                {
                    return (x == null || x == DBNull.Value) ? "[NULL]" : Convert.ToString(x);
                })));
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Returns the header IDs from the session temporary table #Candidates that have at least
        /// one detail whose status is not 0. If the query fails, the error is logged and an empty
        /// set is returned, so the caller excludes no header.
        /// </summary>
        private HashSet<int> HeadersWithAllDetailsWithPendingStatus()
        {
            HashSet<int> ret = new HashSet<int>();
            try
            {
                DataTable candidates = SmartApp.DTO.GetDataTable(@"Select Distinct UX_SD_Pay_Details.HeaderID from #Candidates inner join UX_SD_Pay_Details
                            on #Candidates.HeaderID = UX_SD_Pay_Details.HeaderID where UX_SD_Pay_Details_PayStatus_ID not in (0)");
                foreach (DataRow row in candidates.Rows)
                    ret.Add(Convert.ToInt32(row["HeaderID"]));

            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex, "Erro HeadersWithAllDetailsWithPendingStatus. " + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Adds the "Tracking - " prefix and logs whether or not SmartApp.Debug is set.
        /// </summary>
        private void Info(string message)
        {
            SmartApp.Logger.Info("Tracking - " + message);
        }
    }
}
