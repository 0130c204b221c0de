/*
 * Builds and sends notification emails for lists of grid records, and turns an HTML table into a
 * landscape PDF attachment. BuildPdfFromHtmlTable scans rows and cells with regular expressions
 * and reads a small set of inline CSS properties through ParseInlineStyles. It then writes an
 * iTextSharp table into a memory stream that it returns wrapped in an Attachment. The three Send
 * methods each run a local function once per record: choose a template file, fill the body and
 * subject through SetEmailBodyV2 and the parameter list from EmailSearchParams, adjust for
 * offer-reservation and SW-401 templates, attach the record's files, and send to the customer only
 * when the configuration type is "Production Emails", otherwise to the configured account. The two
 * UpdateServiceConfigFile overloads hand the product, company and machine identifiers either to a
 * Configuration's app settings or, as command-line arguments, to a started process.
 */
namespace TelbeLio.Helpers
{
    #region depn
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using S50cBO22;
    using S50cData22;
    using S50cSys22;
    using SmartFramework.Core.Extensions;
    using SmartFramework.Core.Interfaces;
    using SmartFramework.Core.Models;
    using SmartFramework.Sage50c.EF;
    using SmartFramework.Sage50c.Extensions;
    using SmartFramework.Sage50c.Helpers;
    using SmartFramework.Sage50c.Interfaces;
    using SmartFramework.Sage50c.Models;
    using TelbeLio.Enums;
    using TelbeLio.Models;
    using TelbeLio.Models.Grid;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Mail;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using SmartFramework.Core.Helpers;
    using Document = iTextSharp.text.Document;
    using PartyBankAccount = SmartFramework.Sage50c.EF.PartyBankAccount;
    #endregion
    public partial class ExtensibilityHelper
    {
        /// <summary>
        /// Returns null when the markup has no tr element, or when no row contains th or td cells.
        /// Otherwise it returns an Attachment named layout.pdf whose content is an open
        /// MemoryStream positioned at zero, so the stream lives as long as the Attachment. The four
        /// color arguments are passed to ParseHtmlColor; wherever that yields null, the built-in
        /// defaults described below apply.
        /// </summary>
        public Attachment BuildPdfFromHtmlTable(
    string htmlTable,
    string headerRowBackColorHex = null,
    string rowBackColorHex = null,
    string alternateRowBackColorHex = null,
    string tableBorderColorHex = null)
        {
            // Singleline lets the dot cross line breaks, so a row written over several lines is
            // still captured whole. The lazy match ends each row at the first closing tr that
            // follows it.
            MatchCollection rowMatches = Regex.Matches(
                htmlTable,
                @"<tr\b[^>]*>(.*?)</tr>",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);

            // With no rows at all there is nothing to lay out, so no PDF is produced.
            if (rowMatches.Count == 0)
            {
                return null;
            }

            // Each entry holds the row's header flag and, per cell, its decoded text, raw
            // background and text colors, iTextSharp alignment, font size in points (0 when
            // unset), bold flag and width (0 when unset).
            List<(bool IsHeader, List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> Cells)> allRows = new List<(bool, List<(string, string, string, int, float, bool, float)>)>();
            bool isFirstRow = true;

            foreach (Match rowMatch in rowMatches)
            {
                // The backreference \1 makes the closing tag match the opening one (th with th, td
                // with td). Group 2 is the attribute text of the opening tag and group 3 is the
                // inner content.
                MatchCollection cellMatches = Regex.Matches(
                    rowMatch.Groups[1].Value,
                    @"<t(h|d)\b([^>]*)>(.*?)</t\1>",
                    RegexOptions.IgnoreCase | RegexOptions.Singleline);

                // A row with no th or td cells is not added at all, so it adds no blank line to
                // the PDF and does not take part in the stripe count.
                if (cellMatches.Count == 0)
                {
                    isFirstRow = false;
                    continue;
                }

                // The header row later gets the header background, white bold text by default, and
                // is left out of the column count unless it is the only row.
                bool isHeader = isFirstRow || cellMatches[0].Groups[1].Value.Equals("thead", StringComparison.OrdinalIgnoreCase);

                List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> cells =
                    new List<(string, string, string, int, float, bool, float)>();

                foreach (Match cellMatch in cellMatches)
                {
                    string cellText = Regex.Replace(cellMatch.Groups[3].Value, @"<[^>]+>", "").Trim();
                    // The map is built only from the opening tag's style attribute; other
                    // attributes such as bgcolor or align are ignored.
                    Dictionary<string, string> styles = ParseInlineStyles(cellMatch.Groups[2].Value);

                    // A missing property leaves the out variable null, which later means the row
                    // default color or the default black or white text applies.
                    styles.TryGetValue("background-color", out string cellBackgroundColor);
                    styles.TryGetValue("color", out string cellFontColor);

                    // Zero is iTextSharp's left alignment, so values such as left, justify or
                    // anything unrecognised stay left-aligned; only center and right change it.
                    int alignment = 0;
                    if (styles.TryGetValue("text-align", out string textAlignValue))
                    {
                        if (string.Equals(textAlignValue, "center", StringComparison.OrdinalIgnoreCase))
                        {
                            alignment = Element.ALIGN_CENTER;
                        }
                        else if (string.Equals(textAlignValue, "right", StringComparison.OrdinalIgnoreCase))
                        {
                            alignment = Element.ALIGN_RIGHT;
                        }
                    }

                    // Zero marks the size as unset, which later selects 9 points for header rows
                    // and 8 for data rows.
                    float fontSize = 0f;
                    if (styles.TryGetValue("font-size", out string fontSizeValue))
                    {
                        // Only a number followed by px or pt is accepted; a bare "12" or "1em"
                        // leaves the size at zero and the default applies.
                        Match fontSizeMatch = Regex.Match(fontSizeValue, @"(\d+(?:\.\d+)?)\s*(px|pt)\b");

                        if (fontSizeMatch.Success && float.TryParse(fontSizeMatch.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float parsedFontSize))
                        {
                            // A px value is used directly as a point size, while a pt value is
                            // scaled by 0.75: "12px" gives 12 and "12pt" gives 9.
                            if (string.Equals(fontSizeMatch.Groups[2].Value, "px", StringComparison.OrdinalIgnoreCase) == true)
                            {
                                fontSize = parsedFontSize;
                            }
                            else
                            {
                                fontSize = parsedFontSize * 0.75f;
                            }
                        }
                    }

                    // Only the literal word bold counts; numeric weights like 700 keep the regular
                    // font unless the row is a header.
                    bool isBold = styles.TryGetValue("font-weight", out string fontWeightValue) && string.Equals(fontWeightValue, "bold", StringComparison.OrdinalIgnoreCase);

                    // The unit is ignored and only the first number is kept, so "25%" and "25px"
                    // both give 25; these numbers only act as relative column proportions.
                    float cellWidth = 0f;
                    if (styles.TryGetValue("width", out string widthValue))
                    {
                        // A width text with no digits leaves cellWidth at zero, which later
                        // disables custom widths for the whole table.
                        Match widthMatch = Regex.Match(widthValue, @"(\d+(?:\.\d+)?)");

                        if (widthMatch.Success == true)
                        {
                            _ = float.TryParse(widthMatch.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out cellWidth);
                        }
                    }

                    cells.Add((WebUtility.HtmlDecode(cellText), cellBackgroundColor, cellFontColor, alignment, fontSize, isBold, cellWidth));
                }

                allRows.Add((isHeader, cells));
                isFirstRow = false;
            }

            // Reached when every tr lacked cells, which would otherwise produce an empty document.
            if (allRows.Count == 0)
            {
                return null;
            }

            int maxColumnCount = 0;
            foreach ((bool IsHeader, List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> Cells) in allRows.Where((r) => r.IsHeader == false))
            {
                if (Cells.Count > maxColumnCount)
                {
                    maxColumnCount = Cells.Count;
                }
            }

            // When the table contains only a header row, that row alone sets the column count.
            if (maxColumnCount == 0)
            {
                (bool IsHeader, List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> Cells) firstRow = allRows[0];
                maxColumnCount = firstRow.Cells.Count;
            }

            if (maxColumnCount == 0)
            {
                return null;
            }

            // The stream is not disposed here because it becomes the attachment's content.
            MemoryStream memoryStream = new MemoryStream();
            // A4 rotated to landscape with 10-point margins on every side.
            Document document = new Document(PageSize.A4.Rotate(), 10, 10, 10, 10);
            PdfWriter writer = PdfWriter.GetInstance(document, memoryStream);
            writer.CloseStream = false;
            document.Open();

            // The table spans the full width between the margins; columns are equal unless the
            // width block below applies.
            PdfPTable pdfTable = new PdfPTable(maxColumnCount)
            {
                WidthPercentage = 100
            };

            (bool IsHeader, List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> Cells) widthRow = allRows.FirstOrDefault(((bool IsHeader, List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> Cells) r) => r.IsHeader == false);
            // Custom widths come only from the first data row, and only when it has at least as
            // many cells as columns and each of those cells has a positive width. Example: widths
            // 10, 30, 60 give columns of 10%, 30% and 60% of the table.
            if (widthRow.Cells != null && widthRow.Cells.Count >= maxColumnCount && widthRow.Cells.Take(maxColumnCount).All(cell => cell.Width > 0))
            {
                float[] columnWidths = widthRow.Cells.Take(maxColumnCount).Select(((string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width) cell) => cell.Width).ToArray();
                try
                {
                    pdfTable.SetWidths(columnWidths);
                }
                catch
                {
                    /* Keep default equal column widths if parsed widths are not usable */
                }
            }

            // Fallback header background used when headerRowBackColorHex is missing or does not
            // parse.
            BaseColor defaultHeaderBackgroundColor = new BaseColor(68, 114, 196);
            BaseColor whiteTextColor = new BaseColor(255, 255, 255);
            BaseColor blackTextColor = new BaseColor(0, 0, 0);

            // Cell borders default to a light grey when no usable border color is given.
            BaseColor borderColor = ParseHtmlColor(tableBorderColorHex) ?? new BaseColor(204, 204, 204);
            BaseColor defaultHeaderColor = ParseHtmlColor(headerRowBackColorHex) ?? defaultHeaderBackgroundColor;
            // Both data row colors may be null, in which case data cells get no background at all
            // unless a cell sets its own.
            BaseColor defaultRowColor = ParseHtmlColor(rowBackColorHex);
            BaseColor alternateRowColor = ParseHtmlColor(alternateRowBackColorHex);
            // Only data rows advance this counter, so a header row does not shift the stripe
            // pattern.
            int dataRowCounter = 0;

            foreach ((bool IsHeader, List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> Cells) row in allRows)
            {
                bool isHeaderRow = row.IsHeader;
                List<(string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width)> cells = row.Cells;

                // Cells beyond the column count are discarded so that each PDF row stays within
                // one table row.
                int cellCount = Math.Min(cells.Count, maxColumnCount);
                BaseColor rowDefaultBg;
                if (isHeaderRow == true)
                {
                    rowDefaultBg = defaultHeaderColor;
                }
                else
                {
                    // Data rows 0, 2, 4 use the row color and rows 1, 3, 5 use the alternate
                    // color; without an alternate color, every data row uses the row color.
                    rowDefaultBg = dataRowCounter % 2 == 0 || alternateRowColor == null ? defaultRowColor : alternateRowColor;
                    dataRowCounter++;
                }

                for (int index = 0; index < cellCount; index++)
                {
                    (string Text, string BackgroundColor, string Color, int Alignment, float FontSize, bool IsBold, float Width) cell = cells[index];
                    string cellContent = cell.Text;
                    string cellBg = cell.BackgroundColor;
                    string cellFontColor = cell.Color;
                    int cellAlignment = cell.Alignment;
                    float cellFontSize = cell.FontSize;
                    bool cellIsBold = cell.IsBold;
                    BaseColor cellBackgroundColor = string.IsNullOrEmpty(cellBg) == false ? ParseHtmlColor(cellBg) : null;
                    BaseColor effectiveBackgroundColor = cellBackgroundColor ?? rowDefaultBg;

                    BaseColor fontColor = string.IsNullOrEmpty(cellFontColor) == false ? ParseHtmlColor(cellFontColor) : null;
                    if (fontColor == null)
                    {
                        fontColor = isHeaderRow ? whiteTextColor : blackTextColor;
                    }

                    // An explicit px or pt size wins; otherwise headers use 9 points and data
                    // cells 8.
                    float effectiveFontSize = cellFontSize > 0 ? cellFontSize : (isHeaderRow == true ? 9f : 8f);
                    // Header cells are always bold, whatever their font-weight says.
                    Font font = FontFactory.GetFont(
                        cellIsBold == true || isHeaderRow == true ? FontFactory.HELVETICA_BOLD : FontFactory.HELVETICA,
                        effectiveFontSize,
                        fontColor);

                    PdfPCell pdfCell = new PdfPCell(new Phrase(cellContent, font));
                    if (effectiveBackgroundColor != null)
                    {
                        pdfCell.BackgroundColor = effectiveBackgroundColor;
                    }

                    pdfCell.BorderColor = borderColor;
                    pdfCell.HorizontalAlignment = cellAlignment;
                    pdfCell.Padding = 4;
                    // PdfPTable fills cells left to right and starts a new row after every
                    // maxColumnCount cells, so each source row must contribute exactly that many
                    // cells.
                    pdfTable.AddCell(pdfCell);
                }

                // Short rows are padded with blank cells so the next row starts in the first
                // column. Example: 4 columns and a row with 2 cells add 2 blank cells, using the
                // row's default background and border.
                for (int index = cellCount; index < maxColumnCount; index++)
                {
                    float emptyCellDefaultFontSize = isHeaderRow == true ? 9f : 8f;
                    string fontFamily = isHeaderRow == true ? FontFactory.HELVETICA_BOLD : FontFactory.HELVETICA;
                    BaseColor fontColor = isHeaderRow == true ? whiteTextColor : blackTextColor;
                    Font font = FontFactory.GetFont(fontFamily, emptyCellDefaultFontSize, fontColor);
                    // A single space gives the blank cell a line of text, so it keeps the same
                    // height as its neighbours.
                    PdfPCell emptyCell = new PdfPCell(new Phrase(" ", font));

                    if (rowDefaultBg != null)
                    {
                        emptyCell.BackgroundColor = rowDefaultBg;
                    }

                    emptyCell.BorderColor = borderColor;
                    emptyCell.Padding = 4;
                    pdfTable.AddCell(emptyCell);
                }
            }

            // Adding writes the table into the document; the returned flag is not needed.
            _ = document.Add(pdfTable);
            // Closing finishes the PDF bytes in memoryStream, which stays open because CloseStream
            // is false.
            document.Close();
            // Rewinding is required so the Attachment reads the PDF from its first byte rather
            // than from the end.
            memoryStream.Position = 0;

            return new Attachment(memoryStream, "layout.pdf", "application/pdf");
        }

        /// <summary>
        /// Reads the style attribute from a tag's attribute text, trying double quotes first and
        /// then single quotes, and splits it into property and value pairs. Example: style="Color:
        /// red; width:20%" gives color=red and width=20%. With no style attribute the returned map
        /// is empty, never null.
        /// </summary>
        private static Dictionary<string, string> ParseInlineStyles(string cellAttributes)
        {
            Dictionary<string, string> styles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Whitespace is allowed around the equals sign, so style = "..." also matches.
            Match styleMatch = Regex.Match(cellAttributes, @"style\s*=\s*""([^""]*)""", RegexOptions.IgnoreCase);

            if (styleMatch.Success == false)
            {
                /* Try multiple quote styles */
                styleMatch = Regex.Match(cellAttributes, @"style\s*=\s*'([^']*)'", RegexOptions.IgnoreCase);
            }

            if (styleMatch.Success == false)
            {
                return styles;
            }

            // Splitting on semicolons yields an empty trailing piece for a trailing semicolon,
            // which the colon check below skips.
            string[] declarations = styleMatch.Groups[1].Value.Split(';');
            foreach (string declaration in declarations)
            {
                int colonIndex = declaration.IndexOf(':');
                // Pieces without a colon, including empty ones, carry no property and are ignored.
                if (colonIndex < 0)
                {
                    continue;
                }

                // Only the first colon splits the pair, so a value that contains a colon is kept
                // whole.
                string property = declaration.Substring(0, colonIndex).Trim().ToLowerInvariant();
                string value = declaration.Substring(colonIndex + 1).Trim();

                // A property or value that is empty after trimming is dropped, and a repeated
                // property keeps its last value.
                if (string.IsNullOrEmpty(property) == false && string.IsNullOrEmpty(value) == false)
                {
                    styles[property] = value;
                }
            }

            return styles;
        }
        #region EMAILS
        /// <summary>
        /// Sends one email per record in newDossierDocments, in list order and without pauses.
        /// result is not changed, so the method returns true whenever it completes; an exception
        /// for one record propagates out of ForEach and the remaining records are not sent. When
        /// attachTableAsPdf is true and pdfLayoutID parses to a positive number, the details table
        /// is rendered through the PdfDD mode instead of being stripped from the body.
        /// </summary>
        public bool SendDDNotificationEmailV2(List<GridObj> newDossierDocments, string detailsQuery, List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns, List<MappingField> mappingFields, DateTime deferredPaymentDate, EmailConfiguration emailConfiguration, string subject, string emailTemplate, bool isTest = false, string rowBackColor = null, string alternateRowBackColor = null, string headerRowBackColor = null, string tableBorderColor = null, int? borderWidth = null, string borderStyle = null, bool attachTableAsPdf = false, string pdfLayoutID = null)
        {
            bool result = true;
            // The local function captures every parameter of the outer method, so all records
            // share the same template text, subject, colors and mapping field list.
            void SendDDEmail(GridObj dossier)
            {
                EmailDisplayExtended e = new EmailDisplayExtended();
                string myPath;
                BankHelper theBankHelper = new BankHelper(SmartApp);
                string aSyncFileName;
                string Email_Details = detailsQuery;
                string Email_Content;
                string Email_Subject;
                SortedList theParameters;

                string AttachmentFilePath;
                string AttachmentFileXML;
                string TemplateFileX;

                List<MappingField> theMappedFields;

                Email_Subject = subject;
                Email_Content = emailTemplate;
                theMappedFields = mappingFields;
                e.Subject = Email_Subject;
                e.Sender = emailConfiguration.Account;
                // When the record carries no email address, the customer's address is read by
                // CustomerID; if that also finds nothing, the recipient stays null.
                e.Recipient = string.IsNullOrEmpty(dossier.CustomerEmail) ? SmartApp.DTO.QueryFirstOrDefault<string>("SELECT EmailAddress FROM Customer WHERE CustomerID = @CustomerID", new { dossier.CustomerID }) : dossier.CustomerEmail;
                // The company name comes through an as-cast; if Company is not a CompanyType,
                // reading Name throws.
                e.LayoutName = (SmartApp.Engine.SystemSettings.Company as CompanyType).Name;
                e.BankName = theBankHelper.GetBank().Name;
                // The bank details come from the account flagged IsDefault; with no such account,
                // the null-conditional leaves both Swift and IBAN null.
                PartyBankAccount bankAccount = SmartApp.DTO.QueryFirstOrDefault<PartyBankAccount>("FROM PartyBankAccount WHERE IsDefault = @0", true);
                e.BankSwift = bankAccount?.BankSwift;
                e.BankIBAN = bankAccount?.FormattedIBAN;

                if (dossier.IsOnHold == NoticesTypes.Normal.GetDescription())
                {
                    TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType);
                }
                else
                {
                    TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType);
                }

                // The body starts as SetEmailBodyV2's rendering of the template text for this
                // record.
                e.Body = SetEmailBodyV2(Email_Content, dossier);

                e.Body = SetEmailBodyV2(Email_Content, dossier);
                // The placeholder receives the date as passed in, in the current culture's short
                // date format, before the weekend adjustment below.
                e.Body = e.Body.Replace(@"[[AGREEDPAYMENTDATE]]", deferredPaymentDate.ToShortDateString());

                DateTime deferredDate = deferredPaymentDate;
                // A year at or before 2000, which covers an unset DateTime, or a Saturday or
                // Sunday date is moved to TimeHelper's next working date.
                if (deferredDate.Year <= 2000 || (deferredDate.DayOfWeek == DayOfWeek.Saturday || deferredDate.DayOfWeek == DayOfWeek.Sunday))
                {
                    deferredDate = TimeHelper.GetNextWorkingDate(deferredDate);
                }

                // Whole days from the record's last update to the adjusted date, truncated toward
                // zero; 10.5 days gives 10, and a date earlier than the update gives a negative
                // count.
                int totalNumberOfDeferredPaymentDays = (int)(deferredDate - dossier.LastUpdateCaseTimeStamp).TotalDays;
                PartyHelper partyHelper = new PartyHelper(SmartApp);
                // Each mapping field aimed at Customer gets its Value overwritten with this
                // record's party name. This changes the caller's list, so after the loop it holds
                // the last record's name.
                theMappedFields.Where(field => field.AspectNameTo == "Customer").ToList().ForEach(field =>
                {
                    field.Value = partyHelper.GetPartyName(dossier.CustomerId);
                });
                // The keys given here (ID, DDID, the adjusted DeferredPaymentDate and ExtraDays)
                // drive the parameter list returned by EmailSearchParams.
                theParameters = SmartApp.RPD.EmailSearchParams(new Dictionary<string, object> { { "ID", dossier.CustomerId }, { "DDID", dossier.DDId }, { "DeferredPaymentDate", deferredDate }, { "ExtraDays", totalNumberOfDeferredPaymentDays } });
                // The template HTML is read from the Notification_Folder setting, using the
                // company subfolder only when Notification_CompanyFolder equals "Y".
                string myBodyPC = TemplateHelper.GetBodyFromHtml(SmartApp, TemplateFileX, Helpers.AppsSettingHelper.GetParameterValue("Notification_Folder", false, @"C:\Templates\"), object.Equals(Helpers.AppsSettingHelper.GetParameterValue("Notification_CompanyFolder", false, "N"), "Y"));
                // When the template has neither ::Number:: nor ::NumberTO::, the type is not "UAT
                // Emails" and the case is an invoice, offer reservation or offer number, the
                // sequence is appended before each closing td. Example: "<td>Total</td>" becomes
                // "<td>Total 123</td>".
                if (!myBodyPC.Contains("::Number::") && !myBodyPC.Contains("::NumberTO::") && emailConfiguration.Type != "UAT Emails")
                    if (dossier.CaseType.Equals(ReservationsTypes.Invoice.GetDescription()) || dossier.CaseType.Equals(ReservationsTypes.OfferReservation.GetDescription()) || dossier.CaseType.Equals(ReservationsTypes.OfferNumber.GetDescription()))
                        e.Body = e.Body.Replace("</td>", " " + dossier.Sequence + "</td>");

                if (theParameters != null)
                {
                    // Each key K replaces the text ::K:: in both the body and the subject;
                    // Convert.ToString turns a null value into an empty string.
                    foreach (var att in theParameters.GetKeyList())
                    {
                        e.Body = e.Body.Replace("::" + att + "::", Convert.ToString(theParameters[att]));
                        e.Subject = e.Subject.Replace("::" + att + "::", Convert.ToString(theParameters[att]));
                    }
                }

                if (dossier.CaseType.Equals(ReservationsTypes.OfferReservation.GetDescription()))
                {
                    // A setting that is not a valid date leaves theMaxDate at DateTime.MinValue,
                    // which makes the day difference below a large negative number.
                    _ = DateTime.TryParse(Helpers.AppsSettingHelper.GetParameterValue("DaysOfferReservationText", false, ""), out DateTime theMaxDate);
                    // The value is 1 when the last update fell on a Monday or Tuesday and 0 on any
                    // other day.
                    int theDayesToPass = dossier.LastUpdateCaseTimeStamp.DayOfWeek == DayOfWeek.Monday || dossier.LastUpdateCaseTimeStamp.DayOfWeek == DayOfWeek.Tuesday ? 1 : 0;
                    e.Body = e.Body.Replace("::DayesToPass::", theDayesToPass.ToString());
                    // Truncated whole days from the last update to the maximum date; a maximum
                    // date on the 15th and an update at noon on the 10th give 4.5, shown as 4.
                    int diffOfference = (int)(theMaxDate - dossier.LastUpdateCaseTimeStamp).TotalDays;
                    string payFirstRawData = $"Faceți plată înainte de : {theMaxDate.ToString("dd-MM-yyyy")}";
                    string final = $"(nr.zile={diffOfference.ToString()}) { payFirstRawData}";
                    e.Body = e.Body.Replace("::DiffOfference::", final);

                    // The template path is resolved again for offer reservations, and this new
                    // path decides which ASync query file is read below.
                    TemplateFileX = Helpers.TemplateHelper.GetTemplateFileCustRes(theMappedFields, dossier.CaseType, "");

                    AttachmentFilePath = Path.GetDirectoryName(ConfigurationManager.AppSettings["PathToExcel"]) + @"\DD-" + dossier.DDId + dossier.CaseId + ".pdf";

                    AttachmentFileXML = Path.GetDirectoryName(ConfigurationManager.AppSettings["PathToExcel"]) + @"\DD-" + dossier.DDId + dossier.CaseId + ".xml";
                    // Writes this record to XML using the shared mapping fields and the
                    // offer-reservation description.
                    dossier.ExportListToXML(mappingFields, 0, ReservationsTypes.OfferReservation.GetDescription());
                }
                else if (TemplateFileX.IndexOf("SW-401") > 0 && dossier.CaseId != null && dossier.CaseId > 0)
                {
                    // This branch runs only for templates whose path contains SW-401 after its
                    // first character and for a positive CaseId; it checks for a child case that
                    // is not a tax case.
                    var con = $" SELECT [case_id] as [New] FROM clsCase WHERE [ParentID] = {dossier.CaseId} and is_tax != 1";
                    Task<int?> resto = SmartApp.DTO.ScalarInt(con, r => { return r.SmartToIntNull(); });
                    // Result blocks the calling thread until the query finishes; a null or zero
                    // result keeps the current template.
                    int? gasitto = resto.Result;

                    if (gasitto != null && gasitto > 0)
                    {
                        TemplateFileX = Helpers.TemplateHelper.GetTemplateFileSW401(theMappedFields);
                    }
                }

                // The companion query file sits beside the template and is named ASync plus the
                // template's base name. Example: ...\Notice.html maps to ...\ASyncNotice.Sql.
                aSyncFileName = Path.GetDirectoryName(TemplateFileX) + @"\ASync" + Path.GetFileNameWithoutExtension(TemplateFileX) + ".Sql";
                if (File.Exists(aSyncFileName))
                {
                    string aQry = File.ReadAllText(aSyncFileName);
                    // The reservation type is fixed at "1", and a null CaseId prints as an empty
                    // string.
                    aQry = aQry.Replace("::Reservation_type::", "1").Replace("::Reservation_case_id::", dossier.CaseId.ToString() ?? "");
                    Task<int?> resto = SmartApp.DTO.ScalarInt(aQry, r => { return r.SmartToIntNull(); });
                    int? gasitto1 = resto.Result;
                    // Only a non-null scalar replaces ::AsyncVar::; otherwise the placeholder
                    // stays in the body.
                    if (gasitto1 != null)
                    {
                        e.Body = e.Body.Replace("::AsyncVar::", gasitto1.ToString());
                    }
                }

                // A folder per case type is created under Generated; CreateDirectory also creates
                // any missing parent folders.
                myPath = Helpers.AppsSettingHelper.GetParameterValue("Notification_Folder", false, @"C:\Templates\") + @"\Generated\" + dossier.CaseType.Normalize() + @"\";
                if (!Directory.Exists(myPath))
                {
                    _ = Directory.CreateDirectory(myPath);
                }

                // Outside PDF mode, the record's rendered HTML table is removed from the body by
                // an exact text match, and "a::Table::" is reduced to "::Table::".
                if (!string.IsNullOrEmpty(detailsQuery) && dataGridViewConfigurationColumns != null && dataGridViewConfigurationColumns.Count > 0 && mappingFields != null && attachTableAsPdf == false)
                {
                    string theTableName = dossier.ToHTMLTable(dataGridViewConfigurationColumns, mappingFields, this.SmartApp, rowBackColor, alternateRowBackColor, headerRowBackColor, tableBorderColor, borderWidth, borderStyle);
                    e.Body = e.Body.Replace(theTableName, "").Replace("a::Table::", "::Table::");
                }

                // The stored attachment for this DD id and the None event type is loaded first; a
                // null result triggers the Created fallback at send time.
                e.Attachment = DDValuesAttachmentToFile(dossier.DDId, CaseEventType.None.toInt());

                if (!string.IsNullOrEmpty(detailsQuery) && dataGridViewConfigurationColumns != null && dataGridViewConfigurationColumns.Count > 0 && mappingFields != null)
                {
                    int? pdfLayoutIdForNotice = null;
                    // A layout ID that is not numeric, or is zero or negative, skips PDF
                    // rendering.
                    if (attachTableAsPdf == true && string.IsNullOrWhiteSpace(pdfLayoutID) == false)
                    {
                        pdfLayoutIdForNotice = int.TryParse(pdfLayoutID, out var parsedDdLayoutID) ? parsedDdLayoutID : (int?)null;
                        if (pdfLayoutIdForNotice != null && pdfLayoutIdForNotice > 0)
                        {
                            // The whole details query is run (offset 0, count -1) without record
                            // filtering, and the rows are rendered in PdfDD mode with the layout
                            // ID; the returned HTML is discarded.
                            List<GridObj> detailsForNotice = SmartApp.DTO.SQL<GridObj>(detailsQuery, 0, -1);
                            string noticeTableRenderingMode = attachTableAsPdf == true ? "PdfDD" : "Normal";
                            _ = detailsForNotice.ToHTMLTable(dataGridViewConfigurationColumns, mappingFields, this.SmartApp, rowBackColor, alternateRowBackColor, headerRowBackColor, tableBorderColor, borderWidth, borderStyle, noticeTableRenderingMode, null, null, pdfLayoutIdForNotice);
                        }
                    }
                }

                // Only "Production Emails" reaches the customer; every other type sends the same
                // message to the configured account itself.
                _ = emailConfiguration.Type == "Production Emails"
                    ? SmartApp.SendEmail(e.Sender, e.Recipient, e.Subject, e.Body, e.Attachment != null ? e.Attachment : DDValuesAttachmentToFile(dossier.DDId, CaseEventType.Created.toInt()))
                    : SmartApp.SendEmail(e.Sender, emailConfiguration.Account, e.Subject, e.Body, e.Attachment != null ? e.Attachment : DDValuesAttachmentToFile(dossier.DDId, CaseEventType.Created.toInt()));
            }

            // Records are sent one after another on the calling thread.
            newDossierDocments.ForEach((Action<GridObj>)(d => SendDDEmail(d)));

            return result;
        }

        /// <summary>
        /// Sends one notice per record; noticeType selects the template and subject, and records
        /// are spaced by delayBetweenEmails only when a CC list is given. result is not changed, so
        /// the method returns true whenever it completes. Unlike the V2 methods, no mapping fields
        /// or details table are involved.
        /// </summary>
        public bool SendDDNotificationEmailNotices(List<GridObj> newDossierDocments, DateTime? deferredPaymentDate, EmailConfiguration emailConfiguration, string subject, string emailTemplate, NoticeType noticeType, List<string> emailsCc, bool isTest = false, int delayBetweenEmails = 0, bool attachTableAsPdf = false, string pdfLayoutID = null)
        {
            bool result = true;

            void SendDDNoticeEmail(GridObj dossier, int creationDelayInMilliseconds)
            {
                EmailDisplayExtended e = new EmailDisplayExtended();
                string myPath;
                BankHelper theBankHelper = new BankHelper(SmartApp);
                string aSyncFileName;

                string Email_Content;
                string Email_Subject;
                SortedList theParameters;

                string AttachmentFilePath;
                string AttachmentFileXML;
                string TemplateFileX;

                List<MappingField> theMappedFields;

                Email_Subject = subject;
                Email_Content = emailTemplate;
                // Mapping fields are null here, so the offer-reservation and SW-401 template
                // lookups below receive null.
                theMappedFields = null;
                e.Subject = Email_Subject;
                e.Sender = emailConfiguration.Account;
                // The recipient comes only from the record; there is no fallback lookup in the
                // Customer table.
                e.Recipient = dossier.CustomerEmail;
                e.LayoutName = (SmartApp.Engine.SystemSettings.Company as CompanyType).Name;
                e.BankName = theBankHelper.GetBank().Name;
                PartyBankAccount bankAccount = SmartApp.DTO.QueryFirstOrDefault<PartyBankAccount>("FROM PartyBankAccount WHERE IsDefault = @0", true);
                // String interpolation turns a missing bank account into empty strings rather than
                // null.
                e.BankSwift = $"{bankAccount?.BankSwift}";
                e.BankIBAN = $"{bankAccount?.FormattedIBAN}";

                switch (noticeType)
                {
                    case NoticeType.DELETED:
                        TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType, NoticeType.DELETED);
                        // A deleted notice replaces the caller's subject entirely with sequence,
                        // customer and amount.
                        e.Subject = $"Notificare stornare: Document - {dossier.Sequence} - Client - {dossier.Customer} - {dossier.AmountDisplayDD}";
                        break;

                    case NoticeType.REVISED:
                        // A revised notice changes only the template; e.Subject stays the caller's
                        // subject.
                        TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType, NoticeType.REVISED);
                        string revisedEmailSubject = $"{e.LayoutName} {dossier.Sequence}, {dossier.CaseType.Normalize()} {dossier.Customer}";
                        break;

                    default:
                        TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType);
                        // Example: subject "Notice", company "Acme", sequence 123, case type
                        // Invoice and customer X give "Notice - Acme 123, Invoice: X".
                        e.Subject = $"{e.Subject} - {e.LayoutName} " + dossier.Sequence + ", " + dossier.CaseType.Normalize() + ": " + dossier.Customer;
                        break;
                }

                e.Body = SetEmailBodyV2(Email_Content, dossier);

                e.Body = SetEmailBodyV2(Email_Content, dossier);

                // With a date, ExtraDays is counted from the adjusted working date, while
                // DeferredPaymentDate is passed to EmailSearchParams unadjusted.
                if (deferredPaymentDate != null)
                {
                    DateTime? deferredPaymentDateValue = deferredPaymentDate;
                    if (deferredPaymentDateValue.Value.Year <= 2000 || (deferredPaymentDateValue.Value.DayOfWeek == DayOfWeek.Saturday || deferredPaymentDateValue.Value.DayOfWeek == DayOfWeek.Sunday))
                    {
                        deferredPaymentDateValue = TimeHelper.GetNextWorkingDate(deferredPaymentDateValue.Value);
                    }
                    int totalNumberOfDeferredPaymentDays = (int)(deferredPaymentDateValue.Value - dossier.LastUpdateCaseTimeStamp).TotalDays;
                    theParameters = SmartApp.RPD.EmailSearchParams(new Dictionary<string, object> { { "ID", dossier.CustomerId }, { "DDID", dossier.DDId }, { "DeferredPaymentDate", deferredPaymentDate }, { "ExtraDays", totalNumberOfDeferredPaymentDays } });
                }
                else
                {
                    // Without a date, only the customer and DD ids feed the parameter list, so
                    // ::ExtraDays:: and ::DeferredPaymentDate:: are not filled from it.
                    theParameters = SmartApp.RPD.EmailSearchParams(new Dictionary<string, object> { { "ID", dossier.CustomerId }, { "DDID", dossier.DDId } });
                }

                string myBodyPC = TemplateHelper.GetBodyFromHtml(SmartApp, TemplateFileX, Helpers.AppsSettingHelper.GetParameterValue("Notification_Folder", false, @"C:\Templates\"), object.Equals(Helpers.AppsSettingHelper.GetParameterValue("Notification_CompanyFolder", false, "N"), "Y"));
                if (!myBodyPC.Contains("::Number::") && !myBodyPC.Contains("::NumberTO::") && emailConfiguration.Type != "UAT Emails")
                    if (dossier.CaseType.Equals(ReservationsTypes.Invoice.GetDescription()) || dossier.CaseType.Equals(ReservationsTypes.OfferReservation.GetDescription()) || dossier.CaseType.Equals(ReservationsTypes.OfferNumber.GetDescription()))
                        e.Body = e.Body.Replace("</td>", " " + dossier.Sequence + "</td>");

                if (theParameters != null)
                {
                    foreach (string attribute in theParameters.GetKeyList())
                    {
                        e.Body = e.Body.Replace($"::{attribute}::", Convert.ToString(theParameters[attribute]));
                        e.Subject = e.Subject.Replace($"::{attribute}::", Convert.ToString(theParameters[attribute]));
                    }
                }

                if (dossier.CaseType.Equals(ReservationsTypes.OfferReservation.GetDescription()))
                {
                    _ = DateTime.TryParse(Helpers.AppsSettingHelper.GetParameterValue("DaysOfferReservationText", false, ""), out DateTime theMaxDate);
                    int theDayesToPass = dossier.LastUpdateCaseTimeStamp.DayOfWeek == DayOfWeek.Monday || dossier.LastUpdateCaseTimeStamp.DayOfWeek == DayOfWeek.Tuesday ? 1 : 0;
                    e.Body = e.Body.Replace("::DayesToPass::", $"{theDayesToPass}");
                    int diffOfference = (int)(theMaxDate - dossier.LastUpdateCaseTimeStamp).TotalDays;
                    string payFirstRawData = $"Faceți plată înainte de : {theMaxDate.ToString("dd-MM-yyyy")}";
                    string final = $"(nr.zile={diffOfference}) {payFirstRawData}";
                    e.Body = e.Body.Replace("::DiffOfference::", $"{final}");

                    TemplateFileX = Helpers.TemplateHelper.GetTemplateFileCustRes(theMappedFields, dossier.CaseType, "");

                    AttachmentFilePath = $@"{Path.GetDirectoryName(ConfigurationManager.AppSettings["PathToExcel"])}\DD-{dossier.DDId}{dossier.CaseId}.pdf";
                    AttachmentFileXML = $@"{Path.GetDirectoryName(ConfigurationManager.AppSettings["PathToExcel"])}\DD-{dossier.DDId}{dossier.CaseId}.xml";
                    e.Attachment = null;
                    dossier.ExportListToXML(null, 0);
                }
                else if (TemplateFileX.IndexOf("SW-401") > 0 && dossier.CaseId != null && dossier.CaseId > 0)
                {
                    var con = $" SELECT [case_id] as [New] FROM clsCase WHERE [ParentID] = {dossier.CaseId} and is_tax != 1";
                    Task<int?> resto = SmartApp.DTO.ScalarInt(con, r => { return r.SmartToIntNull(); });
                    var gasitto = resto.Result;
                    if (gasitto != null && gasitto > 0)
                    {
                        TemplateFileX = Helpers.TemplateHelper.GetTemplateFileSW401(null);
                    }
                }

                aSyncFileName = $"{Path.GetDirectoryName(TemplateFileX)}\\ASync{Path.GetFileNameWithoutExtension(TemplateFileX)}.Sql";
                if (File.Exists(aSyncFileName))
                {
                    string aQry = File.ReadAllText(aSyncFileName);
                    // The null check gives an empty string for records without a CaseId.
                    aQry = aQry.Replace("::Reservation_type::", "1").Replace("::Reservation_case_id::", dossier.CaseId == null ? "" : $"{dossier.CaseId}");
                    Task<int?> resto = SmartApp.DTO.ScalarInt(aQry, r => { return r.SmartToIntNull(); });
                    var gasitto1 = resto.Result;
                    if (gasitto1 != null)
                    {
                        e.Body = e.Body.Replace("::AsyncVar::", $"{gasitto1}");
                    }
                }

                myPath = $"{Helpers.AppsSettingHelper.GetParameterValue("Notification_Folder", false, @"C:\Templates\")}\\Generated\\{dossier.CaseType.Normalize()}\\";
                if (!Directory.Exists(myPath))
                {
                    _ = Directory.CreateDirectory(myPath);
                }
                // If this returns null, the send call falls back to DDValuesAttachmentToFile with
                // only the DD id.
                e.Attachment = DDValuesAttachmentToFile(dossier.DDId, CaseEventType.None.toInt());

                int? pdfLayoutIdForNotice = null;
                // A positive numeric layout ID runs the stored procedure synchronously with the
                // case id, DD id and layout id packed into the command text; its result is
                // ignored.
                if (attachTableAsPdf == true && string.IsNullOrWhiteSpace(pdfLayoutID) == false)
                {
                    pdfLayoutIdForNotice = int.TryParse(pdfLayoutID, out var parsedDdLayoutID) ? parsedDdLayoutID : (int?)null;
                    if (pdfLayoutIdForNotice != null && pdfLayoutIdForNotice > 0)
                    {
                        _ = SmartApp.DTO.SQL($"::SP_EXECSQL:SW_Notification_PDF_ADDToDD_ReservationCase::::ReservationCaseID::{dossier.CaseId}::::DDID::{dossier.DDId}::::LayoutID::{pdfLayoutIdForNotice.Value}:::::");
                    }
                }

                // Non-production types redirect the message to the configured sending account.
                _ = emailConfiguration.Type == "Production Emails"
                    ? SmartApp.SendEmail(e.Sender, e.Recipient, e.Subject, e.Body, e.Attachment != null ? e.Attachment : DDValuesAttachmentToFile(dossier.DDId))
                    : SmartApp.SendEmail(e.Sender, emailConfiguration.Account, e.Subject, e.Body, e.Attachment != null ? e.Attachment : DDValuesAttachmentToFile(dossier.DDId));
            }

            int dossierIndex = 0;
            foreach (GridObj dossier in newDossierDocments)
            {
                // Add delay only when sending to multiple emails (emailsCc has items)
                if (dossierIndex > 0 && emailsCc != null && emailsCc.Count > 0 && delayBetweenEmails > 0)
                {
                    // Sleep blocks the calling thread. Example: 3 records, a 500 ms delay and a
                    // non-empty CC list give pauses before the second and third sends only.
                    Thread.Sleep(delayBetweenEmails);
                }
                // The second argument is the record's cumulative offset (0, 500, 1000 for a 500 ms
                // delay).
                SendDDNoticeEmail(dossier, dossierIndex * delayBetweenEmails);
                dossierIndex++;
            }

            return result;
        }

        /// <summary>
        /// Works like SendDDNotificationEmailNotices but also uses the mapping fields and details
        /// settings. The PDF procedure runs on a worker task that the method waits on for a bounded
        /// time, and outside PDF mode a details table is rendered when the Customer mapping caption
        /// is ::TABLE. It returns true whenever it completes.
        /// </summary>
        public bool SendDDNotificationEmailNoticesV2(List<GridObj> newDossierDocments, DateTime? deferredPaymentDate, EmailConfiguration emailConfiguration, string subject, string emailTemplate, NoticeType noticeType, List<string> emailsCc, bool isTest = false, int delayBetweenEmails = 0, string detailsQuery = "", List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns = null, List<MappingField> mappingFields = null, string rowBackColor = null, string alternateRowBackColor = null, string headerRowBackColor = null, string tableBorderColor = null, int? borderWidth = null, string borderStyle = null, bool attachTableAsPdf = false, string pdfLayoutID = null)
        {
            bool result = true;

            void SendDDNoticeEmail(GridObj dossier, int creationDelayInMilliseconds)
            {
                EmailDisplayExtended e = new EmailDisplayExtended();
                BankHelper theBankHelper = new BankHelper(SmartApp);
                string aSyncFileName;

                string Email_Details = detailsQuery;

                string Email_Content;
                string Email_Subject;
                SortedList theParameters;

                string AttachmentFilePath;
                string AttachmentFileXML;
                string TemplateFileX;

                List<MappingField> theMappedFields;

                Email_Subject = subject;
                Email_Content = emailTemplate;
                // Here the caller's mapping fields are passed on, so the offer-reservation lookup
                // gets them, while the SW-401 lookup below still gets null.
                theMappedFields = mappingFields;
                e.Subject = Email_Subject;
                e.Sender = emailConfiguration.Account;
                e.Recipient = dossier.CustomerEmail;
                e.LayoutName = (SmartApp.Engine.SystemSettings.Company as CompanyType).Name;
                e.BankName = theBankHelper.GetBank().Name;
                PartyBankAccount bankAccount = SmartApp.DTO.QueryFirstOrDefault<PartyBankAccount>("FROM PartyBankAccount WHERE IsDefault = @0", true);
                e.BankSwift = $"{bankAccount?.BankSwift}";
                e.BankIBAN = $"{bankAccount?.FormattedIBAN}";

                switch (noticeType)
                {
                    case NoticeType.DELETED:
                        TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType, NoticeType.DELETED);
                        e.Subject = $"Notificare stornare: Document - {dossier.Sequence} - Client - {dossier.Customer} - {dossier.AmountDisplayDD}";
                        break;

                    case NoticeType.REVISED:
                        TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType, NoticeType.REVISED);
                        string revisedEmailSubject = $"{e.LayoutName} {dossier.Sequence}, {dossier.CaseType.Normalize()} {dossier.Customer}";
                        break;

                    default:
                        TemplateFileX = GetTemplateFileXBillNormal(dossier.CaseType);
                        e.Subject = $"{e.Subject} - {e.LayoutName} " + dossier.Sequence + ", " + dossier.CaseType.Normalize() + ": " + dossier.Customer;
                        break;
                }

                e.Body = SetEmailBodyV2(Email_Content, dossier);

                e.Body = SetEmailBodyV2(Email_Content, dossier);

                if (deferredPaymentDate != null)
                {
                    DateTime? deferredPaymentDateValue = deferredPaymentDate;
                    if (deferredPaymentDateValue.Value.Year <= 2000 || (deferredPaymentDateValue.Value.DayOfWeek == DayOfWeek.Saturday || deferredPaymentDateValue.Value.DayOfWeek == DayOfWeek.Sunday))
                    {
                        deferredPaymentDateValue = TimeHelper.GetNextWorkingDate(deferredPaymentDateValue.Value);
                    }
                    int totalNumberOfDeferredPaymentDays = (int)(deferredPaymentDateValue.Value - dossier.LastUpdateCaseTimeStamp).TotalDays;
                    theParameters = SmartApp.RPD.EmailSearchParams(new Dictionary<string, object> { { "ID", dossier.CustomerId }, { "DDID", dossier.DDId }, { "DeferredPaymentDate", deferredPaymentDate }, { "ExtraDays", totalNumberOfDeferredPaymentDays } });
                }
                else
                {
                    theParameters = SmartApp.RPD.EmailSearchParams(new Dictionary<string, object> { { "ID", dossier.CustomerId }, { "DDID", dossier.DDId } });
                }

                string myBodyPC = TemplateHelper.GetBodyFromHtml(SmartApp, TemplateFileX, Helpers.AppsSettingHelper.GetParameterValue("Notification_Folder", false, @"C:\Templates\"), object.Equals(Helpers.AppsSettingHelper.GetParameterValue("Notification_CompanyFolder", false, "N"), "Y"));
                if (!myBodyPC.Contains("::Number::") && !myBodyPC.Contains("::NumberTO::") && emailConfiguration.Type != "UAT Emails")
                    if (dossier.CaseType.Equals(ReservationsTypes.Invoice.GetDescription()) || dossier.CaseType.Equals(ReservationsTypes.OfferReservation.GetDescription()) || dossier.CaseType.Equals(ReservationsTypes.OfferNumber.GetDescription()))
                        e.Body = e.Body.Replace("</td>", " " + dossier.Sequence + "</td>");

                if (theParameters != null)
                {
                    foreach (string attribute in theParameters.GetKeyList())
                    {
                        e.Body = e.Body.Replace($"::{attribute}::", Convert.ToString(theParameters[attribute]));
                        e.Subject = e.Subject.Replace($"::{attribute}::", Convert.ToString(theParameters[attribute]));
                    }
                }

                if (dossier.CaseType.Equals(ReservationsTypes.OfferReservation.GetDescription()))
                {
                    _ = DateTime.TryParse(Helpers.AppsSettingHelper.GetParameterValue("DaysOfferReservationText", false, ""), out DateTime theMaxDate);
                    int theDayesToPass = dossier.LastUpdateCaseTimeStamp.DayOfWeek == DayOfWeek.Monday || dossier.LastUpdateCaseTimeStamp.DayOfWeek == DayOfWeek.Tuesday ? 1 : 0;
                    e.Body = e.Body.Replace("::DayesToPass::", $"{theDayesToPass}");
                    int diffOfference = (int)(theMaxDate - dossier.LastUpdateCaseTimeStamp).TotalDays;
                    string payFirstRawData = $"Faceți plată înainte de : {theMaxDate.ToString("dd-MM-yyyy")}";
                    string final = $"(nr.zile={diffOfference}) {payFirstRawData}";
                    e.Body = e.Body.Replace("::DiffOfference::", $"{final}");

                    TemplateFileX = TemplateHelper.GetTemplateFileCustRes(theMappedFields, dossier.CaseType, "");

                    AttachmentFilePath = $@"{Path.GetDirectoryName(ConfigurationManager.AppSettings["PathToExcel"])}\DD-{dossier.DDId}{dossier.CaseId}.pdf";
                    AttachmentFileXML = $@"{Path.GetDirectoryName(ConfigurationManager.AppSettings["PathToExcel"])}\DD-{dossier.DDId}{dossier.CaseId}.xml";
                    e.Attachment = null;
                    dossier.ExportListToXML(null, 0);
                }
                else if (TemplateFileX.IndexOf("SW-401") > 0 && dossier.CaseId != null && dossier.CaseId > 0)
                {
                    var con = $" SELECT [case_id] as [New] FROM clsCase WHERE [ParentID] = {dossier.CaseId} and is_tax != 1";
                    Task<int?> resto = SmartApp.DTO.ScalarInt(con, r => { return r.SmartToIntNull(); });
                    var gasitto = resto.Result;
                    if (gasitto != null && gasitto > 0)
                    {
                        TemplateFileX = TemplateHelper.GetTemplateFileSW401(null);
                    }
                }

                aSyncFileName = $"{Path.GetDirectoryName(TemplateFileX)}\\ASync{Path.GetFileNameWithoutExtension(TemplateFileX)}.Sql";
                if (File.Exists(aSyncFileName))
                {
                    string aQry = File.ReadAllText(aSyncFileName);
                    aQry = aQry.Replace("::Reservation_type::", "1").Replace("::Reservation_case_id::", dossier.CaseId != null ? $"{dossier.CaseId}" : "");
                    // The ASync query is started, but its result is not read, so ::AsyncVar:: is
                    // not replaced in this method.
                    _ = SmartApp.DTO.ScalarInt(aQry, r => { return r.SmartToIntNull(); });
                }

                e.Attachment = DDValuesAttachmentToFile(dossier.DDId, CaseEventType.None.toInt());

                int? pdfLayoutIdForNotice = null;
                if (attachTableAsPdf == true && string.IsNullOrWhiteSpace(pdfLayoutID) == false)
                {
                    pdfLayoutIdForNotice = int.TryParse(pdfLayoutID, out var parsedDdLayoutID) ? parsedDdLayoutID : (int?)null;
                    if (pdfLayoutIdForNotice != null && pdfLayoutIdForNotice > 0)
                    {
                        // The procedure runs on a thread-pool task, so the email can be sent
                        // before it finishes.
                        Task taskNotification = Task.Run(() =>
                        {
                            _ = SmartApp.DTO.SQL("::SP_EXECSQL:SW_Notification_PDF_ADDToDD_ReservationCase:ReservationCaseID=" + dossier.CaseId + "DDID=" + dossier.DDId + "LayoutID=" + pdfLayoutIdForNotice.Value);
                        });
                        // Only records after the first wait, for at most their offset plus 2000
                        // ms; the third record with a 500 ms delay waits up to 3000 ms. A timeout
                        // does not stop the send.
                        if (creationDelayInMilliseconds > 0)
                        {
                            taskNotification.Wait(creationDelayInMilliseconds + 2000);
                        }
                    }
                }
                if (attachTableAsPdf == false)
                {
                    // The table path needs a details query and a first Customer-targeted mapping
                    // field whose caption, uppercased, equals "::TABLE".
                    if (string.IsNullOrEmpty(Email_Details) == false && string.IsNullOrEmpty(theMappedFields?.Where(field => field.AspectNameTo == "Customer").Select(s => s.AspectCaption).FirstOrDefault()) == false && theMappedFields.Where(field => field.AspectNameTo == "Customer").Select(s => s.AspectCaption).FirstOrDefault().ToUpper() == "::TABLE")
                    {
                        // The query text is that field's AspectNameFrom with every @DDID replaced
                        // textually by this record's DD id.
                        Email_Details = mappingFields.Where(field => field.AspectNameTo == "Customer").Select(s => s.AspectNameFrom).FirstOrDefault().Replace("@DDID", dossier.DDId.ToString());
                        List<GridObj> retrievedDetails = SmartApp.DTO.SQL<GridObj>(Email_Details, 0, -1);

                        // The rows are rendered in Normal mode; the returned HTML is not placed in
                        // the body here.
                        retrievedDetails.ToHTMLTable(dataGridViewConfigurationColumns, mappingFields, SmartApp, rowBackColor, alternateRowBackColor, headerRowBackColor, tableBorderColor, borderWidth, borderStyle, "Normal", null, null, null);
                    }
                }

                _ = emailConfiguration.Type == "Production Emails"
                    ? SmartApp.SendEmail(e.Sender, e.Recipient, e.Subject, e.Body, e.Attachment != null ? e.Attachment : DDValuesAttachmentToFile(dossier.DDId))
                    : SmartApp.SendEmail(e.Sender, emailConfiguration.Account, e.Subject, e.Body, e.Attachment != null ? e.Attachment : DDValuesAttachmentToFile(dossier.DDId));
            }

            int dossierIndex = 0;
            foreach (GridObj dossier in newDossierDocments)
            {
                // Add delay only when sending to multiple emails (emailsCc has items)
                if (dossierIndex > 0 && emailsCc != null && emailsCc.Count > 0 && delayBetweenEmails > 0)
                {
                    // Same spacing rule as in SendDDNotificationEmailNotices: no pause before the
                    // first record, and none without a CC list.
                    Thread.Sleep(delayBetweenEmails);
                }
                SendDDNoticeEmail(dossier, dossierIndex * delayBetweenEmails);
                dossierIndex++;
            }

            return result;
        }

        #endregion EMAILS
        /// <summary>
        /// Each key is removed before being added because Add on an existing key would not replace
        /// its value; removing a missing key has no effect. Save writes the three values to the
        /// configuration file behind config.
        /// </summary>
        public void UpdateServiceConfigFile(SageProduct sageProduct, string sageCompanyID, string machineID, Configuration config)
        {
            config.AppSettings.Settings.Remove("SageProduct");
            config.AppSettings.Settings.Remove("LatestSelectedCompany");
            config.AppSettings.Settings.Remove("MachineId");

            config.AppSettings.Settings.Add("SageProduct", sageProduct.ToString());
            config.AppSettings.Settings.Add("LatestSelectedCompany", sageCompanyID);
            config.AppSettings.Settings.Add("MachineId", machineID);

            config.Save();
        }

        /// <summary>
        /// Starts serviceName as a hidden process with product, company and machine id separated by
        /// spaces, then returns without waiting or reading an exit code. A value containing spaces
        /// arrives as several arguments because nothing is quoted.
        /// </summary>
        public void UpdateServiceConfigFile(SageProduct sageProduct, string sageCompanyID, string machineID, string serviceName)
        {
            string arguments = $"{sageProduct} {sageCompanyID} {machineID}";

            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = serviceName,
                Arguments = arguments,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            Process process = new Process
            {
                StartInfo = startInfo
            };

            _ = process.Start();
        }
    }
}
