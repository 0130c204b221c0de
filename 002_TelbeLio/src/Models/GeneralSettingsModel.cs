/*
 * Gathers settings as fields and properties: SEPA and bank identifiers, an export path, payment
 * IDs, email options, a due-date filter offset, PDF table styling, and column and mapping lists.
 * Several members carry initializers, so a new instance differs from an all-default one.
 */
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Models;
using TelbeLio.Enums;
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class GeneralSettingsModel
    {
        public string SEPAType = string.Empty;
        public string SEPAID;
        public int BankID;
        public int AccountID;
        public string ExportPath;

        public List<int> Payments = new List<int>();

        public bool EmailSendEmail;
        public string EmailCCEmail = string.Empty;
        public string EmailSubject = string.Empty;
        public string EmailHtmlTemplate;
        public string EmailTemplateQuery;

        public bool EmailSendEmailClientDiscounts;
        public bool EmailForceTls12;
        public bool GroupDocumentsByClient = true;
        public bool RemoveXMLCharacters;
        public bool OmitXmlDeclaration = true;

        public string SystemUserGUID = string.Empty;
        public DateOffsetUnit DueDateFilterStartOffsetUnit;
        /// <summary>
        /// Defaults to -20, while the unit has no initializer and so starts at the enum's zero
        /// value.
        /// </summary>
        public int DueDateFilterStartOffsetValue = -20;

        public string PdfLayoutID = string.Empty;
        public bool AttachTableAsPdf;
        public string RowBackColor { get; set; }
        public string AlternateRowBackColor { get; set; }
        public string HeaderRowBackColor { get; set; }
        public string TableBorderColor { get; set; }
        public int? BorderWidth { get; set; }
        public string BorderStyle { get; set; }
        /// <summary>
        /// These two lists have no initializer and stay null until assigned, unlike Payments.
        /// </summary>
        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns { get; set; }
        public List<MappingField> MappingFields { get; set; }
    }
}
