/*
 * Sends one notice email per grid customer, built from two template files loaded through
 * GetFileContent with the customer's MB reference. For each customer it fetches the bank account,
 * authorization and contact record by customer ID and fills the placeholders. It adds an HTML
 * table of the customer's documents, which may become a PDF attachment instead, then sends the
 * mail and waits before the next customer. Customers without any email address are skipped. Each
 * customer is handled in its own try block, so one failure does not stop the rest.
 */
using NLog;
using S50cBO22;
using S50cCore22;
using S50cData22;
using S50cSys22;
using SmartFramework.Core;
using SmartFramework.Core.Helpers;
using SmartFramework.Core.Interfaces;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Models;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        public bool GenerateMBImage(BankProfile bank, List<GridObj> lstObjs, NoticeType noticeType, string rgbNew, bool addIban, string customerSwift, string customerIban, bool addAttachment, string pdfLabelReportPath, DateTime? dtDocEnd, EmailConfiguration configuration, List<string> lstOthersMails, int delay)
        {
            // Shared by every iteration and overwritten by each customer that sends or throws, so
            // the return value reflects only the last such customer, not the whole batch.
            var isToSend = false;
            var bankHelper = SmartApp.CreateBankHelper();
            lstObjs.ForEach(customer =>
            {
                try
                {
                    var swift = bankHelper.GenerateRandomSwift();
                    var iban = bankHelper.GenerateRandomIban();
                    var bodyFile = GetFileContent(bank.BodyBankFilePath, customer.MBReference);
                    // Runs before placeholder substitution, so every "countTotal" in the body
                    // template becomes "count".
                    bodyFile = bodyFile.Replace("countTotal", "count");
                    var carta1 = GetFileContent(bank.BankFilePath, customer.MBReference);
                    var normalBody = string.Empty;
                    // The customer ID is widened to double because that is the type the account
                    // lookup below takes.
                    double campo = customer.CustomerID;
                    var swiftStr = addIban ? swift : string.Empty;
                    var IbanStr = addIban ? iban : string.Empty;
                    var customerSwiftStr = addIban ? swift : string.Empty;
                    var customerIbanStr = addIban ? iban : string.Empty;
                    var customerBankAccount = string.Empty;
                    var customerMail = customer.CustomerEmail;

                    var entity = customer.MBReference?.Entity ?? string.Empty;
                    var reference = customer.MBReference?.Reference ?? string.Empty;
                    var label = GetLabelReportJson(customer.MBReference);

                    // Item1 is the bank account, Item2 the authorization and Item3 the customer
                    // record used for the email fallback.
                    var tupla = GetBankAccountsFromCustomerID(campo);

                    var bankAccount = tupla.Item1;

                    // With addIban, the looked-up account and the caller's values replace the
                    // generated ones chosen above. Without it, all four strings stay empty.
                    if (addIban)
                    {
                        swiftStr = bankAccount?.BankSwift;
                        IbanStr = bankAccount?.FormattedIBAN;
                        customerSwiftStr = customerSwift;
                        customerIbanStr = customerIban;
                    }

                    var authorization = tupla.Item2;

                    if (authorization != null)
                    {
                        customerBankAccount = authorization.Description;
                    }

                    var customerWithMail = tupla.Item3;

                    if (customerWithMail != null)
                    {
                        // The grid email wins. Only when it is empty is the e-invoicing address
                        // used, falling back to the general address if that is empty too.
                        if (string.IsNullOrEmpty(customerMail))
                        {
                            customerMail = string.IsNullOrEmpty(customerWithMail.EInvoicingEmail) ? customerWithMail.EmailAddress : customerWithMail.EInvoicingEmail;
                        }
                    }

                    // Customers with no address get no email and no delay, and they leave the
                    // shared result unchanged.
                    if (!string.IsNullOrEmpty(customerMail))
                    {
                        customer.Documents.ForEach(delegate (GridObjDetail detail)
                        {
                            // Dates that parse are rewritten as dd/MM/yyyy and others are shown
                            // raw. Pendents notices show total and pending amounts, other types
                            // show debit and credit. With en-US culture, 1234.5 formats as
                            // "1,234.50".
                            normalBody += $@"
          <tr>
            <td>{detail.Document}</td>
          <td>{detail.DocumentVRef}</td>
          <td>{(DateTime.TryParse(detail.DocumentDate, out DateTime dateDoc) ? dateDoc.ToString("dd/MM/yyyy") : detail.DocumentDate)}</td>
          <td>{(DateTime.TryParse(detail.DocumentDueDate, out DateTime dateDoc2) ? dateDoc2.ToString("dd/MM/yyyy") : detail.DocumentDueDate)}</td>
                <td style='text-align:right;'>{(noticeType != NoticeType.Pendents ? detail.Debit : detail.DocumentTotalAmmount).ToString("#,#0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "")}</td>
                <td style='text-align:right;'>{(noticeType != NoticeType.Pendents ? detail.Credit : detail.DocumentPendingAmmount).ToString("#,#0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "")}</td>
            </tr>";
                        });

                        // The totals row sums the same two columns the detail rows show, so it
                        // switches on the notice type the same way.
                        normalBody += $@"
              <tr>
                <td colspan = '2' >Total</td>
                <td colspan = '2' > </td>
                <td style='text-align:right;'>{(noticeType != NoticeType.Pendents ? customer.Documents.Sum(c => c.Debit) : customer.Documents.Sum(c => c.DocumentTotalAmmount)).ToString("#,#0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "")}</td>
                <td style='text-align:right;'>{(noticeType != NoticeType.Pendents ? customer.Documents.Sum(c => c.Credit) : customer.Documents.Sum(c => c.DocumentPendingAmmount)).ToString("#,#0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "")}</td>
            </tr>";

                        var attach = (Attachment)null;

                        // If a PDF is built, the inline table is cleared so the rows appear only
                        // in the attachment. A build failure is logged and the mail still goes out
                        // with the table inline.
                        if (IsToAddAttachment(addAttachment, normalBody, pdfLabelReportPath))
                        {
                            try
                            {
                                // With no PDF path the report JSON stays empty rather than being
                                // built from the documents.
                                var reportJson = string.IsNullOrEmpty(pdfLabelReportPath) ? string.Empty : new SmartLabelPdfHelper(SmartApp).BuildReportJson(customer.Documents);

                                attach = BuildFileLabelFromTemplate(pdfLabelReportPath, reportJson, normalBody, null, null, null, null);

                                if (attach != null)
                                {
                                    normalBody = string.Empty;
                                }
                            }
                            catch (Exception ex)
                            {
                                SmartApp.Logger.Error("Falhou ao construir o pDF :" + ex.Message);
                            }
                        }

                        // Rows go just before the first "</tbody>" after the "@sourceIban" marker.
                        // If either the marker or the closing tag is missing, the rows are
                        // silently dropped.
                        var posTmp = bodyFile.IndexOf("@sourceIban");

                        if (posTmp != -1)
                        {
                            var anotherPos = bodyFile.IndexOf("</tbody>", posTmp);

                            if (anotherPos != -1)
                            {
                                bodyFile = bodyFile.Insert(anotherPos, normalBody);
                            }
                        }

                        var lstFiles = new List<string>
                    {
                        bodyFile,carta1
                    };

                        // Both templates get identical substitutions. "@IbanNumber" must be
                        // replaced before "@Iban", or the shorter token would consume its prefix
                        // and leave "Number" behind. "@Total" sums only positive pending amounts.
                        // A null date removes "@Date".
                        for (int i = 0; i < lstFiles.Count; i++)
                        {
                            var body = lstFiles[i];

                            lstFiles[i] = body.Replace("@NameCustomer", customer.CustomerName)
                                .Replace("@HeaderHolder", rgbNew)
                                .Replace("@Total", customer.Documents.Where(c => c.DocumentPendingAmmount > 0).Sum(c => c.DocumentPendingAmmount).ToString("#,#0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, ""))
                                .Replace("@IbanNumber", IbanStr)
                                .Replace("@Iban", string.Empty)
                                .Replace("@SwiftNumber", swiftStr)
                                .Replace("@Name_of_NewHolder", customerIbanStr)
                                .Replace("@Bank", customerSwiftStr)
                                .Replace("@Date", dtDocEnd == null ? null : dtDocEnd.Value.ToString("dd/MM/yyyy"))
                                .Replace("@Description", customerBankAccount)
                                .Replace("@MBEntity", entity)
                                .Replace("@MBReference", reference)
                                .Replace("@Label", label);
                        }

                        // The substituted texts are unpacked back in the order they were listed.
                        bodyFile = lstFiles[0];
                        carta1 = lstFiles[1];

                        Console.WriteLine(@"A enviar email para: " + customerMail + @"...");

                        var attachments = attach == null ? null : new Attachment[] { attach };

                        // Null other-recipient lists become empty, and attachments is null when no
                        // PDF was produced.
                        isToSend = new EmailHelper(SmartApp).SendEmail(configuration, new List<string> { customerMail }, lstOthersMails ?? new List<string>(), carta1, bodyFile, true, attachments);

                        Console.WriteLine(@"A enviar email para: " + customerMail + @" terminado.");
                        Console.WriteLine(@"Email para: " + customerMail + @"  :" + isToSend.ToString());
                        Console.WriteLine(@"Aguardar proximo pedido de envio de email com delay:" + delay.ToString());
                        // Throttles sending by blocking the calling thread for the given
                        // milliseconds after each attempted send.
                        Thread.Sleep(delay);
                    }
                }
                catch (Exception e)
                {
                    // Any failure for this customer is logged, marks the result false and lets the
                    // loop continue with the next customer.
                    SmartApp.Logger.Error(e);
                    Console.WriteLine(e);
                    isToSend = false;
                }
            });

            // True only if the last customer that reached a send or threw was sent successfully,
            // and false if none did.
            return isToSend;
        }
    }
}
