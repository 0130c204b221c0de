/*
 * Collects the settings for one payment-reference feature: email options, the selected provider,
 * one nested settings object per provider, documents, allowed countries, grid and table styling,
 * and due-date filter offsets. Nested objects and most lists are created with defaults, so they
 * can be read right after construction.
 */
using System.Collections.Generic;
using SmartFramework.Sage50c.Models;
using SmartFramework.Core.Models;
using TelbeLio.Enums;

namespace TelbeLio.Models
{
    public class MBSettingsModel
    {
        public bool EmailSendEmail;
        public string EmailHtmlTemplate;
        public string EmailTemplateQuery;
        public string SystemUserGUID;
        public bool EmailForceTls12;
        public bool EmailSendEmailClientDiscounts;

        public string Provider { get; set; } = string.Empty;
        public bool SingleConfiguration { get; set; }
        public string RefEFID { get; set; } = string.Empty;
        public TypeValidityATMReference TypeValidityATMReference { get; set; }
        /// <summary>
        /// Defaults to 4 unless configuration supplies another value.
        /// </summary>
        public int LimitReferenceDate { get; set; } = 4;
        public EasypaySettingsModel Easypay { get; set; } = new EasypaySettingsModel();
        public IfthenpaySettingsModel Ifthenpay { get; set; } = new IfthenpaySettingsModel();
        public SibsSettingsModel Sibs { get; set; } = new SibsSettingsModel();
        public List<GeneralSettingsDocumentsModel> Documents = new List<GeneralSettingsDocumentsModel>();

        public string EmailCCEmail = string.Empty;
        public string EmailSubject = string.Empty;
        /// <summary>
        /// Starts with the single code "PT". Assigning a new list replaces that entry rather than
        /// adding to it.
        /// </summary>
        public List<string> ListCountriesAllow { get; set; } = new List<string>() { "PT" };


        /// <summary>
        /// Unlike the lists above, this list and MappingFields have no initializer and stay null
        /// until assigned.
        /// </summary>
        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns { get; set; }
        public string RowBackColor { get; set; }
        public string AlternateRowBackColor { get; set; }
        public string HeaderRowBackColor { get; set; }
        public string TableBorderColor { get; set; }
        /// <summary>
        /// Nullable, so an unset width can be told apart from an explicit zero.
        /// </summary>
        public int? BorderWidth { get; set; }
        public string BorderStyle { get; set; }
        public List<MappingField> MappingFields { get; set; }

        public bool GroupDocumentsByClient = true;

        public bool RandomRefs = true;

        /// <summary>
        /// Has no initializer, so it holds the enum's zero value unless set. It is read together
        /// with DueDateFilterStartOffsetValue, whose default is -20 in this unit.
        /// </summary>
        public DateOffsetUnit DueDateFilterStartOffsetUnit;
        public int DueDateFilterStartOffsetValue = -20;

        public string PdfLayoutID = string.Empty;
        public bool AttachTableAsPdf;
    }
}
