/*
 * Runs the final step of a new-dossier wizard. FormLoad hands over the app, provider, filter rules
 * and the per-customer document list, then ProcessDossieAsync runs one of three workers on a
 * thread-pool thread, chosen by provider. The direct-debit worker builds one SEPA payment batch,
 * writes and validates an XML file, records header and detail rows and can email customers. The
 * other two request a payment reference per customer from App.MB or App.PBL and save a dossier for
 * each. Workers report only through the control's own events, whose handlers marshal onto the UI
 * thread to append to the log box and move the progress bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ADODB;
using Newtonsoft.Json;
using S50cBL22;
using S50cBO22;
using S50cDL22;
using S50cSys22;
using SmartFramework.Core.Converters;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Views.UserControls;
using TelbeLio.Enums;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Models.DirectDebitImplementation;
using TelbeLio.Sage50c.Helpers;
using TelbeLio.Sage50c.Properties;

namespace TelbeLio.Sage50c.Forms.UserControls.NewDossier
{
    public partial class NewDossierProcess : WizardPanel
    {
        /// <summary>
        /// Set by FormLoad or the SmartApp property; every worker reads the engine, DTO, loggers
        /// and log controller through it, so it must be set before ProcessDossieAsync runs.
        /// </summary>
        private ISmartApp _smartApp = null;
        /// <summary>
        /// Decides which worker ProcessDossieAsync runs, and is passed on when the header or
        /// dossier is saved.
        /// </summary>
        public PayProvider Provider;
        /// <summary>
        /// Supplies the dossier name, the debit date and the SendEmails flag that all three workers
        /// read.
        /// </summary>
        private NewDossierFilterModel _filterRules;
        /// <summary>
        /// Captured on the thread that creates the control; CreateDDFile copies it onto its worker
        /// thread so localized messages resolve in the same UI culture as the form.
        /// </summary>
        private CultureInfo _culture { get; set; } = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Per-customer groups of documents. FormLoad replaces this with the caller's list, and the
        /// workers remove rejected groups and set HeaderID, Id and reference values on the rest in
        /// place, so the caller's list shows the outcome.
        /// </summary>
        public List<Models.Grid.GridObj> NewDossierDocuments = new List<Models.Grid.GridObj>();

        #region Constructors

        public NewDossierProcess()
        {
            InitializeComponent();

            // The control subscribes its own handlers to its own events, so a worker running off
            // the UI thread can raise them and leave the handlers to marshal the update;
            // InitializeComponent must run first because the handlers use the designer controls.
            OnProcessMessage += FormProcessMessage;
            OnProgressBarStep += ProgressBarStep;
            OnProgressBarSetMaximum += ProgressBarSetMaximum;
            OnProgressBarSetValueToMaximum += ProgressBarSetValueToMaximum;
        }

        #endregion

        #region Properties

        public ISmartApp SmartApp { get { return _smartApp; } set { _smartApp = value; } }
        public CultureInfo CurrentUICulture { get { return _culture; } set { _culture = value; } }

        public NewDossierFilterModel FilterRules { get { return _filterRules; } set { _filterRules = value; } }

        #endregion

        #region Events

        /// <summary>
        /// Raised with one log line; FormProcessMessage appends it to the text box and writes it to
        /// the logger.
        /// </summary>
        public event EventHandler<string> OnProcessMessage;
        /// <summary>
        /// An integer is passed, but ProgressBarStep always advances the bar by exactly one.
        /// </summary>
        public event EventHandler<int> OnProgressBarStep;
        public event EventHandler<int> OnProgressBarSetMaximum;
        /// <summary>
        /// Raised only in CreateDDFile's finally block, so that bar ends full after success or
        /// failure; the integer argument is not read.
        /// </summary>
        public event EventHandler<int> OnProgressBarSetValueToMaximum;

        #endregion
        #region Public methods

        /// <summary>
        /// Only stores references, so it must be called before ProcessDossieAsync, and the list
        /// passed in is the same list the workers later edit.
        /// </summary>
        public void FormLoad(ISmartApp smartApp, PayProvider provider, NewDossierFilterModel filterRules, List<Models.Grid.GridObj> newDossierDocuments)
        {
            SmartApp = smartApp;
            Provider = provider;
            FilterRules = filterRules;
            NewDossierDocuments = newDossierDocuments;
        }

        #endregion

        #region Aux

        /// <summary>
        /// Builds one SEPA direct-debit batch from the selected customers. It reads creditor and
        /// email settings, adds one transaction per customer that passes the checks, writes the XML
        /// file and validates it. Only a valid file leads to storing the header, rewriting the file
        /// with the header id, storing a detail row per checked document and sending notification
        /// emails. Any exception lands in the outer catch, which deletes a header already inserted
        /// and logs the serialized payloads.
        /// </summary>
        private void CreateDDFile()
        {
            // Stays 0 until InsertDDHeader returns; the catch block treats a positive value as
            // proof that a header row exists and must be deleted.
            int headerId = 0;
            // Declared outside the try so the catch can log whatever was serialized before a
            // failure; they stay empty if the failure came earlier.
            string json = string.Empty;
            string json2 = string.Empty;
            string json3 = string.Empty;

            try
            {
                // This method runs on a thread-pool thread, which does not take the form's UI
                // culture; setting it here makes the localized resource strings below match the
                // form.
                Thread.CurrentThread.CurrentUICulture = CurrentUICulture;

                OnProcessMessage?.Invoke(this, $"{Localization.Global.MessageStartingNewDossier}{Environment.NewLine}");

                string creditorName = string.Empty;
                EmailConfiguration emailConfiguration = null;

                // The lambda only fills the captured locals creditorName and emailConfiguration;
                // its null return value is discarded.
                SmartApp.Engine.ExecuteWhileInvoke(() =>
                {
                    // The creditor name prefers the group-member company valid on today's date for
                    // the licensed company id, falling back to the license's own company name when
                    // there is no member or its name is empty.
                    var groupMember = new LicenseDataBL(SmartApp.Engine).GetLicenseDataGroupMember(((LicenseData)((SystemSettings)SmartApp.Engine.SystemSettings).License).Company.EmpID, DateTime.Now.Date);
                    if (groupMember != null)
                    {
                        creditorName = groupMember.CompanyName;
                    }

                    if (string.IsNullOrEmpty(creditorName))
                    {
                        creditorName = ((LicenseData)((SystemSettings)SmartApp.Engine.SystemSettings).License).Company.Name;
                    }

                    // The sending user is the one set in the direct-debit settings, or the current
                    // system user when that GUID setting is empty; ForceTls12 from the same
                    // settings is then applied on top of the stored configuration.
                    emailConfiguration = new UserController().GetUserEmailConfiguration(App.SystemUsers, string.IsNullOrEmpty(App.Settings.DD.General.SystemUserGUID) ? ((SystemSettings)SmartApp.Engine.SystemSettings).User.SystemUserGUID : App.Settings.DD.General.SystemUserGUID);
                    if (emailConfiguration != null)
                    {
                        emailConfiguration.ForceTls12 = App.Settings.DD.General.EmailForceTls12;
                    }

                    return null;
                });

                OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageUpdatingReferences, NewDossierDocuments.Count, Environment.NewLine));

                // Three steps follow: after the settings are read, after the payment information
                // is built and after the transactions are added, so the bar reaches 3 of 3 before
                // the file is written.
                OnProgressBarSetMaximum?.Invoke(this, 3);
                OnProgressBarStep?.Invoke(this, 1);

                //---------------------------------------------------------------
                //  Assemble XML File
                //---------------------------------------------------------------
                OnProcessMessage?.Invoke(this, Localization.Global.MessageAddingDossierHeaders);

                // This in-memory document is turned into the SEPA model only at serialization, so
                // its totals must be complete before ConvertToSepa is called.
                DirecDebitDocument doc = new DirecDebitDocument();

                //------------------
                //  Group Header
                //------------------
                GroupHeader header = new GroupHeader
                {
                    MessageIdentification = DateTime.Now.ToString(),
                    CreationDateTime = DateTime.Now,
                    NumberOfTransactions = "",
                    ControlSum = 0,
                    InitiatingPartyIdentification = ((LicenseData)((SystemSettings)SmartApp.Engine.SystemSettings).License).Company.FiscalNumber,
                    InitiatingPartyName = ((LicenseData)((SystemSettings)SmartApp.Engine.SystemSettings).License).Company.Name,
                    PaymentInformationList = new List<PaymentInformation>()
                };

                // MessageIdentification starts as the current time as text, and
                // NumberOfTransactions and ControlSum start as placeholders; all three are
                // replaced once the transactions and the header id are known.
                doc.GroupHeader = header;

                //------------------
                // Payment Info
                //------------------
                var bankAccount = DtoExtensions.QueryFirstOrDefault<SmartFramework.Sage50c.EF.PartyBankAccount>(SmartApp.DTO, " WHERE AccountID = @0 AND BankID = @1 ", new { AccountID = App.Settings.DD.General.AccountID, BankID = App.Settings.DD.General.BankID }, 30);

                // The creditor account comes from the PartyBankAccount row matching the configured
                // AccountID and BankID; if none matches, bankAccount is null, reading its IBAN
                // throws and the outer catch ends the run. SequenceType and the totals start empty
                // and are filled per accepted customer.
                PaymentInformation paymentInfo = new PaymentInformation
                {
                    CreditorName = creditorName,
                    LocalInstrumentCode = App.Settings.DD.General.SEPAType,
                    PaymentInformationIdentification = FilterRules.DossieName,
                    NumberOfTransactions = "",
                    ControlSum = 0,
                    RequestCollectionDate = FilterRules.DebitDate,
                    SequenceType = "",
                    CredSchIdentOtherId = App.Settings.DD.General.SEPAID,
                    CreditorAccountIBAN = bankAccount.FormattedIBAN,
                    CreditorAgentBIC = bankAccount.BankSwift,
                    DirectDebitTransactionInformationList = new List<DirectDebitTransactionInformation>()
                };

                // Second step: the creditor side of the batch is ready.
                OnProgressBarStep?.Invoke(this, 1);
                OnProcessMessage?.Invoke(this, Localization.Global.MessageCollectingCustomerInfo);

                //-----------------------------
                //  Payment Info Transactions
                //-----------------------------
                for (int i = 1; i <= 1; i++)
                {
                    // Rejected groups are collected here and removed only after the foreach,
                    // because removing from NewDossierDocuments while enumerating it would throw
                    // InvalidOperationException.
                    List<Models.Grid.GridObj> documentsToDelete = new List<Models.Grid.GridObj>();

                    foreach (Models.Grid.GridObj gridObj in NewDossierDocuments)
                    {
                        // Both are filled inside the engine call below; customer supplies the
                        // end-to-end id, the debtor name and the names in failure messages.
                        Recordset customerBankInfo = null;
                        S50cBO22.Customer customer = null;

                        SmartApp.Engine.ExecuteWhileInvoke(() =>
                        {
                            customerBankInfo = new TelbeLio.Helpers.SQL(SmartApp).GetCustomerBankInformation(gridObj.CustomerID);
                            customer = SmartApp.Engine.DSOCache.CustomerProvider.GetCustomer(gridObj.CustomerID);
                            return null;
                        });

                        // A customer with no bank information row is rejected first; the checks
                        // then run in the order amount, mandate id, BIC, and the first one that
                        // fails rejects the customer with its own message.
                        var recordCount = customerBankInfo.RecordCount;

                        if (recordCount == 0)
                        {
                            documentsToDelete.Add(gridObj);
                            OnProcessMessage?.Invoke(this, string.Format(Localization.Global.MessageDDClientDebitFail, customer.PartyID, customer.OrganizationName, Localization.Global.ErrorDDClientDebitNoBankAccountFound));
                            continue;
                        }

                        // Recordset values come back padded, so each is trimmed at the end before
                        // use.
                        string mandateId = customerBankInfo.Fields["ID"].Value.ToString().TrimEnd();
                        // Only checked documents count, each at its discounted pending amount when
                        // CheckDiscount is set. For example, a checked 100 with discount (98 after
                        // it) and a checked 50 without give 148; with nothing checked the sum is 0
                        // and the customer is rejected below.
                        decimal amount = Convert.ToDecimal(gridObj.Documents.Where(x => x.Check).Sum(y => y.CheckDiscount ? y.DocumentPendingAmmountWithDiscount : y.DocumentPendingAmmount));
                        if (amount <= 0)
                        {
                            documentsToDelete.Add(gridObj);
                            OnProcessMessage?.Invoke(this, string.Format(Localization.Global.MessageDDClientDebitFail, customer.PartyID, customer.OrganizationName, Localization.Global.ErrorDDClientDebitAmountLessThanZero));
                            continue;
                        }

                        if (string.IsNullOrEmpty(mandateId))
                        {
                            documentsToDelete.Add(gridObj);
                            OnProcessMessage?.Invoke(this, string.Format(Localization.Global.MessageDDClientDebitFail, customer.PartyID, customer.OrganizationName, Localization.Global.ErrorDDClientRefAddEmpty));
                            continue;
                        }

                        string bic = customerBankInfo.Fields["BIC"].Value.ToString().TrimEnd();
                        if (string.IsNullOrEmpty(bic))
                        {
                            documentsToDelete.Add(gridObj);
                            OnProcessMessage?.Invoke(this, string.Format(Localization.Global.MessageDDClientDebitFail, customer.PartyID, customer.OrganizationName, Localization.Global.ErrorDDClientEmptySwift));
                            continue;
                        }

                        // Rounds to two decimals only when the amount's text, split at commas, has
                        // more than two characters after the first comma, which depends on a
                        // culture that prints a comma as decimal separator. For example 10,1234
                        // splits into 10 and 1234, so the amount becomes 10,12; 10,5 is left as it
                        // is.
                        string[] amountPart = amount.ToString().Split(new char[]{','});

                        if (amountPart.Count() >= 2)
                        {
                            if (amountPart[1].Length > 2)
                            {                            
                                amount = Math.Round(amount, 2);
                            }
                        }

                        // The customer's PartyID serves as the end-to-end id; the signature date
                        // is parsed with the thread's current culture, and a blank or unparsable
                        // value throws into the outer catch.
                        DirectDebitTransactionInformation ddInfo = new DirectDebitTransactionInformation
                        {
                            EndToEndIdentification = customer.PartyID.ToString(),
                            InstructedAmount = amount,
                            DebtorAgentBIC = customerBankInfo.Fields["BIC"].Value.ToString().TrimEnd(),
                            DebtorIBAN = customerBankInfo.Fields["IBAN"].Value.ToString().TrimEnd(),
                            DebtorName = customer.OrganizationName.TrimEnd(),
                            MandateIdentification = customerBankInfo.Fields["ID"].Value.ToString().TrimEnd(),
                            DateOfSignature = DateTime.Parse(customerBankInfo.Fields["SignatureDate"].Value.ToString().TrimEnd()),
                            AmendmentIndicator = false,
                        };

                        // Count and control sum are recomputed from the whole list after each add,
                        // so they always match the transactions added so far.
                        paymentInfo.DirectDebitTransactionInformationList.Add(ddInfo);
                        paymentInfo.NumberOfTransactions = paymentInfo.DirectDebitTransactionInformationList.Count.ToString();
                        paymentInfo.ControlSum = paymentInfo.DirectDebitTransactionInformationList.Sum(x => x.InstructedAmount);
                        // SequenceType belongs to the whole payment information, so each accepted
                        // customer overwrites it and the last one's FirstDD value decides: "0"
                        // gives FRST, anything else RCUR.
                        paymentInfo.SequenceType = customerBankInfo.Fields["FirstDD"].Value.ToString().Trim().Equals("0") ? "FRST" : "RCUR";

                        // The amount is printed with App.SageNumbeFormat.
                        OnProcessMessage?.Invoke(this, $"Integrando: {ddInfo.EndToEndIdentification} - {ddInfo.DebtorName} - {ddInfo.InstructedAmount.ToString(App.SageNumbeFormat)}");
                    }

                    if (documentsToDelete.Count > 0)
                    {
                        foreach (Models.Grid.GridObj docReject in documentsToDelete)
                        {
                            // Removing from the shared list means the header totals, detail rows
                            // and emails below cover only accepted customers.
                            NewDossierDocuments.Remove(docReject);
                        }
                    }
                }

                // Third step, taken after every customer has been checked.
                OnProgressBarStep?.Invoke(this, 1);

                // The group header totals are derived from its payment information list, which
                // holds the one entry built above; NumberOfTransactions is kept as text, so each
                // is parsed back to int before adding.
                doc.GroupHeader.PaymentInformationList.Add(paymentInfo);
                doc.GroupHeader.NumberOfTransactions = doc.GroupHeader.PaymentInformationList.Sum(x => Convert.ToInt32(x.NumberOfTransactions)).ToString();
                doc.GroupHeader.ControlSum = doc.GroupHeader.PaymentInformationList.Sum(x => x.ControlSum);

                // Get destination path and create directory if it does not exist yet
                var destinationPath = new DDHelper(SmartApp).ValidateIfFolderExist(App.Settings.DD.General.ExportPath);

                // The file name is built from the current time with the pattern dd-MM-yyyy-HHmmss
                // inside the export folder returned by ValidateIfFolderExist.
                var filePath = Path.Combine(destinationPath, $"DD-{DateTime.Now:dd-MM-yyyy-HHmmss}.xml");

                // json and json2 hold the JSON of the internal and SEPA models only so the catch
                // block can log them; json3 holds the XML that is written.
                var sqDoc = doc.ConvertToSepa();

                json = JsonConvert.SerializeObject(doc);
                json2 = JsonConvert.SerializeObject(sqDoc);

                // OmitXmlDeclaration comes from the settings here, but when RemoveXMLCharacters is
                // on, FormatXml rewrites the text without a declaration in every case.
                json3 = XmlConverter.SerializeToString(sqDoc, null, null,App.Settings.DD.General.OmitXmlDeclaration);

                if (App.Settings.DD.General.RemoveXMLCharacters)
                {
                    // Order matters: diacritics are stripped from the raw text first, then the XML
                    // is parsed to clean its text nodes, then parsed again and written indented.
                    json3 = FormatXml(RemoveIdAttribute(RemoveDiacritics(json3)));
                }

                // The file is written before validation because ValidateDDFile works from the
                // path; an invalid file is deleted again below.
                File.WriteAllText(filePath, json3);

                OnProcessMessage?.Invoke(this, Localization.Global.MessageCreatingXMLFile);

                // valid decides everything after this point; an invalid file leads to no database
                // rows, no emails and no folder opening.
                var (valid, message) = new TelbeLio.Helpers.DDHelper(SmartApp).ValidateDDFile(filePath);

                if (!valid)
                {
                    OnProcessMessage?.Invoke(this, Localization.Global.MessageDeletingXMLFile);
                    File.Delete(filePath);
                    OnProcessMessage?.Invoke(this, $"{SmartFramework.Core.Localization.Global.ErrorCreatingXML}: {message}");
                }

                if (valid)
                {
                    OnProcessMessage?.Invoke(this, Localization.Global.MessageSavingHeader);
                    OnProcessMessage?.Invoke(this, Localization.Global.MessageSavingDetails);

                    // The header gets the plain pending total of checked documents in two
                    // positions and the discounted pending total in the last one, summed over the
                    // accepted groups only.
                    headerId = new TelbeLio.Helpers.SQL(SmartApp).InsertDDHeader(FilterRules.DebitDate, NewDossierDocuments.Sum(x => x.Documents.Where(d => d.Check).Sum(d => d.DocumentPendingAmmount)), string.Empty, string.Empty, FilterRules.DossieName, Provider, 1, NewDossierDocuments.Sum(x => x.Documents.Where(d => d.Check).Sum(d => d.DocumentPendingAmmount)), NewDossierDocuments.Sum(x => x.Documents.Where(d => d.Check).Sum(d => d.DocumentPendingAmmountWithDiscount)));

                    // Once the header exists, its id replaces the time-based message id, and the
                    // file is serialized and written again so the file on disk carries DD-{id}.
                    doc.GroupHeader.MessageIdentification = $"DD-{headerId}";

                    json3 = XmlConverter.SerializeToString(doc.ConvertToSepa(), null, null, App.Settings.DD.General.OmitXmlDeclaration);

                    if (App.Settings.DD.General.RemoveXMLCharacters)
                    {
                        json3 = FormatXml(RemoveIdAttribute(RemoveDiacritics(json3)));
                    }

                    File.WriteAllText(filePath, json3);
                    // The copy stored in the database is the plain serialization without the
                    // RemoveXMLCharacters cleanup, saved both encrypted with CryptoUtility and as
                    // text, together with the message id.
                    string xmlFile = XmlConverter.SerializeToString(doc.ConvertToSepa(), null, null, App.Settings.DD.General.OmitXmlDeclaration);

                    new TelbeLio.Helpers.SQL(SmartApp).UpdateDDHeaderXML(headerId, CryptoUtility.Encrypt(xmlFile, CryptoUtility.GenericKey), xmlFile, doc.GroupHeader.MessageIdentification);

                    OnProcessMessage?.Invoke(this, string.Format(Localization.Global.MessageProcessCompleted, headerId));
                    
                    OnProcessMessage?.Invoke(this, Localization.Global.MessageCleaningUnnecessaryDDByIntegrating);

                    //------------------------------
                    // Save DD Details
                    //------------------------------
                    
                    foreach (var gridObj in NewDossierDocuments)
                    {
                        // Each remaining group gets the header id, and each of its checked
                        // documents gets a detail row whose returned id is written back to the
                        // document's Id; a null TransDocNumber makes .Value throw, which ends the
                        // run in the outer catch and deletes the header.
                        gridObj.HeaderID = headerId;

                        gridObj.Documents.Where(x => x.Check)
                                          .ToList()
                                          .ForEach(d => {
                                              int id = new TelbeLio.Helpers.SQL(SmartApp).InsertDDDetail(headerId, d.Document, d.DocumentPendingAmmount, Convert.ToInt64(gridObj.CustomerID), d.TransSerial, d.TransDocument, d.TransDocNumber.Value, d.CashDiscountTermID, d.DiscountDaysPastDue, d.DiscountPercent, d.DiscountAmount, d.DocumentPendingAmmount, d.DocumentPendingAmmountWithDiscount);

                                              d.Id = id;
                                          }
                                       );                                          

                    }

                    //------------------------------
                    //  Send email to each client
                    //------------------------------
                    OnProcessMessage?.Invoke(this, Localization.Global.MessageSendingDebitNotification);

                    // Email failures are caught inside, logged and reported, so they leave the
                    // header and detail rows already saved in place.
                    if (FilterRules.SendEmails)
                    {
                        if (NewDossierDocuments.Count == 0)
                        {
                            OnProcessMessage?.Invoke(this, Localization.Global.MessageNoNeedToSendEmails);
                        }
                        else
                        {
                            OnProcessMessage?.Invoke(this, string.Format(Localization.Global.MessageSendingEmailsToCustomers, NewDossierDocuments.Count));
                        }
                        try
                        {
                            // Empty template or subject settings fall back to the embedded
                            // resource template and the localized subject.
                            var baseHtmlTemplate = string.IsNullOrEmpty(App.Settings.DD.General.EmailHtmlTemplate) ? TelbeLio.Sage50c.Properties.Resources.emailDDPayment : App.Settings.DD.General.EmailHtmlTemplate;
                            var subject = string.IsNullOrEmpty(App.Settings.DD.General.EmailSubject) ? Global.EmailSubjectDD : App.Settings.DD.General.EmailSubject;

                            if (emailConfiguration != null)
                            {
                                // With no column configuration the simpler sender is used;
                                // otherwise V2 builds the table from the configured query,
                                // columns, mapping fields, colours and border settings.
                                if (App.Settings.DD.General.DataGridViewConfigurationColumns == null)
                                {
                                    var response = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmail(NewDossierDocuments, FilterRules.DebitDate, emailConfiguration, subject, baseHtmlTemplate, App.Settings.DD.General.EmailSendEmailClientDiscounts,false,App.Settings.DD.General.AttachTableAsPdf,App.Settings.DD.General.PdfLayoutID);
                                }
                                else
                                {
                                    var response = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmailV2(NewDossierDocuments,
                                        App.Settings.DD.General.EmailTemplateQuery, App.Settings.DD.General.DataGridViewConfigurationColumns,
                                        App.Settings.DD.General.MappingFields, FilterRules.DebitDate, emailConfiguration, subject,
                                        baseHtmlTemplate, false, App.Settings.DD.General.RowBackColor, App.Settings.DD.General.AlternateRowBackColor,
                                        App.Settings.DD.General.HeaderRowBackColor, App.Settings.DD.General.TableBorderColor,
                                        App.Settings.DD.General.BorderWidth, App.Settings.DD.General.BorderStyle, App.Settings.DD.General.AttachTableAsPdf, App.Settings.DD.General.PdfLayoutID);
                                }
                            }
                            else
                            {
                                // Reached when no email configuration was found; V2 is still
                                // called and receives null for it.
                                var response = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmailV2(NewDossierDocuments,
                                                        App.Settings.DD.General.EmailTemplateQuery, App.Settings.DD.General.DataGridViewConfigurationColumns,
                                                        App.Settings.DD.General.MappingFields, FilterRules.DebitDate, emailConfiguration, subject,
                                                        baseHtmlTemplate, false, App.Settings.DD.General.RowBackColor, App.Settings.DD.General.AlternateRowBackColor,
                                                        App.Settings.DD.General.HeaderRowBackColor, App.Settings.DD.General.TableBorderColor,
                                                        App.Settings.DD.General.BorderWidth, App.Settings.DD.General.BorderStyle, App.Settings.DD.General.AttachTableAsPdf, App.Settings.DD.General.PdfLayoutID);
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            SmartApp.LogController.RegisterError(ex);
                            SmartApp.Logger.Error(ex);
                            OnProcessMessage?.Invoke(this, $"Erro ao criar o e-mail para envio de notificação.Debitos Diretos ID ({headerId}) Erro: {ex.Message}");
                        }

                    }

                    try
                    {
                        // Opens the export folder in the shell; a launch failure is only logged
                        // and the saved dossier stays as it is.
                        System.Diagnostics.Process.Start(Path.GetDirectoryName(filePath));
                    }
                    catch (Win32Exception ex)
                    {
                        SmartApp.Logger.Error(ex);
                    }
                }

            }
            catch (Exception ex)
            {
                // A positive id means the header was inserted before the failure, so it is deleted
                // to leave no header for a run that did not finish.
                if (headerId > 0)
                {
                    new TelbeLio.Helpers.SQL(SmartApp).DeleteDDHeader(headerId);
                }
                // Log error and show it to the user
                SmartApp.LogController.RegisterError(ex);
                SmartApp.Logger.Error(ex);

                // Writes the payloads captured so far; empty strings show the failure came before
                // serialization.
                SmartApp.Logger.Info("Request: " + json);
                SmartApp.Logger.Info("Response: " + json2);
                SmartApp.Logger.Info("Content: " + json3);

                // ErrorCreatingDD is filled by replacing {0} with the exception message instead of
                // calling string.Format.
                OnProcessMessage?.Invoke(this, Global.ErrorCreatingDD.Replace("{0}", ex.Message));
            }
            finally
            {
                // Runs on success and on failure, so the bar always ends full and the log always
                // ends with the closing line.
                OnProgressBarSetValueToMaximum?.Invoke(this, 1);
                OnProcessMessage?.Invoke(this, $"{Environment.NewLine}Processamento terminado");
            }
        }

        /// <summary>
        /// Parses the XML, runs RemoveNodeAttributeRecursive over the root and returns OuterXml
        /// without indentation; only text node values change, attributes are left as they are, and
        /// malformed input throws XmlException.
        /// </summary>
        private static string RemoveIdAttribute(string xmlString)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);
            RemoveNodeAttributeRecursive(xmlDoc.DocumentElement);
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Walks the tree depth-first and, in each text node, deletes the sequence ".&lt;" and each
        /// of the characters { } [ ] ( ) * ` ' " and backslash. For example the text "Rua (A)"
        /// becomes "Rua A". Element names and attributes are not visited.
        /// </summary>
        private static void RemoveNodeAttributeRecursive(XmlNode node)
        {
            if (node.NodeType == XmlNodeType.Text)
            {
                node.Value = node.Value.Replace(".<", "").Replace("{", "")
                    .Replace("}", "").Replace("[","").Replace("]","").Replace("(","").Replace(")","").Replace("*","").Replace("`","")
                    .Replace("'","").Replace("\"","").Replace("\\","");
            }

            foreach (XmlNode childNode in node.ChildNodes)
            {
                RemoveNodeAttributeRecursive(childNode);
            }

        }

        /// <summary>
        /// Parses the XML, repeats the text-node cleanup and writes the document back indented and
        /// with no XML declaration, whatever the OmitXmlDeclaration setting says.
        /// </summary>
        private static string FormatXml(string xmlString)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);
            RemoveNodeAttributeRecursive(xmlDoc.DocumentElement);

            var xmlWriterSettings = new XmlWriterSettings
            {
                Encoding = Encoding.UTF8, 
                Indent = true,
                OmitXmlDeclaration = true
            };
            using (var stringWriter = new StringWriter())
            using (var xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                xmlDoc.Save(xmlWriter);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Decomposes the text to FormD so accented letters split into a base letter plus combining
        /// marks, then deletes every nonspacing mark (\p{Mn}); for example "ção" becomes "cao".
        /// Null or empty input is returned unchanged.
        /// </summary>
        public static string RemoveDiacritics(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            return Regex.Replace(input.Normalize(NormalizationForm.FormD), @"\p{Mn}", "");
        }

        /// <summary>
        /// Requests a payment reference per customer group from App.MB, saves a dossier for each
        /// success through PayHelper and can email the groups that remain. Groups with a
        /// non-positive amount or a failed request are rejected and removed; a group whose
        /// reference was created but whose save failed is reported and kept.
        /// </summary>
        private void CreateMBFile()
        {
            int headerId = 0;

            try
            {
                OnProcessMessage?.Invoke(this, $"{Localization.Global.MessageStartingNewDossier}{Environment.NewLine}");

                EmailConfiguration emailConfiguration = null;

                // Only fills emailConfiguration, using the MB settings' user GUID or the current
                // system user when that setting is empty.
                SmartFramework.Core.Utilities.SmartResponse response = _smartApp.Engine.ExecuteWhileInvoke(() =>
                                                                                                               {
                                                                                                                   emailConfiguration = new UserController().GetUserEmailConfiguration(App.SystemUsers, string.IsNullOrEmpty(App.Settings.MB.SystemUserGUID) ? ((SystemSettings)SmartApp.Engine.SystemSettings).User.SystemUserGUID : App.Settings.MB.SystemUserGUID);
                                                                                                                   if (emailConfiguration != null)
                                                                                                                   {
                                                                                                                       emailConfiguration.ForceTls12 = App.Settings.MB.EmailForceTls12;
                                                                                                                   }
                                                                                                                   return null;
                                                                                                               });

                // Create Payment Reference Helper
                TelbeLio.Helpers.PayHelper payHelper = new TelbeLio.Helpers.PayHelper(SmartApp);

                OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageUpdatingReferences, NewDossierDocuments.Count, Environment.NewLine));

                // The bar has a single step, taken after the loop and the emails.
                OnProgressBarSetMaximum?.Invoke(this, 1);
                List<Models.Grid.GridObj> documentsToDelete = new List<Models.Grid.GridObj>();

                // A rejection only affects its own group, but any exception, for instance from
                // Last or the provider call, leaves the loop and ends the whole run in the catch,
                // skipping removals and emails.
                foreach (Models.Grid.GridObj document in NewDossierDocuments)
                {
                    // The transaction is looked up from the group's last document as an order
                    // (dsOrders) by serie, document and number; an empty Documents list makes Last
                    // throw.
                    var lastDocumet = document.Documents.Last();
                    ItemTransaction itemTransaction = null;

                    SmartFramework.Core.Utilities.SmartResponse response1 = _smartApp.Engine.ExecuteWhileInvoke(() =>
                    {
                        itemTransaction = _smartApp.Engine.DSOCache.ItemTransactionProvider.GetItemTransaction(DocumentTypeEnum.dsOrders, lastDocumet.DocSerie, lastDocumet.Doc, Convert.ToDouble(lastDocumet.DocNumber));

                        return null;
                    });

                    // Sums DocumentDueAmmount over every document in the group, checked or not, as
                    // a double for the provider call; a total of 0 or less rejects the group.
                    var amount = Convert.ToDouble(document.Documents.Sum(x => x.DocumentDueAmmount));

                    if (amount <= 0)
                    {
                        documentsToDelete.Add(document);
                        OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageDDClientDebitFail, document.CustomerID, document.CustomerName, TelbeLio.Localization.Global.ErrorDDClientDebitAmountLessThanZero));
                        continue;
                    }

                    OnProcessMessage?.Invoke(this, $"{TelbeLio.Localization.Global.MessageRequestingPaymentReferenceFor}: {amount:f}");

                    // Request payment
                    var requestPaymentResult = App.MB.RequestPayment(amount, itemTransaction, false);

                    // RequestPayment returns a triple of success flag, error text and reference
                    // object; a true flag and a non-null reference are both needed to go on, and
                    // the error text is shown otherwise.
                    if (requestPaymentResult.Item1 && requestPaymentResult.Item3 != null)
                    {
                        OnProcessMessage?.Invoke(this, $"{TelbeLio.Localization.Global.MessageReferenceCreatedSuccessfully}: {requestPaymentResult.Item3.Reference}");

                        // Save new payment reference in database
                        OnProcessMessage?.Invoke(this, TelbeLio.Localization.Global.MessageSavingMBReferenceOnDatabase);

                        // The reference is stored on the group before saving, so it stays set even
                        // if the save fails; HeaderID is set only when SaveDossie reports success,
                        // using the id from Item2.
                        document.MBReference = requestPaymentResult.Item3;
                        var result = payHelper.SaveDossie(Convert.ToInt32(document.CustomerID), document.Documents, FilterRules.DebitDate, requestPaymentResult.Item3, $"{FilterRules.DossieName} Cliente: {document.CustomerName}", Provider);

                        if (result.Item1)
                        {
                            document.HeaderID = result.Item2;
                            OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageProcessCompleted, result.Item2));
                        }
                        else
                        {
                            OnProcessMessage?.Invoke(this, TelbeLio.Localization.Global.ErrorCouldNotSaveDossier);
                        }
                    }
                    else
                    {
                        documentsToDelete.Add(document);
                        OnProcessMessage?.Invoke(this, $"{TelbeLio.Localization.Global.ErrorCouldNotRequestPaymentReference}: {requestPaymentResult.Item2}");
                    }
                }

                // Removal waits until after the foreach, since changing the list during
                // enumeration would throw.
                if (documentsToDelete.Count > 0)
                {
                    foreach (Models.Grid.GridObj docReject in documentsToDelete)
                    {
                        NewDossierDocuments.Remove(docReject);
                    }
                }


                if (FilterRules.SendEmails)
                {
                    if (NewDossierDocuments.Count == 0)
                    {
                        OnProcessMessage?.Invoke(this, TelbeLio.Localization.Global.MessageNoNeedToSendEmails);
                    }
                    else
                    {
                        OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageSendingEmailsToCustomers, NewDossierDocuments.Count));
                    }

                    // Without an email configuration nothing is sent and an error line is logged
                    // instead.
                    if (emailConfiguration != null)
                    {
                        var baseHtmlTemplate = string.IsNullOrEmpty(App.Settings.MB.EmailHtmlTemplate) ? TelbeLio.Sage50c.Properties.Resources.emailMBPayment : App.Settings.MB.EmailHtmlTemplate;
                        var subject = string.IsNullOrEmpty(App.Settings.MB.EmailSubject) ? Global.EmailSubjectMB : App.Settings.MB.EmailSubject;

                        if (App.Settings.MB.DataGridViewConfigurationColumns == null)
                        {
                            // The sixth argument is false here, whereas CreateDDFile passes
                            // EmailSendEmailClientDiscounts in that position.
                            var emailResult = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmail(NewDossierDocuments, FilterRules.DebitDate, emailConfiguration, subject, baseHtmlTemplate, false,false,App.Settings.MB.AttachTableAsPdf,App.Settings.MB.PdfLayoutID);
                        }
                        else
                        {
                            var emailResult = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmailV2(NewDossierDocuments, App.Settings.MB.EmailTemplateQuery,
                                App.Settings.MB.DataGridViewConfigurationColumns, App.Settings.MB.MappingFields, FilterRules.DebitDate, emailConfiguration, subject,
                                baseHtmlTemplate, false, App.Settings.MB.RowBackColor, App.Settings.MB.AlternateRowBackColor, App.Settings.MB.HeaderRowBackColor,
                                App.Settings.MB.TableBorderColor, App.Settings.MB.BorderWidth, App.Settings.MB.BorderStyle, App.Settings.MB.AttachTableAsPdf,App.Settings.MB.PdfLayoutID);
                        }

                    }
                    else
                    {
                        OnProcessMessage?.Invoke(this, Global.ErrorNoEmailConfigurationFound);
                    }

                }

                OnProgressBarStep?.Invoke(this, 1);
            }
            catch (Exception ex)
            {
                if (headerId > 0)
                {
                    new TelbeLio.Helpers.SQL(SmartApp).DeleteDDHeader(headerId);
                }
                // Log error and show it to the user
                SmartApp.LogController.RegisterError(ex);
                // The message template's {0} is replaced with the exception text.
                OnProcessMessage?.Invoke(this, SmartFramework.Core.Localization.Global.ErrorCreatingMBReferences.Replace("{0}", ex.Message));
            }
            finally
            {
                OnProcessMessage?.Invoke(this, Environment.NewLine + TelbeLio.Localization.Global.MessageProcessEnded);
            }

        }

        /// <summary>
        /// Follows the same flow as CreateMBFile against App.PBL: each group with a positive due
        /// total gets a payment link, the extra field for the reference is ensured and a dossier is
        /// saved through PayHelper. Groups are rejected for a non-positive amount, a missing PBL
        /// plugin or a failed request, and emails then go to the groups that remain.
        /// </summary>
        private void CreatePBLFile()
        {
            int headerId = 0;

            try
            {
                OnProcessMessage?.Invoke(this, $"{Localization.Global.MessageStartingNewDossier}{Environment.NewLine}");

                EmailConfiguration emailConfiguration = null;

                SmartFramework.Core.Utilities.SmartResponse response = _smartApp.Engine.ExecuteWhileInvoke(() =>
                {
                    emailConfiguration = new UserController().GetUserEmailConfiguration(App.SystemUsers, string.IsNullOrEmpty(App.Settings.PBL.SystemUserGUID) ? ((SystemSettings)SmartApp.Engine.SystemSettings).User.SystemUserGUID : App.Settings.PBL.SystemUserGUID);
                    if (emailConfiguration != null)
                    {
                        emailConfiguration.ForceTls12 = App.Settings.PBL.EmailForceTls12;
                    }
                    return null;
                });

                // Create Payment Reference Helper
                TelbeLio.Helpers.PayHelper payHelper = new TelbeLio.Helpers.PayHelper(SmartApp);

                OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageUpdatingReferences, NewDossierDocuments.Count, Environment.NewLine));
                OnProgressBarSetMaximum?.Invoke(this, 1);
                List<Models.Grid.GridObj> documentsToDelete = new List<Models.Grid.GridObj>();

                // As in CreateMBFile, an exception inside this loop skips the rest of the groups,
                // the removals and the emails.
                foreach (Models.Grid.GridObj document in NewDossierDocuments)
                {
                    var lastDocumet = document.Documents.Last();
                    ItemTransaction itemTransaction = null;

                    SmartFramework.Core.Utilities.SmartResponse response1 = _smartApp.Engine.ExecuteWhileInvoke(() =>
                    {
                        itemTransaction = _smartApp.Engine.DSOCache.ItemTransactionProvider.GetItemTransaction(DocumentTypeEnum.dsOrders, lastDocumet.DocSerie, lastDocumet.Doc, Convert.ToDouble(lastDocumet.DocNumber));

                        return null;
                    });

                    var amount = Convert.ToDouble(document.Documents.Sum(x => x.DocumentDueAmmount));

                    if (amount <= 0)
                    {
                        documentsToDelete.Add(document);
                        OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageDDClientDebitFail, document.CustomerID, document.CustomerName, TelbeLio.Localization.Global.ErrorDDClientDebitAmountLessThanZero));
                        continue;
                    }

                    OnProcessMessage?.Invoke(this, $"{Localization.Global.MessageRequestingPaymentReferenceFor}: {amount:f}");

                    // With no PBL plugin, every group with a positive amount is rejected with the
                    // same message and the loop carries on.
                    if (App.PBL == null)
                    {
                        documentsToDelete.Add(document);
                        OnProcessMessage?.Invoke(this, Global.MessagePBLPluginNotRegistered);
                    }
                    else
                    {
                        // Request payment
                        var requestPaymentResult = App.PBL.RequestPayment(amount, itemTransaction, false);

                        if (requestPaymentResult.Item1 && requestPaymentResult.Item3 != null)
                        {
                            // The payment URL goes through MaskSensitive before it reaches the log
                            // box and the logger.
                            OnProcessMessage?.Invoke(this, $"{TelbeLio.Localization.Global.MessagePBLRefCreated} {TelbeLio.Helpers.SecureLogHelper.MaskSensitive(requestPaymentResult.Item3.PaymentUrl)}");
                            // A missing extra field is reported but does not stop the save below.
                            if (new TelbeLio.Helpers.PBLHelper(SmartApp).EnsureRefExtraFieldId() <= 0)
                            {
                                OnProcessMessage?.Invoke(this, TelbeLio.Localization.Global.ErrorFailedToAddOrGetExtraField);
                            }
                            // Save new payment reference in database
                            OnProcessMessage?.Invoke(this, TelbeLio.Localization.Global.MessageSavingMBReferenceOnDatabase);

                            document.PBLReference = requestPaymentResult.Item3;

                            var result = payHelper.SaveDossie(Convert.ToInt32(document.CustomerID), document.Documents, FilterRules.DebitDate, requestPaymentResult.Item3, $"{FilterRules.DossieName} Cliente: {document.CustomerName}", Provider);

                            if (result.Item1)
                            {
                                document.HeaderID = result.Item2;
                                OnProcessMessage?.Invoke(this, string.Format(TelbeLio.Localization.Global.MessageProcessCompleted, result.Item2));
                            }
                            else
                            {
                                OnProcessMessage?.Invoke(this, TelbeLio.Localization.Global.ErrorCouldNotSaveDossier);
                            }
                        }
                        else
                        {
                            documentsToDelete.Add(document);
                            OnProcessMessage?.Invoke(this, $"{TelbeLio.Localization.Global.ErrorCouldNotCreatePBLReference}: {requestPaymentResult.Item2}");
                        }
                    }
                }

                if (documentsToDelete.Count > 0)
                {
                    foreach (Models.Grid.GridObj docReject in documentsToDelete)
                    {
                        NewDossierDocuments.Remove(docReject);
                    }
                }

                // Only the groups still in the list after rejections are passed to the email
                // senders.
                if (FilterRules.SendEmails)
                {
                    OnProcessMessage?.Invoke(this,TelbeLio.Localization.Global.MessageSendingNotificationEmails);

                    if (emailConfiguration != null)
                    {
                        var baseHtmlTemplate = string.IsNullOrEmpty(App.Settings.PBL.EmailHtmlTemplate) ? TelbeLio.Sage50c.Properties.Resources.emailPBLPayment : App.Settings.PBL.EmailHtmlTemplate;
                        var subject = string.IsNullOrEmpty(App.Settings.PBL.EmailSubject) ? Global.EmailSubjectPBL : App.Settings.PBL.EmailSubject;

                        if (App.Settings.PBL.DataGridViewConfigurationColumns == null)
                        {
                            var emailResult = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmail(NewDossierDocuments, FilterRules.DebitDate, emailConfiguration, subject, baseHtmlTemplate, false,false,App.Settings.PBL.AttachTableAsPdf,App.Settings.PBL.PdfLayoutID);
                        }
                        else
                        {
                            var emailResult = new TelbeLio.Helpers.ExtensibilityHelper(SmartApp).SendDDNotificationEmailV2(NewDossierDocuments, App.Settings.PBL.EmailTemplateQuery,
                                App.Settings.PBL.DataGridViewConfigurationColumns, App.Settings.PBL.MappingFields, FilterRules.DebitDate, emailConfiguration, subject,
                                baseHtmlTemplate, false, App.Settings.PBL.RowBackColor, App.Settings.PBL.AlternateRowBackColor, App.Settings.PBL.HeaderRowBackColor,
                                App.Settings.PBL.TableBorderColor, App.Settings.PBL.BorderWidth, App.Settings.PBL.BorderStyle, App.Settings.PBL.AttachTableAsPdf,App.Settings.PBL.PdfLayoutID);
                        }
                    }
                    else
                    {
                        OnProcessMessage?.Invoke(this, Global.ErrorNoEmailConfigurationFound);
                    }

                }

                OnProgressBarStep?.Invoke(this, 1);
            }
            catch (Exception ex)
            {
                if (headerId > 0)
                {
                    new TelbeLio.Helpers.SQL(SmartApp).DeleteDDHeader(headerId);
                }
                // Log error and show it to the user
                SmartApp.LogController.RegisterError(ex);
                OnProcessMessage?.Invoke(this, $"{TelbeLio.Localization.Global.ErrorCreatingPBLRef}: {ex.Message}");
            }
            finally
            {
                OnProcessMessage?.Invoke(this, Environment.NewLine + TelbeLio.Localization.Global.MessageProcessEnded);
            }

        }

        #endregion

        #region Public methods

        /// <summary>
        /// Runs the worker for Provider on a thread-pool thread and awaits it; any other provider
        /// value does nothing. The workers catch exceptions from their main body, so the task
        /// normally completes without faulting.
        /// </summary>
        public async Task ProcessDossieAsync()
        {
            switch (Provider)
            {
                case PayProvider.DirectDebit:
                    await Task.Run(CreateDDFile);
                    break;

                case PayProvider.MultiBanco:
                    await Task.Run(CreateMBFile);
                    break;

                case PayProvider.PayByLink:
                    await Task.Run(CreatePBLFile);
                    break;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event to capture process messages
        /// </summary>
        void FormProcessMessage(object sender, string message)
        {
            // Any exception, such as one from Invoke after the control is disposed, is swallowed
            // so that logging never breaks a worker.
            try
            {
                // Workers raise this from a thread-pool thread, so the append goes through Invoke,
                // which blocks the worker until the UI thread has done it; both paths also write
                // the line to the logger.
                if (tboxProcessLog.InvokeRequired)
                {
                    tboxProcessLog.Invoke(new MethodInvoker(delegate
                    {
                        tboxProcessLog.AppendText(message + Environment.NewLine);
                        SmartApp.Logger.Info(message);
                    }));
                }
                else
                {
                    tboxProcessLog.AppendText(message + Environment.NewLine);
                    SmartApp.Logger.Info(message);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Set progress bar maximum value
        /// </summary>
        void ProgressBarSetMaximum(object sender, int maximumValue)
        {
            try
            {
                // The check is made on the progress bar while the Invoke goes through the text
                // box; both belong to the same form thread, so either one marshals the call.
                if (progressBarDownload.InvokeRequired)
                {
                    tboxProcessLog.Invoke(new MethodInvoker(delegate
                    {
                        progressBarDownload.Maximum = maximumValue;
                    }));
                }
                else
                {
                    progressBarDownload.Maximum = maximumValue;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates progress bar value
        /// </summary>
        void ProgressBarStep(object sender, int valueToAdd)
        {
            try
            {
                // Ignores valueToAdd and adds one; going past Maximum makes the Value setter
                // throw, and the empty catch swallows it.
                if (progressBarDownload.InvokeRequired)
                {
                    tboxProcessLog.Invoke(new MethodInvoker(delegate { progressBarDownload.Value++; }));
                }
                else
                {
                    progressBarDownload.Value++;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates progress bar value
        /// </summary>
        void ProgressBarSetValueToMaximum(object sender, int valueToAdd)
        {
            try
            {
                // Fills the bar whatever its current value; the integer argument is not read.
                if (progressBarDownload.InvokeRequired)
                {
                    tboxProcessLog.Invoke(new MethodInvoker(delegate { progressBarDownload.Value = progressBarDownload.Maximum; }));
                }
                else
                {
                    progressBarDownload.Value = progressBarDownload.Maximum;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Resets the bar to 0 with a step of 1 and clears the log whenever LoadPanel is called, so
        /// a second run starts from an empty panel.
        /// </summary>
        public override void LoadPanel()
        {
            base.LoadPanel();

            progressBarDownload.Step = 1;
            progressBarDownload.Value = 0;

            tboxProcessLog.Text = string.Empty;

        }

        /// <summary>
        /// Adds no checks of its own; validity is whatever the WizardPanel base reports.
        /// </summary>
        public override bool PanelValid()
        {
            return base.PanelValid();
        }
        #endregion
    }
}
