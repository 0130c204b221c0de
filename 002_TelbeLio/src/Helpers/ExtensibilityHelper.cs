/*
 * Builds grid rows for payment dossiers and sends a notification email for each row. LoadDossier
 * reads payment header lines and joins them with detail documents fetched through SQL. It then
 * groups the matches into per-customer GridObj rows, and a second pass over the same headers adds
 * rows for linked child lines. SendDDNotificationEmail loads customer data once per distinct
 * customer, fills the HTML templates for each row in parallel, optionally builds a PDF attachment,
 * sends the mail and records the outcome on the row itself. All database access, engine settings
 * and logging go through the single ISmartApp passed to the constructor.
 */
using System.Globalization;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Forms;
using iTextSharp.text;
using S50cData22;
using S50cSys22;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Models;

namespace TelbeLio.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text.RegularExpressions;
    using SmartFramework.Core.Extensions;
    using SmartFramework.Sage50c.EF;
    using SmartFramework.Sage50c.Interfaces;
    using TelbeLio.Models;
    using TelbeLio.Models.Grid;
    using Customer = SmartFramework.Sage50c.EF.Customer;

    public partial class ExtensibilityHelper
    {
        /// <summary>
        /// Set once by the constructor; every query, SQL helper and log call in this class goes
        /// through it.
        /// </summary>
        private ISmartApp _smartApp;
        /// <summary>
        /// The start marker may be wrapped in a paragraph tag that has attributes and surrounding
        /// whitespace, so removing the marker does not leave an empty paragraph behind.
        /// </summary>
        private const string MultibancoStartPattern = @"(?:<p[^>]*>\s*)?#MultibancoInicio#(?:\s*</p>)?";
        private const string MultibancoEndPattern = @"(?:<p[^>]*>\s*)?#MultibancoFim#(?:\s*</p>)?";
        /// <summary>
        /// Static and compiled, so every instance and every email in the parallel loop reuses the
        /// same two regexes for removing the markers.
        /// </summary>
        private static readonly Regex _singleLineCDATARegex = new Regex(MultibancoStartPattern, RegexOptions.Compiled | RegexOptions.Singleline);
        private static readonly Regex _cdataEndRegex = new Regex(MultibancoEndPattern, RegexOptions.Compiled);

        public ExtensibilityHelper(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        private ISmartApp SmartApp { get => _smartApp; set => _smartApp = value; }

        /// <summary>
        /// Strips the Multibanco markers from a template. With no reference, the markers and
        /// everything between them are removed. With a reference, only the markers are removed.
        /// Example: "&lt;p&gt;#MultibancoInicio#&lt;/p&gt;Ref&lt;p&gt;#MultibancoFim#&lt;/p&gt;"
        /// gives "" for a null reference and "Ref" when a reference exists.
        /// </summary>
        private static string ReplaceInfoMultibancoTag(string html, MBReference mbReference)
        {
            // A null or empty template is returned unchanged, so null stays null.
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            if (string.IsNullOrEmpty(mbReference?.Reference))
            {
                // The lazy ".*?" with Singleline spans line breaks but stops at the first end
                // marker, so several blocks are each removed on their own rather than merged into
                // one.
                html = Regex.Replace(html, MultibancoStartPattern + @".*?" + MultibancoEndPattern, string.Empty, RegexOptions.Singleline);
            }

            return _cdataEndRegex.Replace(_singleLineCDATARegex.Replace(html, string.Empty), string.Empty);
        }

        /// <summary>
        /// Gives an empty string when there is no reference. Otherwise it formats the amount with
        /// two decimals in the current culture and appends the euro sign, e.g. 12.5 becomes
        /// "12.50€", or "12,50€" under a comma-decimal culture.
        /// </summary>
        private static string BuildTagMultibancoValor(MBReference mbReference)
        {
            if (!string.IsNullOrEmpty(mbReference?.Reference))
            {
                return mbReference.Amount.ToString(@"0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "") + "€";
            }

            return string.Empty;
        }

        /// <summary>
        /// Two passes over the same headers feed one shared result list. The first pass turns
        /// joined lines and documents into customer rows tagged with the header ID. The second adds
        /// bare rows for linked child lines. A null customerIDs means every customer with a
        /// positive UID is kept. checkDocuments adds the status filter to the first pass and is the
        /// only thing that enables the second.
        /// </summary>
        public List<GridObj> LoadDossier(List<UX_SD_Pay_Headers> headers, bool checkDocuments = false, List<long> customerIDs = null)
        {
            var dossier = new List<GridObj>();
            headers.ForEach(header =>
            {
                var role = header.DossierType_Role;
                // The role string picks the enum: the recovery text gives Recovery, the payment
                // text gives Payment, and any other value, including null, gives Collection.
                var isRecovery = role == SdpAbstractDossier.Fox_RecoveryText;
                var isPayment = role == SdpAbstractDossier.Fox_PaymentText;
                var dossierEnum = isRecovery ? DossierFoxEnum.Recovery : isPayment ? DossierFoxEnum.Payment : DossierFoxEnum.Collection;
                // Only top-level lines (LineID null) with DNota "F" are kept, and only when at
                // least one of the two net amounts is present and above zero.
                var query = header.UX_SD_Pay_Headers_Lines
                        .Where(line => line.DNota == "F" && line.LineID == null
                               && ((line.VLiquido != null && (decimal)line.VLiquido > 0) || (line.VLiquidoME != null && (decimal)line.VLiquidoME > 0)));

                // The outer "!" covers only the first branch. A line passes unless it has no
                // top-level check header in status "E" and its own headers are empty or meet the
                // A/C/B/E rule. Otherwise it passes when it does have such a check and its headers
                // meet the second rule, which also accepts a top-level "E" header. Inside each
                // rule, && binds tighter than ||.
                if (checkDocuments)
                    query = query.Where(line => !(((line.UX_SD_Pay_Checks == null && line.UX_SD_Pay_Checks.Count == 0)
                              || !line.UX_SD_Pay_Checks.Any(x => x.UX_SD_Pay_Headers.LineID == null && x.UX_SD_Pay_Headers.Status == @"E"))
                              && (line.UX_SD_Pay_Headers == null || line.UX_SD_Pay_Headers.Count == 0
                              || (!line.UX_SD_Pay_Headers.Any(x => x.LineID == null && x.Status != "A" && x.Status != "C" && x.Status != "B" && x.Status != "E"))
                              && (line.UX_SD_Pay_Headers.Any(x => x.LineID == null && x.Status == "A" && (x.DossierType_Role == SdpAbstractDossier.Fox_RecoveryText || x.DossierType_Role == SdpAbstractDossier.Fox_PaymentText)) || line.UX_SD_Pay_Headers.Any(x => x.Status == null))))
                              || (line.UX_SD_Pay_Checks.Any(x => x.UX_SD_Pay_Headers.LineID == null && x.UX_SD_Pay_Headers.Status == @"E") && (line.UX_SD_Pay_Headers == null || line.UX_SD_Pay_Headers.Count == 0
                              || line.UX_SD_Pay_Headers.Any(x => x.LineID == null && x.Status == @"E") || !line.UX_SD_Pay_Headers.Any(x => x.LineID == null && x.Status != @"A" && x.Status != @"C" && x.Status != @"B" && x.Status != @"E") || (line.UX_SD_Pay_Headers.Any(x => x.LineID == null && x.Status == @"A" && (x.DossierType_Role == SdpAbstractDossier.Fox_RecoveryText || x.DossierType_Role == SdpAbstractDossier.Fox_PaymentText)) || line.UX_SD_Pay_Headers.Any(x => x.Status == null)))));

                // Materialised once here, so the filter runs before the per-header SQL calls.
                var entities = query.ToList();
                var sql = new SQL(SmartApp);
                // Both queries are limited to this header through the @ID parameter. Their rows
                // are concatenated lazily and enumerated by the Join below.
                var documents = sql.GetDetailsWithSaleTransaction("WHERE UX_SD_Pay_Details.HeaderID = @ID", new { header.ID }).Concat(sql.GetDetailsWithCustomerLedgerAccount("WHERE UX_SD_Pay_Details.HeaderID = @ID", new { header.ID }));

                // Inner join on line Counter and detail ID: lines with no matching detail row are
                // dropped, and a line matching several rows produces one item per row. First
                // requires the header's loaded details to contain the row's ID.
                entities.Where(line => line.Customer.CustomerUID > 0 && (customerIDs == null || customerIDs.Contains((long)line.Customer.CustomerUID)))
                    .Join(documents, line => line.Counter, row => row.ID, (line, row) => new PayDetailDocumentItem { Detail = header.UX_SD_Pay_Details.First(detail => detail.ID == row.ID), Document = row.ToCustomerLedgerAccount(), PartyOrganizationName = row.PartyOrganizationName, TotalPendingAmount = row.TotalPendingAmount })
                    .ToList().ForEach(item => AddDocumentToCustomerGridObj(header, dossier, item));
                // The result list holds rows from earlier headers, so filtering by HeaderID limits
                // this update to the rows just built. TotalToPay is recomputed as the sum of each
                // row's DocumentDueAmmount values.
                dossier.Where(x => x.HeaderID == header.ID).ToList().ForEach(x => { x.DossierEnum = dossierEnum; x.TotalToPay = x.Documents.Sum(document => document.DocumentDueAmmount); });
            });
            // Second pass: top-level lines with the header's own DNota and a positive amount are
            // expanded into their linked child lines that share the same DNota and have a positive
            // amount.
            headers.ForEach(other =>
            {
                // An exception skips only this header's linked rows. Rows from the first pass and
                // from other headers are kept.
                try
                {
                    List<UX_SD_Pay_Headers_Lines> lines = other.UX_SD_Pay_Headers_Lines
                        .Where(lineLinked => lineLinked.DNota == other.DNota && lineLinked.LineID == null && ((lineLinked.VLiquido != null && (decimal)lineLinked.VLiquido > 0) || (lineLinked.VLiquidoME != null && (decimal)lineLinked.VLiquidoME > 0)))
                        .SelectMany(line => line.UX_SD_Pay_Headers_Lines1.Where(x => x.VLiquido > 0 || x.VLiquidoME > 0), (_, innerLine) => innerLine)
                        .Where(lineLinked => lineLinked.DNota == other.DNota)
                        .ToList();

                    // Defaults to rejecting every line, so without checkDocuments the Any/Where
                    // calls below match nothing and this pass adds no rows.
                    Func<UX_SD_Pay_Headers_Lines, bool> whereFunc = x => false;

                    var role = other.DossierType_Role;
                    var isRecovery = role == SdpAbstractDossier.Fox_RecoveryText;
                    var isPayment = role == SdpAbstractDossier.Fox_PaymentText;
                    // Selects which of the header's lines are attached under each child below:
                    // "RC" when the header's DNota is "F", otherwise "CJ".
                    var docType = other.DNota == "F" ? "RC" : "CJ";

                    if (checkDocuments)
                    {
                        // Built from the same status tests as the first-pass filter and applied to
                        // the grandchild lines gathered below.
                        whereFunc =
                                       x => !(((x.UX_SD_Pay_Checks == null && x.UX_SD_Pay_Checks.Count == 0)
                                           || !x.UX_SD_Pay_Checks.Any(c =>
                                               (c.UX_SD_Pay_Headers.LineID == null &&
                                                c.UX_SD_Pay_Headers.Status == "E"))) && (x.UX_SD_Pay_Headers == null || x.UX_SD_Pay_Headers.Count == 0 || (!x.UX_SD_Pay_Headers.Any(y => y.LineID == null &&
                                       y.Status != "A" && y.Status != "C" && y.Status != "B" && y.Status != "E") || (x.UX_SD_Pay_Headers.Any(y => y.LineID == null && y.Status == "A" && (y.DossierType_Role == SdpAbstractDossier.Fox_RecoveryText || y.DossierType_Role == SdpAbstractDossier.Fox_PaymentText)) || x.UX_SD_Pay_Headers.Any(y => y.Status == null))))) || (x.UX_SD_Pay_Checks.Any(c => c.UX_SD_Pay_Headers.LineID == null && c.UX_SD_Pay_Headers.Status == "E") && (x.UX_SD_Pay_Headers == null || x.UX_SD_Pay_Headers.Count == 0 || (x.UX_SD_Pay_Headers.Any(y => y.LineID == null && y.Status == "E") || !x.UX_SD_Pay_Headers.Any(y => y.LineID == null && y.Status != "A" && y.Status != "C" && y.Status != "B" && y.Status != "E")) || (x.UX_SD_Pay_Headers.Any(y => y.LineID == null && y.Status == "A" && (y.DossierType_Role == SdpAbstractDossier.Fox_RecoveryText || y.DossierType_Role == SdpAbstractDossier.Fox_PaymentText)) || x.UX_SD_Pay_Headers.Any(y => y.Status == null))));
                    }

                    // Each wrapper line exists only to carry, as children, the header lines of
                    // type docType with a positive amount whose LineID points at child e.
                    IEnumerable<UX_SD_Pay_Headers_Lines> query = lines.Select(e => new UX_SD_Pay_Headers_Lines
                    {
                        UX_SD_Pay_Headers_Lines1 = other.UX_SD_Pay_Headers_Lines.Where(x => ((x.VLiquido > 0 || x.VLiquidoME > 0) && x.DNota == docType) && x.LineID == e.Counter)?.ToList()
                    }).ToList();

                    // Each matching grandchild adds its own row carrying only the dossier type and
                    // customer UID. These rows have no HeaderID or documents, so the TotalToPay
                    // update in the first pass never touches them.
                    query.Where(y => y.UX_SD_Pay_Headers_Lines1.Any(whereFunc)).ToList().ForEach(line =>
                    {
                        line.UX_SD_Pay_Headers_Lines1.Where(whereFunc).ToList().ForEach(childLine =>
                        {
                            dossier.Add(new GridObj
                            {
                                DossierEnum = isRecovery ? DossierFoxEnum.Recovery : isPayment ? DossierFoxEnum.Payment : DossierFoxEnum.Collection,
                                CustomerUID = (double)childLine.Customer.CustomerUID,
                            });
                        });
                    });
                }
                catch (Exception e)
                {
                    //Prejuízo pouco relevante. Usado para evitar exception devido ao not null constraint na query
                    SmartApp.Logger.Error(e);
                }
            });

            return dossier;
        }
        /// <summary>
        /// Always returns true. The outcome for each row is written to its EmailNotificationState
        /// instead. Recovery rows are sent only when sendEmailClientDiscounts is set. isTest marks
        /// successful sends without stamping a date.
        /// </summary>
        public bool SendDDNotificationEmail(List<GridObj> newDossierDocments, DateTime deferredPaymentDate, EmailConfiguration emailConfiguration, string subject, string emailTemplate, bool sendEmailClientDiscounts = false, bool isTest = false, bool attachTableAsPdf = false, string pdfLayoutID = null)
        {
            // The company name from the engine's system settings fills the [[COMPANYNAME]]
            // placeholder.
            var companyName = ((_CompanyType)((_SystemSettings)SmartApp.Engine.SystemSettings).Company).Name;
            var bankHelper = new BankHelper(SmartApp);
            // The company's own account is the PartyBankAccount with PartyID -1. ORDER BY
            // IsInactive puts active accounts first. When no account exists, Swift and IBAN are
            // null, and String.Replace with a null value simply removes those placeholders.
            var PayFoxCompanyBank = SmartApp.DTO.QueryFirstOrDefault<PartyBankAccount>(@"SELECT * FROM PartyBankAccount WHERE PartyID = -1 ORDER BY IsInactive", null, 30);
            var contextBankSwift = PayFoxCompanyBank?.BankSwift;
            var contextBankIBAN = PayFoxCompanyBank?.FormattedIBAN;
            var customerData = new Dictionary<double, Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, Customer>>();

            // Customer data is loaded sequentially before the parallel loop, so the workers below
            // only read the dictionary.
            foreach (var customerUid in newDossierDocments.Select(doc => doc.CustomerUID).Distinct())
            {
                try
                {
                    // A failed lookup is logged and that customer gets no dictionary entry.
                    customerData[customerUid] = GetCustomerData(customerUid);
                }
                catch (Exception e)
                {
                    SmartApp.Logger.Error(e);
                }
            }
            //Processar DD Linhas
            Parallel.ForEach(newDossierDocments, dossierDocment =>
            {
                // Each iteration handles one GridObj and writes only to that object. Sending order
                // is not defined, and a return from this lambda skips just the current row.
                var isRecovery = dossierDocment.DossierEnum == DossierFoxEnum.Recovery;
                var isPayment = dossierDocment.DossierEnum == DossierFoxEnum.Payment;
                var emailAddress = "";
                var canEmailAlert = false;
                var customer = customerData[dossierDocment.CustomerUID].Item3;
                var partyBankingAccount = customerData[dossierDocment.CustomerUID].Item1;
                var partyAuthorization = customerData[dossierDocment.CustomerUID].Item2;
                var pdfHtmlAttachment = "";
                string customerDocAmount;
                string customerNIB;
                string customerDocDescription;
                string customerDocumentUID;
                string customerName;
                string customerAddress;
                string customerCity;
                string customerCountry;
                string customerDocumentationList;
                string customerNextPaymentDate;
                string customerDeferredPaymentDate;
                string customerDocReceivedForLawyer;
                string customerNIF;
                string customerMBReference;
                string customerMBAValue;
                string customerPaymentReference;
                string customerMBWayPhoneNumber;


                string PdfTemplateHeaders = null;
                string PdfTemplateLines = null;
                string tableTemplateHtml = null;
                Attachment pdfAttachment = null;
                // With no DocumentsCountToPrint, this is just DDDocNumber. For Document lines it
                // is "DocType DDDocNumber", e.g. "FT 12". For other line types it is the count
                // text, e.g. "3 documento(s) associado(s)".
                string docNumber = dossierDocment.DocumentsCountToPrint == null ? $"{dossierDocment.DDDocNumber}" : dossierDocment.DossierLineType == DossierLineFoxEnum.Document ? $"{dossierDocment.DocType} {dossierDocment.DDDocNumber}" : $"{dossierDocment.DocumentsCountToPrint} documento(s) associado(s)";


                // All three branches read the same email fields. They differ only in the default
                // PDF header and line templates, and a layout ID replaces each default with the
                // layout ID plus a fixed suffix.
                if (isRecovery)
                {
                    emailAddress = customer.Email;
                    canEmailAlert = customer.EmailAlert == "Y";
                    string PdfTemplateHeadersDefault = Properties.Resources.Mail_Header_PdfBody_Recovery;
                    string PdfTemplateLinesDefault = Properties.Resources.Mail_Header_PdfBody_Tr_Recovery;
                    PdfTemplateHeaders = pdfLayoutID == null ? PdfTemplateHeadersDefault : pdfLayoutID + "HeadersMail";
                    PdfTemplateLines = pdfLayoutID == null ? PdfTemplateLinesDefault : pdfLayoutID + "LinesMail";
                }
                else if (isPayment)
                {
                    emailAddress = customer.Email;
                    canEmailAlert = customer.EmailAlert == "Y";
                    string PdfTemplateHeadersDefault = Properties.Resources.Mail_Header_PdfBody_Payment;
                    string PdfTemplateLinesDefault = Properties.Resources.Mail_Header_PdfBody_Tr_Payment;
                    PdfTemplateHeaders = pdfLayoutID == null ? PdfTemplateHeadersDefault : pdfLayoutID + "HeadersMail";
                    PdfTemplateLines = pdfLayoutID == null ? PdfTemplateLinesDefault : pdfLayoutID + "LinesMail";
                }
                else
                {
                    emailAddress = customer.Email;
                    canEmailAlert = customer.EmailAlert == "Y";
                    string PdfTemplateHeadersDefault = Properties.Resources.Mail_Header_PdfBody_Documents;
                    string PdfTemplateLinesDefault = Properties.Resources.Mail_Header_PdfBody_Tr_Documents;
                    PdfTemplateHeaders = pdfLayoutID == null ? PdfTemplateHeadersDefault : pdfLayoutID + "HeadersMail";
                    PdfTemplateLines = pdfLayoutID == null ? PdfTemplateLinesDefault : pdfLayoutID + "LinesMail";
                }
                // Recovery rows are skipped entirely when client discount alerts are off. Their
                // notification state is left unchanged.
                if (isRecovery && !sendEmailClientDiscounts)
                {
                    SmartApp.Logger.Info("Envio de Alertas por e-mail desativo para Clientes em faturação IDkunde: " + dossierDocment.CustomerUID);
                    return;
                }

                // A missing template is only logged; the row is still processed.
                if (string.IsNullOrEmpty(emailTemplate))
                {
                    SmartApp.Logger.Info("Os modelos de emails não foram enviados para o ficheiro: " + (string.IsNullOrEmpty(pdfLayoutID) ? "assets\\emails\\Template.html" : pdfLayoutID + "Headers.Template.html") + ". Não foi possivel gerar o pdf de envio de Alertas por e-mail! IDkunde: " + dossierDocment.CustomerUID);
                }

                // Amount in the current culture's format; the MB amount below uses its own
                // two-decimal format.
                customerDocAmount = dossierDocment.Amount.ToString(CultureInfo.CurrentCulture);
                // A fixed text replaces the IBAN when the customer has no default account or its
                // IBAN is empty.
                customerNIB = string.IsNullOrEmpty(partyBankingAccount?.IBAN) ? "Cliente sem NIB" : partyBankingAccount.IBAN;
                customerDocDescription = dossierDocment.Description.Replace(@"ç", @"ç");
                customerDocumentUID = dossierDocment.DDDocNumber.ToString();
                customerName = customer.Name;
                customerAddress = customer.Address;
                customerCity = customer.City;
                customerCountry = customer.Country;
                // DNota "C" selects the missing credit-notes text; every other value selects the
                // generic missing-documentation text.
                customerDocumentationList = dossierDocment.DNota == "C" ? "Notas de Crédito em falta" : "Documentação em falta";
                customerNextPaymentDate = dossierDocment.DataURegularizacao.ToString(); ;
                customerDeferredPaymentDate = deferredPaymentDate.ToShortDateString();
                customerDocReceivedForLawyer = customer.CDUnderLitigation ? "Yes" : "No";
                customerNIF = customer.TaxRegistrationNumber;
                // The optional payment fields fall back to empty strings, so their placeholders
                // are removed rather than left in the output.
                customerMBReference = dossierDocment.MBReference is not null ? dossierDocment.MBReference.Reference : "";
                // Uses the row's Amount even when there is no Multibanco reference, e.g. 10 gives
                // "10.00€", or "10,00€" under a comma-decimal culture.
                customerMBAValue = dossierDocment.Amount.ToString(@"0.00").Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, "") + "€";
                customerPaymentReference = dossierDocment.PaymentReference is not null ? dossierDocment.PaymentReference : "";
                customerMBWayPhoneNumber = dossierDocment.MBWayPhoneNumber is not null ? dossierDocment.MBWayPhoneNumber : "";
                //Replace no template
                string tableTemplateHtmlDefault = null;
                // If choosing the template throws, the error is logged and the built-in default is
                // used, which may still be null if the resource read itself failed.
                try
                {
                    tableTemplateHtmlDefault = dossierDocment.DossierLineType == DossierLineFoxEnum.Document ? Properties.Resources.Mail_Body_Document_Table : Properties.Resources.Mail_Body_Table;
                    tableTemplateHtml = pdfLayoutID == null
                        ? tableTemplateHtmlDefault
                        : dossierDocment.DossierLineType == DossierLineFoxEnum.Document
                            ? pdfLayoutID + "DocumentTableMail"
                            : pdfLayoutID + "TableMail";
                }
                catch (Exception e)
                {
                    SmartApp.Logger.Error(e);
                    tableTemplateHtml = tableTemplateHtmlDefault;
                }


                // Fills the table fragment that becomes the PDF body. [[imgpath]] gets a fixed
                // local file URL only for the built-in layout and is emptied when a layout ID is
                // given.
                tableTemplateHtml = tableTemplateHtml
                   .Replace(@"[[REF_DOC]]", docNumber)
                   .Replace(@"[[CUSTOMER_DOCUMENT]]", customerDocumentUID)
                   .Replace(@"[[ADDRESS]]", customerAddress)
                   .Replace(@"[[NAME]]", customerName)
                   .Replace(@"[[CITY]]", customerCity)
                   .Replace(@"[[COUNTRY]]", customerCountry)
                   .Replace(@"[[NIF]]", customerNIF)
                   .Replace(@"[[DOCAMOUNT]]", customerDocAmount)
                   .Replace(@"[[PAYMENTREFERENCE]]", customerPaymentReference)
                   .Replace(@"[[MBWAYPHONENUMBER]]", customerMBWayPhoneNumber)
                   .Replace(@"[[MBREFERENCE]]", customerMBReference)
                   .Replace(@"[[MBAMOUNT]]", customerMBAValue)
                   .Replace(@"[[NIB]]", customerNIB)
                   .Replace(@"[[DESCRIPTION]]", customerDocDescription)
                   .Replace(@"[[DOCUMENTATION]]", customerDocumentationList)
                   .Replace(@"[[NEXTPAYMENT]]", dossierDocment.DataURegularizacao.ToShortDateString())
                   .Replace(@"[[imgpath]]", pdfLayoutID == null ? @"file:///C:/Rallerio/SmartModules/TelbeLio/assets/images/logo.jpg" : @"");

                // Applied after the table substitution, so this reformatted text reaches only the
                // email body.
                customerDocumentationList = string.IsNullOrEmpty(customerDocumentationList) ? "" : customerDocumentationList.Replace("<br>", "\n");
                string customerDocumentationListNormal = !string.IsNullOrEmpty(customerDocumentationList) ? @"Documentação em falta:<br> \n" + customerDocumentationList + "<br>" : null;
                // The resource text has its newlines turned into HTML breaks before being inserted
                // into the HTML body.
                string customerDocumentationListRessource = Properties.Resources.DescMB.Replace("\n", "<br>");

                // The Multibanco block is resolved first, so placeholders inside a removed block
                // are never filled. Placeholders replaced with null, such as [[DOCUMENTATION]]
                // when its text is empty, are removed.
                string emailBody = ReplaceInfoMultibancoTag(emailTemplate, dossierDocment.MBReference)
                    .Replace(@"[[CUSTOMERNAME]]", customerName)
                    .Replace(@"[[CUSTOMERNIF]]", customerNIF)
                    .Replace(@"[[COMPANYNAME]]", companyName)
                    .Replace(@"[[REF_DOC]]", docNumber)
                    .Replace(@"[[DATE]]", dossierDocment.Date.ToShortDateString())
                    .Replace(@"[[NEXTPAYMENTDATE]]", customerNextPaymentDate)
                    .Replace(@"[[CUSTOMER_DOCUMENT]]", customerDocumentUID)
                    .Replace(@"[[ADDRESS]]", customerAddress)
                    .Replace(@"[[NAME]]", customerName)
                    .Replace(@"[[CITY]]", customerCity)
                    .Replace(@"[[COUNTRY]]", customerCountry)
                    .Replace(@"[[DOCAMOUNT]]", customerDocAmount)
                    .Replace(@"[[NIB]]", customerNIB)
                    .Replace(@"[[DESCRIPTION]]", customerDocDescription)
                    .Replace(@"[[DOCUMENTATION]]", customerDocumentationListNormal)
                    .Replace(@"[[DOCUMENTATIONLISTRESSOURCE]]", customerDocumentationListRessource)
                    .Replace(@"[[OVERDUEDATE]]", customerNextPaymentDate)
                    .Replace(@"[[AGREEDPAYMENTDATE]]", customerDeferredPaymentDate)
                    .Replace(@"[[RECEIVEDFORLAWYER]]", customerDocReceivedForLawyer)
                    .Replace(@"[[PAYMENTREFERENCE]]", customerPaymentReference)
                    .Replace(@"[[MBWAYPHONENUMBER]]", customerMBWayPhoneNumber)
                    .Replace(@"[[MBREFERENCE]]", customerMBReference)
                    .Replace(@"[[MBAMOUNT]]", customerMBAValue)
                    .Replace(@"[[NOTIFICATIONTYPE]]", attachTableAsPdf ? "pdf" : "text")
                    .Replace(@"[[CONTEXTBANKSWIFT]]", contextBankSwift)
                    .Replace(@"[[CONTEXTBANKIBAN]]", contextBankIBAN);

                //Generate PDF attachment
                if (attachTableAsPdf)
                {
                    // Tries the configured layout first and falls back to a PDF built from the
                    // filled table HTML.
                    pdfAttachment = BuildMailPdfAttachment(PdfTemplateHeaders, pdfHtmlAttachment, tableTemplateHtml);
                }

                //Process email by dossier line
                bool? emailSent = null;

                // emailSent stays null when nothing was attempted, and that is recorded below as
                // NoEmail.
                if (!isRecovery || (isRecovery && sendEmailClientDiscounts))
                {
                    // Runs inside the parallel loop, so several emails may be sent at once.
                    emailSent = SendEmail(emailAddress, subject, emailBody, emailConfiguration, pdfAttachment, isTest);
                }

                //Update local DB dossier line
                try
                {
                    // Maps the result to a state. A successful test send gives NotUpdatedTest with
                    // no date. A successful real send gives Updated, stamped with today's date
                    // without the time. No attempt gives NoEmail, and a failed send gives
                    // NotUpdated.
                    if (emailSent == true)
                    {
                        if (isTest)
                        {
                            dossierDocment.EmailNotificationState = DocumentNotificationStateFoxEnum.NotUpdatedTest;
                        }
                        else
                        {
                            dossierDocment.EmailNotificationState = DocumentNotificationStateFoxEnum.Updated;
                            dossierDocment.EmailNotificationDate = DateTime.Now.Date;
                        }
                    }
                    else if (emailSent == null)
                    {
                        dossierDocment.EmailNotificationState = DocumentNotificationStateFoxEnum.NoEmail;
                    }
                    else
                    {
                        dossierDocment.EmailNotificationState = DocumentNotificationStateFoxEnum.NotUpdated;
                    }
                }
                catch (Exception ee)
                {
                    SmartApp.Logger.Error(ee);
                }
            });

            // Individual send failures do not change the return value.
            return true;
        }

        /// <summary>
        /// Runs three independent single-row queries for one customer: the default bank account,
        /// the most recent payment authorization by DataHoraAutorizacao, and the Customer row. Any
        /// of the three is null when no row matches.
        /// </summary>
        private Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, Customer> GetCustomerData(double CustomerUID)
        {
            return Tuple.Create(
                            SmartApp.DTO.QueryFirstOrDefault<PartyBankAccount>(
                                @"SELECT top 1 * from PartyBankAccount WHERE PartyID=@CustomerUID and IsDefault=1", new { CustomerUID = CustomerUID }, 30),
                            //Autorização de Pagamentos (PayFox) Cliente
                            SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_PartyAuthorization>(
                                @"SELECT TOP 1 * FROM UX_SD_Pay_PartyAuthorization where (EntityUID = @CustomerUID) ORDER BY DataHoraAutorizacao DESC", new { CustomerUID = CustomerUID }, 30),
                            SmartApp.DTO.QueryFirstOrDefault<Customer>(
                                @"SELECT TOP 1 * FROM Customer c where (CustomerUID = @CustomerUID)", new { CustomerUID = CustomerUID }, 30)
                            );
        }

        /// <summary>
        /// Tests the flag value against each column's three flags in turn, left first, then center,
        /// then right. Example: MiddleRight matches only the right group and gives "right". NotSet
        /// matches none and gives an empty string.
        /// </summary>
        public static string GetHorizontalAlignment(DataGridViewContentAlignment alignment)
        {
            if ((alignment & (DataGridViewContentAlignment.TopLeft | DataGridViewContentAlignment.MiddleLeft | DataGridViewContentAlignment.BottomLeft)) != 0)
            {
                return @"left";
            }

            if ((alignment & (DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.BottomCenter)) != 0)
            {
                return @"center";
            }

            if ((alignment & (DataGridViewContentAlignment.TopRight | DataGridViewContentAlignment.MiddleRight | DataGridViewContentAlignment.BottomRight)) != 0)
            {
                return @"right";
            }

            return string.Empty;
        }

        /// <summary>
        /// Trims whitespace and a leading '#', then reads hex pairs. Six digits read as red, green,
        /// blue, e.g. "#FF8000" gives (255,128,0). With eight digits the first pair is ignored and
        /// the last three are read as red, green, blue. Other lengths, blank input and invalid hex
        /// give null.
        /// </summary>
        private static BaseColor ParseColorOrDefault(string colorValue)
        {
            if (string.IsNullOrWhiteSpace(colorValue))
            {
                return null;
            }

            colorValue = colorValue.Trim().TrimStart('#');

            try
            {
                if (colorValue.Length == 6)
                {
                    return new BaseColor(
                        Convert.ToInt32(colorValue.Substring(0, 2), 16),
                        Convert.ToInt32(colorValue.Substring(2, 2), 16),
                        Convert.ToInt32(colorValue.Substring(4, 2), 16));
                }

                if (colorValue.Length == 8)
                {
                    return new BaseColor(
                        Convert.ToInt32(colorValue.Substring(2, 2), 16),
                        Convert.ToInt32(colorValue.Substring(4, 2), 16),
                        Convert.ToInt32(colorValue.Substring(6, 2), 16));
                }
            }
            catch
            {
                // Invalid color values fall back to the PDF default color.
            }

            return null;
        }

        /// <summary>
        /// Returns the configured visible columns, skipping null entries. When none are visible and
        /// a table is given, every table column is returned, visible, with its name used as both
        /// header and property. When the table is null, the empty list is returned.
        /// </summary>
        private List<DataGridViewConfigurationColumn> GetColumnsOrDefault(List<DataGridViewConfigurationColumn> columns, DataTable table)
        {
            var visibleColumns = (columns ?? Enumerable.Empty<DataGridViewConfigurationColumn>())
                .Where(column => column != null && column.Visible)
                .ToList();

            if (visibleColumns.Count > 0 || table == null)
            {
                return visibleColumns;
            }

            SmartApp.Logger.Info($"{nameof(ExtensibilityHelper)} - visibilidade não definida para as colunas, selecionadas todas por defeito.");

            return table
                .Columns
                .Cast<DataColumn>()
                .Select(column => new DataGridViewConfigurationColumn
                {
                    Header = column.ColumnName,
                    PropertyName = column.ColumnName,
                    Visible = true
                })
                .ToList();
        }

        /// <summary>
        /// Sending requires PDF mode and a non-empty HTML body. Each failed condition is logged
        /// with its reason and gives false.
        /// </summary>
        private bool ValidateMailContent(bool attachTableAsPdf, string htmlBody, string pdfLayoutID)
        {
            if (!attachTableAsPdf)
            {
                SmartApp.Logger.Info("Definir PdfComTabelaNoEmail = True, por forma a enviar alertas por e-mail.");
                return false;
            }
            if (string.IsNullOrEmpty(htmlBody))
            {
                SmartApp.Logger.Info("Os modelos de emails não foram enviados para o ficheiro: " + (string.IsNullOrEmpty(pdfLayoutID) ? "..\\assets\\emails\\Template.html" : pdfLayoutID) + ". Não foi possivel gerar o pdf de envio de Alertas por e-mail!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The layout-based PDF is tried only when both the header template name and the HTML are
        /// non-empty. A null result, an exception or missing inputs are logged, and then the plain
        /// table PDF is built instead, using the optional style arguments.
        /// </summary>
        private Attachment BuildMailPdfAttachment(string PdfTemplateHeaders, string pdfHtmlAttachment, string tableTemplateHtml, string csRefInternal = null, string itemStyleHTML = null, string tableStyleHTML = null, string itemStyleJson = null)
        {
            if (!string.IsNullOrEmpty(PdfTemplateHeaders) && !string.IsNullOrEmpty(pdfHtmlAttachment))
            {
                try
                {
                    var attachment = new SmartLabelPdfHelper(SmartApp).BuildPdfAttachment(PdfTemplateHeaders, pdfHtmlAttachment, @"DocCobranca.pdf");
                    if (attachment is not null)
                    {
                        SmartApp.Logger.Info(@"Pdf gerado para o layout " + PdfTemplateHeaders + @" de envio de emails de gestão de dívida.");
                        return attachment;
                    }
                    SmartApp.Logger.Error(@"IMPOSSÍVEL gerar o PDF para o layout de envio de emails de gestão de dívida " + PdfTemplateHeaders + @"!");
                }
                catch (Exception e)
                {
                    SmartApp.Logger.Error(@"IMPOSSÍVEL gerar o PDF para o layout de envio de emails de gestão de dívida " + PdfTemplateHeaders + @"! Erro - " + e.Message);
                }
            }
            else
            {
                SmartApp.Logger.Info(string.IsNullOrEmpty(PdfTemplateHeaders) ? @"Não foi possível enviar alertas por e-mail [Pdf-Headers não definidos em layout de email configurado]." : @"Não foi possível enviar alertas por e-mail [Pdf-Html-Template (cabeçalho) não definido no layout de email " + PdfTemplateHeaders + @"].");
            }

            // Reached on every path except a successful layout PDF.
            return BuildPdfFromHtmlTable(tableTemplateHtml, csRefInternal, itemStyleHTML, tableStyleHTML, itemStyleJson);
        }
    }
}
