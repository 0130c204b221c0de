/*
 * Connects a notice's stored email settings to an embedded email editor control. A caller passes
 * the app, a notice model, default template and query texts and a notice type. The constructor
 * stores these and calls LoadNotice, which copies the model into the editor and fills empty
 * template, query, subject and layout values with defaults. Save later reads the editor back into
 * the model held in NoticeSettingsModel and returns it, so LoadNotice must run before Save. When
 * the editor reports its settings disabled, Save keeps the email values as they were loaded.
 */
using App.Documents;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Localization;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms.UserControls;
using TelbeLio.Sage50c.Helpers;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.Settings.Notices
{
    /// <summary>
    /// NoticesUCEmail
    /// </summary>
    public class NoticesUCEmail : UserControl
    {
        #region Fields

        /// <summary>
        /// Designer container released in Dispose; no code in this class adds anything to it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The single docked child that shows and edits the email options; InitializeComponent
        /// creates it and LoadNotice fills it.
        /// </summary>
        private EmailSettingsWithEditor emailSettingsWithEditor;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NoticesUCEmail"/> class.
        /// </summary>
        public NoticesUCEmail()
        {
            // Creates the editor. The parameterized constructor chains here first, so the editor
            // exists before LoadNotice writes to it.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoticesUCEmail"/> class.
        /// </summary>
        /// <param name="smartApp">The smart application.</param>
        /// <param name="noticeSettingsModel">The notice settings model.</param>
        /// <param name="emailTemplateDefault">E-mail default template.</param>
        /// <param name="emailTemplateQueryDefault">E-mail default template query</param>
        /// <param name="noticeType">Notice type</param>
        public NoticesUCEmail(ISmartApp smartApp, NoticeSettingsModel noticeSettingsModel, string emailTemplateDefault,
            string emailTemplateQueryDefault, NoticeType noticeType)
            : this()
        {
            // These four values are set before LoadNotice because it reads SmartApp, both defaults
            // and NoticeType while filling the editor.
            SmartApp                = smartApp;
            NoticeType              = noticeType;
            EmailTemplateDefault    = emailTemplateDefault;
            EmailTemplateQueryDefault = emailTemplateQueryDefault;
            LoadNotice(noticeSettingsModel);
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets or sets the smart application.
        /// </summary>
        /// <value>
        /// The smart application.
        /// </value>
        public ISmartApp SmartApp { get; set; }

        /// <summary>
        /// Gets or sets the email template default.
        /// </summary>
        /// <value>
        /// The email template default.
        /// </value>
        public string EmailTemplateDefault { get; set; }

        /// <summary>
        /// Gets or sets the email template query default.
        /// </summary>
        /// <value>
        /// The email template query default.
        /// </value>
        public string EmailTemplateQueryDefault { get; set; }

        /// <summary>
        /// Gets or sets the notice settings model.
        /// </summary>
        /// <value>
        /// The notice settings model.
        /// </value>
        public NoticeSettingsModel NoticeSettingsModel { get; set; }

        /// <summary>
        /// Gets or sets the type of the notice.
        /// </summary>
        /// <value>
        /// The type of the notice.
        /// </value>
        public NoticeType NoticeType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Loads the notice.
        /// </summary>
        public void LoadNotice(NoticeSettingsModel noticeSettingsModel)
        {
            // The model is stored even when the designer hosts the control, so Save still has an
            // object to read from.
            NoticeSettingsModel   = noticeSettingsModel;          
          
            // Skipped when the Windows Forms designer hosts the control, which leaves the editor
            // with its InitializeComponent values.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // The editor receives the app and the Notices report module before any notice
                // values, and ProfileID ties it to this notice's ID.
                emailSettingsWithEditor.SmartApp              = SmartApp;
                emailSettingsWithEditor.ReportModule          = Helpers.ReportModule.Notices;
                emailSettingsWithEditor.ProfileID             = NoticeSettingsModel.ID;
                emailSettingsWithEditor.SendEmail             = NoticeSettingsModel.EmailSendEmail;
                emailSettingsWithEditor.GenerateMBReference   = NoticeSettingsModel.GenerateMBReference;
                // The copy option is ticked only when CC addresses are stored: null or "" gives
                // false, "x@y" gives true.
                emailSettingsWithEditor.SendEmailCopy         = !string.IsNullOrEmpty(NoticeSettingsModel.EmailCCEmail);
                emailSettingsWithEditor.SendEmailCopyEmails   = NoticeSettingsModel.EmailCCEmail;
                // An empty stored template falls back to the default. Both are passed so the
                // editor can offer the default separately from the current text.
                emailSettingsWithEditor.EmailTemplate         = string.IsNullOrEmpty(NoticeSettingsModel.EmailHtmlTemplate) ?
                    EmailTemplateDefault : NoticeSettingsModel.EmailHtmlTemplate;
                emailSettingsWithEditor.EmailTemplateDefault  = EmailTemplateDefault;
                emailSettingsWithEditor.EmailTemplateQuery    = string.IsNullOrEmpty(NoticeSettingsModel.EmailQuery) ?
                    EmailTemplateQueryDefault : NoticeSettingsModel.EmailQuery;
                emailSettingsWithEditor.EmailTemplateQueryDefault = EmailTemplateQueryDefault;
                // The test here is the reverse of the template lines: a non-empty stored subject
                // is kept, otherwise the localized Global.EmailSubjectDD text is used.
                emailSettingsWithEditor.SendEmailSubject      = !string.IsNullOrEmpty(NoticeSettingsModel.EmailSubject) ?
                    NoticeSettingsModel.EmailSubject : Global.EmailSubjectDD;
                emailSettingsWithEditor.MappingFields         = NoticeSettingsModel.MappingFields;
                // The editor's NoticeType comes from the model, while the PDF layout default
                // further down uses this control's own NoticeType property.
                emailSettingsWithEditor.NoticeType            = NoticeSettingsModel.NoticeType;
                emailSettingsWithEditor.MappingFields         = NoticeSettingsModel.MappingFields;
                // Grid columns, colours, border and PDF settings are copied exactly as stored,
                // with no defaults applied.
                emailSettingsWithEditor.DataGridViewConfigurationColumns = NoticeSettingsModel.DataGridViewConfigurationColumns;
                emailSettingsWithEditor.RowBackColor                     = NoticeSettingsModel.RowBackColor;
                emailSettingsWithEditor.AlternateRowBackColor            = NoticeSettingsModel.AlternateRowBackColor;
                emailSettingsWithEditor.HeaderRowBackColor               = NoticeSettingsModel.HeaderRowBackColor;
                emailSettingsWithEditor.TableBorderColor                 = NoticeSettingsModel.TableBorderColor;
                emailSettingsWithEditor.BorderWidth                      = NoticeSettingsModel.BorderWidth;
                emailSettingsWithEditor.BorderStyle                      = NoticeSettingsModel.BorderStyle;
                emailSettingsWithEditor.AttachTableAsPdf                 = NoticeSettingsModel.AttachTableAsPdf;
                // A null layout ID is replaced by the default layout for the NoticeType passed to
                // the constructor.
                emailSettingsWithEditor.PdfLayoutID                      = NoticeSettingsModel.PdfLayoutID ?? ReportLayoutHelper.GetDefaultNoticeLayoutID(NoticeType);
                // LoadControl runs after all the fields above are set; SystemUserGUID and
                // ForceTls12 are assigned only after it returns.
                emailSettingsWithEditor.LoadControl();
                emailSettingsWithEditor.SystemUserGUID                   = NoticeSettingsModel.SystemUserGUID;
                emailSettingsWithEditor.ForceTls12                       = NoticeSettingsModel.EmailForceTls12;

            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public NoticeSettingsModel Save()
        {
            // Save writes into the model stored by LoadNotice. If LoadNotice has not run, this is
            // null and the first property write below throws.
            NoticeSettingsModel noticeSettingsModel = NoticeSettingsModel;

            // EmailSettingsEnabled decides whether the editor's current values or the loaded ones
            // end up in the returned model.
            if (emailSettingsWithEditor.EmailSettingsEnabled)
            {
                noticeSettingsModel.EmailSendEmail                = emailSettingsWithEditor.SendEmail;
                noticeSettingsModel.GenerateMBReference           = emailSettingsWithEditor.GenerateMBReference;
                // Unticking the copy option stores an empty CC list, even if addresses are still
                // typed in the editor.
                noticeSettingsModel.EmailCCEmail                  = emailSettingsWithEditor.SendEmailCopy ? emailSettingsWithEditor.SendEmailCopyEmails : string.Empty;
                // A null subject is saved as string.Empty. No default subject is stored, so an
                // empty saved subject reloads as Global.EmailSubjectDD.
                noticeSettingsModel.EmailSubject                  = !string.IsNullOrEmpty(emailSettingsWithEditor.SendEmailSubject) ? emailSettingsWithEditor.SendEmailSubject : string.Empty;
                // An empty template or query in the editor is saved as the matching default text
                // passed to the constructor.
                noticeSettingsModel.EmailHtmlTemplate             = string.IsNullOrEmpty(emailSettingsWithEditor.EmailTemplate) ? EmailTemplateDefault : emailSettingsWithEditor.EmailTemplate;
                noticeSettingsModel.EmailQuery                    = string.IsNullOrEmpty(emailSettingsWithEditor.EmailTemplateQuery) ? EmailTemplateQueryDefault : emailSettingsWithEditor.EmailTemplateQuery;
                noticeSettingsModel.MappingFields                 = emailSettingsWithEditor.MappingFields;
                noticeSettingsModel.SystemUserGUID                = emailSettingsWithEditor.SystemUserGUID;
                noticeSettingsModel.DataGridViewConfigurationColumns = emailSettingsWithEditor.DataGridViewConfigurationColumns;
                noticeSettingsModel.RowBackColor                  = emailSettingsWithEditor.RowBackColor;
                noticeSettingsModel.AlternateRowBackColor         = emailSettingsWithEditor.AlternateRowBackColor;
                noticeSettingsModel.HeaderRowBackColor            = emailSettingsWithEditor.HeaderRowBackColor;
                noticeSettingsModel.TableBorderColor              = emailSettingsWithEditor.TableBorderColor;
                noticeSettingsModel.BorderWidth                   = emailSettingsWithEditor.BorderWidth;
                noticeSettingsModel.BorderStyle                   = emailSettingsWithEditor.BorderStyle;
                noticeSettingsModel.AttachTableAsPdf              = emailSettingsWithEditor.AttachTableAsPdf;
                // Saved as the editor holds it, which after LoadNotice may be the default layout
                // ID rather than the original null.
                noticeSettingsModel.PdfLayoutID                   = emailSettingsWithEditor.PdfLayoutID;
                noticeSettingsModel.EmailForceTls12               = emailSettingsWithEditor.ForceTls12;

            }
            else
            {
                // With the editor disabled, each email field is assigned from NoticeSettingsModel,
                // so the returned model carries the values it held at load.
                noticeSettingsModel.EmailSendEmail                = NoticeSettingsModel.EmailSendEmail;
                noticeSettingsModel.GenerateMBReference           = NoticeSettingsModel.GenerateMBReference;
                noticeSettingsModel.EmailCCEmail                  = NoticeSettingsModel.EmailCCEmail;
                noticeSettingsModel.EmailSubject                  = NoticeSettingsModel.EmailSubject;
                noticeSettingsModel.EmailHtmlTemplate             = NoticeSettingsModel.EmailHtmlTemplate;
                noticeSettingsModel.EmailQuery                    = NoticeSettingsModel.EmailQuery;
                noticeSettingsModel.MappingFields                 = NoticeSettingsModel.MappingFields;
                noticeSettingsModel.SystemUserGUID                = NoticeSettingsModel.SystemUserGUID;
                noticeSettingsModel.DataGridViewConfigurationColumns = NoticeSettingsModel.DataGridViewConfigurationColumns;
                noticeSettingsModel.RowBackColor                  = NoticeSettingsModel.RowBackColor;
                noticeSettingsModel.AlternateRowBackColor         = NoticeSettingsModel.AlternateRowBackColor;
                noticeSettingsModel.HeaderRowBackColor            = NoticeSettingsModel.HeaderRowBackColor;
                noticeSettingsModel.TableBorderColor              = NoticeSettingsModel.TableBorderColor;
                noticeSettingsModel.BorderWidth                   = NoticeSettingsModel.BorderWidth;
                noticeSettingsModel.BorderStyle                   = NoticeSettingsModel.BorderStyle;
                noticeSettingsModel.AttachTableAsPdf              = NoticeSettingsModel.AttachTableAsPdf;
                noticeSettingsModel.PdfLayoutID                   = NoticeSettingsModel.PdfLayoutID;
                noticeSettingsModel.EmailForceTls12               = NoticeSettingsModel.EmailForceTls12;
            }
            return noticeSettingsModel;
        }

        /// <summary>
        /// Clean resources.
        /// </summary>
        /// <param name="disposing">True or false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the editor, being a child in Controls,
            // is disposed by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Runs in both cases so the control's own handle and child controls are released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the component layout.
        /// </summary>
        private void InitializeComponent()
        {
            emailSettingsWithEditor = new EmailSettingsWithEditor();
            SuspendLayout();
            // 
            // emailSettingsWithEditor
            // 
            emailSettingsWithEditor.Dock                      = DockStyle.Fill;
            emailSettingsWithEditor.EmailTemplate             = "";
            emailSettingsWithEditor.EmailTemplateDefault      = null;
            emailSettingsWithEditor.EmailTemplateQuery        = null;
            emailSettingsWithEditor.EmailTemplateQueryDefault = null;
            emailSettingsWithEditor.Location                  = new Point(0, 0);
            emailSettingsWithEditor.Name                      = StringResources.ReadString(47581);
            emailSettingsWithEditor.SendEmail                 = false;
            emailSettingsWithEditor.SendEmailCopy             = false;
            emailSettingsWithEditor.SendEmailCopyEmails       = "";
            emailSettingsWithEditor.SendEmailSubject          = "";
            emailSettingsWithEditor.ShowQueryBuilderButton    = true;
            emailSettingsWithEditor.Size                      = new Size(802, 365);
            emailSettingsWithEditor.SmartApp                  = null;
            emailSettingsWithEditor.TabIndex                  = 0;
            // 
            // NoticesUCEmail
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode       = AutoScaleMode.Font;
            Controls.Add(emailSettingsWithEditor);
            Margin              = new Padding(2);
            Name                = StringResources.ReadString(47562);
            Size                = new Size(802, 365);
            ResumeLayout(false);
        }
        #endregion Methods
    }
}
