/*
 * Builds and sends one payment-notice email for a grid entry covering its selected documents. The
 * method gathers the customer's bank account, authorization and e-mail data, narrows the
 * configured documents query to this entry, and runs it. It renders the result rows as a styled
 * HTML table, or as a PDF attachment when a document log is requested. It then fills the template
 * placeholders and sends the message through EmailHelper. The method returns the send result, or
 * false when there is no recipient, no query, or any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Net.Mail;
using System.Resources;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;
using TelbeLio.Enums;
using Newtonsoft.Json.Linq;

using TelbeLio.Models.Grid;

using SmartFramework.Sage50c;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Helpers;

using SmartFramework.Core.Helpers;
using SmartFramework.Core.Models;
using SmartFramework.Core.Interfaces;

using S50cBO22;
using S50cCore22;
using S50cData22;
using String = System.String;
using TelbeLio.Helpers;
using System.Text.RegularExpressions;

using ADODB;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        #region Private methods
        /// <summary>
        /// Returns false without sending when neither the grid entry nor the customer record yields
        /// a recipient address, or when documentsQuery is empty.
        /// </summary>
        private bool SendOppenPaymentNoticeAllDocuments(GridObj subhead, BankHelper bankHelper, string mailbodySingleNotice, bool IsSepaBankAccount,
        string mailSwift, string mailIban, string documentsQuery, List<SmartFramework.Core.Models.MappingField> mappingFields,
        bool createDocumentLog, string title, List<DataGridViewConfigurationColumn> columns, string invoicesColumns, int? borderSize, string border,
        string borderColor, string backgroundColor, string backgroundColorAlt, string mailPayName, DateTime filterDocDueDate, EmailConfiguration emailConfiguration, string titleEmail)
        {
            try
            {
                var randomSwift = bankHelper.GenerateRandomSwift();
                var randomIban = bankHelper.GenerateRandomIban();

                // The MB reference is passed alongside the template, so the body is prepared from
                // that reference before any placeholder replacement.
                var mailBody = SetHashKeyAndEncryptMBReference(mailbodySingleNotice, subhead.MBReference);
                mailBody = mailBody.Replace("|156296", "|42240");
                var htmlAllDocumentsTable = string.Empty;

                var customerID = subhead.CustomerID;
                var swiftOrBankSwift = IsSepaBankAccount ? randomSwift : string.Empty;
                var ibanFormated = IsSepaBankAccount ? randomIban : string.Empty;
                var swift = IsSepaBankAccount ? randomSwift : string.Empty;
                var ibanFormated2 = IsSepaBankAccount ? randomIban : string.Empty;
                var additionalInfo = string.Empty;
                var eInvoiceOrCustomerEmail = subhead.CustomerEmail;
                // Missing MB or payment-link references become empty strings, so the matching
                // placeholders are blanked rather than left in the mail.
                var entity = subhead.MBReference?.Entity ?? string.Empty;
                var reference = subhead.MBReference?.Reference ?? string.Empty;
                var amountString = GetMoneyDecimalConverter(subhead.MBReference);
                var paymentUrl = subhead.PBLReference?.PaymentUrl ?? string.Empty;

                // An empty link is replaced with nothing, so {MBPaymentLink} does not render an
                // empty anchor.
                var paymentUrlFormat = !string.IsNullOrEmpty(paymentUrl) ? $"<a href='{paymentUrl}' target='_blank'>Link</a>" : string.Empty;

                var customerTupleData = GetCustomerEmailAndSwift(customerID);
                var partyBankAccount = customerTupleData.Item1;
                // These values come from the customer's bank account record, whatever
                // IsSepaBankAccount was. They feed {Customer_Iban} and {Customer_Swift}, and
                // become null when the customer has no account.
                swiftOrBankSwift = partyBankAccount?.BankSwift;
                ibanFormated = partyBankAccount?.FormattedIBAN;

                // {Iban} and {Swift} always carry the configured mail values, not the customer's.
                swift = mailSwift;
                ibanFormated2 = mailIban;

                var partyAuthorization = customerTupleData.Item2;

                if (partyAuthorization != null)
                {
                    additionalInfo = partyAuthorization.Description;
                }

                var customer = customerTupleData.Item3;

                // Outside SEPA, the customer's e-invoicing address is preferred, and the general
                // e-mail address is used when the e-invoicing address is empty.
                if (customer != null && !IsSepaBankAccount)
                {
                    eInvoiceOrCustomerEmail = string.IsNullOrEmpty(customer.EInvoicingEmail) ? customer.EmailAddress : customer.EInvoicingEmail;
                }

                var query = documentsQuery;
                if (!string.IsNullOrEmpty(eInvoiceOrCustomerEmail))
                {
                    if (!string.IsNullOrEmpty(query))
                    {

                        var jsonData = string.Empty;

                        if (!IsSepaBankAccount)
                        {
                            // The capturing group keeps the separators in the result, so joining
                            // the pieces rebuilds the query. For example, "SELECT * FROM
                            // GpApiDocuments WHERE x=1" splits into "SELECT * FROM
                            // GpApiDocuments", " WHERE " and "x=1".
                            var splitQuery = Regex.Split(query, @"(\ WHERE \b|\ AND \b|\ OR \b)", RegexOptions.IgnoreCase);

                            for (var i = 0; i < splitQuery.Length; i++)
                            {
                                var part = splitQuery[i];

                                // The lookahead matches the bare table name but not a column
                                // reference such as "GpApiDocuments.DocID".
                                if (Regex.IsMatch(part, @"\bGpApiDocuments\b(?!\.)", RegexOptions.IgnoreCase))
                                {
                                    // Limits the query to this entry's document IDs, header and
                                    // customer. If the query already had a WHERE right after the
                                    // table, it becomes AND. The example above then reads "...
                                    // FROM GpApiDocuments Where GpApiDocuments.DocID IN (1,2) and
                                    // ... AND x=1".
                                    part += $" Where GpApiDocuments.DocID IN ({string.Join(",", subhead.Documents.Select(x => x.DocumentID))}) and GpApiDocuments.HeaderID = {subhead.HeaderID} and GpApiDocuments.CustomerID = {subhead.CustomerID}";
                                    splitQuery[i] = part;
                                    if (i + 1 < splitQuery.Length && splitQuery[i + 1].Trim().Equals("WHERE", StringComparison.OrdinalIgnoreCase))
                                        splitQuery[i + 1] = " AND ";
                                }
                                else if (part.IndexOf("GpctPayHeader.", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    part += $" /* WHERE GpctPayHeader.HeaderID = {subhead.HeaderID} AND GpctPayHeader.CustomerID = {subhead.CustomerID}*/";
                                    splitQuery[i] = part;
                                }
                            }

                            // Joining with no separator works because the split kept every
                            // delimiter, including its spaces.
                            query = string.Join(string.Empty, splitQuery);

                        }
                        else
                        {
                            // Because "." does not match a newline, this removes each "//" and the
                            // rest of its line, line by line.
                            query = Regex.Replace(query, "\\/\\/.*", "", RegexOptions.IgnoreCase);
                        }

                        // The table is disposed after the HTML and report JSON are built from it.
                        // When no rows come back, the HTML stays empty.
                        using (var dataDocumentsTable = this.SmartApp.SageControllers.Query.DynamicSqlQueryV2(query, 15))
                        {
                            if (dataDocumentsTable.Rows.Count > 0)
                            {
                                if (!IsSepaBankAccount)
                                {
                                    // The mapping whose value is "Email" names the result column.
                                    // If that column is missing from the row, the indexer throws,
                                    // the outer catch logs it, and false is returned.
                                    var emailField = mappingFields?.FirstOrDefault(x => x.Value.Equals("Email"))?.Destination;
                                    if (!string.IsNullOrEmpty(emailField))
                                    {
                                        eInvoiceOrCustomerEmail = dataDocumentsTable.Rows.Cast<DataRow>().FirstOrDefault()?[emailField]?.ToString();
                                    }
                                }

                                if (createDocumentLog && !string.IsNullOrEmpty(title))
                                {
                                    // The report JSON is built only when a log is requested with a
                                    // title. It is later passed to the PDF attachment builder.
                                    jsonData = new SmartLabelPdfHelper(this.SmartApp).BuildReportJson(dataDocumentsTable);
                                }

                                var columnList = this.BuildDataGridViewColumns(columns, dataDocumentsTable);

                                htmlAllDocumentsTable += "<table style=\"";
                                htmlAllDocumentsTable += HtmlStyleHelper.BuildTableStyle(invoicesColumns, borderSize, border);

                                htmlAllDocumentsTable += "\">";

                                htmlAllDocumentsTable += "<tr style=\"";
                                htmlAllDocumentsTable += HtmlStyleHelper.BuildRowStyle(borderColor);
                                htmlAllDocumentsTable += "\">";

                                foreach (var column in columnList)
                                {
                                    htmlAllDocumentsTable += $"<th style=\"{HtmlStyleHelper.BuildInlineStyle(column, true, invoicesColumns, borderSize, border)}\">{column.HeaderText}</th>";
                                }
                                htmlAllDocumentsTable += "</tr>";

                                var rowIndex = 0;

                                foreach (DataRow row in dataDocumentsTable.Rows)
                                {
                                    // Row colors alternate, starting with backgroundColor on the
                                    // first row (index 0), then backgroundColorAlt, and so on.
                                    var bgColor = rowIndex % 2 == 0 ? backgroundColor : backgroundColorAlt;
                                    htmlAllDocumentsTable += $"<tr style=\"{HtmlStyleHelper.BuildRowStyle(bgColor)}\">";

                                    foreach (var col in columnList)
                                    {
                                        var cellValue = HtmlStyleHelper.FormatCellValue(row[col.ColumnName], col.Format);
                                        htmlAllDocumentsTable += $"<td style=\"{HtmlStyleHelper.BuildInlineStyle(col, false, invoicesColumns, borderSize, border)}\">{cellValue}</td>";
                                    }

                                    htmlAllDocumentsTable += "</tr>";

                                    rowIndex++;
                                }

                                htmlAllDocumentsTable += "</table>";
                            }
                        }

                        Attachment emailCustomerLogAttachment = null;

                        //This is a validation to check if we going to create the report
                        if (CustomerLogValidations(createDocumentLog, htmlAllDocumentsTable, title))
                        {
                            try
                            {
                                // Failures here are logged and swallowed, so the mail still goes
                                // out with the inline HTML table.
                                emailCustomerLogAttachment = CreateEmailCustomerLogAttachment(title, jsonData, htmlAllDocumentsTable, borderColor, backgroundColor, backgroundColorAlt, invoicesColumns);

                                if (emailCustomerLogAttachment != null)
                                {
                                    // Once a PDF holds the documents, the inline table is dropped,
                                    // so the document list is not sent twice.
                                    htmlAllDocumentsTable = string.Empty;
                                }
                            }
                            catch (Exception ex)
                            {
                                SmartApp.Logger.Error($"Failed to create customer email log pdf attachment: {ex.Message}");
                            }
                        }

                        mailBody = mailBody.Replace("{Customer_Name}", subhead.CustomerName);
                        mailBody = mailBody.Replace("{PayName}", mailPayName);

                        var documentsTotal = this.GetTotalAmountFromSelectedDocuments(subhead);
                        // "N2" gives two decimals with group separators, for example 1234.5
                        // becomes "1,234.50" under an en-US culture. Any currency symbol of the
                        // current culture is then stripped.
                        mailBody = mailBody.Replace("{Notice_total_amount}", documentsTotal.ToString("N2").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, ""));

                        mailBody = mailBody.Replace("{DocumentLines}", emailCustomerLogAttachment != null ? "" : htmlAllDocumentsTable );
                        mailBody = mailBody.Replace("{Customer_Iban}", ibanFormated);
                        mailBody = mailBody.Replace("{Customer_Swift}", swiftOrBankSwift);
                        mailBody = mailBody.Replace("{Iban}", ibanFormated2);
                        mailBody = mailBody.Replace("{Swift}", swift);
                        // The due date is always written as ISO year-month-day, whatever the
                        // culture.
                        mailBody = mailBody.Replace("{Notice_filterDueDate}", filterDocDueDate.ToString("yyyy-MM-dd"));
                        mailBody = mailBody.Replace("{AdditionalInfo}", additionalInfo);
                        mailBody = mailBody.Replace("{Entity}", entity);
                        mailBody = mailBody.Replace("{Reference}", reference);
                        mailBody = mailBody.Replace("{Amount}", amountString);
                        mailBody = mailBody.Replace("{MBPaymentLink}", paymentUrlFormat);
                        mailBody = mailBody.Replace("{MBPaymentRawLink}", paymentUrl);

                        // Passes null rather than an empty array when there is no PDF.
                        var attachments = emailCustomerLogAttachment != null ? new[] { emailCustomerLogAttachment } : null;

                        var emailHelperSingle = new EmailHelper(this.SmartApp);
                        // CC addresses come from the semicolon-separated setting, and an empty
                        // setting gives no CC. The method's result is the send result.
                        return emailHelperSingle.SendEmail(emailConfiguration, new List<string> { eInvoiceOrCustomerEmail }, string.IsNullOrEmpty(App.Settings.DD.General.EmailCCEmail) ?
                             new List<string>() : App.Settings.DD.General.EmailCCEmail.Split(';').ToList(), titleEmail, mailBody, true, attachments);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including query or e-mail failures, is logged and turned into a
                // false result.
                this.SmartApp.Logger.Error(ex);
                return false;
            }
            // Reached only when the recipient address or documentsQuery is empty.
            return false;
        }

        #endregion
    }


}
