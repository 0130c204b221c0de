/*
 * Loads direct-debit payment details that need attention and shows them in the panel's processing
 * grid, grouped by customer. Provider picks the source of the rows. For RECEIPTSREJECTED and
 * CLOSURE, LoadDossier reads every enabled direct-debit header for the provider that has stored
 * XML. For PAYLAND, SelectProcessingDossier reads a chosen payment status report file, finds the
 * original header it answers and builds one DDDetailResponse per transaction. Both paths end in
 * LoadProcessing, which rebuilds _DSProcessing, and LoadGrid then hands that list to the grid.
 * FormLoad must run before any of this, because every query goes through SmartApp and Provider.
 */
using NLog;
using SmartFramework.Core.Extensions;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Views.UserControls;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Models.CustomerPaymentStatusReport;
using TelbeLio.Models.Grid;
using Smart_Sage50C_PayEntities = SmartFramework.Sage50c.EF.Data.Smart_Sage50C_PayEntities;
using Document = TelbeLio.Models.CustomerPaymentStatusReport.Document;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static VBA.Constants;
using SmartFramework.Core.Utilities;

namespace TelbeLio.Sage50c.Forms.UserControls.ReadDossier
{
    /// <summary>
    /// Panel de carga del fichero de respuesta
    /// </summary>
    public partial class ReadDossierStart : WizardPanel
    {
        /// <summary>
        /// Dispose only disposes this container when it is non-null, and InitializeComponent never
        /// assigns it, so it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TextBox txtRuleNumber;
        private Label lblRuleNumber;
        private Panel panel1;
        private NewDossierGrid datagridProcessing;
        private Panel panel2;
        private Button btnProcess;
        private TelbeLio.Sage50c.Components.ComboBoxReceiptDate comboBoxReceiptDate;
        private Label lblReceiptDate;

        /// <summary>
        /// Set by FormLoad. It is the source of the EF connection, the ADO provider, the logger and
        /// the message boxes used by every loading method.
        /// </summary>
        private ISmartApp SmartApp { get; set; }
        /// <summary>
        /// Set by FormLoad. It chooses the load path in btnProcess_Click and LoadPanel, and
        /// LoadDossier compares it, cast to int, with each header's Process column.
        /// </summary>
        private PayProvider Provider { get; set; }

        /// <summary>
        /// ListGrid dsProcessing
        /// </summary>
        public List<GridObj> _DSProcessing = new List<GridObj>();

        /// <summary>
        /// Read straight from the grid on each access, so it reflects whatever the grid currently
        /// holds rather than _DSProcessing.
        /// </summary>
        public List<DefaultGridObj> DataGridProcessingDefaultData => datagridProcessing.GetDataGridProcessingDefaultData();

        /// <summary>
        /// Unboxes the combo's SelectedValue directly as ReceiptDateType on every read.
        /// </summary>
        public ReceiptDateType ReceiptDateType =>
            (ReceiptDateType)comboBoxReceiptDate.SelectedValue;

        /// <summary>
        /// Reset to null at the start of each file selection and set only after the chosen file
        /// deserializes to a non-null Document.
        /// </summary>
        public Document ProcessingFile { get; set; } = null;
        /// <summary>
        /// Holds the exact text read from the selected file, stored together with ProcessingFile.
        /// It can only be set inside this class.
        /// </summary>
        public string ProcessingFileXml { get; private set; } = null;
        /// <summary>
        /// -1 means no original header has been matched. SelectProcessingDossier resets it to -1
        /// first and sets it to the matched header ID.
        /// </summary>
        public int OriginalHeaderID { get; set; } = -1;

        /// <summary>
        /// Only builds the controls. SmartApp and Provider stay unset until FormLoad is called.
        /// </summary>
        public ReadDossierStart()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the application and provider for the later queries. It must be called before
        /// LoadPanel or the process button are used.
        /// </summary>
        public void FormLoad(ISmartApp smartApp, PayProvider provider)
        {
            SmartApp = smartApp;

            Provider = provider;

            // The grid gets the same application object so that it can run its own queries.
            datagridProcessing.SmartApp = SmartApp;
        }

        /// <summary>
        /// Carga el fichero de referencia de envio que se procesará
        /// </summary>
        private void LoadDossier()
        {
            // A fresh context over SmartApp.EF(), disposed as soon as the headers and responses
            // are built.
            using (Smart_Sage50C_PayEntities dbEntities = new Smart_Sage50C_PayEntities(SmartApp.EF()))
            {
                // Keeps only headers that are enabled, of the DD type, whose Process matches the
                // current Provider, and that have XML. ToList materializes them before
                // LogDDReturnResponses opens its own context.
                List<UX_SD_Pay_Headers> uxSDPayHeadersLst = dbEntities.UX_SD_Pay_Headers.Where(w => w.Enabled && w.UX_SD_Pay_Headers_Type_ID == (int)SmartFramework.Sage50c.EF.Enums.UX_SD_Pay_Headers_Type.DD && (int)w.Process == (int)Provider && w.XML != null).ToList();
                // Produces one response for every enabled detail of these headers. Each response's
                // PartID is the party, which makes every such party pass LoadProcessing's response
                // check.
                List<DDDetailResponse> errorResponses = LogDDReturnResponses(uxSDPayHeadersLst);

                //Cargamos en el ListGrid
                LoadProcessing(uxSDPayHeadersLst, errorResponses);
            }
        }

        /// <summary>
        /// Log de los resultados del registro
        /// </summary>
        /// <returns></returns>
        private List<DDDetailResponse> LogDDReturnResponses(List<UX_SD_Pay_Headers> UX_SD_Pay_Headers_LogData)
        {
            // Returned as is; with a null or empty header list it stays empty.
            List<DDDetailResponse> responses = new List<DDDetailResponse>();

            using (Smart_Sage50C_PayEntities dbEntities = new Smart_Sage50C_PayEntities(SmartApp.EF()))
            {
                // The description for code 1 is looked up once, before the loop. The same tuple
                // fills ErrorCode (Item1) and ErrorCodeType (Item2) of every response built below.
                DDHelper helper = new DDHelper(SmartApp);
                var getSepaErrorCodeDescriptionByCode = helper.GetSepaErrorCodeDescriptionByCode(1);

                // A null header list is treated as empty instead of throwing.
                foreach (var item in UX_SD_Pay_Headers_LogData ?? Enumerable.Empty<UX_SD_Pay_Headers>())
                {
                    // One query per header. Each enabled detail adds a response keyed by its
                    // PartyID, with Success and Message left at their defaults. In LoadProcessing
                    // a response with Success false always passes the filter, so every such detail
                    // is shown.
                    dbEntities.UX_SD_Pay_Details.Where(w => w.Enabled && w.UX_SD_Pay_Headers_ID == item.ID).ToList()
                        .ForEach(f =>
                        {
                            responses.Add(new DDDetailResponse { PartID = f.PartyID, ErrorCode = getSepaErrorCodeDescriptionByCode.Item1, ErrorCodeType = getSepaErrorCodeDescriptionByCode.Item2});
                        });
                }
            }

            // Responses are in header order, then in query order within each header; duplicates
            // per party are kept.
            return responses;
        }
        
        /// <summary>
        /// Selección del fichero que va a ser procesado y información de este.
        /// </summary>
        /// <returns></returns>
        private bool SelectProcessingDossier()
        {
            // Becomes false only when an exception is caught. Cancelling the dialog or picking an
            // invalid file still returns true.
            bool success = true;
            Document processingFile = null;
            try
            {
                var result = DialogResult.Cancel;
                string filePath = string.Empty;

                // Cleared before the dialog opens, so a cancelled or failed selection leaves no
                // state from the previous file.
                ProcessingFile = null;
                ProcessingFileXml = null;
                OriginalHeaderID = -1;

                // FileName is read before the dialog is disposed, and the result decides whether
                // anything further happens.
                using (var openFileDialog = new OpenFileDialog())
                {
                    result = openFileDialog.ShowDialog();
                    filePath = openFileDialog.FileName;
                }

                // On cancel nothing touches _DSProcessing, so the LoadGrid that follows in
                // btnProcess_Click shows whatever the previous load left there.
                if (result == DialogResult.OK)
                {
                    // A path that doesn't exist is skipped with no message.
                    if (System.IO.File.Exists(filePath))
                    {
                        // The whole file is read as one string. The same text is deserialized and
                        // kept in ProcessingFileXml.
                        string fileString = System.IO.File.ReadAllText(filePath);

                        //Deserializar el fichero seleccionado
                        processingFile = XMLStringSerializer.XmlDeserializeFromString<Document>(fileString);

                        // A null result from deserialization leads to the
                        // ErrorInvalidTransmitterReceptorFile message, and nothing is loaded.
                        if (processingFile != null)
                        {
                            //Guardar Xml y objeto seleccionado
                            ProcessingFile = processingFile;
                            // Both values are stored before the original header is searched. They
                            // stay set even if no header matches or a later step throws.
                            ProcessingFileXml = fileString;

                            //Obtenemos el HeaderID que contiene el IID de la cabecera original.
                            UX_SD_Pay_Headers uxSDPayHeader = null;
                            // A separate context used only to find the original header; it is
                            // disposed before loading starts.
                            using (var dbEntities = new Smart_Sage50C_PayEntities(SmartApp.EF()))
                            {
                                // Candidates are enabled DD headers whose MessageId equals the
                                // report's OrgnlMsgId. The provider is not filtered here, and the
                                // database collation decides case sensitivity.
                                List<int> uxSDPayHeaders = dbEntities.UX_SD_Pay_Headers
                                    .Where(w => w.Enabled && w.UX_SD_Pay_Headers_Type_ID == (int)SmartFramework.Sage50c.EF.Enums.UX_SD_Pay_Headers_Type.DD
                                        && w.MessageId == processingFile.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlMsgId)
                                        .Select(x => x.ID).ToList();

                                // Each candidate ID is fetched again and has its own stored XML
                                // checked.
                                foreach (int headerID in uxSDPayHeaders ?? Enumerable.Empty<int>())
                                {
                                    // The row is re-read with the Enabled check; a null row is
                                    // skipped.
                                    UX_SD_Pay_Headers uxSDPayHeader_currentRow = dbEntities.UX_SD_Pay_Headers.FirstOrDefault(w => w.Enabled && w.ID == headerID);

                                    if (uxSDPayHeader_currentRow != null)
                                    {
                                        // The stored XML is decrypted with
                                        // CryptoUtility.GenericKey and parsed as a direct-debit
                                        // initiation document.
                                        TelbeLio.Models.DirectDebitTransaction.Document ddTransaction = XMLStringSerializer.XmlDeserializeFromString<TelbeLio.Models.DirectDebitTransaction.Document>(CryptoUtility.Decrypt(uxSDPayHeader_currentRow.XML, CryptoUtility.GenericKey));

                                        if (ddTransaction != null)
                                        {
                                            // A case-insensitive comparison of the decrypted group
                                            // header MsgId with OrgnlMsgId. The first candidate
                                            // that matches wins and the loop stops.
                                            if(ddTransaction.CstmrDrctDbtInitn.GrpHdr.MsgId.ToLower() == processingFile.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlMsgId.ToLower())
                                            {
                                                uxSDPayHeader = uxSDPayHeader_currentRow;
                                                break;
                                            }
                                        }
                                    } 
                                }
                                    
                            }

                            // With no matching header the same ErrorOriginalFileCheck message is
                            // shown as for a wrong prefix, and nothing is loaded.
                            if(uxSDPayHeader != null)
                            {
                                //Guardar ID de la cabecera original General Pay
                                OriginalHeaderID = uxSDPayHeader.ID;

                                //Comprobar que no se ha procesado anteriormente el fichero cargado.
                                if (processingFile.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlMsgId.ToLower().StartsWith("dd-"))
                                {
                                    //Comprobar el resultado de la verificación.
                                    string msgId = processingFile.CstmrPmtStsRpt.GrpHdr.MsgId;
                                    // Looks up earlier processing records by the report's own
                                    // GrpHdr.MsgId, not by the original message id. An empty list
                                    // means this file has not been processed before.
                                    List<UxSDPayResponses> logFileProcesse = new SQL(SmartApp).GetUniquePayHeadersIdResponses(msgId);
                                    // First processing goes straight to loading. It builds the
                                    // responses, decides the transaction mode, and loads only the
                                    // matched header.
                                    if (logFileProcesse.Count == 0)
                                    {
                                        List<DDDetailResponse> errors = XMLTOCustomPaymentStatusReport(processingFile);
                                        bool isTransaction = IsTransactionFile(uxSDPayHeader.ID, msgId);
                                        LoadProcessing(new List<UX_SD_Pay_Headers> { uxSDPayHeader }, errors, isTransaction);
                                    }
                                    else
                                    {
                                        // Builds one line per earlier processing from
                                        // InfoProcessedFileIDs, replacing [msgID], [HeaderID],
                                        // [Date] and [br].
                                        string logInfo = string.Join(Environment.NewLine, logFileProcesse
                                            .Select(c => Global.InfoProcessedFileIDs
                                                .Replace("[msgID]", c.MsgId)
                                                .Replace("[HeaderID]", c.HeaderID.ToString())
                                                .Replace("[Date]", c.Date.ToString())
                                                .Replace("[br]", Environment.NewLine)));

                                        // Answering Yes repeats exactly the first-time path and
                                        // logs the decision. Answering No loads nothing, so the
                                        // grid keeps its previous rows.
                                        if (SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoSelecteFileHasBeenProcessed
                                            .Replace("[Info]", logInfo)
                                            .Replace("[br]", Environment.NewLine), vbYesNo | vbExclamation, MessageBoxCaption) == VBA.VbMsgBoxResult.vbYes)
                                        {
                                            //Continuar.
                                            SmartApp.Logger.Info("The decision has been taken to reprocess the check file with IID: " + processingFile.CstmrPmtStsRpt.GrpHdr.MsgId.ToLower());
                                            List<DDDetailResponse> errors = XMLTOCustomPaymentStatusReport(processingFile);
                                            bool isTransaction = IsTransactionFile(uxSDPayHeader.ID, msgId);
                                            LoadProcessing(new List<UX_SD_Pay_Headers> { uxSDPayHeader }, errors, isTransaction);
                                        }
                                    }
                                }
                                else
                                {
                                    // Reached when OrgnlMsgId does not start with "dd-", checked
                                    // without regard to case. It shows the same message as a
                                    // missing original header.
                                    VBA.VbMsgBoxResult exceptionResult = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorOriginalFileCheck, vbExclamation, MessageBoxCaption);
                                }
                            }
                            else
                            {
                                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorOriginalFileCheck, vbExclamation, MessageBoxCaption);
                            }
                        }
                        else
                        {
                            // The file was read but did not deserialize into a status report.
                            SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorInvalidTransmitterReceptorFile, vbExclamation, MessageBoxCaption);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from file reading, decryption, parsing or queries ends up here.
                // ProcessingFile and OriginalHeaderID keep whatever was already assigned.
                success = false;
                string message = $"Error: {e.Message}, Inner Error: {e.InnerException?.Message ?? string.Empty }, Stack Trace: {e.StackTrace}";
                SmartApp.Logger.Error(e, message);
                VBA.VbMsgBoxResult exceptionResult = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorReadingDDReturn, vbExclamation, MessageBoxCaption);
            }

            // btnProcess_Click, the caller shown, discards this value.
            return success;
        }

        /// <summary>
        /// Identifica si el XML de fichero de remesa se ha cargado como fichero Transaccions o Check
        /// </summary>
        /// <param name="headerId"></param>
        /// <param name="originalHeaderMsgId"></param>
        /// <returns></returns>
        private bool IsTransactionFile(int headerId, string originalHeaderMsgId)
        {
            // Counts headers of type ID 5 whose XML becomes the id after the exact pain.002.001.03
            // Document opening plus <IID> is removed and everything from </IID> on is cut. Spaces
            // are stripped on both sides. For example, a stripped text of "DD-12 34</IID>..."
            // gives charindex 9, and substring(...,0,9) returns the 8 characters "DD-12 34", which
            // become "DD-1234". That matches a parameter of "DD-12 34" or "DD-1234". The headerId
            // parameter is not used in the where clause.
            var totalUniqueFilesPresented = SmartApp.DTO.ExecuteScalar<int>(
               @"
                  declare @headerId int = @headerId_Param; 
                  select COUNT(*) from UX_SD_Pay_Headers 
                  where 
	                UX_SD_Pay_Headers_Type_ID = 5 and 
	                replace(substring(replace(UX_SD_Pay_Headers.XML,'<Document xmlns=""urn:iso:std:iso:20022:tech:xsd:pain.002.001.03"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><IID>',''),0,charindex('</IID>', 
	                replace(UX_SD_Pay_Headers.XML,'<Document xmlns=""urn:iso:std:iso:20022:tech:xsd:pain.002.001.03"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><IID>',''))),' ','')
	                =REPLACE(@originalHeaderMsgId_Param, ' ','');",
               new { headerId_Param = headerId, originalHeaderMsgId_Param = originalHeaderMsgId }, 30);

            // True when at least one such header exists. In that case LoadProcessing loads every
            // enabled detail of the header instead of only the parties that have responses.
            return totalUniqueFilesPresented > 0;
        }

        /// <summary>
        /// Carga valores en la instancia de la clase Document a partir de XML
        /// </summary>
        /// <returns>Lista de las tasas con error en el fichero XML</returns>
        private List<DDDetailResponse> XMLTOCustomPaymentStatusReport(Document document)
        {
            // Each transaction status adds one response. A payment group with no transactions adds
            // one message-only response.
            List<DDDetailResponse> responses = new List<DDDetailResponse>();
            // Created before the loop. It is the object added when a group has no transactions,
            // and it is replaced for each transaction below.
            DDDetailResponse response = new DDDetailResponse();
            DDHelper helper = new DDHelper(SmartApp);

            // A document with no OrgnlPmtInfAndSts entries returns an empty list.
            foreach (var item in document.CstmrPmtStsRpt.OrgnlPmtInfAndSts)
            {
                //No se han recibidod líneas y por tanto la carga errónea, revisar el fichero
                if(item.TxInfAndSts.Count == 0)
                {
                    // This response carries only the ErrorDDNoLines message, with no PartID set
                    // and Success false.
                    response.Message = Global.ErrorDDNoLines;
                    responses.Add(response);
                    continue;
                }

                foreach (var tx in item.TxInfAndSts)
                {
                    response = new DDDetailResponse();

                    // OrgnlEndToEndId must parse as an integer; it is read as the party ID. Any
                    // other text gives the message at the end with PartID left at its default.
                    string jsonString = tx.OrgnlEndToEndId;
                    int uxSDPayDetailId = -1;

                    if (int.TryParse(jsonString, out uxSDPayDetailId))
                    {
                        response.PartID = uxSDPayDetailId;

                        //Comprobar que la misión es igual.
                        bool mandateValidation = true;
                        // The value comes from int.TryParse, so only digits reach the query. The
                        // bank account ID is read as AddressAlias and the signature date as
                        // CreateDate.
                        string query = $@"select ID as AddressAlias, SignatureDate as CreateDate from dbo.PartyBankAccount 
                                        where PartyID = {uxSDPayDetailId}";
                        int recordsAffected = 0;
                        int options = -1;
                        // Runs through the ADO main provider. recordsAffected and options are
                        // passed by reference, with options starting at -1.
                        ADODB.Recordset recpay = SmartApp.Engine.DataManager.MainProvider.Execute(query, ref recordsAffected, ref options);
                        // Only the current (first) record's fields are read when several accounts
                        // exist for the party.
                        if (recpay.RecordCount > 0)
                        {
                            // The database value is trimmed and null becomes empty. The file's
                            // MndtId is compared untrimmed, with exact case.
                            string dbMandate = recpay.Fields["AddressAlias"].Value?.ToString()?.Trim() ?? string.Empty;
                            // A null or DBNull signature date skips the date check entirely.
                            DateTime? dbOfSingature = recpay.Fields["CreateDate"].Value == null || recpay.Fields["CreateDate"].Value == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(recpay.Fields["CreateDate"].Value);

                            if (!tx.OrgnlTxRef.MndtRltdInf.MndtId.Equals(dbMandate))
                            {
                                response.Message = "El número de mandato es diferente: \n\nFichero " + tx.OrgnlTxRef.MndtRltdInf.MndtId + " \nBase de datos: " + dbMandate;
                                mandateValidation = false;
                            }

                            if (dbOfSingature != null)
                            {
                                // DateTime.Equals compares full ticks, so a different time of day
                                // also fails. If the mandate check fails too, this message
                                // replaces that one.
                                if (!tx.OrgnlTxRef.MndtRltdInf.DtOfSgntr.Equals(dbOfSingature.Value))
                                {
                                    response.Message = "La fecha del mandato es diferente: \n\nFichero " + tx.OrgnlTxRef.MndtRltdInf.DtOfSgntr.ToString("dd/MM/yyyy") + " \nBase de datos: " + (dbOfSingature == null ? string.Empty : dbOfSingature.Value.ToString("dd/MM/yyyy"));
                                    mandateValidation = false;
                                }
                            }
                        }
                        else
                        {
                            // With no bank account, the same number is looked up as a
                            // UX_SD_Pay_Headers ID. Either way validation fails; only the message
                            // differs.
                            string query2 = string.Format("select * from dbo.UX_SD_Pay_Headers where ID = {0}", uxSDPayDetailId);
                            int count = 0;
                            options = -1;
                            if (SmartApp.Engine.DataManager.MainProvider.Execute(query2, ref count, ref options).RecordCount > 0)
                            {
                                response.Message = $"El número de mandato existe pero no está activo en el sistema.";
                                mandateValidation = false;
                            }
                            else
                            {
                                response.Message = $"El número de mandato {uxSDPayDetailId} no se ha encontrado en la base de datos.";
                                mandateValidation = false;
                            }

                        }

                        // Only transactions whose mandate checks pass get a collection date, error
                        // code and success flag; the others keep Success false.
                        if (mandateValidation)
                        {

                            // Only the first status reason is read. The code is its Rsn.Item.
                            string codigoError = tx.StsRsnInf[0].Rsn.Item;

                            //Asignamos fecha del fichero recibido
                            response.DocumentCreateDate = tx.OrgnlTxRef.ReqdColltnDt;

                            // An empty code skips the lookup and leaves the response unsuccessful
                            // with a message showing the empty code.
                            if (!string.IsNullOrEmpty(codigoError))
                            {
                                // Looks up the description by the code string. The
                                // null-conditional reads leave ErrorCode and ErrorCodeType null
                                // when nothing is found.
                                var item4 = helper.GetSepaErrorCodeDescriptionByCode(codigoError);
                                response.ErrorCode = item4?.Item1;
                                response.ErrorCodeType = item4?.Item2;

                                // Success holds only for the exact code
                                // DDConst.PAY_PROVIDER_RETURN_FILE. Any other code is treated as a
                                // rejection with its description.
                                bool success = codigoError.Equals(DDConst.PAY_PROVIDER_RETURN_FILE);
                                response.Success = success;
                                response.Message = success ? $"Operación correcta." : $"Código : {item4?.Item1.ErrorCodeId}, Descripción: " + (string.IsNullOrEmpty(item4?.Item1.ErrorCodeDescription) ? string.Empty : $"{item4?.Item1.ErrorCodeDescription}");
                            }
                            else
                            {
                                response.Message = "Error al obtener el resultado: " + codigoError;
                            }
                        }
                    }
                    else
                    {
                        response.Message = "No se ha podido obtener la tasa afectada referenciada en el fichero de retorno";
                    }

                    // Every parsed transaction adds exactly one response, whichever branch filled
                    // its message.
                    responses.Add(response);

                }
            }

            return responses;
        }


        /// <summary>
        /// Carga los resultados en el GridList procesados.
        /// </summary>
        /// <param name="uxSDPayHeaders">Listado de las cabeceras generales del pago</param>
        /// <param name="ddDetailResponses">Listado de la respuestas a las tasas asignadas</param>
        private void LoadProcessing(List<UX_SD_Pay_Headers> uxSDPayHeaders, List<DDDetailResponse> ddDetailResponses = null, bool isTransactionFile = false)
        {
            // Cleared first, so each call replaces the customer groups from the previous load
            // instead of adding to them.
            _DSProcessing.Clear();

            // Null entries are dropped, and a null list becomes an empty one, so the lookups below
            // never need a null check on the list.
            ddDetailResponses = ddDetailResponses?.Where(w => w != null).ToList() ?? new List<DDDetailResponse>();
            // Passed as @PartIDs for the in clause, which limits details to parties that have a
            // response unless the file is a transaction file.
            List<long> partIDs = ddDetailResponses.Select(s => s.PartID).ToList();

            // The first pass covers details linked to sale transactions; the second pass below
            // covers ledger-account details with the same rules.
            uxSDPayHeaders.ForEach(uxSDPayHeader =>
            {
                // In transaction mode all enabled details of the header are returned. Otherwise
                // only those whose PartyID is in partIDs are returned.
                new SQL(SmartApp).GetDetailsWithSaleTransaction(isTransactionFile == false ? $"where UX_SD_Pay_Details.Enabled = 1 and UX_SD_Pay_Headers_ID = @HeaderId and UX_SD_Pay_Details.PartyID in @PartIDs" : $"where UX_SD_Pay_Details.Enabled = 1 and UX_SD_Pay_Headers_ID = @HeaderId", 
                        new { HeaderId = uxSDPayHeader.ID, PartIDs = partIDs })
                    .Select(x => new
                    {
                        Detail = x,
                        Document = x.ToSaleTransaction(),
                        PartyOrganizationName = x.PartyOrganizationName,
                        TotalPendingAmount = x.TotalPendingAmount
                    })
                    .ToList().ForEach(TDtata =>
                    {                      
                        // Groups are keyed by customer across all headers and both passes, so
                        // details for one party gather in one GridObj.
                        GridObj DS = _DSProcessing.FirstOrDefault(w => w.CustomerID == TDtata.Detail.PartyID);

                        // When several responses share a party, only the first one found is used.
                        var processResponse = ddDetailResponses?.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault();

                        // A row is kept in transaction mode, or when a response exists and it and
                        // the detail are not both successful. For example, a successful response
                        // with detail Success null is still shown, while Success true on both
                        // skips the row.
                        if (isTransactionFile || (processResponse != null && !(processResponse.Success && TDtata.Detail.Success == true)))
                        {
                            // A group whose CustomerID is zero or negative is not reused, so a new
                            // group is created instead.
                            if (DS == null || DS.CustomerID <= 0)
                            {
                                // The group's Process text is the first response's message, or
                                // null when the party has no response.
                                DS = new GridObj()
                                {
                                    HeaderID = uxSDPayHeader.ID,
                                    CustomerID = TDtata.Detail.PartyID,
                                    CustomerName = TDtata.PartyOrganizationName,
                                    Process = ddDetailResponses == null ? Global.NotProcessed : ddDetailResponses.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault()?.Message,
                                    Documents = new List<GridObjDetail>(),
                                    Xml = uxSDPayHeader.XML,
                                    UX_SD_Pay_Headers_Type_ID = (int)uxSDPayHeader.UX_SD_Pay_Headers_Type_ID,
                                    DocumentCreateDate = processResponse?.DocumentCreateDate
                                };

                                _DSProcessing.Add(DS);
                            }

                            // Transaction-mode rows without a response fall back to a NotProcessed
                            // response with no codes and Success false.
                            DDDetailResponse currentDetailResponse = ddDetailResponses.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault() ?? new DDDetailResponse { Message = Global.NotProcessed };


                            //// sólo agregamos si no hay ya una slinea para el mismo documento y cliente.
                            if (!DS.Documents.Any(a => a.Id == TDtata.Detail.ID))
                            {

                                // DueDays is the whole-day gap from CreateDate to
                                // DeferredPaymentDate; for example, 1 March to 31 March gives
                                // "30". The total amount becomes 0 without a deferred date. The
                                // discounted pending amount falls back to TotalPendingAmount when
                                // the discounted value is null or not above zero.
                                DS.Documents.Add(new GridObjDetail
                                {
                                    Id = Convert.ToInt32(TDtata.Detail.ID),
                                    Check = true,
                                    TryNumber = "1",
                                    Document = TDtata.Detail.Document ?? "",
                                    Doc = TDtata.Detail.TransDocument ?? "",
                                    DocSerie = TDtata.Detail.TransSerial ?? "",
                                    DocNumber = string.Format("{0}", TDtata.Detail.TransDocNumber),
                                    DueDays = (TDtata.Document.DeferredPaymentDate != null && TDtata.Document.CreateDate != null) ? Convert.ToString((TDtata.Document.DeferredPaymentDate - TDtata.Document.CreateDate).Value.Days) : string.Empty,
                                    DocumentDate = TDtata.Document.CreateDate == null ? string.Empty : TDtata.Document.CreateDate.Value.ToString("dd/MM/yyyy"),
                                    DocumentDueDate = TDtata.Document.DeferredPaymentDate == null ? string.Empty : TDtata.Document.DeferredPaymentDate.Value.ToString("dd/MM/yyyy"),
                                    DocumentTotalAmmount = TDtata.Document.DeferredPaymentDate != null ? TDtata.Document.TotalAmount : 0.0,
                                    DocumentPendingAmmount = TDtata.TotalPendingAmount,
                                    DocumentPendingAmmountWithDiscount = TDtata.Detail.DueAmountWithDiscount == null || TDtata.Detail.DueAmountWithDiscount <= 0 ? TDtata.TotalPendingAmount : (double)TDtata.Detail.DueAmountWithDiscount,
                                    DocumentDueAmmount = TDtata.TotalPendingAmount,
                                    DocumentVRef = TDtata.Document.ContractReferenceNumber,
                                    DocumentComments = TDtata.Document.Comments,
                                    Reference = TDtata.Detail.Reference,
                                    UX_SD_Pay_Headers_Type_ID = (int)uxSDPayHeader.UX_SD_Pay_Headers_Type_ID,

                                    CustomerID = TDtata.Detail.PartyID,
                                    CustomerName = TDtata.PartyOrganizationName,

                                    HeaderID = uxSDPayHeader.ID,
                                    Xml = uxSDPayHeader.XML,
                                    Process = currentDetailResponse.Message,
                                    Success = currentDetailResponse.Success,

                                    TransSerial = TDtata.Detail.TransSerial,
                                    TransDocument = TDtata.Detail.TransDocument,
                                    TransDocNumber = TDtata.Detail.TransDocNumber,

                                    ErrorCode = currentDetailResponse.ErrorCode,
                                    ErrorCodeType = currentDetailResponse.ErrorCodeType,

                                    DocumentCreateDate = currentDetailResponse.DocumentCreateDate,

                                    TransactionConverted = TDtata.Document.TransactionConverted,
                                    TransStatus = TDtata.Document.TransStatus,

                                    isRefundFile = isTransactionFile,

                                    //Campos para obtener la forma de pago con descuento.
                                    CashDiscountTermID = TDtata.Detail.CashDiscountTermID,
                                    DiscountDaysPastDue = TDtata.Detail.DaysPastDue == null ? 0 : TDtata.Detail.DaysPastDue.Value,
                                    DiscountPercent = TDtata.Detail.DiscountPercent == null ? 0.0 : TDtata.Detail.DiscountPercent.Value,
                                    DiscountAmount = TDtata.Detail.DiscountAmount == null ? 0.0 : TDtata.Detail.DiscountAmount.Value,
                                });

                            }
                        }

                        // Applies the response-based condition again, without the transaction-mode
                        // shortcut. DS already refers to any group created above.
                        if (processResponse != null && !(processResponse.Success && TDtata.Detail.Success == true))
                        {
                            if (DS == null || DS.CustomerID <= 0)
                            {
                                DS = new GridObj()
                                {
                                    HeaderID = uxSDPayHeader.ID,
                                    CustomerID = TDtata.Detail.PartyID,
                                    CustomerName = TDtata.PartyOrganizationName,
                                    Process = ddDetailResponses == null ? Global.NotProcessed : ddDetailResponses.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault().Message,
                                    Documents = new List<GridObjDetail>(),
                                    Xml = uxSDPayHeader.XML,
                                    UX_SD_Pay_Headers_Type_ID = (int)uxSDPayHeader.UX_SD_Pay_Headers_Type_ID,
                                    DocumentCreateDate = processResponse.DocumentCreateDate
                                };

                                _DSProcessing.Add(DS);
                            }

                            // processResponse was non-null in the check above, so this lookup
                            // finds a response for the party.
                            DDDetailResponse refundDetailResponse = ddDetailResponses.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault();

                            //// sólo agregamos si no hay ya una slinea para el mismo documento y cliente.
                            if (!DS.Documents.Any(a => a.Id == TDtata.Detail.ID))
                            {

                                // Filled like the row above, except that the discounted pending
                                // amount falls back only when null, so a zero value is kept.
                                DS.Documents.Add(new GridObjDetail
                                {
                                    Id = Convert.ToInt32(TDtata.Detail.ID),
                                    Check = true,
                                    TryNumber = "1",
                                    Document = TDtata.Detail.Document ?? "",
                                    Doc = TDtata.Detail.TransDocument ?? "",
                                    DocSerie = TDtata.Detail.TransSerial ?? "",
                                    DocNumber = string.Format("{0}", TDtata.Detail.TransDocNumber),
                                    DueDays = (TDtata.Document.DeferredPaymentDate != null && TDtata.Document.CreateDate != null) ? Convert.ToString((TDtata.Document.DeferredPaymentDate - TDtata.Document.CreateDate).Value.Days) : string.Empty,
                                    DocumentDate = TDtata.Document.CreateDate == null ? string.Empty : TDtata.Document.CreateDate.Value.ToString("dd/MM/yyyy"),
                                    DocumentDueDate = TDtata.Document.DeferredPaymentDate == null ? string.Empty : TDtata.Document.DeferredPaymentDate.Value.ToString("dd/MM/yyyy"),
                                    DocumentTotalAmmount = TDtata.Document.DeferredPaymentDate != null ? TDtata.Document.TotalAmount : 0.0,
                                    DocumentPendingAmmount = TDtata.TotalPendingAmount,
                                    DocumentPendingAmmountWithDiscount = TDtata.Detail.DueAmountWithDiscount == null ? TDtata.TotalPendingAmount : (double)TDtata.Detail.DueAmountWithDiscount,
                                    DocumentDueAmmount = TDtata.TotalPendingAmount,
                                    DocumentVRef = TDtata.Document.ContractReferenceNumber,
                                    DocumentComments = TDtata.Document.Comments,
                                    Reference = TDtata.Detail.Reference,
                                    UX_SD_Pay_Headers_Type_ID = (int)uxSDPayHeader.UX_SD_Pay_Headers_Type_ID,

                                    CustomerID = TDtata.Detail.PartyID,
                                    CustomerName = TDtata.PartyOrganizationName,

                                    HeaderID = uxSDPayHeader.ID,
                                    Xml = uxSDPayHeader.XML,
                                    Process = refundDetailResponse.Message,
                                    Success = refundDetailResponse.Success,

                                    TransSerial = TDtata.Detail.TransSerial,
                                    TransDocument = TDtata.Detail.TransDocument,
                                    TransDocNumber = TDtata.Detail.TransDocNumber,

                                    ErrorCode = refundDetailResponse.ErrorCode,
                                    ErrorCodeType = refundDetailResponse.ErrorCodeType,

                                    DocumentCreateDate = refundDetailResponse.DocumentCreateDate,

                                    TransactionConverted = TDtata.Document.TransactionConverted,
                                    TransStatus = TDtata.Document.TransStatus,

                                    isRefundFile = isTransactionFile,

                                    //Campos para obtener la forma de pago con descuento.
                                    CashDiscountTermID = TDtata.Detail.CashDiscountTermID,
                                    DiscountDaysPastDue = TDtata.Detail.DaysPastDue == null ? 0 : TDtata.Detail.DaysPastDue.Value,
                                    DiscountPercent = TDtata.Detail.DiscountPercent == null ? 0.0 : TDtata.Detail.DiscountPercent.Value,
                                    DiscountAmount = TDtata.Detail.DiscountAmount == null ? 0.0 : TDtata.Detail.DiscountAmount.Value,
                                });

                            }
                        }
                    });
            });

            // The second pass uses the same where clauses and parameters, but reads details
            // through GetDetailsWithCustomerLedgerAccount and maps them with
            // ToCustomerLedgerAccount.
            uxSDPayHeaders.ForEach(uxSDPayHeader =>
            {
                //Cuentas contables que no se han podido convertir a clientes.
                new SQL(SmartApp).GetDetailsWithCustomerLedgerAccount(isTransactionFile == false ? $"where UX_SD_Pay_Details.Enabled = 1 and UX_SD_Pay_Headers_ID = @HeaderId and UX_SD_Pay_Details.PartyID in @PartIDs" : $"where UX_SD_Pay_Details.Enabled = 1 and UX_SD_Pay_Headers_ID = @HeaderId",
                        new { HeaderId = uxSDPayHeader.ID, PartIDs = partIDs })
                    .Select(x => new
                    {
                        Detail = x,
                        Document = x.ToCustomerLedgerAccount(),
                        PartyOrganizationName = x.PartyOrganizationName,
                        TotalPendingAmount = x.TotalPendingAmount
                    })
                    .ToList().ForEach(TDtata =>
                    {
                        // Finds groups created by the first pass too, so a party's ledger rows
                        // join its transaction rows.
                        GridObj DS = _DSProcessing.FirstOrDefault(w => w.CustomerID == TDtata.Detail.PartyID);

                        DDDetailResponse processResponse = ddDetailResponses?.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault();

                        // Uses the same visibility rule as the sale-transaction pass.
                        if (isTransactionFile || (processResponse != null && !(processResponse.Success && TDtata.Detail.Success == true)))
                        {
                            if (DS == null || DS.CustomerID <= 0)
                            {
                                DS = new GridObj()
                                {
                                    HeaderID = uxSDPayHeader.ID,
                                    CustomerID = TDtata.Detail.PartyID,
                                    CustomerName = TDtata.PartyOrganizationName,
                                    Process = ddDetailResponses == null ? Global.NotProcessed : ddDetailResponses.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault()?.Message,
                                    Documents = new List<GridObjDetail>(),
                                    Xml = uxSDPayHeader.XML,
                                    UX_SD_Pay_Headers_Type_ID = (int)uxSDPayHeader.UX_SD_Pay_Headers_Type_ID,
                                    DocumentCreateDate = processResponse?.DocumentCreateDate
                                };

                                _DSProcessing.Add(DS);
                            }

                            // Falls back to NotProcessed when the party has no response, as in the
                            // first pass.
                            DDDetailResponse currentDetailResponse = ddDetailResponses.Where(w => w.PartID == TDtata.Detail.PartyID)?.FirstOrDefault() ?? new DDDetailResponse { Message = Global.NotProcessed };

                            //// sólo agregamos si no hay ya una slinea para el mismo documento y cliente.
                            if (!DS.Documents.Any(a => a.Id == TDtata.Detail.ID))
                            {

                                // Ledger rows get empty comments and leave TransactionConverted,
                                // TransStatus and isRefundFile at their defaults.
                                DS.Documents.Add(new GridObjDetail
                                {
                                    Id = Convert.ToInt32(TDtata.Detail.ID),
                                    Check = true,
                                    TryNumber = "1",
                                    Document = TDtata.Detail.Document ?? "",
                                    Doc = TDtata.Detail.TransDocument ?? "",
                                    DocSerie = TDtata.Detail.TransSerial ?? "",
                                    DocNumber = string.Format("{0}", TDtata.Detail.TransDocNumber),
                                    DueDays = (TDtata.Document.DeferredPaymentDate != null && TDtata.Document.CreateDate != null) ? Convert.ToString((TDtata.Document.DeferredPaymentDate - TDtata.Document.CreateDate).Value.Days) : string.Empty,
                                    DocumentDate = TDtata.Document.CreateDate == null ? string.Empty : TDtata.Document.CreateDate.Value.ToString("dd/MM/yyyy"),
                                    DocumentDueDate = TDtata.Document.DeferredPaymentDate == null ? string.Empty : TDtata.Document.DeferredPaymentDate.Value.ToString("dd/MM/yyyy"),
                                    DocumentTotalAmmount = TDtata.Document.DeferredPaymentDate != null ? TDtata.Document.TotalAmount : 0.0,
                                    DocumentPendingAmmount = TDtata.TotalPendingAmount,
                                    DocumentPendingAmmountWithDiscount = TDtata.Detail.DueAmountWithDiscount == null ? TDtata.TotalPendingAmount : (double)TDtata.Detail.DueAmountWithDiscount,
                                    DocumentDueAmmount = TDtata.TotalPendingAmount,
                                    DocumentVRef = TDtata.Document.ContractReferenceNumber,
                                    DocumentComments = string.Empty,
                                    Reference = TDtata.Detail.Reference,
                                    UX_SD_Pay_Headers_Type_ID = (int)uxSDPayHeader.UX_SD_Pay_Headers_Type_ID,

                                    CustomerID = TDtata.Detail.PartyID,
                                    CustomerName = TDtata.PartyOrganizationName,

                                    HeaderID = uxSDPayHeader.ID,
                                    Xml = uxSDPayHeader.XML,
                                    Process = currentDetailResponse.Message,
                                    Success = currentDetailResponse.Success,

                                    TransSerial = TDtata.Detail.TransSerial,
                                    TransDocument = TDtata.Detail.TransDocument,
                                    TransDocNumber = TDtata.Detail.TransDocNumber,

                                    ErrorCode = currentDetailResponse.ErrorCode,
                                    ErrorCodeType = currentDetailResponse.ErrorCodeType,

                                    DocumentCreateDate = currentDetailResponse.DocumentCreateDate,

                                    //Campos para obtener la forma de pago con descuento.
                                    CashDiscountTermID = TDtata.Detail.CashDiscountTermID,
                                    DiscountDaysPastDue = TDtata.Detail.DaysPastDue == null ? 0 : TDtata.Detail.DaysPastDue.Value,
                                    DiscountPercent = TDtata.Detail.DiscountPercent == null ? 0.0 : TDtata.Detail.DiscountPercent.Value,
                                    DiscountAmount = TDtata.Detail.DiscountAmount == null ? 0.0 : TDtata.Detail.DiscountAmount.Value,
                                });

                            }
                        }

                    });
            });
        }

        /// <summary>
        /// Carga GridList 
        /// </summary>
        public void LoadGrid()
        {
            // Resets the grid's filters, passes the current rows and provider, and switches the
            // grid from the ProcessingGrid type set at design time to SuccessGrid. Then it
            // initializes the grid with fixed flags.
            datagridProcessing.FilterRules = new NewDossierFilterModel();
            datagridProcessing.DSProcessing = _DSProcessing;
            datagridProcessing.Provider = Provider;
            datagridProcessing.GridType = GridType.SuccessGrid;
            datagridProcessing.InitializeProcessingGrid(false, true, true, false, false);
        }

        /// <summary>
        /// The button handler. It first runs CloseDossiersSettledOutsidePay for the provider and
        /// shows any messages it returns in Item2, separated by blank lines.
        /// </summary>
        private void btnProcess_Click(object sender, EventArgs e)
        {
            var closeDossiersSettledOutsidePay = new PayHelper(SmartApp).CloseDossiersSettledOutsidePay(Provider);

            if (closeDossiersSettledOutsidePay.Item2.Count > 0)
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(string.Join(Environment.NewLine + Environment.NewLine, closeDossiersSettledOutsidePay.Item2), vbExclamation, MessageBoxCaption);
            }

            // Only these three providers load data; any other provider skips straight to LoadGrid.
            switch (Provider)
            {
                case PayProvider.RECEIPTSREJECTED:
                    LoadDossier();
                    break;
                case PayProvider.CLOSURE:
                    LoadDossier();
                    break;
                case PayProvider.PAYLAND:
                    SelectProcessingDossier();
                    break;
            }

            // Runs after every path, including a cancelled or failed file selection, so the grid
            // always shows the current _DSProcessing.
            LoadGrid();
        }

        /// <summary>
        /// For RECEIPTSREJECTED and CLOSURE, the top panel with the rule number, the receipt date
        /// and the button is hidden, and processing runs immediately. PAYLAND waits for the button
        /// or for Enter.
        /// </summary>
        public override void LoadPanel()
        {
            base.LoadPanel();

            if(Provider == PayProvider.RECEIPTSREJECTED || Provider == PayProvider.CLOSURE)
            {
                panel1.Visible = false;
                btnProcess_Click(null, null);
            }
        }

        /// <summary>
        /// Adds no checks of its own, so the wizard's base rules alone decide whether the panel is
        /// valid.
        /// </summary>
        public override bool PanelValid()
        {
            return base.PanelValid();
        }

        /// <summary>
        /// Pressing Enter in the rule number box runs the same handler as the process button.
        /// </summary>
        private void RuleNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnProcess_Click(sender, e);
            }
        }

        /// <summary>
        /// Releases the optional components container, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: panel1 docked at the top with the rule number, receipt date and
        /// process button, and panel2 filling the rest with the grid. Control names, label texts
        /// and font names come from StringResources. panel2 is added before panel1, so the
        /// top-docked panel1 takes its strip first and panel2 fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRuleNumber = new System.Windows.Forms.TextBox();
            this.lblRuleNumber = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblReceiptDate = new System.Windows.Forms.Label();
            this.comboBoxReceiptDate = new TelbeLio.Sage50c.Components.ComboBoxReceiptDate();
            this.btnProcess = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.datagridProcessing = new NewDossierGrid();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtRuleNumber
            // 
            this.txtRuleNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRuleNumber.Font = new System.Drawing.Font(global::App.Documents.StringResources.ReadString(13373), 9F);
            this.txtRuleNumber.Location = new System.Drawing.Point(160, 12);
            this.txtRuleNumber.MaxLength = 200;
            this.txtRuleNumber.Name = global::App.Documents.StringResources.ReadString(38776);
            this.txtRuleNumber.Size = new System.Drawing.Size(375, 23);
            this.txtRuleNumber.TabIndex = 1;
            this.txtRuleNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RuleNumber_KeyDown);
            // 
            // lblRuleNumber
            // 
            this.lblRuleNumber.Font = new System.Drawing.Font(global::App.Documents.StringResources.ReadString(13373), 9F);
            this.lblRuleNumber.Location = new System.Drawing.Point(9, 12);
            this.lblRuleNumber.Name = global::App.Documents.StringResources.ReadString(38813);
            this.lblRuleNumber.Size = new System.Drawing.Size(145, 23);
            this.lblRuleNumber.TabIndex = 66;
            this.lblRuleNumber.Text = global::App.Documents.StringResources.ReadString(38824);
            this.lblRuleNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblReceiptDate);
            this.panel1.Controls.Add(this.comboBoxReceiptDate);
            this.panel1.Controls.Add(this.btnProcess);
            this.panel1.Controls.Add(this.txtRuleNumber);
            this.panel1.Controls.Add(this.lblRuleNumber);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = global::App.Documents.StringResources.ReadString(38841);
            this.panel1.Size = new System.Drawing.Size(679, 79);
            this.panel1.TabIndex = 111;
            // 
            // lblReceiptDate
            // 
            this.lblReceiptDate.Font = new System.Drawing.Font(global::App.Documents.StringResources.ReadString(13373), 9F);
            this.lblReceiptDate.Location = new System.Drawing.Point(9, 39);
            this.lblReceiptDate.Name = global::App.Documents.StringResources.ReadString(13467);
            this.lblReceiptDate.Size = new System.Drawing.Size(145, 23);
            this.lblReceiptDate.TabIndex = 71;
            this.lblReceiptDate.Text = global::App.Documents.StringResources.ReadString(38864);
            this.lblReceiptDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxReceiptDate
            // 
            this.comboBoxReceiptDate.AddEmptyLine = false;
            this.comboBoxReceiptDate.AddEmptyLineText = "";
            this.comboBoxReceiptDate.AddEmptyLineValue = -1;
            this.comboBoxReceiptDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReceiptDate.FormattingEnabled = true;
            this.comboBoxReceiptDate.LoadOnInitialize = true;
            this.comboBoxReceiptDate.Location = new System.Drawing.Point(160, 41);
            this.comboBoxReceiptDate.Name = global::App.Documents.StringResources.ReadString(38909);
            this.comboBoxReceiptDate.Size = new System.Drawing.Size(375, 21);
            this.comboBoxReceiptDate.TabIndex = 70;
            // 
            // btnProcess
            // 
            this.btnProcess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProcess.BackColor = System.Drawing.Color.FromArgb(41, 85, 172);
            this.btnProcess.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnProcess.Font = new System.Drawing.Font(global::App.Documents.StringResources.ReadString(13373), 9F);
            this.btnProcess.ForeColor = System.Drawing.Color.White;
            this.btnProcess.Location = new System.Drawing.Point(541, 11);
            this.btnProcess.Name = global::App.Documents.StringResources.ReadString(38950);
            this.btnProcess.Size = new System.Drawing.Size(125, 26);
            this.btnProcess.TabIndex = 8;
            this.btnProcess.Text = global::App.Documents.StringResources.ReadString(22757);
            this.btnProcess.UseVisualStyleBackColor = false;
            this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.datagridProcessing);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 79);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = global::App.Documents.StringResources.ReadString(38967);
            this.panel2.Size = new System.Drawing.Size(679, 559);
            this.panel2.TabIndex = 112;
            // 
            // datagridProcessing
            // 
            this.datagridProcessing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.datagridProcessing.GridType = GridType.ProcessingGrid;
            this.datagridProcessing.Location = new System.Drawing.Point(0, 0);
            this.datagridProcessing.Margin = new System.Windows.Forms.Padding(4);
            this.datagridProcessing.Name = global::App.Documents.StringResources.ReadString(30937);
            this.datagridProcessing.Provider = default(PayProvider);
            this.datagridProcessing.Size = new System.Drawing.Size(679, 559);
            this.datagridProcessing.SmartApp = null;
            this.datagridProcessing.TabIndex = 0;
            // 
            // ReadDossierStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = global::App.Documents.StringResources.ReadString(38986);
            this.Size = new System.Drawing.Size(679, 638);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
