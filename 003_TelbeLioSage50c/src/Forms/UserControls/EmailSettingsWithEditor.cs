/*
 * Edits the e-mail settings of a notice profile: an HTML template with insertable variables,
 * subject, copy recipients, sending system user, an optional PDF table attachment with a report
 * layout, and a TLS 1.2 option. The host sets SmartApp (and ReportModule before PdfLayoutID), then
 * calls LoadControl, then reads and writes the settings through the public properties. Query,
 * mapping fields and table styling have no visible editor of their own; they are kept in fields,
 * passed to the test and query-builder dialogs, and replaced when the query builder closes with
 * OK. If the current user has no SMTP configuration, an overlay panel covers the settings and
 * EmailSettingsEnabled turns false.
 */
using SmartFramework.Core.Enums;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Models;
using TelbeLio;
using TelbeLio.Enums;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Sage50c.Components;
using TelbeLio.Sage50c.Forms.UserControls;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using StringResources = global::App.Documents.StringResources;


namespace TelbeLio.Sage50c.Forms.UserControls
{
    public partial class EmailSettingsWithEditor : UserControl
    {
        #region Fields
        /// <summary>
        /// Host application handle; LoadControl, every dialog and the PdfLayoutID setter use it, so
        /// it must be assigned before any of them run.
        /// </summary>
        private SmartFramework.Sage50c.Interfaces.ISmartApp cApp;
        private string cEmailTemplateDefault;
        private string cEmailTemplateQuery;
        private string cEmailTemplateQueryDefault;
        /// <summary>
        /// Grid column setup and the table styling fields below are passed to the test dialogs, the
        /// query builder and the PDF test export, and are written back when the query builder
        /// closes with OK.
        /// </summary>
        private List<DataGridViewConfigurationColumn> cDataGridConfigurationColumns;
        private string cRowBackColor;
        private string cAlternateRowBackColor;
        private string cHeaderRowBackColor;
        private string cTableBorderColor;
        private int? cBorderWidth;
        private string cBorderStyle;
        private NoticeType cNoticeType;
        /// <summary>
        /// Field mappings for the query result; replaced as a whole when the query builder closes
        /// with OK.
        /// </summary>
        private List<MappingField> ccMappingFields;
        private ReportModule cReportModule;
        /// <summary>
        /// Stays -1 until the host sets it; the context test only runs when a saved notice has this
        /// ID.
        /// </summary>
        private int cProfileID = -1;
        /// <summary>
        /// Layout ID used by the PdfLayoutID getter while the layout combo has no DataSource.
        /// </summary>
        private string cPdfLayoutID = string.Empty;
        #endregion Fields

        #region Methods
        public EmailSettingsWithEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Load this custom panel
        /// </summary>
        public void LoadControl()
        {
            // Looks up the configuration of the logged-in Sage user, not of the user selected in
            // cmbSystemUser.
            var result = new UserController().GetUserEmailConfiguration(App.SystemUsers, this.SmartApp.Engine.SystemSettings.User.SystemUserGUID);
            // Null or any non-SMTP method shows the overlay; nothing in this method hides it again
            // on a later call.
            if (result == null || result.Method != SmartFramework.Core.Enums.Enums.EmailMethod.Smtp)
            {
                this.lblEmailSettingsNotConfigured.Text = Global.EmailSettingsNotConfigured;
                this.pnlEmailSettingsNotConfigured.Visible = true;
                this.pnlEmailSettingsNotConfigured.BringToFront();
            }

            // The user combo is filled whether or not the overlay was shown.
            this.cmbSystemUser.SystemUsers = App.SystemUsers;
            this.cmbSystemUser.Load();
        }

        #region ButtonClick
        private void btnSendTestEmail_Click(object sender, EventArgs e)
        {
            // A null or empty query selects the simple test dialog; a query selects the notice
            // test dialog, which also receives the table styling, the copy recipients and the PDF
            // options.
            if (string.IsNullOrEmpty(this.EmailTemplateQuery))
            {
                using (var TestEmail = new FormSendEmailTest(this.SmartApp, this.txtSendEmailSubject.Text, this.EmailTemplate, this.EmailTemplateQuery, this.MappingFields, this.SystemUserGUID, this.DataGridViewConfigurationColumns, false))
                {
                    TestEmail.ForceTls12 = this.ForceTls12;
                    TestEmail.ShowDialog();
                }
            }
            else
            {
                using (var TestEmailWithNoticeQuery = new FormSendEmailTestNotices(this.SmartApp, this.txtSendEmailSubject.Text, this.EmailTemplate, this.EmailTemplateQuery, this.NoticeType, this.SendEmailCopyEmails, this.SystemUserGUID, this.MappingFields, this.DataGridViewConfigurationColumns))
                {
                    TestEmailWithNoticeQuery.RowBackColor = this.RowBackColor;
                    TestEmailWithNoticeQuery.AlternateRowBackColor = this.AlternateRowBackColor;
                    TestEmailWithNoticeQuery.HeaderRowBackColor = this.HeaderRowBackColor;
                    TestEmailWithNoticeQuery.TableBorderColor = this.TableBorderColor;
                    TestEmailWithNoticeQuery.BorderWidth = this.BorderWidth;
                    TestEmailWithNoticeQuery.BorderStyle = this.BorderStyle;
                    TestEmailWithNoticeQuery.AttachTableAsPdf = this.AttachTableAsPdf;
                    TestEmailWithNoticeQuery.PdfLayoutID = this.PdfLayoutID;
                    TestEmailWithNoticeQuery.ForceTls12 = this.ForceTls12;

                    DialogResult Result = TestEmailWithNoticeQuery.ShowDialog();
                }
            }
        }
        private void btnEditDataGrid_Click(object sender, EventArgs e)
        {
            // Every value is copied back only on OK; Cancel leaves query, mappings, columns and
            // styling untouched.
            using (var QueryBuilder = new FormQueryBuilder(this.SmartApp, this.EmailTemplateQuery, this.EmailTemplateQueryDefault, this.MappingFields, this.DataGridViewConfigurationColumns))
            {
                QueryBuilder.TableBorderColor = this.TableBorderColor;
                QueryBuilder.RowBackColor = this.RowBackColor;
                QueryBuilder.AlternateRowBackColor = this.AlternateRowBackColor;
                QueryBuilder.HeaderRowBackColor = this.HeaderRowBackColor;
                QueryBuilder.BorderWidth = this.BorderWidth;
                QueryBuilder.BorderStyle = this.BorderStyle;

                if (QueryBuilder.ShowDialog() == DialogResult.OK)
                {
                    this.EmailTemplateQuery = QueryBuilder.QuerySQL;
                    this.MappingFields = QueryBuilder.MappingFields;
                    this.DataGridViewConfigurationColumns = QueryBuilder.DataGridViewConfigurationColumns;
                    this.TableBorderColor = QueryBuilder.TableBorderColor;
                    this.RowBackColor = QueryBuilder.RowBackColor;
                    this.AlternateRowBackColor = QueryBuilder.AlternateRowBackColor;
                    this.HeaderRowBackColor = QueryBuilder.HeaderRowBackColor;
                    this.BorderWidth = QueryBuilder.BorderWidth;
                    this.BorderStyle = QueryBuilder.BorderStyle;
                }
            }
        }
        private void btnResetDefaultTemplate_Click(object sender, EventArgs e)
        {
            // The EmailTemplate setter ignores null or empty values, so an empty default leaves
            // the current template in place while the message below is still shown.
            this.EmailTemplate = EmailTemplateDefault;
            this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(TelbeLio.Localization.Global.InfoSaveSuccess, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
        }
        private void btnSendTestEmailWithContext_Click(object sender, EventArgs e)
        {
            // The service test needs a saved profile; with the default ProfileID of -1 this fails
            // unless a notice carries that ID.
            if (!App.Settings.Notice.Notices.Any(x => x.ID == this.ProfileID))
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoSaveNoticeProfileBeforeTest, VBA.VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            using (var TestEmailWithNoticeContext = new FormSendEmailTestNoticesSerivce(this.SmartApp, this.ProfileID))
            {
                DialogResult Result = TestEmailWithNoticeContext.ShowDialog();
            }
        }
        private void btnGenerateNewPdfLayout_Click(object sender, EventArgs e)
        {
            // A null or empty ID ends the handler with PdfLayoutID unchanged.
            string LayoutID = ReportLayoutHelper.CreateLayout(this.SmartApp, this.ReportModule);

            if (string.IsNullOrEmpty(LayoutID))
            {
                return;
            }

            // Assigning stores the new ID and reloads the layout combo through LoadLayoutCombo
            // before the designer opens.
            this.PdfLayoutID = LayoutID;

            bool Result = ReportLayoutHelper.OpenDesigner(this.SmartApp, LayoutID, this.EmailTemplateQuery);
        }
        private void btnOpenPdfLayout_Click(object sender, EventArgs e)
        {
            // The designer receives the current query so the layout is edited against the same
            // data source.
            if (ReportLayoutHelper.OpenDesigner(this.SmartApp, this.PdfLayoutID, this.EmailTemplateQuery))
            {
                // Self-assignment on purpose: the getter reads the combo selection (or the stored
                // ID), and the setter stores it and calls LoadLayoutCombo again, refreshing the
                // combo after the designer closes.
                this.PdfLayoutID = this.PdfLayoutID;
            }
        }
        private void btnTestPdfLayout_Click(object sender, EventArgs e)
        {
            // The button is disabled and the wait cursor shown for the export; the finally block
            // undoes both even when the export throws.
            this.btnTestPdfLayout.Enabled = false;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                bool Result = ReportLayoutHelper.TestExport(this.SmartApp, this.PdfLayoutID, this.EmailTemplateQuery, this.DataGridViewConfigurationColumns, this.RowBackColor, this.AlternateRowBackColor, this.HeaderRowBackColor, this.TableBorderColor, this.BorderWidth, this.BorderStyle);
                if (Result)
                {
                    // Same refresh as in btnOpenPdfLayout_Click, done only after a successful
                    // export.
                    this.PdfLayoutID = this.PdfLayoutID;
                }
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                // Enabled state is taken from the checkbox rather than set to true, matching
                // chkAttachTableAsPdf_CheckedChanged.
                this.btnTestPdfLayout.Enabled = this.chkAttachTableAsPdf.Checked;
            }
        }
        private void btnGenerateMbReference_Click(object sender, EventArgs e)
        {
            // Wired to the checkbox's CheckedChanged event: the red info label is visible only
            // while the checkbox is unchecked.
            this.lblGenerateMbReferenceInfo.Visible = !this.chkGenerateMbReference.Checked;
        }
        #endregion ButtonClick

        #region CheckedChanged
        private void chkSendEmailCopy_CheckedChanged(object sender, EventArgs e)
        {
            // The copy-address box is shown only while copy sending is checked.
            this.txtSendEmailCopy.Visible = this.chkSendEmailCopy.Checked;
        }
        private void chkAttachTableAsPdf_CheckedChanged(object sender, EventArgs e)
        {
            // The label, combo and the three layout buttons all follow the attach checkbox
            // together.
            this.lblReportLayout.Enabled = this.chkAttachTableAsPdf.Checked;
            this.cmbReportLayout.Enabled = this.chkAttachTableAsPdf.Checked;
            this.btnGenerateNewPdfLayout.Enabled = this.chkAttachTableAsPdf.Checked;
            this.btnOpenPdfLayout.Enabled = this.chkAttachTableAsPdf.Checked;
            this.btnTestPdfLayout.Enabled = this.chkAttachTableAsPdf.Checked;
        }
        #endregion CheckedChanged

        #endregion Methods

        #region Properties
        /// <summary>
        /// Sage 50c Smart Application
        /// </summary>
        public SmartFramework.Sage50c.Interfaces.ISmartApp SmartApp
        {
            get => this.cApp;
            set => this.cApp = value;
        }
        public string EmailTemplate
        {
            // The getter reads whatever the editor currently holds, including user edits.
            get => this.wbEmailTemplate.HtmlContent;
            set
            {
                // Null or empty is ignored, so the previous content stays.
                if (!string.IsNullOrEmpty(value))
                {
                    // Variables offered in the editor are the application-wide template variables
                    // plus any found in the incoming HTML between the resource-defined markers;
                    // VariableList and HtmlContent are both set before Load is called.
                    this.wbEmailTemplate.VariableList = App.VariableListForTemplates.Concat(StringUtility.ExtractContentFromString(value, StringResources.ReadString(26787))).ToList();
                    this.wbEmailTemplate.HtmlContent = value;
                    this.wbEmailTemplate.Load();
                }
            }
        }
        public string EmailTemplateDefault
        {
            get => this.cEmailTemplateDefault;
            set => this.cEmailTemplateDefault = value;
        }
        public string EmailTemplateQuery
        {
            get => this.cEmailTemplateQuery;
            set => this.cEmailTemplateQuery = value;
        }
        public string EmailTemplateQueryDefault
        {
            get => this.cEmailTemplateQueryDefault;
            set => this.cEmailTemplateQueryDefault = value;
        }
        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns
        {
            get => this.cDataGridConfigurationColumns;
            set => this.cDataGridConfigurationColumns = value;
        }
        public string RowBackColor
        {
            get => this.cRowBackColor;
            set => this.cRowBackColor = value;
        }
        public string AlternateRowBackColor
        {
            get => this.cAlternateRowBackColor;
            set => this.cAlternateRowBackColor = value;
        }
        public string HeaderRowBackColor
        {
            get => this.cHeaderRowBackColor;
            set => this.cHeaderRowBackColor = value;
        }
        public string TableBorderColor
        {
            get => this.cTableBorderColor;
            set => this.cTableBorderColor = value;
        }
        public int? BorderWidth
        {
            get => this.cBorderWidth;
            set => this.cBorderWidth = value;
        }
        public string BorderStyle
        {
            get => this.cBorderStyle;
            set => this.cBorderStyle = value;
        }
        public bool SendEmail
        {
            get => this.chkSendEmail.Checked;
            set => this.chkSendEmail.Checked = value;
        }
        public bool GenerateMBReference
        {
            get => this.chkGenerateMbReference.Checked;
            set => this.chkGenerateMbReference.Checked = value;
        }
        public bool SendEmailCopy
        {
            get => this.chkSendEmailCopy.Checked;
            set
            {
                this.chkSendEmailCopy.Checked = value;
                // Setting Checked to its current value raises no CheckedChanged, so the handler is
                // called directly to keep the copy box visibility in sync.
                this.chkSendEmailCopy_CheckedChanged(null, null);
            }
        }
        public string SendEmailCopyEmails
        {
            get => this.txtSendEmailCopy.Text;
            set => this.txtSendEmailCopy.Text = value;
        }
        public string SendEmailSubject
        {
            get => this.txtSendEmailSubject.Text;
            set => this.txtSendEmailSubject.Text = value;
        }
        public bool ShowQueryBuilderButton
        {
            get => this.btnEditDataGrid.Visible;
            set => this.btnEditDataGrid.Visible = value;
        }
        /// <summary>
        /// False only after LoadControl has shown the overlay.
        /// </summary>
        public bool EmailSettingsEnabled
        {
            get => !this.pnlEmailSettingsNotConfigured.Visible;
        }
        public string SystemUserGUID
        {
            // Null when no user is selected.
            get => this.cmbSystemUser.SelectedValue?.ToString();
            set => this.cmbSystemUser.SelectedValue = value;
        }
        public NoticeType NoticeType
        {
            get => this.cNoticeType;
            set => this.cNoticeType = value;
        }
        public List<MappingField> MappingFields
        {
            get => this.ccMappingFields;
            set => this.ccMappingFields = value;
        }
        public bool AttachTableAsPdf
        {
            get => this.chkAttachTableAsPdf.Checked;
            set
            {
                this.chkAttachTableAsPdf.Checked = value;
                // Called directly for the same reason as in SendEmailCopy, so the PDF controls
                // match the value even when it does not change.
                this.chkAttachTableAsPdf_CheckedChanged(null, null);
            }
        }
        public ReportModule ReportModule
        {
            get => this.cReportModule;
            set => this.cReportModule = value;
        }
        public int ProfileID
        {
            get => this.cProfileID;
            set => this.cProfileID = value;
        }
        public string PdfLayoutID
        {
            // Once the combo is bound, the selected value (or empty if none) wins over the stored
            // field; before binding, the stored ID is returned. For example, a stored "A" with a
            // bound combo and no selection yields an empty string.
            get => (this.cmbReportLayout.DataSource != null) ? (this.cmbReportLayout.SelectedValue?.ToString() ?? string.Empty) : this.cPdfLayoutID;
            set
            {
                // Null is stored as an empty string; SmartApp and ReportModule are passed to
                // LoadLayoutCombo, so they should be set before this property.
                this.cPdfLayoutID = value ?? string.Empty;
                ReportLayoutHelper.LoadLayoutCombo(this.cmbReportLayout, this.SmartApp, this.cPdfLayoutID, this.ReportModule);
            }
        }

        public bool ForceTls12
        {
            get { return chkForceTls12.Checked; }
            set { chkForceTls12.Checked = value; }
        }

        #endregion Properties
    }
}
