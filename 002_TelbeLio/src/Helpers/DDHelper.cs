/*
 * Direct debit support built on the shared _smartApp, which supplies database access, logging and
 * engine settings. Some methods fill combobox lists from document-relation and SEPA error-code
 * tables, and two look up an error code together with its type. ValidateDDFile checks a file
 * against the embedded pain.008.001.02 schema. SendDDNotificationEmailV2 renders an email body
 * through SmartLabel and sends it. GenerateSepaReturnFile rebuilds a return file from a stored
 * encrypted header and its detail rows. Most methods catch failures, log them and return an empty
 * list, null or false instead of throwing.
 */
using ADODB;
using Newtonsoft.Json;
using NLog;
using S50cBO22;
using S50cCore22;
using S50cSys22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Helpers;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Extensions;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Models.DirectDebitTransaction;
using TelbeLio.Models.Email;
using TelbeLio.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;

namespace TelbeLio.Helpers
{
    public class DDHelper
    {
        #region cons

        /// <summary>
        /// Only error-code types flagged as refunds are offered by GetListOfSepaErrorCodeTypes.
        /// </summary>
        private const string RefundErrorCodeTypesQuery = "select id, Description from UX_SD_Pay_Details_Error_Code_Type where IsRefund = 1";

        #endregion cons

        #region fields

        /// <summary>
        /// The single dependency: every query, log entry and setting in this class goes through it.
        /// </summary>
        private readonly SmartFramework.Sage50c.Interfaces.ISmartApp _smartApp;

        #endregion fields

        #region constructors

        public DDHelper(SmartFramework.Sage50c.Interfaces.ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Finds the documents that may act as sources for the given target document type, filtered
        /// by the credit-control flag. It joins the relation table to DocumentsNames on the source
        /// type. Each row becomes an item whose Text is "ID - description", for example "A1 -
        /// Sample", and whose Value is the ID.
        /// </summary>
        public List<ComboboxItem> GetListSourceDocuments(long transDocType, bool creditControl)
        {
            var items = new List<ComboboxItem>();
            _smartApp.DTO.Query<DocumentsName>(@"
                                                                select td.TransDocumentID, td.ShortDescription
                                                                from TransactionDocumentRelation tdr
                                                                join DocumentsNames td on tdr.SourceTransDocTypeId = td.TransDocumentTypeID
                                                                where tdr.transactionDocTypeid = @transDocType
                                                                and tdr.CreditControlShortcutStatus = @creditControl",
                new
                {
                    transDocType,
                    creditControl
                }, 30).ForEach(c =>
            {
                // A null TransDocumentID gives an empty-string Value, so callers always get a
                // string.
                items.Add(new ComboboxItem
                {
                    Text = $"{c.TransDocumentID} - {c.ShortDescription}",
                    Value = c.TransDocumentID ?? ""
                });
            });

            return items;
        }

        /// <summary>
        /// Lists document names whose type is in transDocType and whose nature is in
        /// transactionNatureID. A document must match one entry of each list to appear. Items are
        /// shaped the same way as in GetListSourceDocuments.
        /// </summary>
        public List<ComboboxItem> GetListDestinationDocuments(List<long> transDocType, List<int> transactionNatureID)
        {
            var items = new List<ComboboxItem>();
            _smartApp.DTO.Query<DocumentsName>(@"
                                                                select td.TransDocumentID, td.ShortDescription
                                                                from DocumentsNames td
                                                                where td.TransactionDocTypeId in @transDocType
                                                                and td.TransactionNatureId in @transactionNatureID",
                new
                {
                    transDocType,
                    transactionNatureID
                }, 30).ForEach(c =>
            {
                items.Add(new ComboboxItem
                {
                    Text = $"{c.TransDocumentID} - {c.ShortDescription}",
                    Value = c.TransDocumentID ?? ""
                });
            });

            return items;
        }

        /// <summary>
        /// Unlike the other list builders, Value here is the raw Id cell from the row, not a
        /// string. If the query fails partway, the error is logged and the items already added are
        /// returned.
        /// </summary>
        public List<ComboboxItem> GetListOfSepaErrorCodeTypes()
        {
            var items = new List<ComboboxItem>();
            try
            {
                foreach (DataRow row in _smartApp.DTO.GetDataTable(RefundErrorCodeTypesQuery, 15).Rows)
                {
                    items.Add(new ComboboxItem
                    {
                        Text = string.Format("{0} - {1}", row["Id"], row["Description"]),
                        Value = row["Id"],
                    });
                }
            }
            catch (Exception ex)
            {
                // The inner message is included only when there is an inner exception; otherwise
                // that part is empty.
                var logError = $"ERROR: {ex.Message}. \nINNER: {(ex.InnerException != null ? ex.InnerException?.Message : string.Empty)}. \nSTACKTRACE: {ex.StackTrace}. \n";
                _smartApp.Logger.Error(logError);
            }

            return items;
        }

        /// <summary>
        /// Looks up an error code by its Code text and pairs it with its type through the TypeId
        /// join. Returns null when no row matches or the query fails, so callers must check for
        /// null. If several rows share the code, each overwrites the result and the last row read
        /// wins.
        /// </summary>
        public Tuple<DDDetailResponseErrorCode, DDDetailResponseErrorCodeType> GetSepaErrorCodeDescriptionByCode(string code)
        {
            Tuple<DDDetailResponseErrorCode, DDDetailResponseErrorCodeType> result = null;
            try
            {
                foreach (DataRow row in _smartApp.DTO.GetDataTable(@"
                    select ec.Id, ec.Description as ErrorCodeDescription, et.Id as ErrorCodeTypeId, et.Description as ErrorCodeTypeDescription
                    from UX_SD_Pay_Details_Error_Code ec
                    join UX_SD_Pay_Details_Error_Code_Type et
                    on ec.TypeId = et.Id
                    where ec.Code = @code", 15, new[] { _smartApp.DTO.CreateParameter("code", code, DbType.String) }).Rows)
                {
                    // The (int) casts require the Id columns to come back as Int32. Any other type
                    // throws, and the catch below logs it.
                    result = Tuple.Create(new DDDetailResponseErrorCode
                    {
                        ErrorCodeId = (int)row["Id"],
                        ErrorCodeDescription = row["ErrorCodeDescription"].ToString()
                    }, new DDDetailResponseErrorCodeType
                    {
                        ErrorCodeTypeId = (int)row["ErrorCodeTypeId"],
                        ErrorCodeTypeDescription = row["ErrorCodeTypeDescription"].ToString()
                    });
                }
            }
            catch (Exception ex)
            {
                var logError = $"ERROR: {ex.Message}. \nINNER: {(ex.InnerException != null ? ex.InnerException?.Message : string.Empty)}. \nSTACKTRACE: {ex.StackTrace}. \n";
                _smartApp.Logger.Error(logError);
            }

            return result;
        }

        /// <summary>
        /// Same lookup and result shape as the string overload, but it filters on the error code's
        /// Id.
        /// </summary>
        public Tuple<DDDetailResponseErrorCode, DDDetailResponseErrorCodeType> GetSepaErrorCodeDescriptionByCode(int id)
        {
            Tuple<DDDetailResponseErrorCode, DDDetailResponseErrorCodeType> result = null;
            try
            {
                foreach (DataRow row in _smartApp.DTO.GetDataTable(@"
                    select ec.Id, ec.Description as ErrorCodeDescription, et.Id as ErrorCodeTypeId, et.Description as ErrorCodeTypeDescription
                    from UX_SD_Pay_Details_Error_Code ec
                    join UX_SD_Pay_Details_Error_Code_Type et
                    on ec.TypeId = et.Id
                    where ec.Id = @id", 15, new[] { _smartApp.DTO.CreateParameter("id", id, DbType.Int32) }).Rows)
                {
                    result = Tuple.Create(new DDDetailResponseErrorCode
                    {
                        ErrorCodeId = (int)row["Id"],
                        ErrorCodeDescription = row["ErrorCodeDescription"].ToString()
                    }, new DDDetailResponseErrorCodeType
                    {
                        ErrorCodeTypeId = (int)row["ErrorCodeTypeId"],
                        ErrorCodeTypeDescription = row["ErrorCodeTypeDescription"].ToString()
                    });
                }
            }
            catch (Exception ex)
            {
                var logError = $"ERROR: {ex.Message}. \nINNER: {(ex.InnerException != null ? ex.InnerException?.Message : string.Empty)}. \nSTACKTRACE: {ex.StackTrace}. \n";
                _smartApp.Logger.Error(logError);
            }

            return result;
        }

        /// <summary>
        /// Returns (isValid, messages), where messages joins every reported problem, each with a
        /// leading space, e.g. " ERROR: a WARNING: b". Both warnings and errors make the file
        /// invalid.
        /// </summary>
        public Tuple<bool, string> ValidateDDFile(string filePath)
        {
            var isValid = true;
            var validationMessages = string.Empty;

            // A fresh GUID name gives each call its own temporary schema file, so concurrent
            // validations do not overwrite each other.
            var fileName = Guid.NewGuid().ToString();
            var schemaPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName + ".xsd");

            if (System.IO.File.Exists(schemaPath))
                System.IO.File.Delete(schemaPath);

            // The schema text is an embedded resource. It is written to disk because Schemas.Add
            // below loads it from a path.
            System.IO.File.WriteAllText(schemaPath, Resources.pain_008_001_02);

            var settings = new XmlReaderSettings();
            // XmlSchemaSet.Add reads and compiles the schema immediately, which is why the temp
            // file can be deleted before the document is read.
            var schema = settings.Schemas.Add("urn:iso:std:iso:20022:tech:xsd:pain.008.001.02", schemaPath);
            settings.ValidationType = ValidationType.Schema;

            // Because a handler is attached, schema violations are reported here instead of being
            // thrown. The lambda updates the captured isValid and validationMessages.
            settings.ValidationEventHandler += (sender,
                                                args) =>
            {
                if (args.Severity == XmlSeverityType.Warning)
                {
                    isValid = false;
                    validationMessages += " WARNING: " + args.Message;
                }
                else if (args.Severity == XmlSeverityType.Error)
                {
                    isValid = false;
                    validationMessages += " ERROR: " + args.Message;
                }
            };

            if (System.IO.File.Exists(schemaPath))
                System.IO.File.Delete(schemaPath);

            // XML that is not well-formed makes Read throw an XmlException. That exception is not
            // caught here and reaches the caller.
            var reader = XmlReader.Create(filePath, settings);
            while (reader.Read()) ;
            reader.Close();

            return Tuple.Create(isValid, validationMessages);
        }

        /// <summary>
        /// Only the first ClientEmail in the list is rendered and emailed. The client object is
        /// serialized to JSON as the SmartLabel input, with the layout rendered into the temp
        /// folder. Returns true only if rendering succeeds, the output file exists and EmailHelper
        /// reports success. Any exception is logged and yields false.
        /// </summary>
        public async Task<bool> SendDDNotificationEmailV2(List<ClientEmail> newDossierDocments, DateTime deferredPaymentDate, string layoutId, EmailConfiguration emailConfiguration)
        {
            var result = false;
            var subject = "Mandates to process";
            var companyName = _smartApp.Engine.SystemSettings.Company.Name;
            try
            {
                // With an empty list this is null. Any exception that follows is caught below and
                // the method returns false.
                var clientEmail = newDossierDocments.FirstOrDefault();
                var smartLabel = new SmartLabel
                {
                    LayoutID = layoutId,
                    PathToLayouts = System.IO.Path.GetTempPath(),
                    LayoutType = "Email",
                    LayoutTypeV2 = new System.IO.DirectoryInfo("Email").Name,
                    WorkToDo = WorkToDo.PrintAndApplyChanges,
                    WorkToDoExport = WorkToDoExport.PDF,
                    WorkToDoExportShow = false,
                    Json = JsonConvert.SerializeObject(clientEmail)
                };
                var labelResponse = await new SmartLabelController().CallSmartLabel(_smartApp,
                                                                                    smartLabel,
                                                                                    System.IO.Path.GetTempPath(),
                                                                                    string.Empty);
                // Code 0 means success, and Message then holds the path of the rendered file,
                // which is read in as the email body.
                if (labelResponse.Code == 0)
                {
                    if (System.IO.File.Exists(labelResponse.Message))
                    {
                        var body = System.IO.File.ReadAllText(labelResponse.Message);

                        // CC addresses come from settings split on ';', so "a@x;b@y" becomes two
                        // recipients. An empty setting gives no CC.
                        result = new EmailHelper(_smartApp).SendEmail(emailConfiguration, new List<string> { clientEmail.Email }, string.IsNullOrEmpty(App.Settings.DD.General.EmailCCEmail) ? new List<string> { } : App.Settings.DD.General.EmailCCEmail.Split(';').ToList(), subject, body, true, null);
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                new LogController(_smartApp).RegisterError(ex);
            }

            return result;
        }

        /// <summary>
        /// Builds the SEPA return file for one stored header. Returns (true, file content) on
        /// success. A missing header, unreadable document or null details gives (false, empty
        /// string), and an exception gives (false, exception message). replyCode is stamped on
        /// every transaction and also passed to the generator.
        /// </summary>
        public async Task<Tuple<bool, string>> GenerateSepaReturnFile(int headerId, string replyCode = "0000")
        {
            var success = true;
            var messageId = string.Empty;
            var fileContent = string.Empty;
            var transactions = new List<TxInfAndSts>();

            try
            {
                var header = _smartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>(@"
                                                            select XML
                                                            from UX_SD_Pay_Headers
                                                            where Id = @headerId", new
                {
                    headerId
                }, 30);

                if (header == null)
                {
                    return Tuple.Create(false, string.Empty);
                }

                // The stored XML is encrypted. It is decrypted with the generic key and
                // deserialized into the pain.008 document so the original message id can be
                // reused.
                var document = XMLStringSerializer.XmlDeserializeFromString<TelbeLio.Models.DirectDebitTransaction.Document>(CryptoUtility.Decrypt(header.XML, CryptoUtility.GenericKey));
                if (document == null)
                {
                    return Tuple.Create(false, string.Empty);
                }
                // The original MsgId ties the return file to the initiation it answers.
                messageId = document.CstmrDrctDbtInitn.GrpHdr.MsgId;

                var details = _smartApp.DTO.Query<UX_SD_Pay_Details>("select * from UX_SD_Pay_Details where HeaderId = @headerId", new
                {
                    headerId
                }, 30);
                if (details == null)
                {
                    return Tuple.Create(false, string.Empty);
                }

                details.ForEach(detail =>
                {
                    // One bank-information lookup per detail row. It supplies the mandate ID and
                    // signature date, read through ADODB-style Fields.
                    var bankInformation = new SQL(_smartApp).GetCustomerBankInformation(detail.PartyID);
                    transactions.Add(new TxInfAndSts
                    {
                        OrgnlEndToEndId = detail.PartyID.ToString(),
                        MndtId = bankInformation.Fields["ID"].Value.ToString().TrimEnd(),
                        DtOfSgntr = DateTime.Parse(bankInformation.Fields["SignatureDate"].Value.ToString().TrimEnd()).ToString("dd/MM/yyyy"),
                        ReplyCode = replyCode
                    });
                });

                // The generator returns an object whose ToString gives the file text that is
                // handed back to the caller.
                fileContent = SepaGenerator.GenerateSepaReturnFile(messageId, transactions, replyCode).ToString();
            }
            catch (Exception ex)
            {
                success = false;
                fileContent = ex.Message;
                _smartApp.LogController.RegisterError(ex);
            }

            // All the work above runs synchronously. Awaiting the completed task only wraps the
            // tuple for the async signature.
            return await Task.FromResult(Tuple.Create(success, fileContent));
        }

        #endregion methods
    }
}
