/*
 * Sends payment and bank-account communications to a grid customer and builds the HTML email
 * bodies they use. SendCommunications takes one GridObj, checks or creates the customer's bank
 * account and authorization through GenerateERMController, and reports one
 * AccountSyncronizationResult. BuildEmailTextDocument and SendEmailBuilded fill #TOKEN#
 * placeholders in a template with account, reference and document-table values, and EmailHelper
 * sends the result. SendPaymentMultiselectionEmail and SendEmailWithMainInfo first work out the
 * recipient email and name from communicator relations or the customer record. The select-field
 * helpers turn visible grid columns into SQL IIF expressions, and all members use the shared App
 * and SmartApp from the rest of the partial class.
 */
using TelbeLio.Models.Grid;
using System.Globalization;
using System.Net.Mail;
using System.Text;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.EF;
using TelbeLio.Enums;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using S50cSys22.Dal.Direct;
using SmartFramework.Core.Helpers;
using S50cSys22;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Models;
using Dapper;
using System;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        /// <summary>
        /// Returns a list with exactly one AccountSyncronizationResult on every path, including the
        /// catch. If bankAccountCollection has an entry for the customer, the stored authorization
        /// is validated and the communication is sent with that account. Otherwise the direct-debit
        /// bank account is created, and its numeric result code chooses the outcome. Before either
        /// path, gridObj may be changed in place: its customer name and email, its PBLReference and
        /// its amount. Exceptions are logged and turned into a failed result.
        /// </summary>
        public List<AccountSyncronizationResult> SendCommunications(GridObj gridObj, List<string> ccList, int idPaymentType, bool sendPaymentReference, Dictionary<double, Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, SmartFramework.Sage50c.EF.Customer>> bankAccountCollection, bool downloadDocuments, double userLineID, bool useOtpToken)
        {
            try
            {
                // Only grids whose Customer.CustomerID is 0 are refreshed, and only when the
                // ERMCUS setting is true; UpdateGridCustomerNameAndEmail then looks up the
                // relation by that same id.
                if (gridObj.Customer.CustomerID == 0 && Convert.ToBoolean(App.GetSetting(e_Setting.ERMCUS.Name)))
                {
                    UpdateGridCustomerNameAndEmail(gridObj);
                }

                // When ELECTR is on, the grid is given a paid Normal PBL reference with no
                // expiration and the external entity from settings. A new PblReference is created
                // first if the grid has none, so the property writes below never hit null.
                if(Convert.ToBoolean(App.GetSetting(e_Setting.ELECTR.Name)))
                {
                    if (gridObj.PBLReference == null)
                    {
                        gridObj.PBLReference = new PblReference();
                    }
                    gridObj.PBLReference.PblType = PblType.Normal;
                    gridObj.PBLReference.Paid = true;
                    gridObj.PBLReference.Expiration = null;
                    gridObj.PBLReference.Entity = App.Settings.DD.General.ExternalEntity;
                    // The + chain is evaluated left to right, so idPaymentType and the numeric
                    // CustomerID are added arithmetically before FormID is applied. For example, 3
                    // + 100 gives 103 before FormID is added.
                    gridObj.PBLReference.Reference = idPaymentType + gridObj.CustomerID + gridObj.FormID;
                    gridObj.customerNotification = true;
                    // Math.Round uses midpoint-to-even by default, so 10.125 becomes 10.12 rather
                    // than 10.13.
                    gridObj.amount = System.Math.Round(gridObj.TotalPendingAmmount, 2);
                }

                var bankHelper = new BankHelper();
                var returned = new List<AccountSyncronizationResult>();

                // A single document flagged NoUpdatePaymentReference clears the caller's
                // sendPaymentReference flag. The expression below can still set the flag back to
                // true.
                foreach (var doc in gridObj.Documents)
                {
                    if (doc.NoUpdatePaymentReference)
                        sendPaymentReference = false;
                }

                // A remittance action always forces the flag to false. Otherwise it is true if it
                // is already true, if the import type is SmartBank, if the wallet asks to send the
                // payment bank account, or if a manual payment id is non-zero.
                sendPaymentReference = App.Variables.PaymentProcess.SelectedActionType == (int)e_SD_Pay_ActionType.eRemittance ? sendPaymentReference = false : sendPaymentReference || App.Variables.PaymentProcess.SelectedType == e_PaymentImportType.SmartBank || App.Variables.MCWallet.SendPaymentBankAccount || App.Variables.PaymentProcess.ManualPaymentBID != 0;

                // The dictionary is keyed by the grid's CustomerID. An existing entry means an
                // account and authorization are already known, so no account is created on this
                // path.
                if (bankAccountCollection.ContainsKey(gridObj.CustomerID))
                {

                    // The HTVRP2P setting value is converted to double and passed with the user
                    // line id. A non-empty Item1 in the returned tuple means validation failed and
                    // holds the error text.
                    var validation = new TelbeLioHelpers().ValidateCustomerPartyAuthorization(bankAccountCollection[gridObj.CustomerID].Item2, Convert.ToDouble(App.GetSetting(S50cSys22.e_Setting.HTVRP2P).Value), userLineID);
                    // A failed validation returns immediately with canSendEmail false, so no
                    // communication is attempted for this customer.
                    if (!string.IsNullOrEmpty(validation.Item1))
                    {
                        returned.Add(new AccountSyncronizationResult { Success = false, ResultMessage = AppData.Translations.Ex2000103, Icon = MessageIcon.Error, CreatedBankAccountSuccessfully = true, CustomerID = gridObj.CustomerID, PencreatedBankAccount = false, Error = validation.Item1, canSendEmail = false });
                        return returned;

                    }


                    // The boolean from SendCommunication only chooses the message.
                    // CreatedBankAccountSuccessfully stays true in both cases because the account
                    // already existed.
                    if (new GenerateERMController().SendCommunication(bankAccountCollection[gridObj.CustomerID].Item1, gridObj.Customer, gridObj.BankAccount, bankAccountCollection[gridObj.CustomerID].Item2, ccList, sendPaymentReference, downloadDocuments, userLineID, useOtpToken))
                        returned.Add(new AccountSyncronizationResult { Success = true, ResultMessage = AppData.Translations.Ex2000090, Icon = MessageIcon.Success, CreatedBankAccountSuccessfully = true, CustomerID = gridObj.CustomerID, PencreatedBankAccount = false, Error = string.Empty, canSendEmail = true });
                    else
                        returned.Add(new AccountSyncronizationResult { Success = false, ResultMessage = AppData.Translations.Ex2000105, Icon = MessageIcon.Error, CreatedBankAccountSuccessfully = true, CustomerID = gridObj.CustomerID, PencreatedBankAccount = false, Error = null, canSendEmail = true });

                }
                else
                {

                    // The payment-email argument is true only when both the PaymentEmail setting
                    // and the final sendPaymentReference flag are true.
                    var resultCreateBankAccounts = new GenerateERMController().CreateCustomerDirectDebitBankAccounts(App, this, gridObj.Customer, gridObj.BankAccount, Convert.ToBoolean(App.GetSetting(e_Setting.PaymentEmail)) && sendPaymentReference, bankHelper, downloadDocuments, userLineID, useOtpToken);
                    // Result code mapping: 1 is success, with PencreatedBankAccount set because an
                    // account was created. 2 is a failure reported with the same message as the
                    // authorization validation above. Any other value is a failure with
                    // CreatedBankAccountSuccessfully false.
                    if (resultCreateBankAccounts == 1)
                        returned.Add(new AccountSyncronizationResult { Success = true, ResultMessage = AppData.Translations.Ex2000090, Icon = MessageIcon.Success, CreatedBankAccountSuccessfully = true, CustomerID = gridObj.CustomerID, PencreatedBankAccount = true, Error = string.Empty, canSendEmail = true });
                    else if (resultCreateBankAccounts == 2)
                        returned.Add(new AccountSyncronizationResult { Success = false, ResultMessage = AppData.Translations.Ex2000103, Icon = MessageIcon.Error, CreatedBankAccountSuccessfully = true, CustomerID = gridObj.CustomerID, PencreatedBankAccount = false, Error = AppData.Translations.Ex2000103, canSendEmail = false });
                    else
                        returned.Add(new AccountSyncronizationResult { Success = false, ResultMessage = AppData.Translations.Ex2000105, Icon = MessageIcon.Error, CreatedBankAccountSuccessfully = false, CustomerID = gridObj.CustomerID, PencreatedBankAccount = false, Error = AppData.Translations.Ex2000105, canSendEmail = true });

                }

                return returned;
            }
            catch (Exception ex)
            {
                // The catch result leaves CustomerID at its default, so callers cannot match it to
                // a customer. The exception message is embedded in both ResultMessage and Error.
                this.SmartApp.Logger.Error(ex);
                return new List<AccountSyncronizationResult>() { new AccountSyncronizationResult { Success = false, ResultMessage = S50cSys22.AppData.Translations.Ex2000104(ex.Message), Error = S50cSys22.AppData.Translations.Ex2000104(ex.Message), Icon = MessageIcon.Error, CreatedBankAccountSuccessfully = false } };
            }




        }

        /// <summary>
        /// Builds an HTML email body from templateMessage. It replaces #PAYMENT_LIST# with a
        /// document table, or with nothing when withTable is false, and then fills the remaining
        /// tokens through ReplaceBasicTokens. The out attachmentPath receives the first document
        /// file path found. Account and authorization text come from bankAccountCollection when the
        /// customer has an entry, otherwise from gridObj.BankAccount. Any exception yields an empty
        /// body and an empty attachment path.
        /// </summary>
        public string BuildEmailTextDocument(GridObj gridObj, double customerID, Dictionary<double, Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, SmartFramework.Sage50c.EF.Customer>> bankAccountCollection, string subjectFormat, string templateMessage, string teamplateSubject, int typeName, bool withTable, out string attachmentPath)
        {
            try
            {
                // attachmentPath is assigned first so the out parameter is set even if no document
                // has a loaded file.
                attachmentPath = null;
                var result = templateMessage;

                // These stay empty when neither the collection entry nor a grid bank account
                // exists. Their tokens are then removed from the text rather than left in place.
                var bic = string.Empty;
                var iban = string.Empty;
                var authorizedParty = string.Empty;
                var authorizedDescription = string.Empty;
                var customerEmail = gridObj.CustomerEmail;
                // The scan result is used later only in the discount-rules table, where a purely
                // numeric value shows the entity next to it.
                var reference = gridObj.DocumentResultInScan(App);

                // Only the first document with a LoadedFilePath is returned as the attachment;
                // later documents' files are ignored.
                foreach (var doc in gridObj.Documents)
                {
                    if (!string.IsNullOrEmpty(doc.LoadedFilePath))
                    {
                        attachmentPath = doc.LoadedFilePath;
                        break;
                    }
                }

                var entity = gridObj.MBReference?.Entity ?? string.Empty;
                var reference1 = gridObj.MBReference?.Reference ?? string.Empty;
                // The key is decoded only when MBReference has a non-empty PaymentKey; otherwise
                // the token becomes empty.
                var paymentKEy = GetPaymentKey(gridObj.MBReference);
                var paymentUrlMB = gridObj.PBLReference?.PaymentUrl ?? string.Empty;
                // The payment URL is used in two forms: as a clickable anchor for #pblUrl# and as
                // raw text for #paymentUrlMB#.
                var pblUrl = !string.IsNullOrEmpty(paymentUrlMB) ? $"<a href=\"{paymentUrlMB}\">Acessar Pagamento</a>" : string.Empty;

                if (bankAccountCollection.ContainsKey(customerID))
                {
                    var info = bankAccountCollection[customerID];

                    // Account Information
                    iban = info.Item1?.FormattedIBAN;
                    bic = info.Item1?.BankSwift;
                    authorizedParty = subjectFormat;
                    // typeName 2 always gives "N/A" unless an authorization record exists, because
                    // a non-null Item2 overrides the description just below.
                    authorizedDescription = typeName == 2 ? "N/A" : teamplateSubject;

                    var authParty = info.Item2;
                    if (authParty != null)
                    {
                        authorizedDescription = authParty.Description;
                    }


                    // Recipient choice: EInvoicingOption 4 with a non-empty EmailAddress wins.
                    // Otherwise an EInvoicingEmail that differs from EmailAddress is used. Failing
                    // both, the grid's CustomerEmail is kept.
                    if (info.Item3?.EInvoicingOption == 4 && !string.IsNullOrEmpty(info.Item3.EmailAddress))
                        customerEmail = info.Item3.EmailAddress;
                    else if (info.Item3?.EInvoicingEmail != null && info.Item3?.EmailAddress != info.Item3?.EInvoicingEmail)
                        customerEmail = info.Item3.EInvoicingEmail;

                    // Build Document Table
                    if (withTable)
                    {
                        // This table has five fixed columns. Unlike the else branch below, it
                        // ignores the discount-rules setting.
                        var templateDoc = "";
                        templateDoc = templateDoc + "<br/>" + "<table style=\"border: 1px solid black; border-collapse: collapse; width: 1024px; height: 114px;\" border=\"0\">";
                        templateDoc = templateDoc + "<tbody>";
                        templateDoc = templateDoc + "<tr>";
                        templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Documento</td>";
                        templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Data</td>";
                        templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Vencimento</td>";
                        templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Total</td>";
                        templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">A Pagar</td>";
                        templateDoc = templateDoc + "</tr>";

                        // Every document is listed, including those with nothing pending; only the
                        // token count filters on a positive discounted pending amount.
                        foreach (var doc in gridObj.Documents)
                        {
                            templateDoc = templateDoc + "<tr>";
                            templateDoc = templateDoc + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>{doc.Document}" + "/" + $"{doc.DocumentID}</td>";
                            templateDoc = templateDoc + "<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentDate + "</td>";
                            templateDoc = templateDoc + "<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentDueDate + " " + "</td>";
                            // In the "0.00€" custom format the euro sign is a literal and the
                            // separator follows the current culture. For example, 12.5 renders as
                            // "12.50€", or "12,50€" under a comma-decimal culture.
                            templateDoc = templateDoc + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentTotalAmmount.ToString("0.00€") + "</td>";
                            templateDoc = templateDoc + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentPendingAmmount.ToString("0.00€") + "</td>";
                        }

                        templateDoc = templateDoc + "</tr>";
                        templateDoc = templateDoc + "</tbody>";
                        templateDoc = templateDoc + "</table>";

                        // #PAYMENT_LIST# is replaced before the other tokens. Any token text
                        // inside document values is therefore also substituted by
                        // ReplaceBasicTokens.
                        result = result.Replace("#PAYMENT_LIST#", templateDoc);
                    }
                    else
                    {

                        result = result.Replace("#PAYMENT_LIST#", string.Empty);

                    }

                    // Replace Token Placeholders
                    result = ReplaceBasicTokens(result, gridObj, iban, bic, entity, reference1, paymentKEy, pblUrl, paymentUrlMB, authorizedParty, authorizedDescription);



                }
                else
                {

                    // Account Validation and Info
                    var documents = gridObj.Documents.Where(q => q.DocumentPendingAmmountWithDiscount > 0);

                    // Account Information
                    var bankAccount = gridObj.BankAccount;
                    // With no grid bank account, IBAN, BIC and the authorization fields all stay
                    // empty.
                    if (bankAccount != null)
                    {
                        iban = bankAccount.FormattedIBAN;
                        bic = bankAccount?.BankSwift;
                        authorizedParty = subjectFormat;
                        var customer = gridObj.Customer;
                        // The description is the template subject only when typeName is not 2 and
                        // the customer has HasFrequentPaymentsAuthorization equal to 1; a null
                        // customer falls to "N/A".
                        authorizedDescription = typeName == 2 ? "N/A" : customer?.HasFrequentPaymentsAuthorization == 1 ? teamplateSubject : "N/A";
                    }

                    var template = "";

                    // Build Document Table
                    if (withTable)
                    {
                        template = template + "<br/>" + "<table style=\"border: 1px solid black; border-collapse: collapse; width: 1024px; height: 114px;\" border=\"0\">";
                        template = template + "<tbody>";
                        template = template + "<tr>";
                        template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Documento</td>";
                        template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Data</td>";
                        template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Vencimento</td>";
                        // NewDiscountRules 1 or 2 switches to the extended header set with
                        // discount, reference and entity columns. Any other value keeps the Total
                        // and A Pagar pair.
                        if (App.Variables.TelbeLioParam.NewDiscountRules == 1 || App.Variables.TelbeLioParam.NewDiscountRules == 2)
                        {
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Valor Documento</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Valor Pendente Documento</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Termos de Desconto</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Atraso de Dias</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">% Desconto</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Valor Pagar</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Código Ref.</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Referência</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Entidade</td>";
                        }
                        else
                        {
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Total</td>";
                            template = template + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">A Pagar</td>";
                        }
                        template = template + "</tr>";

                        foreach (var doc in gridObj.Documents)
                        {
                            template = template + "<tr>";
                            template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>{doc.Document}" + "/" + $"{doc.DocumentID}</td>";
                            template = template + "<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentDate + "</td>";
                            template = template + "<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentDueDate + " " + "</td>";
                            template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentTotalAmmount.ToString("0.00€") + "</td>";
                            template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentPendingAmmount.ToString("0.00€") + "</td>";

                            // The same setting is tested again per row, so header and row layouts
                            // always follow the same branch.
                            if (App.Variables.TelbeLioParam.NewDiscountRules == 1 || App.Variables.TelbeLioParam.NewDiscountRules == 2)
                            {
                                template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.CashDiscountTermID + "</td>";
                                template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DiscountDaysPastDue + "</td>";
                                template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DiscountPercent + "</td>";
                                template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentPendingAmmountWithDiscount.ToString("0.00€") + "</td>";

                                double mbReference = 0;
                                // The reference comes from the grid's scan result, not from the
                                // document. Every row therefore shows the same reference, and the
                                // entity column appears only when that reference parses as a
                                // number.
                                bool isNumber = double.TryParse(reference, out mbReference);

                                if (isNumber)
                                {
                                    template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>{reference}</td>";
                                    template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>{entity}</td>";
                                }
                                else
                                {
                                    template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>{reference}</td>";
                                    template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + "N/A" + "</td>";
                                }
                            }
                            else
                            {
                                template = template + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentPendingAmmount.ToString("0.00€") + "</td>";
                            }
                        }
                        template = template + "</tr>";
                        template = template + "</tbody>";
                        template = template + "</table>";

                        result = result.Replace("#PAYMENT_LIST#", template);
                    }
                    else
                    {
                        template = string.Empty;

                        result = result.Replace("#PAYMENT_LIST#", template);
                    }

                    // Replace Token Placeholders
                    result = ReplaceBasicTokens(result, gridObj, iban, bic, entity, reference1, paymentKEy, pblUrl, paymentUrlMB, authorizedParty, authorizedDescription);
                }

                return result;
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged as one string. Both outputs become empty
                // strings, so callers cannot tell a failure from an empty template.
                this.SmartApp.Logger.Error(ex.Message + ex.StackTrace);
                attachmentPath = "";
                return "";
            }
        }

        /// <summary>
        /// Replaces the shared payment tokens in text and returns the new string. string.Replace
        /// with a null replacement removes the token, so null IBAN or BIC values leave nothing
        /// behind. Customer name, dates, amount and document count come from gridObj; the other
        /// values come from the caller.
        /// </summary>
        private string ReplaceBasicTokens(string text, GridObj gridObj, string iban, string bic, string entity, string reference, string paymentKey, string pblUrl, string pblUrl1, string authorizedParty, string authorizedDescription)
        {
            text = text.Replace("#RESIDUAL_NAME#", gridObj.CustomerName); // Customer Name
            // The schedule date is the MB reference expiration if set, otherwise today, always in
            // yyyy-MM-dd form.
            text = text.Replace(e_EmailTokenType.PAYMENT_SCHEDULE_DATE.Description, gridObj.MBReference?.Expiration == null ? DateTime.Today.ToString("yyyy-MM-dd") : ((DateTime)gridObj.MBReference?.Expiration).ToString("yyyy-MM-dd")); // Payment Date
            text = text.Replace(e_EmailTokenType.PAYMENT_DESCRIPTION.Description, gridObj.Description); // Payment Description
            // The total is formatted with a literal euro sign and then has the current culture's
            // currency symbol removed. Under a euro culture, 40 becomes "40.00" (or "40,00");
            // under any other culture the euro sign stays.
            text = text.Replace(e_EmailTokenType.MCDD_AMOUNT.Description, gridObj.TotalDocumentsPendingAmount.ToString("0.00€").Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol, "")); // Total Amount
            text = text.Replace("#IBAN#", iban);
            text = text.Replace("#BIC#", bic);
            // The count includes only documents whose discounted pending amount is above zero. For
            // example, documents pending 10, 0 and 5 give "2".
            text = text.Replace("#LIST_DOCUMENTS#", gridObj.Documents.Where(q => q.DocumentPendingAmmountWithDiscount > 0).Count().ToString());
            // The cut-import date uses the current culture's default DateTime format, so its text
            // varies by machine locale.
            text = text.Replace("#CUTIMPORT_DATE#", gridObj.CutImportationProcessDate.ToString(System.Globalization.CultureInfo.CurrentCulture));
            text = text.Replace("#AUTHORIZED_PARTY#", authorizedParty);
            text = text.Replace("#AUTHORIZED_DESC#", authorizedDescription);
            text = text.Replace("#ENTITY#", entity);
            text = text.Replace("#REFERENCE#", reference);
            text = text.Replace("#PAYMENT_KEY#", paymentKey);
            text = text.Replace("#pblUrl#", pblUrl);
            text = text.Replace("#paymentUrlMB#", pblUrl1);
            return text;
        }


        /// <summary>
        /// International card references get a trailing space after entity and reference in
        /// SendEmailBuilded; all other types get none.
        /// </summary>
        private string GetDelimiter(GridObj gridObj) => gridObj.MBReference?.PblType == PblType.International_Card ? " " : "";

        /// <summary>
        /// International bank transfers take their reference from PBLReference, all other types
        /// from MBReference; a null MBReference also falls to the MBReference path and returns
        /// null.
        /// </summary>
        private string GetReferenceInt(GridObj gridObj)
        {
            return gridObj.MBReference?.PblType == PblType.International_Bank_Transfer ? gridObj.PBLReference?.Reference : gridObj.MBReference?.Reference;
        }

        /// <summary>
        /// Returns the decoded payment key, or an empty string when the reference or its key is
        /// missing.
        /// </summary>
        private string GetPaymentKey(PblReference mbReference)
        {
            return !string.IsNullOrEmpty(mbReference?.PaymentKey) ? new SmartPbl(App).DecodePaymentKey(mbReference?.PaymentKey) : string.Empty;
        }

        /// <summary>
        /// Builds and sends one customer email from emailConfiguration.Template. Mapping fields are
        /// substituted first, then company, creditor, account, authorization, reference and
        /// payment-link tokens, and finally a five-column document table. With needGenerateTemp the
        /// email goes out with a fixed subject and the caller's html flag. Otherwise it is sent as
        /// HTML with a translated subject and a PDF or XML attachment. All exceptions are caught
        /// and logged, and nothing is returned.
        /// </summary>
        public void SendEmailBuilded(ISmartApp smartApp, string subject, GridObj gridObj, bool html, string erpConfigurationFieldDocument, Dictionary<double, Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, SmartFramework.Sage50c.EF.Customer>> bankAccountCollection, bool needGenerateTemp, EmailConfiguration emailConfiguration)
        {
            try
            {
                // Trace messages in this method are written through the error logger by wrapping
                // text in Exception objects.
                this.SmartApp.Logger.Error(new Exception("SendPaymentMultiselectionEmail"));

                var newEmailString = emailConfiguration.Template;
                // Mapping fields are applied before the fixed tokens, so a mapping whose
                // SourceField matches a fixed token such as #IBAN# replaces it first.
                foreach (MappingField mappingField in emailConfiguration.Mapping)
                {
                    this.SmartApp.Logger.Error(new Exception(mappingField.SourceField));
                    this.SmartApp.Logger.Error(new Exception(this.App.GetSetting(e_Setting.CompanyNameSA)));
                    // Empty SourceField entries are skipped and leave the template unchanged.
                    if (!string.IsNullOrEmpty(mappingField.SourceField))
                    {
                        // MC/DD Specific Fields
                        if (this.App.GetSetting(e_Setting.CompanyNameSA).ToUpper() == e_DirectDebitName.MCWALLET.ToString() && mappingField.SourceField.Contains("Cliente"))
                        {
                            // This assignment is written back to the MappingField object, so the
                            // "(Cliente)" text also stays stripped in emailConfiguration for later
                            // use.
                            mappingField.SourceField = mappingField.SourceField.Replace("(Cliente)", "");
                        }
                        // The switch runs on the possibly stripped field name, so the replacement
                        // looks for that name in the template.
                        switch (mappingField.SourceField)
                        {
                            case "#LinkHtml#":
                                newEmailString = newEmailString.Replace(mappingField.SourceField, erpConfigurationFieldDocument);
                                continue;
                            case "#2#":
                                newEmailString = newEmailString.Replace(mappingField.SourceField, gridObj.CustomerEmail);
                                continue;
                            default:
                                // The grid is serialized to JSON and read back as a dictionary for
                                // every default-case field. The field name is then looked up in
                                // it, and a null value leaves the token in place.
                                object obj = SmartCollectionHelper.GetValue<Dictionary<string, object>>(JsonHelper.ToObject<Dictionary<string, object>>(JsonHelper.ToJson(gridObj)), mappingField.SourceField);
                                if (obj != null)
                                {
                                    newEmailString = newEmailString.Replace(mappingField.SourceField, obj.ToString());
                                    continue;
                                }
                                continue;
                        }
                    }
                }

                // The company name is empty when TelbeLioParam.OutValue is set. Otherwise it is
                // read from the Setting table, with the key chosen by the DB32 flag.
                var companyName = !string.IsNullOrEmpty(App.Variables.TelbeLioParam.OutValue) ? string.Empty : App.Sage50.Utils.xGetSQLValueFromSelect(String.Format("SELECT [SettingItemValue] FROM [Setting] WHERE ([SettingItemKey] = {0})", (object)(App.Variables.DB32 ? "2000000009" : "200000009")));

                // && binds tighter than ||, so ExternalEntity 12494 takes this branch on its own.
                // 12493 takes it only together with the MCWALLET company setting.
                if (this.App.GetSetting(e_Setting.CompanyNameSA).ToUpper() == e_DirectDebitName.MCWALLET.ToString() && App.Settings.DD.General.ExternalEntity == 12493 || App.Settings.DD.General.ExternalEntity == 12494)
                {

                    var quoteCharCompanyName = "";

                    // The first of double quote, single quote or backtick that is absent from the
                    // name is used to wrap it. For example, Acme "North" becomes 'Acme "North"'.
                    // If all three appear, the COMPANY_NAME token is not replaced.
                    if (!companyName.Contains('"'))
                    {
                        quoteCharCompanyName = '"'.ToString();
                    }
                    else if (!companyName.Contains("'"))
                    {
                        quoteCharCompanyName = "'";
                    }
                    else if (!companyName.Contains("`"))
                    {
                        quoteCharCompanyName = "`";
                    }

                    if (!string.IsNullOrEmpty(quoteCharCompanyName))
                    {
                        newEmailString = newEmailString.Replace(e_EmailTokenType.COMPANY_NAME.Description, $"{quoteCharCompanyName}{companyName}{quoteCharCompanyName}");
                    }

                }
                else
                {
                    newEmailString = newEmailString.Replace(e_EmailTokenType.COMPANY_NAME.Description, companyName);
                }


                newEmailString = newEmailString.Replace("#SUBJECT#", subject);
                newEmailString = newEmailString.Replace(e_EmailTokenType.CREDOR_NAME.Description, App.Variables.Settings.Databases.SelectedDS.Entity.CompanyName);
                newEmailString = newEmailString.Replace("#DocumentCustomerName#", App.Variables.Settings.Databases.SelectedDS.Entity.CompanyName);
                // CustomerPaymentDate is always written as yyyy-MM-dd here, unlike
                // #CUTIMPORT_DATE#, which follows the culture.
                newEmailString = newEmailString.Replace("#PAYMENT_DATE#", gridObj.CustomerPaymentDate.ToString("yyyy-MM-dd"));
                newEmailString = newEmailString.Replace("#IBAN#", gridObj.BankAccount?.FormattedIBAN);
                newEmailString = newEmailString.Replace("#BIC#", gridObj.BankAccount?.BankSwift);
                newEmailString = newEmailString.Replace("#LIST_DOCUMENTS#", gridObj.Documents.Where(q => q.DocumentPendingAmmountWithDiscount > 0).Count().ToString());
                newEmailString = newEmailString.Replace("#CUTIMPORT_DATE#", gridObj.CutImportationProcessDate.ToString(CultureInfo.CurrentCulture));
                // Authorization source order: the collection entry wins, then customers with IsPay
                // 2, then HasFrequentPaymentsAuthorization 1. If none applies, both authorization
                // tokens stay in the text.
                if (bankAccountCollection.ContainsKey(gridObj.CustomerID))
                {
                    newEmailString = newEmailString.Replace("#AUTHORIZED_PARTY#", gridObj.Customer.CompanyName);
                    newEmailString = newEmailString.Replace("#AUTHORIZED_DESC#", gridObj.Customer.OtherRelation);
                    newEmailString = newEmailString.Replace("#IBAN#", bankAccountCollection[gridObj.CustomerID].Item1?.FormattedIBAN);
                    newEmailString = newEmailString.Replace("#BIC#", bankAccountCollection[gridObj.CustomerID].Item1?.BankSwift);
                }
                else if (gridObj.Customer.IsPay == 2)
                {
                    // For IsPay 2, a bank account with a non-empty default billing group supplies
                    // both values. Otherwise the customer name is used, with the tax number, or
                    // the customer ID when it is empty.
                    if (gridObj.BankAccount != null && !string.IsNullOrEmpty(gridObj.BankAccount.DefaultBillingGroup))
                    {
                        newEmailString = newEmailString.Replace("#AUTHORIZED_PARTY#", gridObj.BankAccount.DefaultBillingGroup);
                        newEmailString = newEmailString.Replace("#AUTHORIZED_DESC#", gridObj.BankAccount.BillingGroupDescription);
                    }
                    else
                    {
                        newEmailString = newEmailString.Replace("#AUTHORIZED_PARTY#", gridObj.Customer.CompanyName);
                        newEmailString = newEmailString.Replace("#AUTHORIZED_DESC#", string.IsNullOrEmpty(gridObj.Customer.PartyTaxAuthorityNumber)
                            ? gridObj.Customer.ID
                            : gridObj.Customer.PartyTaxAuthorityNumber);
                    }
                }
                else if (gridObj.Customer.HasFrequentPaymentsAuthorization == 1)
                {
                    // This branch appends a period to the name and uses "N/A." as the description.
                    newEmailString = newEmailString.Replace("#AUTHORIZED_PARTY#", $"{gridObj.Customer.CompanyName}.");
                    newEmailString = newEmailString.Replace("#AUTHORIZED_DESC#", "N/A.");
                }

                smartApp.Logger.Error(new Exception("enderecooo email: " + gridObj.CustomerEmail));
                var emailHelper = new EmailHelper(smartApp);


                // The reference is chosen by PBL type before it is known whether MBReference has a
                // reference at all; the check below decides whether it is used.
                string referenceInt = GetReferenceInt(gridObj);

                var paymentKEy = gridObj.MBReference != null && !string.IsNullOrEmpty(gridObj.MBReference.PaymentKey)
                    ? new SmartPbl(smartApp).DecodePaymentKey(gridObj.MBReference?.PaymentKey)
                    : string.Empty;

                // Both link forms read the same PaymentUrl: an HTML anchor for #pblUrl# and a
                // newline plus the raw URL for #paymentUrlMB#.
                var pblUrl = gridObj.PBLReference != null && !string.IsNullOrEmpty(gridObj.PBLReference?.PaymentUrl)
                    ? $"<a href=\"{gridObj.PBLReference?.PaymentUrl}\">Acessar Pagamento</a>"
                    : string.Empty;

                var paymentUrlMB = gridObj.PBLReference != null && !string.IsNullOrEmpty(gridObj.PBLReference?.PaymentUrl)
                    ? $"\n {gridObj.PBLReference?.PaymentUrl}"
                    : string.Empty;

                // The entity is emitted only when MBReference has a non-empty Entity. For
                // international card references a space is appended, so entity "X" becomes "X ".
                var entity = gridObj.MBReference != null && !string.IsNullOrEmpty(gridObj.MBReference?.Entity)
                    ? gridObj.MBReference?.Entity + GetDelimiter(gridObj)
                    : string.Empty;

                // Emitted only when MBReference.Reference is non-empty, but the text used is
                // referenceInt. For bank transfers that comes from PBLReference, so it can differ
                // from the value tested.
                var reference = gridObj.MBReference != null && !string.IsNullOrEmpty(gridObj.MBReference?.Reference)
                    ? referenceInt + GetDelimiter(gridObj)
                    : string.Empty;

                // Same precedence as above: entity 12494 alone selects the formatted entity and
                // reference. Other cases insert the raw MBReference values, or remove the tokens
                // when they are null.
                if (this.App.GetSetting(e_Setting.CompanyNameSA).ToUpper() == e_DirectDebitName.MCWALLET.ToString() && App.Settings.DD.General.ExternalEntity == 12493 || App.Settings.DD.General.ExternalEntity == 12494)
                {
                    newEmailString = newEmailString.Replace("#ENTITY#", entity);
                    newEmailString = newEmailString.Replace("#REFERENCE#", reference);
                }
                else
                {
                    newEmailString = newEmailString.Replace("#ENTITY#", gridObj.MBReference?.Entity);
                    newEmailString = newEmailString.Replace("#REFERENCE#", gridObj.MBReference?.Reference);
                }


                newEmailString = newEmailString.Replace("#PAYMENT_KEY#", paymentKEy);
                newEmailString = newEmailString.Replace("#pblUrl#", pblUrl);
                newEmailString = newEmailString.Replace("#paymentUrlMB#", paymentUrlMB);

                var templateDoc = "";

                var documentWithAmmount = gridObj.Documents.Where(q => q.DocumentPendingAmmountWithDiscount > 0);


                // This table is always built, whatever the template holds, and lists every
                // document with five columns.
                templateDoc = templateDoc + "<br/>" + "<table style=\"border: 1px solid black; border-collapse: collapse; width: 1024px; height: 114px;\" border=\"0\">";
                templateDoc = templateDoc + "<tbody>";
                templateDoc = templateDoc + "<tr>";
                templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Documento</td>";
                templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Data</td>";
                templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Vencimento</td>";
                templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">Total</td>";
                templateDoc = templateDoc + "<td style=\"width=128px; text-align:center; border: 1px solid black; padding-left: 5px; border-collapse: collapse; font-weight:bolder\">A Pagar</td>";
                templateDoc = templateDoc + "</tr>";

                foreach (var doc in gridObj.Documents)
                {
                    templateDoc = templateDoc + "<tr>";
                    // This row shows DocumentVRef after the slash, whereas BuildEmailTextDocument
                    // shows DocumentID.
                    templateDoc = templateDoc + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>{doc.Document}" + "/" + $"{doc.DocumentVRef}</td>";
                    // Dates that parse under the current culture are normalized to yyyy-MM-dd;
                    // unparseable text is inserted as it came.
                    templateDoc = templateDoc + "<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + (DateTime.TryParse(doc.DocumentDate, out DateTime docDate) ? docDate.ToString("yyyy-MM-dd") : doc.DocumentDate) + "</td>";
                    templateDoc = templateDoc + "<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + (DateTime.TryParse(doc.DocumentDueDate, out DateTime docDueDate) ? docDueDate.ToString("yyyy-MM-dd") : doc.DocumentDueDate) + " " + "</td>";
                    // Amounts drop the current culture's currency symbol, so under a euro culture
                    // 12.5 shows as "12.50" or "12,50" with no sign.
                    templateDoc = templateDoc + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentTotalAmmount.ToString("0.00€").Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol, "") + "</td>";
                    templateDoc = templateDoc + $"<td width='128px' style='text-align: center;font-weight:bold;  border: 1px solid black'>" + doc.DocumentPendingAmmount.ToString("0.00€").Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol, "") + "</td>";
                }
                templateDoc = templateDoc + "</tr>";
                templateDoc = templateDoc + "</tbody>";
                templateDoc = templateDoc + "</table>";

                newEmailString = newEmailString.Replace("#PAYMENT_LIST#", templateDoc);


                smartApp.Logger.Error(new Exception("sendEmail"));

                // The recipient is always the grid's CustomerEmail. CC addresses come from
                // EmailCCEmail split on semicolons, or an empty list when it is empty.
                if (needGenerateTemp)
                {
                    var xxx = emailHelper.SendEmail(emailConfiguration, new List<string>() { gridObj.CustomerEmail },
                        string.IsNullOrEmpty(this.App.Settings.DD.General.EmailCCEmail) ? new List<string>() : this.App.Settings.DD.General.EmailCCEmail.Split(';').ToList(),
                        "TelbeLioGeneratedEmail", newEmailString, html);
                }
                else
                {
                    // The builder is only checked for length to decide whether to attach. The PDF
                    // path wins over XMLFileName when both are set.
                    var attachment = new StringBuilder();
                    if (!string.IsNullOrEmpty(gridObj.PDFReportPathGenerated))
                    {
                        attachment.Append("<style>td a[href=''] { display: none;}a { color:#007bff; text-decoration:none !important; } a:hover { color:#F07C30; } a:hover i { color:#F07C30; } </style></head> <body>");
                        attachment.Append(gridObj.PDFReportPathGenerated);
                        attachment.Append(gridObj.XMLFileName);
                    }
                    else if (!string.IsNullOrEmpty(gridObj.XMLFileName))
                    {
                        attachment.Append(gridObj.XMLFileName);
                    }

                    var xxx = emailHelper.SendEmail(emailConfiguration, new List<string>() { gridObj.CustomerEmail },
                       string.IsNullOrEmpty(this.App.Settings.DD.General.EmailCCEmail) ? new List<string>() : this.App.Settings.DD.General.EmailCCEmail.Split(';').ToList(),
                       $"{App.Variables.Translations.Te200307}.{App.Variables.Sage50.Entity.CompanyName}{App.Variables.Translations.Te200308}", newEmailString, true, attachment.Length > 0 ? new[] { new Attachment(!string.IsNullOrEmpty(gridObj.PDFReportPathGenerated) ? gridObj.PDFReportPathGenerated : gridObj.XMLFileName) } : null);
                }
            }
            catch (Exception ex)
            {
                smartApp.Logger.Error(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Update the GridObj fields Customer email and name if exists CommunicatorRelation with BillToPartyID = gridObj.Customer.CustomerID
        /// </summary>
        /// <param name="gridObj"></param>
        public void UpdateGridCustomerNameAndEmail(GridObj gridObj)
        {
            try
            {
                // The relation is looked up by the customer id as a string in the fourth argument,
                // and only the first match is used.
                var communicatorRelation = this.App.DAL.CommunicatorRelationDb.GetCommunicatorRelationList(null, null, null, gridObj.Customer.CustomerID.ToString());
                if (communicatorRelation.Any())
                {
                    var customer = this.App.DAL.CustomerDb.GetCustomerFromId(communicatorRelation.First().CommunicatorID);
                    if (!string.IsNullOrEmpty(customer.EInvoicingEmail))
                    {
                        gridObj.CustomerEmail = customer.EInvoicingEmail;
                    }
                    // This check runs after the EInvoicingEmail one, so option 4 with a non-empty
                    // EmailAddress takes precedence.
                    if (customer.EInvoicingOption == 4 && !string.IsNullOrEmpty(customer.EmailAddress))
                    {
                        gridObj.CustomerEmail = customer.EmailAddress;
                    }
                    gridObj.CustomerName = customer.CompanyName;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the grid may be left partly updated.
                this.App.Logger.Error(ex);
            }
        }

        /// <summary>
        /// Get customer select fields, the number of fields is dependent on the size of <paramref name="customerLines"/>
        /// </summary>
        /// <param name="customerLines"></param>
        /// <returns></returns>
        public IEnumerable<object> GetCustomerSelectFields(IEnumerable<DataGridViewConfigurationColumn> customerLines)
        {

            // Only visible columns produce fields. Select is deferred, so type lookups run when
            // the caller enumerates the result.
            return customerLines.Where(item => item.Visible).Select(item =>

            {
                // Type.GetType with throwOnError true throws when TypeName cannot be resolved;
                // that exception reaches whoever enumerates the result.
                int dataTypeSelected = (int)App.GetDataTypeSa50Conversion(Type.GetType(item.TypeName, true));
                // NULL values are shown as a single space. For example, column Phone yields
                // "IIF(Phone IS NULL, ' ',Phone)".
                return new { name = item.ColumnName, value = $"IIF({item.ColumnName} IS NULL, ' '," + item.ColumnName + ")", DataType = dataTypeSelected };
            });
        }

        /// <summary>
        /// Get bank account select fields, the number of fields is dependent on the size of <paramref name="bankAccountLines"/>
        /// </summary>
        /// <param name="bankAccountLines"></param>
        /// <returns></returns>
        public IEnumerable<object> GetBankAccountSelectFields(IEnumerable<DataGridViewConfigurationColumn> bankAccountLines)
        {

            return bankAccountLines.Where(item => item.Visible).Select(item =>
            {
                int dataTypeSelected = (int)App.GetDataTypeSa50Conversion(Type.GetType(item.TypeName, true));
                // Unlike the customer version, zero is also turned into a blank, so a column value
                // of 0 displays as ' '.
                return new { name = item.ColumnName, value = $"IIF({item.ColumnName} IS NULL or {item.ColumnName} = 0 , ' '," + item.ColumnName + ")", DataType = dataTypeSelected };
            });
        }






        #region Allow Download Documents

        /// <summary>
        /// Resolves the customer's email and name, then sends the template with the given paths as
        /// both body content and attachments. It returns true only if an address was found and
        /// EmailHelper reported success. Without sqlH it tries the communicator relation and then
        /// the customer record. With sqlH it tries GetNewCustomerEmailWithSaLink and then the
        /// customer record. bank is expected as IBAN and BIC separated by a space.
        /// </summary>
        public bool SendPaymentMultiselectionEmail(ISmartApp smartApp, string customerName, string subject, List<string> paths,
             string bank, string token, int customerId, string cc, EmailConfiguration emailConfiguration, SqlHandler sqlH = null)
        {
            var retorno = false;


            //Update Customer name and email
            var customerEmail = "";
            // The relation lookup is skipped whenever a SqlHandler is supplied.
            if (sqlH == null)
            {
                var communicatorRelation = this.App.DAL.CommunicatorRelationDb.GetCommunicatorRelationList(null, null, null, customerId.ToString());
                if (communicatorRelation.Any())
                {
                    var customer = this.App.DAL.CustomerDb.GetCustomerFromId(communicatorRelation.First().CommunicatorID);
                    if (!string.IsNullOrEmpty(customer.EInvoicingEmail))
                    {
                        customerEmail = customer.EInvoicingEmail;
                    }
                    if (customer.EInvoicingOption == 4 && !string.IsNullOrEmpty(customer.EmailAddress))
                    {
                        customerEmail = customer.EmailAddress;
                    }
                    customerName = customer.CompanyName;
                }
            }

            // The fallback runs only if no address was found yet. customerName is overwritten by
            // whichever record supplies data.
            if (string.IsNullOrEmpty(customerEmail))
            {
                if (sqlH == null)
                {
                    var customerResult = this.App.DAL.CustomerDb.GetCustomerFromId(customerId);
                    if (!string.IsNullOrEmpty(customerResult.EInvoicingEmail))
                    {
                        customerEmail = customerResult.EInvoicingEmail;
                    }
                    if (customerResult.EInvoicingOption == 4 && !string.IsNullOrEmpty(customerResult.EmailAddress))
                    {
                        customerEmail = customerResult.EmailAddress;
                    }
                    customerName = customerResult.CompanyName;
                }
                else
                {
                    // With a SqlHandler, the first row of the linked-customer query supplies both
                    // email and name.
                    var grid = new TelbeLioHelpers().GetNewCustomerEmailWithSaLink(sqlH._Connection, customerId);
                    if (grid.Any())
                    {
                        var gridLine = grid.FirstOrDefault();
                        customerEmail = gridLine.CustomerEmailUpdated;
                        customerName = gridLine.CustomerNameUpdated;
                    }
                    else
                    {
                        var customerResult = this.App.DAL.CustomerDb.GetCustomerFromId(customerId);
                        if (!string.IsNullOrEmpty(customerResult.EInvoicingEmail))
                        {
                            customerEmail = customerResult.EInvoicingEmail;
                        }
                        if (customerResult.EInvoicingOption == 4 && !string.IsNullOrEmpty(customerResult.EmailAddress))
                        {
                            customerEmail = customerResult.EmailAddress;
                        }
                        customerName = customerResult.CompanyName;
                    }

                }
            }


            // With no address found, nothing is sent and false is returned.
            if (!string.IsNullOrEmpty(customerEmail))
            {
                // RunSynchronously runs the task on the calling thread, so retorno is set before
                // the return below reads it.
                new Task(() =>
                {

                    try
                    {
                        var paymentString = $"{App.Variables.Translations.Te200307}.{App.Variables.Sage50.Entity.CompanyName}{App.Variables.Translations.Te200308}";

                        var headerFormat = "<style>td a[href=''] { display: none;}a { color:#007bff; text-decoration:none !important; } a:hover { color:#F07C30; } a:hover i { color:#F07C30; } </style></head> <body>";

                        var newEmailString = emailConfiguration.Template;

                        // Each path string is appended directly to the body. The style header is
                        // added only when the combined text is non-empty.
                        if (paths != null)
                        {
                            string paymentList = "";

                            foreach (var grid in paths)
                            {
                                paymentList = paymentList + grid;
                            }

                            if (!string.IsNullOrEmpty(paymentList))
                            {
                                paymentList = headerFormat + paymentList;
                            }



                            newEmailString = newEmailString.Replace("#PAYMENT_LIST#", paymentList);
                        }

                        var companyName = !string.IsNullOrEmpty(App.Variables.TelbeLioParam.OutValue) ? string.Empty : App.Sage50.Utils.xGetSQLValueFromSelect(String.Format("SELECT [SettingItemValue] FROM [Setting] WHERE ([SettingItemKey] = {0})", (object)(App.Variables.DB32 ? "2000000009" : "200000009")));

                        // Same company-name quoting as in SendEmailBuilded: && binds tighter than
                        // ||, and no replacement happens if all three quote characters occur in
                        // the name.
                        if (this.App.GetSetting(e_Setting.CompanyNameSA).ToUpper() == e_DirectDebitName.MCWALLET.ToString() && App.Settings.DD.General.ExternalEntity == 12493 || App.Settings.DD.General.ExternalEntity == 12494)
                        {

                            var quoteCharCompanyName = "";

                            if (!companyName.Contains('"'))
                            {
                                quoteCharCompanyName = '"'.ToString();
                            }
                            else if (!companyName.Contains("'"))
                            {
                                quoteCharCompanyName = "'";
                            }
                            else if (!companyName.Contains("`"))
                            {
                                quoteCharCompanyName = "`";
                            }

                            if (!string.IsNullOrEmpty(quoteCharCompanyName))
                            {
                                newEmailString = newEmailString.Replace(e_EmailTokenType.COMPANY_NAME.Description, $"{quoteCharCompanyName}{companyName}{quoteCharCompanyName}");
                            }

                        }
                        else
                        {
                            newEmailString = newEmailString.Replace(e_EmailTokenType.COMPANY_NAME.Description, companyName);
                        }


                        newEmailString = newEmailString.Replace("#SUBJECT#", subject);
                        newEmailString = newEmailString.Replace(e_EmailTokenType.CREDOR_NAME.Description, App.Variables.Settings.Databases.SelectedDS.Entity.CompanyName);
                        newEmailString = newEmailString.Replace("#RESIDUAL_NAME#", customerName);
                        // This date uses dd-MM-yyyy, unlike the yyyy-MM-dd format in
                        // SendEmailBuilded.
                        newEmailString = newEmailString.Replace("#PAYMENT_DATE#", DateTime.Today.ToString("dd-MM-yyyy"));

                        // Split(' ')[1] throws when bank has no space. Here the surrounding catch
                        // logs it and the method returns false.
                        newEmailString = newEmailString.Replace("#IBAN#", bank.Split(' ')[0]);
                        newEmailString = newEmailString.Replace("#BIC#", bank.Split(' ')[1]);

                        // The authorization description receives the caller's token argument.
                        newEmailString = newEmailString.Replace("#AUTHORIZED_PARTY#", customerName);
                        newEmailString = newEmailString.Replace("#AUTHORIZED_DESC#", token);
                        var emailHelper = new EmailHelper(smartApp);

                        smartApp.Logger.Error(new Exception("email for sending paymentList -" + newEmailString));

                        // The single cc string is passed as a one-element list. The same paths
                        // list is handed to GetAllFilesByType for attachments.
                        retorno = emailHelper.SendEmail(emailConfiguration, new List<string>() { customerEmail },
                            new List<string>() { cc }, paymentString, newEmailString
                            , true, GetAllFilesByType(paths));

                    }
                    catch (Exception ex)
                    {
                        smartApp.Logger.Error(ex.Message);
                        smartApp.Logger.Error(ex.StackTrace);

                    }

                }).RunSynchronously();

            }

            return retorno;
        }

        /// <summary>
        /// Eviar XML
        /// </summary>
        /// <param name="paths"></param>
        /// <param name="nomeDoc"></param>
        /// <param name="customerEmail"></param>
        /// <param name="typeDate"></param>
        /// <param name="customerName"></param>
        /// <param name="bank"></param>
        /// <param name="datePayment"></param>
        /// <param name="emailConfiguration"></param>
        /// <param name="sqlH"></param>
        public void SendEmailWithMainInfo(List<string> paths, string nomeDoc, string customerEmail, string typeDate, out bool isEmail, string customerName, string bank, string datePayment, EmailConfiguration emailConfiguration, SqlHandler sqlH)
        {
            // isEmail starts false and becomes true only through a successful SendEmail below.
            isEmail = false;
            this.SmartApp.Logger.Error(new Exception(customerEmail));

            //Update Customer name and email
            if (sqlH == null)
            {
                // The value passed as customerEmail is used as the customer id key for the
                // relation lookup, as the other methods do with a customer id string.
                var communicatorRelation = this.App.DAL.CommunicatorRelationDb.GetCommunicatorRelationList(null, null, null, customerEmail);
                if (communicatorRelation.Any())
                {
                    var customer = this.App.DAL.CustomerDb.GetCustomerFromId(communicatorRelation.First().CommunicatorID);
                    if (!string.IsNullOrEmpty(customer.EInvoicingEmail))
                    {
                        customerEmail = customer.EInvoicingEmail;
                    }
                    if (customer.EInvoicingOption == 4 && !string.IsNullOrEmpty(customer.EmailAddress))
                    {
                        customerEmail = customer.EmailAddress;
                    }
                    customerName = customer.CompanyName;
                }
            }

            // This fallback runs only when the value is empty; it converts that same value to an
            // int id for the customer lookup.
            if (string.IsNullOrEmpty(customerEmail))
            {

                var customerResult = this.App.DAL.CustomerDb.GetCustomerFromId(Convert.ToInt32(customerEmail));
                if (!string.IsNullOrEmpty(customerResult.EInvoicingEmail))
                {
                    customerEmail = customerResult.EInvoicingEmail;
                }
                if (customerResult.EInvoicingOption == 4 && !string.IsNullOrEmpty(customerResult.EmailAddress))
                {
                    customerEmail = customerResult.EmailAddress;
                }
                customerName = customerResult.CompanyName;
            }

            if (!string.IsNullOrEmpty(customerEmail))
            {
                this.SmartApp.Logger.Error(new Exception(customerEmail));

                var paymentString = $"{this.App.Variables.Translations.Te200307}.{this.App.Variables.Sage50.Entity.CompanyName}{this.App.Variables.Translations.Te200308}";

                // When nomeDoc equals SM200066.Value, a fixed subject with the company name
                // replaces the translated one.
                if (nomeDoc == SM200066.Value)
                {
                    paymentString = $"Pré-Postagem de pagamento. {this.App.Variables.Sage50.Entity.CompanyName}.";
                }

                var headerFormat = "<style>td a[href=''] { display: none;}a { color:#007bff; text-decoration:none !important; } a:hover { color:#F07C30; } a:hover i { color:#F07C30; } </style></head> <body>";

                var newEmailString = emailConfiguration.Template;

                if (paths != null)
                {
                    string paymentList = "";

                    foreach (var grid in paths)
                    {
                        paymentList = paymentList + grid;
                    }

                    if (!string.IsNullOrEmpty(paymentList))
                    {
                        paymentList = headerFormat + paymentList;
                    }



                    newEmailString = newEmailString.Replace("#PAYMENT_LIST#", paymentList);
                }

                // Unlike the other senders, an empty company name here falls back to the selected
                // data source's CompanyName before quoting.
                var companyName = !string.IsNullOrEmpty(App.Variables.TelbeLioParam.OutValue) ? string.Empty : App.Sage50.Utils.xGetSQLValueFromSelect(String.Format("SELECT [SettingItemValue] FROM [Setting] WHERE ([SettingItemKey] = {0})", (object)(App.Variables.DB32 ? "2000000009" : "200000009")));

                if (string.IsNullOrEmpty(companyName))
                {
                    companyName = this.App.Variables.Settings.Databases.SelectedDS.CompanyName;
                }

                if (this.App.GetSetting(e_Setting.CompanyNameSA).ToUpper() == e_DirectDebitName.MCWALLET.ToString() && App.Settings.DD.General.ExternalEntity == 12493 || App.Settings.DD.General.ExternalEntity == 12494)
                {

                    var quoteCharCompanyName = "";

                    if (!companyName.Contains('"'))
                    {
                        quoteCharCompanyName = '"'.ToString();
                    }
                    else if (!companyName.Contains("'"))
                    {
                        quoteCharCompanyName = "'";
                    }
                    else if (!companyName.Contains("`"))
                    {
                        quoteCharCompanyName = "`";
                    }

                    if (!string.IsNullOrEmpty(quoteCharCompanyName))
                    {
                        newEmailString = newEmailString.Replace(e_EmailTokenType.COMPANY_NAME.Description, $"{quoteCharCompanyName}{companyName}{quoteCharCompanyName}");
                    }

                }
                else
                {
                    newEmailString = newEmailString.Replace(e_EmailTokenType.COMPANY_NAME.Description, companyName);
                }



                newEmailString = newEmailString.Replace(e_EmailTokenType.CREDOR_NAME.Description, App.Variables.Settings.Databases.SelectedDS.Entity.CompanyName);
                newEmailString = newEmailString.Replace("#RESIDUAL_NAME#", customerName);
                newEmailString = newEmailString.Replace("#PAYMENT_DATE#", datePayment);

                // Split(' ')[1] throws when bank has no space. This happens outside the try below,
                // so the exception reaches the caller.
                newEmailString = newEmailString.Replace("#IBAN#", bank.Split(' ')[0]);
                newEmailString = newEmailString.Replace("#BIC#", bank.Split(' ')[1]);

                newEmailString = newEmailString.Replace("#AUTHORIZED_PARTY#", customerName);
                newEmailString = newEmailString.Replace("#AUTHORIZED_DESC#", typeDate);
                var emailHelper = new EmailHelper(this.SmartApp);

                this.SmartApp.Logger.Error(new Exception("email end point - " + newEmailString));

                // Only the send itself is guarded; a failure is logged and leaves isEmail false.
                try
                {
                    isEmail = emailHelper.SendEmail(emailConfiguration, new List<string>() { customerEmail },
                       new List<string>(), paymentString, newEmailString, true, GetAllFilesByType(paths));
                }
                
                catch(Exception ex)
                {
                    this.SmartApp.Logger.Error("######Erro SendEmail EMAIL ERROR WITH MAIN INFO", ex);
                }
            }
        }

        /// <summary>
        /// Obter anexos
        /// </summary>
        /// <param name="paths"></param>
        /// <returns></returns>
        private List<Attachment> GetAllFilesByType(List<string> paths)
        {
            // Returns an empty list when paths is null.
            List<Attachment> result = new List<Attachment>();

            paths?.ForEach(item =>
            {
                this.SmartApp.Logger.Error(new Exception("email item - " + item));
                var file = item;
                // Entries containing both "Documento PDF" and "Nota_Credito" are cut to the span
                // from the first '<' through the last "</a>". For example, "x <a
                // href='f'>Documento PDF Nota_Credito</a> y" becomes "<a href='f'>Documento PDF
                // Nota_Credito</a>".
                if (item.Contains("Documento PDF") && item.Contains("Nota_Credito"))
                {
                    file = item.Substring(item.IndexOf('<'), item.LastIndexOf("</a>") + 4 - item.IndexOf('<'));
                }
                // The existence check is only logged; it does not decide whether an Attachment is
                // created.
                var fileExists = File.Exists(file);
                this.SmartApp.Logger.Error(new Exception("email item exists- " + fileExists));

                // Only names ending in .pdf or .xml, compared case-insensitively, become
                // attachments. Every other entry is silently skipped.
                if (file.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    this.SmartApp.Logger.Error(new Exception("email item pdf- " + item));
                    result.Add(new Attachment(file));
                }
                else if (file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    this.SmartApp.Logger.Error(new Exception("email item xml- " + item));
                    result.Add(new Attachment(file));
                }
            });


            return result;
        }


        #endregion


    }
}
