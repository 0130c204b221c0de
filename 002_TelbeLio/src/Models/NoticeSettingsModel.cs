/*
 * Describes one notice profile: its id, active state and name, its notice type, and the email it
 * sends (subject, HTML template, query, CC address, TLS option and pause between messages). It
 * also holds whether a payment reference is generated, mapping fields, grid columns, table styling
 * values and PDF options. Every member is a plain get/set pair with no validation, so consistency
 * between fields is left to callers. The email strings start empty, while the styling strings, the
 * PDF layout id and both lists start null, so readers must handle both cases.
 */
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Models;
using System.Collections.Generic;
using TelbeLio.Enums;

namespace TelbeLio.Models
{
    public class NoticeSettingsModel
    {
        /// <summary>
        /// The id starts at -1 rather than 0, so a profile that has never been given an id can be
        /// told apart from any assigned non-negative id.
        /// </summary>
        private int _id = -1;

        private bool _active;

        private string _profileName = string.Empty;

        /// <summary>
        /// Left unset, the NoticeType holds whatever member of the enum has the value zero.
        /// </summary>
        private NoticeType _noticeType;

        private bool _emailSendEmail;

        private bool _generateMBReference;

        /// <summary>
        /// The CC address is a single string, and nothing here parses or checks it. An empty string
        /// is the default.
        /// </summary>
        private string _emailCCEmail = string.Empty;

        private string _emailSubject = string.Empty;

        private string _emailHtmlTemplate = string.Empty;

        private string _emailQuery = string.Empty;

        /// <summary>
        /// The GUID is kept as text with no format check, and it defaults to an empty string rather
        /// than null.
        /// </summary>
        private string _systemUserGUID = string.Empty;

        private bool _emailForceTls12;

        /// <summary>
        /// The delay starts at 3000 and accepts any int, including zero or negative values, since
        /// the setter does not check the range.
        /// </summary>
        private int _delayBetweenEmails = 3000;

        /// <summary>
        /// Unlike the other list-holding models, both lists here start null, not empty. Code that
        /// enumerates MappingFields or DataGridViewConfigurationColumns must check for null first.
        /// </summary>
        private List<MappingField> _mappingFields;

        private List<DataGridViewConfigurationColumn> _dataGridViewConfigurationColumns;

        /// <summary>
        /// The color and border-style strings have no initializer, so they are null until set,
        /// unlike the email strings above.
        /// </summary>
        private string _rowBackColor;

        private string _alternateRowBackColor;

        private string _headerRowBackColor;

        private string _tableBorderColor;

        /// <summary>
        /// BorderWidth is nullable, so "not set" (null) stays distinct from an explicit width of 0.
        /// </summary>
        private int? _borderWidth;

        private string _borderStyle;

        private bool _attachTableAsPdf;

        /// <summary>
        /// PdfLayoutID is stored on its own and is not tied to AttachTableAsPdf. A layout id may be
        /// present while that flag is false, and the reverse.
        /// </summary>
        private string _pdfLayoutID;

        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        public string ProfileName
        {
            get
            {
                return _profileName;
            }
            set
            {
                _profileName = value;
            }
        }

        public NoticeType NoticeType
        {
            get
            {
                return _noticeType;
            }
            set
            {
                _noticeType = value;
            }
        }

        public bool EmailSendEmail
        {
            get
            {
                return _emailSendEmail;
            }
            set
            {
                _emailSendEmail = value;
            }
        }

        public bool GenerateMBReference
        {
            get
            {
                return _generateMBReference;
            }
            set
            {
                _generateMBReference = value;
            }
        }

        public string EmailCCEmail
        {
            get
            {
                return _emailCCEmail;
            }
            set
            {
                _emailCCEmail = value;
            }
        }

        public string EmailSubject
        {
            get
            {
                return _emailSubject;
            }
            set
            {
                _emailSubject = value;
            }
        }

        public string EmailHtmlTemplate
        {
            get
            {
                return _emailHtmlTemplate;
            }
            set
            {
                _emailHtmlTemplate = value;
            }
        }

        public string EmailQuery
        {
            get
            {
                return _emailQuery;
            }
            set
            {
                _emailQuery = value;
            }
        }

        public string SystemUserGUID
        {
            get
            {
                return _systemUserGUID;
            }
            set
            {
                _systemUserGUID = value;
            }
        }

        public bool EmailForceTls12
        {
            get
            {
                return _emailForceTls12;
            }
            set
            {
                _emailForceTls12 = value;
            }
        }

        public int DelayBetweenEmails
        {
            get
            {
                return _delayBetweenEmails;
            }
            set
            {
                _delayBetweenEmails = value;
            }
        }

        public List<MappingField> MappingFields
        {
            get
            {
                return _mappingFields;
            }
            set
            {
                _mappingFields = value;
            }
        }

        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns
        {
            get
            {
                return _dataGridViewConfigurationColumns;
            }
            set
            {
                _dataGridViewConfigurationColumns = value;
            }
        }

        public string RowBackColor
        {
            get
            {
                return _rowBackColor;
            }
            set
            {
                _rowBackColor = value;
            }
        }

        public string AlternateRowBackColor
        {
            get
            {
                return _alternateRowBackColor;
            }
            set
            {
                _alternateRowBackColor = value;
            }
        }

        public string HeaderRowBackColor
        {
            get
            {
                return _headerRowBackColor;
            }
            set
            {
                _headerRowBackColor = value;
            }
        }

        public string TableBorderColor
        {
            get
            {
                return _tableBorderColor;
            }
            set
            {
                _tableBorderColor = value;
            }
        }

        public int? BorderWidth
        {
            get
            {
                return _borderWidth;
            }
            set
            {
                _borderWidth = value;
            }
        }

        public string BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                _borderStyle = value;
            }
        }

        public bool AttachTableAsPdf
        {
            get
            {
                return _attachTableAsPdf;
            }
            set
            {
                _attachTableAsPdf = value;
            }
        }

        public string PdfLayoutID
        {
            get
            {
                return _pdfLayoutID;
            }
            set
            {
                _pdfLayoutID = value;
            }
        }
    }
}
