/*
 * Edits one notice profile in a settings screen. LoadProfile stores the model, fills its missing
 * template, subject, query, user GUID and mapping fields from resources and the current user, then
 * fills the notice-type combo box and the profile fields. Each committed type change, including
 * the one LoadProfile starts itself, replaces the email editor inside groupBoxCertificate with a
 * new one built for that type from the stored model. Save takes the model from that editor and
 * writes the ID, active flag, profile name and type onto it. The editor group is enabled only for
 * an active profile with a non-zero type.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using SmartFramework.Sage50c.Interfaces;

using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Sage50c.Properties;
using App.Documents;
#endregion

namespace TelbeLio.Sage50c.Forms.Settings.Notices
{
    public partial class NoticesUC: UserControl
    {
        /// <summary>
        /// Property names the combo box binds to for display text and for the selected value.
        /// </summary>
        private const string Description = "Description";
        private const string Value = "Value";
        #region Fields

        private ISmartApp _smartApp;
        private NoticeSettingsModel _noticeSettingsModel;

        #endregion

        #region Constructor

        public NoticesUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer-built email editor gets the app here, but it is removed from
        /// groupBoxCertificate the first time the type selection handler runs.
        /// </summary>
        public NoticesUC(ISmartApp smartApp): this()
        {
            SmartApp                       = smartApp;
            noticesUcEmail1.SmartApp = smartApp;
        }

        #endregion

        #region Public Methods

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        private NoticeSettingsModel NoticeSettingsModel
        {
            get => _noticeSettingsModel;
            set => _noticeSettingsModel = value;
        }

        /// <summary>
        /// The model is stored before the selection handler is called, because that handler passes
        /// NoticeSettingsModel to the new email editor.
        /// </summary>
        public void LoadProfile(NoticeSettingsModel noticeSettingsModel)
        {
            NoticeSettingsModel = noticeSettingsModel;

            checkBoxActive.Checked = noticeSettingsModel.Active;

            comboBoxNoticeType.DisplayMember = Description;
            comboBoxNoticeType.ValueMember   = Value;
            // Each list item pairs an enum member with the text of its DescriptionAttribute,
            // sorted by enum value.
            comboBoxNoticeType.DataSource = Enum.GetValues(typeof(NoticeType)).Cast<Enum>()
                                                .Select(value =>
                                                            new
                                                            {
                                                                Description =
                                                                    (Attribute.GetCustomAttribute(
                                                                                                  value.GetType()
                                                                                                       .GetField(
                                                                                                                 value
                                                                                                                    .ToString()),
                                                                                                  typeof(
                                                                                                      DescriptionAttribute))
                                                                    as DescriptionAttribute).Description,
                                                                    value
                                                            }).OrderBy(m => m.value)
                                                .ToList();


            var systemUserId =((S50cSys22._User) ((S50cSys22._SystemSettings) SmartApp.Engine.SystemSettings).User).SystemUserGUID;
            // Resource keys use the type's integer value, so a type with value 2 reads "Notice2",
            // "EmailSubject2" and "NoticeQueryText2".
            var defaultHtmlTemplate = Resources.ResourceManager.GetString($"Notice{(int) noticeSettingsModel.NoticeType}");
            var defaultEmailSubject = TelbeLio.Properties.Resources.ResourceManager.GetString($"EmailSubject{(int) noticeSettingsModel.NoticeType}");
            var defaultQueryText = TelbeLio.Properties.Resources.ResourceManager.GetString($"NoticeQueryText{(int) noticeSettingsModel.NoticeType}");


            if (noticeSettingsModel is not null)
            {
                if (string.IsNullOrEmpty(noticeSettingsModel.SystemUserGUID))
                {
                    noticeSettingsModel.SystemUserGUID = systemUserId;
                }
            }

            if (noticeSettingsModel is not null)
            {
                if (noticeSettingsModel.MappingFields == null)
                {
                    noticeSettingsModel.MappingFields = App.DefaultMappingFieldsNotices;
                }
            }

            // The template and subject are replaced only when null, while the query below is also
            // replaced when empty or whitespace.
            noticeSettingsModel.EmailHtmlTemplate = noticeSettingsModel.EmailHtmlTemplate ?? defaultHtmlTemplate;

            if (string.IsNullOrWhiteSpace(noticeSettingsModel.EmailQuery))
            {
                noticeSettingsModel.EmailQuery = defaultQueryText;
            }

            noticeSettingsModel.EmailSubject    = noticeSettingsModel.EmailSubject ?? defaultEmailSubject;
            noticeSettingsModel.MappingFields = noticeSettingsModel.MappingFields ?? App.DefaultMappingFieldsNotices;


            comboBoxNoticeType.SelectedValue = noticeSettingsModel.NoticeType;

            // SelectionChangeCommitted fires only on user action, so it is called by hand to build
            // the editor for the loaded type with the defaults filled in above.
            comboBoxNoticeType_SelectionChangeCommitted(null, null);


            ProfileNameText.Text = noticeSettingsModel.ProfileName;
            ProfileIDtext.Text   = noticeSettingsModel.ID.ToString();

            _CheckedChanged(null, null);
        }

        /// <summary>
        /// Returns null when the group holds no email editor or that editor returns no model.
        /// </summary>
        public NoticeSettingsModel Save()
        {
            var vmEmail = this.groupBoxCertificate.Controls.OfType<NoticesUCEmail>()?.FirstOrDefault();

            var model = vmEmail?.Save();

            if (!(model is null))
            {
                //Задаём основные свойства данного уведомления
                if (comboBoxNoticeType.SelectedValue is not null)
                {
                    // An empty ID box gives 0, and "12" gives 12. The box is read-only and is
                    // filled from the model's ID.
                    model.ID = String.IsNullOrEmpty(ProfileIDtext.Text) ? 0 : int.Parse(ProfileIDtext.Text);
                    model.Active = checkBoxActive.Checked;
                    model.ProfileName = ProfileNameText.Text;

                    model.NoticeType = (NoticeType)this.comboBoxNoticeType.SelectedValue;
                }
            }

            return model;
        }

        #endregion

        #region Private Methods

        private void UserControl1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each call discards the current editor and builds a new one from the stored model, so
        /// edits made in the old editor are not carried over to the new one.
        /// </summary>
        private void comboBoxNoticeType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var noticeType = (NoticeType) comboBoxNoticeType.SelectedValue;

            groupBoxCertificate.Controls.Clear();

            groupBoxCertificate.Controls.Add(new NoticesUCEmail(SmartApp, NoticeSettingsModel, Properties.Resources.ResourceManager.GetString($"Notice{(int) noticeType}"), TelbeLio.Properties.Resources.ResourceManager.GetString($"NoticeQueryText{(int) noticeType}"), noticeType)
                                             {
                                                 Dock = DockStyle.Fill
                                             });

            _CheckedChanged(sender, e);
        }

        private void _CheckedChanged(object sender, EventArgs e)
        {
            var gb = groupBoxCertificate;

            // An active profile whose type has value 0 still keeps the editor disabled.
            gb.Enabled = checkBoxActive.Checked && comboBoxNoticeType.SelectedValue is not null && (NoticeType)comboBoxNoticeType.SelectedValue != 0;
        }
        #endregion
    }
}
