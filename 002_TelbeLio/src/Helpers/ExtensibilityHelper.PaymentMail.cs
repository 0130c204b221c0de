/*
 * Two private helpers for payment runs. The first applies a customer's cash discount terms to one
 * document's pending amount and writes the result onto that grid detail. The second builds a
 * payment notification email for one customer: it resolves bank and mandate data and the recipient
 * address, renders the grid rows as a styled HTML table, and can move that table into a PDF
 * attachment. It then fills the placeholder tags in both subject and body, sends the message,
 * reports the outcome through a ref flag and waits a set number of milliseconds.
 */
using SmartFramework.Core.Helpers;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Models;
using TelbeLio.Const;
using TelbeLio.Models.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Threading;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        #region Helpers
        #region PendingAmountAfterDiscount
        /// <summary>
        /// Works out which discount term IDs apply to this customer, narrows the full term list to
        /// those IDs, and passes the pending amount to CalculateDiscount. The detail is changed
        /// only when a discount is found; otherwise all its discount fields keep their previous
        /// values.
        /// </summary>
        private void PendingAmountAfterDiscount(GridObjDetail gridObjDetail, DateTime paymentDate, List<CashDiscountTerms> cashDiscountTermsList, List<Tuple<double, string>> GenericCashDiscountTermsList)
        {
            // Item1 holds the customer ID and Item2 a term ID. A customer with no pairs gets an
            // empty ID list, so CalculateDiscount receives no terms.
            var validCashDiscountTermsIDs = GenericCashDiscountTermsList.Where(x => x.Item1 == gridObjDetail.CustomerID)
            .Select(x => x.Item2).ToList();

            var cashDiscountTermsListCustomer = cashDiscountTermsList.Where(x => validCashDiscountTermsIDs.Contains(x.CashDiscountTermID)).ToList();
            var discount = SmartApp.SageControllers.CashDiscountTerms.CalculateDiscount(gridObjDetail.CustomerID, paymentDate, gridObjDetail.DocumentPendingAmmount, cashDiscountTermsListCustomer);

            if (discount.HasDiscount)
            {
                gridObjDetail.CashDiscountTermID = discount.CashDiscountTerms.CashDiscountTermID;
                gridObjDetail.DiscountDaysPastDue = discount.DaysPastDue;
                gridObjDetail.DiscountPercent = discount.DiscountPercent;
                gridObjDetail.DiscountAmount = discount.DiscountAmount;
                // Rounded to cents, e.g. pending 100.00 minus a discount of 3.333 gives 96.667,
                // stored as 96.67.
                gridObjDetail.DocumentPendingAmmountWithDiscount = Math.Round(gridObjDetail.DocumentPendingAmmount - discount.DiscountAmount, 2);
            }
        }
        #endregion
        #region SendMailAndEmail
        /// <summary>
        /// emailSent is set from the send result, or to false on any exception. It is left
        /// unchanged when no recipient or SMTP address is found, and in that case the method also
        /// skips the wait.
        /// </summary>
        private void SendMailAndEmail(GridObj gridObj, BankHelper bankHelper, string bodyTemplate, string subjectTemplate, bool isDemoMode, string companySwift, string companyIban, string smtpEmail, List<MappingField> mappingFields, bool generatePdf, string pdfPath, List<DataGridViewConfigurationColumn> gridColumns, string fontFamily, int? fontSize, string borderColor, string headerColor, string rowColor, string alternateRowColor, string customerNumber, DateTime? paymentSubmissionDate, EmailConfiguration emailConfiguration, List<string> ccMails, int ms, ref bool emailSent)
        {
            try
            {
                // Both random values are generated even outside demo mode. In demo mode the same
                // pair fills both the customer and the company placeholders.
                string randomSwift = bankHelper.GenerateRandomSwift();
                string randomIban = bankHelper.GenerateRandomIban();

                // Line breaks are turned into HTML breaks only in the body; the subject keeps its
                // plain text.
                string body = BuildTemplateWithMBReference(bodyTemplate, gridObj.MBReference);
                body = body.Replace(Addin.NEW_LINE, Addin.HTML_BREAK_LINE);
                string subject = BuildTemplateWithMBReference(subjectTemplate, gridObj.MBReference);
                string rows = string.Empty;
                double customerID = gridObj.CustomerID;

                string swift = isDemoMode ? randomSwift : string.Empty;
                string iban = isDemoMode ? randomIban : string.Empty;
                string paymentSwift = isDemoMode ? randomSwift : string.Empty;
                string paymentIban = isDemoMode ? randomIban : string.Empty;
                string mandateDescription = string.Empty;
                string recepientMail = gridObj.CustomerEmail;
                string mbEntity = gridObj.MBReference?.Entity ?? string.Empty;
                string mbReference = gridObj.MBReference?.Reference ?? string.Empty;
                string mbAmount = FormatMBReferenceAmount(gridObj.MBReference);

                // The tuple holds the bank account (Item1), the mandate authorization (Item2) and
                // the customer (Item3); each may be null.
                var customerBankData = GetCustomerBankData(customerID);
                var bankAccount = customerBankData.Item1;
                // Outside demo mode a missing bank account leaves swift and iban null, and Replace
                // with a null value removes the tag from the text.
                if (!isDemoMode)
                {
                    swift = bankAccount?.BankSwift;
                    iban = bankAccount?.FormattedIBAN;
                    paymentSwift = companySwift;
                    paymentIban = companyIban;
                }

                var authorization = customerBankData.Item2;
                if (authorization != null)
                {
                    mandateDescription = authorization.Description;
                }

                var customer = customerBankData.Item3;
                // Recipient precedence: the grid's email first, then the customer's e-invoicing
                // email, then the general email address. Outside demo mode a mapped row column can
                // still override it below.
                if (customer != null && string.IsNullOrEmpty(recepientMail))
                {
                    recepientMail = string.IsNullOrEmpty(customer.EInvoicingEmail) ? customer.EmailAddress : customer.EInvoicingEmail;
                }

                if (string.IsNullOrEmpty(recepientMail) || string.IsNullOrEmpty(smtpEmail))
                {
                    return;
                }

                string json = string.Empty;

                if (gridObj.DataRows?.Count > 0)
                {
                    if (!isDemoMode)
                    {
                        // The lookup returns the mapped Destination, which equals the constant. In
                        // effect this checks that the mapping exists before reading that column
                        // from the first row.
                        string columnName = mappingFields?.FirstOrDefault(x => x.Destination == Addin.MASS_PAY_SDD_EMAILCOLUMNNAME)?.Destination;
                        if (!string.IsNullOrEmpty(columnName))
                        {
                            string rowMail = gridObj.DataRows.FirstOrDefault()?[columnName]?.ToString();
                            if (!string.IsNullOrEmpty(rowMail))
                            {
                                recepientMail = rowMail;
                            }
                        }
                    }

                    if (generatePdf && !string.IsNullOrEmpty(pdfPath))
                    {
                        // The report JSON is built only when a PDF is requested and a path is
                        // given; otherwise it stays empty.
                        json = new SmartLabelPdfHelper(this.SmartApp).BuildReportJson(gridObj.DataRows);
                    }

                    // Visible columns are taken from the table that owns the first row, so all
                    // rows are expected to share that schema.
                    var columns = GetVisibleColumns(gridColumns, gridObj.DataRows.FirstOrDefault().Table);

                    // Opens the table and writes a header row with one styled cell per visible
                    // column.
                    rows += string.Concat(Addin.START_NEW_TABLE_STYLE, HtmlStyleHelper.BuildTableStyle(fontFamily, fontSize, borderColor), Addin.END_STYLE_ATTRIBUTE);
                    rows += string.Concat(Addin.START_NEW_ROW_STYLE, HtmlStyleHelper.BuildRowStyle(headerColor), Addin.END_STYLE_ATTRIBUTE);
                    foreach (var column in columns)
                    {
                        rows += string.Concat(Addin.START_NEW_TH_STYLE, HtmlStyleHelper.BuildInlineStyle(column, true, fontFamily, fontSize, borderColor), Addin.END_STYLE_ATTRIBUTE, column.HeaderText, Addin.END_HTML_TH);
                    }
                    rows += Addin.END_HTML_ROW;

                    int rowIndex = 0;
                    foreach (DataRow dataRow in gridObj.DataRows)
                    {
                        // Rows alternate colours: rowIndex 0 uses rowColor, 1 uses
                        // alternateRowColor, 2 uses rowColor again.
                        string currentRowColor = rowIndex % 2 == 0 ? rowColor : alternateRowColor;
                        rows += string.Concat(Addin.START_NEW_ROW_STYLE, HtmlStyleHelper.BuildRowStyle(currentRowColor), Addin.END_STYLE_ATTRIBUTE);
                        foreach (var column in columns)
                        {
                            string cellValue = HtmlStyleHelper.FormatCellValue(dataRow[column.ColumnName], column.Format);
                            rows += string.Concat(Addin.START_NEW_TD_STYLE, HtmlStyleHelper.BuildInlineStyle(column, false, fontFamily, fontSize, borderColor), Addin.END_STYLE_ATTRIBUTE, cellValue, Addin.END_HTML_TD);
                        }
                        rows += Addin.END_HTML_ROW;
                        rowIndex++;
                    }

                    rows += Addin.CLOSE_HTML_TABLE;
                }

                Attachment attachmentSent = null;
                // When a PDF is created, the HTML table is cleared so the body carries IMG_LABEL
                // instead of the table. If creation throws, the error is logged and the table
                // stays in the body.
                if (CanCreatePdf(generatePdf, rows, pdfPath))
                {
                    try
                    {
                        attachmentSent = CreatePDF(pdfPath, json, rows, headerColor, rowColor, alternateRowColor, fontFamily);
                        if (attachmentSent != null)
                        {
                            rows = string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        SmartApp.Logger.Error($"Error on create pdf: {ex.Message}");
                    }
                }

                // A local function that captures the resolved values, so the subject and the body
                // receive identical substitutions.
                string ReplaceTags(string text)
                {
                    text = text.Replace(Addin.REPORT_CUSTOMER_NAME, gridObj.CustomerName);
                    text = text.Replace(Addin.REPORT_CUSTOMER_NUM, customerNumber);
                    // The total leaves out documents under the cash tax regime or without a
                    // regime. The current culture's currency symbol is stripped from the formatted
                    // number.
                    text = text.Replace(Addin.REPORT_HTML_TOTAL,
                        gridObj.Documents.Where(x => x.TaxRegimeCode != Constants.TaxCashRegime && x.TaxRegimeCode != Constants.TaxDoesNotHaveRegimeName).Sum(x => x.DocumentPendingAmmount).ToString(Addin.TOTAL_US_EM_50_FORMAT)
                            .Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, string.Empty));
                    text = text.Replace(Addin.REPORT_FOOT_CONTENT, attachmentSent != null ? Addin.IMG_LABEL : rows);
                    text = text.Replace(Addin.REPORT_IBAN, iban);
                    text = text.Replace(Addin.REPORT_SWIFT, swift);
                    text = text.Replace(Addin.REPORT_COMPANY_IBAN, paymentIban);
                    text = text.Replace(Addin.REPORT_COMPANY_SWIFT, paymentSwift);
                    text = text.Replace(Addin.REPORT_PAYMENT_DATE, paymentSubmissionDate?.ToString(Addin.DATE_FORMAT) ?? string.Empty);
                    text = text.Replace(Addin.REPORT_MANDATE, mandateDescription);
                    text = text.Replace(Addin.REPORT_MB_ENTITY, mbEntity);
                    text = text.Replace(Addin.REPORT_MB_REFERENCE, mbReference);
                    text = text.Replace(Addin.REPORT_MB_AMOUNT, mbAmount);
                    return text;
                }

                body = ReplaceTags(body);
                subject = ReplaceTags(subject);

                Console.WriteLine($"Sending Email {recepientMail}...");
                // The attachments array is null rather than empty when no PDF was produced.
                Attachment[] attachments = attachmentSent != null ? new[] { attachmentSent } : null;
                // The email goes to a single recipient, with a null CC list replaced by an empty
                // one. The true argument is passed alongside a body that holds HTML breaks and
                // table markup.
                emailSent = new EmailHelper(SmartApp).SendEmail(
                    emailConfiguration,
                    new List<string> { recepientMail },
                    ccMails ?? new List<string>(),
                    subject,
                    body,
                    true,
                    attachments);
                Console.WriteLine($"Sending Email {recepientMail}{Addin.EMAIL_SENT_SUFFIX}");
                Console.WriteLine(string.Format(Addin.EMAIL_RESULT_FORMAT, recepientMail, emailSent));
                Console.WriteLine(string.Format(Addin.WAIT_MESSAGE_FORMAT, ms));
                // Blocks the calling thread for ms milliseconds after every send attempt that
                // reaches this point.
                Thread.Sleep(ms);
            }
            catch (Exception ex)
            {
                // Any failure, including during template or table building, is logged and printed,
                // and marks the email as not sent.
                SmartApp.Logger.Error(ex);
                Console.WriteLine(ex);
                emailSent = false;
            }
        }
        #endregion
        #endregion
    }
}
