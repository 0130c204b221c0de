/*
 * Holds settings for this module as public fields and simple properties with no validation: a
 * document list, email options, grouping, a due-date filter offset, PDF layout, table colors and
 * borders, field mappings, reference options and a nested Ifthenpay section. Field initializers
 * set what a new instance carries: grouping by client and single-use links on,
 * ProvidersModel.Ifthenpay as provider, a reference limit of 365, method "Normal", language "pt",
 * and one allowed country. Members without an initializer start at null, false or the enum's zero
 * value.
 */
using System;
using System.Collections.Generic;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Models;
using TelbeLio.Enums;

namespace TelbeLio.Models
{
    public class PBLSettingsModel
    {
        public List<GeneralSettingsDocumentsModel> Documents = new List<GeneralSettingsDocumentsModel>();

        public bool EmailSendEmail;

        public string EmailHtmlTemplate;

        /// <summary>
        /// CC and subject start as empty strings, unlike the template, template query and user
        /// GUID, which start null.
        /// </summary>
        public string EmailCCEmail = string.Empty;

        public string EmailSubject = string.Empty;

        public string EmailTemplateQuery;
        public string SystemUserGUID;

        public bool EmailForceTls12;

        // CONSOLIDATION DOCUMENTS
        public bool GroupDocumentsByClient = true;

        /// <summary>
        /// No initializer, so SingleConfiguration is false on a new instance.
        /// </summary>
        private bool _SingleConfiguration;

        private string _Provider = ProvidersModel.Ifthenpay;

        public bool EmailSendEmailClientDiscounts;

        // FILTERS
        public int DueDateFilterStartOffsetValue = -20;

        // PDF GENERATION
        public string PdfLayoutID = String.Empty;

        /// <summary>
        /// Null until assigned, as are MappingFields and every layout string; callers must handle
        /// null before iterating or applying them.
        /// </summary>
        private List<DataGridViewConfigurationColumn> _DataGridViewConfigurationColumns;

        // LAYOUT
        private string _RowBackColor;

        private string _AlternateRowBackColor;

        private string _HeaderRowBackColor;

        private string _TableBorderColor;

        /// <summary>
        /// Nullable, so a width that was never set stays distinguishable from an explicit 0.
        /// </summary>
        private int? _BorderWidth;

        private string _BorderStyle;

        // FIELDS MAPPING
        private List<MappingField> _MappingFields;

        public bool RandomRefs;
        public bool SingleUseLink = true;
        /// <summary>
        /// Paired with DueDateFilterStartOffsetValue, whose default is -20; this unit has no
        /// initializer, so it takes the enum member whose value is zero.
        /// </summary>
        public DateOffsetUnit DueDateFilterStartOffsetUnit;

        /// <summary>
        /// Starts empty rather than null, so string calls on RefEFID do not need a null check on a
        /// new instance.
        /// </summary>
        private string _RefEFID = string.Empty;

        /// <summary>
        /// Defaults to NumberDays; LimitReferenceDate below defaults to 365.
        /// </summary>
        private TypeValidityATMReference _TypeValidityATMReference = TypeValidityATMReference.NumberDays;

        private int _LimitReferenceDate = 365;

        private string _SelectedMethod = "Normal";

        private string _Lang = "pt";
        /// <summary>
        /// Created per instance, so Ifthenpay is non-null unless a setter assigns null.
        /// </summary>
        private PBLIfthenpaySettingsModel _Ifthenpay = new PBLIfthenpaySettingsModel();

        /// <summary>
        /// A new list per instance with "Portugal" as its only entry; the setter replaces the whole
        /// list rather than merging into it.
        /// </summary>
        private List<string> _ListCountriesAllow = new List<string>() { "Portugal" };

        /// <summary>
        /// No initializer, so attaching the table as a PDF is off by default, like EmailSendEmail
        /// and RandomRefs.
        /// </summary>
        public bool AttachTableAsPdf;

        public PBLSettingsModel()
        {
        }

        public string Provider { get => _Provider; set => _Provider = value; }

        public bool SingleConfiguration
        {
            get => _SingleConfiguration;
            set => _SingleConfiguration = value;
        }

        public string RefEFID { get => _RefEFID; set => _RefEFID = value; }

        public TypeValidityATMReference TypeValidityATMReference { get => _TypeValidityATMReference; set => _TypeValidityATMReference = value; }
        public int LimitReferenceDate { get => _LimitReferenceDate; set => _LimitReferenceDate = value; }

        public PBLIfthenpaySettingsModel Ifthenpay
        {
            get
            {
                return _Ifthenpay;
            }
            set
            {
                _Ifthenpay = value;
            }
        }

        public List<string> ListCountriesAllow
        {
            get => _ListCountriesAllow;
            set => _ListCountriesAllow = value;
        }

        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns
        {
            get => _DataGridViewConfigurationColumns;
            set => _DataGridViewConfigurationColumns = value;
        }

        public string RowBackColor
        {
            get => _RowBackColor;
            set => _RowBackColor = value;
        }

        public string AlternateRowBackColor
        {
            get => _AlternateRowBackColor;
            set => _AlternateRowBackColor = value;
        }

        public string HeaderRowBackColor
        {
            get => _HeaderRowBackColor;
            set => _HeaderRowBackColor = value;
        }

        public string TableBorderColor
        {
            get => _TableBorderColor;
            set => _TableBorderColor = value;
        }

        public int? BorderWidth
        {
            get => _BorderWidth;
            set => _BorderWidth = value;
        }

        public string BorderStyle
        {
            get => _BorderStyle;
            set => _BorderStyle = value;
        }

        public List<MappingField> MappingFields
        {
            get => _MappingFields;
            set => _MappingFields = value;
        }

        public string SelectedMethod
        {
            get => _SelectedMethod;
            set => _SelectedMethod = value;
        }

        public string Lang
        {
            get => _Lang;
            set => _Lang = value;
        }
    }
}
