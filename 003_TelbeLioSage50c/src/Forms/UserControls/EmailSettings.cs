/*
 * A settings panel for outgoing email. It holds the HTML template, the SQL query, the table
 * styling, the PDF layout choice and the checkbox states as properties that a host form writes in
 * and reads back. The host sets SmartApp, and ReportModule before PdfLayoutID, then calls
 * LoadControl. LoadControl covers the panel with an error message when the current user's email
 * method is not SMTP, then fills the system-user combo. The buttons open the HTML editor, query
 * builder, test-send and report-designer dialogs with the current values. The editor and query
 * builder write their results back into the properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelbeLio.Helpers;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Core.Helpers;
using TelbeLio.Sage50c.Components;
using TelbeLio.Sage50c.Helpers;
using VBA;
using VbMsgBoxStyle = VBA.VbMsgBoxStyle;
using VbMsgBoxResult = VBA.VbMsgBoxResult;
using StringResources = App.Documents.StringResources;
using PayHelper = TelbeLio.Helpers.PayHelper;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    public class EmailSettings : UserControl
    {
        #region Attributes

        /// <summary>
        /// Layout id last assigned through PdfLayoutID. The getter returns it while
        /// comboBoxPdfLayout has no DataSource, so a value set before the combo is bound is not
        /// lost.
        /// </summary>
        private string _productGuid = string.Empty;

        private System.ComponentModel.IContainer components;
        private CheckBox checkBoxSendEmail;
        private Button buttonEmailTemplate;
        private Button buttonEmailTest;
        private CheckBox checkBoxSendEmailCopy;
        private SmartFramework.Sage50c.Views.Component.TextBox textBoxEFrom;
        private Label labelESubject;
        private System.Windows.Forms.TextBox textBoxESubject;
        private Button buttonEmailRestore;
        private Button buttonQueryBuilder;
        private Panel panelEmailSettings;
        private Panel pnEmailError;
        private Label labelEmailNotConfigured;
        private CheckBox checkBoxSendEmailClientDiscounts;
        private CheckBox checkBoxAttachPdf;
        private Label labelAttachedPdfLayout;
        private ComboBox comboBoxPdfLayout;
        private Button buttonPdfLayoutCreate;
        private Button buttonPdfLayoutUpdate;
        private Button buttonPdfLayoutTest;
        private CheckBox checkBoxForceTls12;
        private Label labelSystemUser;
        private ComboBoxSystemUser comboBoxSystemUser;

        #endregion

        #region Instances & Properties

        private ISmartApp _smartApp;

        /// <summary>
        /// SmartApp Instance
        /// </summary>
        public ISmartApp SmartApp
        {
            get
            {
                return _smartApp;
            }
            set
            {
                _smartApp = value;
            }
        }

        /// <summary>
        /// HTML body edited through FormHtmlEditor. The restore button replaces it with
        /// EmailTemplateDefault.
        /// </summary>
        private string _emailTemplate;

        public string EmailTemplate
        {
            get
            {
                return _emailTemplate;
            }
            set
            {
                _emailTemplate = value;
            }
        }

        /// <summary>
        /// Source copied into EmailTemplate when the restore button is clicked. Nothing else in
        /// this control reads it.
        /// </summary>
        private string _emailTemplateDefault;

        public string EmailTemplateDefault
        {
            get
            {
                return _emailTemplateDefault;
            }
            set
            {
                _emailTemplateDefault = value;
            }
        }

        /// <summary>
        /// SQL that feeds the email table, the report designer and the PDF test export. The query
        /// builder replaces it when its dialog returns OK.
        /// </summary>
        private string _emailTemplateQuery;

        public string EmailTemplateQuery
        {
            get
            {
                return _emailTemplateQuery;
            }
            set
            {
                _emailTemplateQuery = value;
            }
        }

        /// <summary>
        /// Passed to FormQueryBuilder along with the current query. This control never changes it.
        /// </summary>
        private string _emailTemplateQueryDefault;

        public string EmailTemplateQueryDefault
        {
            get
            {
                return _emailTemplateQueryDefault;
            }
            set
            {
                _emailTemplateQueryDefault = value;
            }
        }

        /// <summary>
        /// Column configuration for the table. It is handed to the test, the PDF export and the
        /// query builder, and replaced only when the query builder returns OK.
        /// </summary>
        private List<DataGridViewConfigurationColumn> _dataGridViewConfigurationColumns;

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

        public bool SendEmail
        {
            get
            {
                return checkBoxSendEmail.Checked;
            }
            set
            {
                checkBoxSendEmail.Checked = value;
            }
        }



        /// <summary>
        /// The setter calls the CheckedChanged handler directly because the event fires only when
        /// the value actually changes. Without the call, textBoxEFrom visibility could disagree
        /// with the checkbox after the host loads saved settings.
        /// </summary>
        public bool SendEmailCopy
        {
            get
            {
                return checkBoxSendEmailCopy.Checked;
            }
            set
            {
                checkBoxSendEmailCopy.Checked = value;

                checkBoxSendEmailCopy_CheckedChanged(null, null);
            }
        }

        /// <summary>
        /// Backed by textBoxEFrom, which is visible only while the copy checkbox is checked. The
        /// text is kept and returned even while the box is hidden.
        /// </summary>
        public string SendEmailCopyEmails
        {
            get
            {
                return textBoxEFrom.Text;
            }
            set
            {
                textBoxEFrom.Text = value;
            }
        }

        public string SendEmailSubject
        {
            get
            {
                return textBoxESubject.Text;
            }
            set
            {
                textBoxESubject.Text = value;
            }
        }

        public bool ShowEmailTemplateButton
        {
            get
            {
                return buttonEmailTemplate.Visible;
            }

            set
            {
                buttonEmailTemplate.Visible = value;
            }
        }

        public bool ShowQueryBuilderButton
        {
            get
            {
                return buttonQueryBuilder.Visible;
            }

            set
            {
                buttonQueryBuilder.Visible = value;
            }
        }

        /// <summary>
        /// True until LoadControl shows pnEmailError. The panel starts hidden in
        /// InitializeComponent, and no code here hides it again once shown.
        /// </summary>
        public bool EmailSettingsEnabled
        {
            get
            {
                return !pnEmailError.Visible;
            }
        }

        /// <summary>
        /// Returns null when the combo has no selected value.
        /// </summary>
        public string SystemUserGUID
        {
            get
            {
                return comboBoxSystemUser.SelectedValue?.ToString();
            }
            set
            {
                comboBoxSystemUser.SelectedValue = value;
            }
        }

        public bool SendEmailClientDiscounts
        {
            get
            {
                return checkBoxSendEmailClientDiscounts.Checked;
            }
            set
            {
                checkBoxSendEmailClientDiscounts.Checked = value;
            }
        }

        private List<MappingField> _mappingFields;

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

        #region PDF Attach

        /// <summary>
        /// Same pattern as SendEmailCopy: the setter calls the handler so the PDF layout controls
        /// are enabled or disabled even when the value is unchanged.
        /// </summary>
        public bool AttachTableAsPdf
        {
            get
            {
                return checkBoxAttachPdf.Checked;
            }
            set
            {
                checkBoxAttachPdf.Checked = value;

                checkBoxAttachPdf_CheckedChanged(null, null);
            }
        }

        /// <summary>
        /// Passed to LoadLayoutCombo and CreateLayout. Set it before PdfLayoutID so the combo loads
        /// layouts for the right module.
        /// </summary>
        public ReportModule ReportModule { get; set; }

        /// <summary>
        /// If the combo is bound, returns its selected value, or empty when nothing is selected.
        /// Otherwise returns _productGuid. For example, setting null stores "" and an unbound combo
        /// reads back "", never null.
        /// </summary>
        public string PdfLayoutID
        {
            get
            {
                return comboBoxPdfLayout.DataSource != null ? comboBoxPdfLayout.SelectedValue?.ToString() ?? string.Empty : _productGuid;
            }
            set
            {
                _productGuid = value ?? string.Empty;

                // Every assignment reloads the combo, which needs SmartApp already set. The
                // self-assignments in the button handlers rely on this to refresh the list.
                ReportLayoutHelper.LoadLayoutCombo(comboBoxPdfLayout, SmartApp, _productGuid, ReportModule);
            }
        }

        public bool ForceTls12
        {
            get
            {
                return checkBoxForceTls12.Checked;
            }
            set
            {
                checkBoxForceTls12.Checked = value;
            }
        }

        #endregion

        #region PDF Table Design

        /// <summary>
        /// Table style strings, kept like the other colors below. They are passed to the test
        /// dialogs and the PDF export, and updated only from the query builder.
        /// </summary>
        private string _rowBackColor;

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

        private string _alternateRowBackColor;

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

        private string _headerRowBackColor;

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

        private string _tableBorderColor;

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

        /// <summary>
        /// Null means no width was chosen. It is passed through as is to the dialogs and the
        /// export.
        /// </summary>
        private int? _borderWidth;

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

        private string _borderStyle;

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

        #endregion

        #endregion

        #region Methods

        #region Designer

        public EmailSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before SmartApp is stored.
        /// </summary>
        public EmailSettings(ISmartApp smartApp) : this()
        {
            SmartApp = smartApp;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both panels dock Fill over the same area, and pnEmailError starts hidden, so LoadControl
        /// can cover the settings by showing it and bringing it to front. All button and checkbox
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            checkBoxSendEmail = new CheckBox();
            buttonEmailTemplate = new Button();
            buttonEmailTest = new Button();
            checkBoxSendEmailCopy = new CheckBox();
            checkBoxAttachPdf = new CheckBox();
            labelAttachedPdfLayout = new Label();
            comboBoxPdfLayout = new ComboBox();
            buttonPdfLayoutCreate = new Button();
            buttonPdfLayoutUpdate = new Button();
            buttonPdfLayoutTest = new Button();
            checkBoxForceTls12 = new CheckBox();
            labelESubject = new Label();
            textBoxESubject = new System.Windows.Forms.TextBox();
            buttonEmailRestore = new Button();
            buttonQueryBuilder = new Button();
            panelEmailSettings = new Panel();
            labelSystemUser = new Label();
            comboBoxSystemUser = new ComboBoxSystemUser();
            checkBoxSendEmailClientDiscounts = new CheckBox();
            textBoxEFrom = new SmartFramework.Sage50c.Views.Component.TextBox(components);
            pnEmailError = new Panel();
            labelEmailNotConfigured = new Label();
            panelEmailSettings.SuspendLayout();
            pnEmailError.SuspendLayout();
            SuspendLayout();
            // 
            // checkBoxSendEmail
            // 
            checkBoxSendEmail.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            checkBoxSendEmail.Location = new System.Drawing.Point(16, 89);
            checkBoxSendEmail.Margin = new Padding(4);
            checkBoxSendEmail.Name = StringResources.ReadString(26802);
            checkBoxSendEmail.Size = new System.Drawing.Size(227, 30);
            checkBoxSendEmail.TabIndex = 121;
            checkBoxSendEmail.Text = StringResources.ReadString(26825);
            checkBoxSendEmail.UseVisualStyleBackColor = true;
            // 
            // buttonEmailTemplate
            // 
            buttonEmailTemplate.Location = new System.Drawing.Point(623, 89);
            buttonEmailTemplate.Margin = new Padding(4);
            buttonEmailTemplate.Name = StringResources.ReadString(28209);
            buttonEmailTemplate.Size = new System.Drawing.Size(117, 28);
            buttonEmailTemplate.TabIndex = 120;
            buttonEmailTemplate.Text = StringResources.ReadString(28246);
            buttonEmailTemplate.UseVisualStyleBackColor = true;
            buttonEmailTemplate.Click += new EventHandler(LabelEmailTemplate_Click);
            // 
            // buttonEmailTest
            // 
            buttonEmailTest.Location = new System.Drawing.Point(257, 89);
            buttonEmailTest.Margin = new Padding(4);
            buttonEmailTest.Name = StringResources.ReadString(26854);
            buttonEmailTest.Size = new System.Drawing.Size(100, 28);
            buttonEmailTest.TabIndex = 119;
            buttonEmailTest.Text = StringResources.ReadString(26875);
            buttonEmailTest.UseVisualStyleBackColor = true;
            buttonEmailTest.Click += new EventHandler(buttonEmailTest_Click);
            // 
            // checkBoxSendEmailCopy
            // 
            checkBoxSendEmailCopy.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            checkBoxSendEmailCopy.Location = new System.Drawing.Point(16, 124);
            checkBoxSendEmailCopy.Margin = new Padding(4);
            checkBoxSendEmailCopy.Name = StringResources.ReadString(26888);
            checkBoxSendEmailCopy.Size = new System.Drawing.Size(227, 30);
            checkBoxSendEmailCopy.TabIndex = 117;
            checkBoxSendEmailCopy.Text = StringResources.ReadString(26919);
            checkBoxSendEmailCopy.UseVisualStyleBackColor = true;
            checkBoxSendEmailCopy.CheckedChanged += new EventHandler(checkBoxSendEmailCopy_CheckedChanged);
            // 
            // checkBoxAttachPdf
            // 
            checkBoxAttachPdf.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            checkBoxAttachPdf.Location = new System.Drawing.Point(16, 158);
            checkBoxAttachPdf.Margin = new Padding(4);
            checkBoxAttachPdf.Name = StringResources.ReadString(26960);
            checkBoxAttachPdf.Size = new System.Drawing.Size(227, 30);
            checkBoxAttachPdf.TabIndex = 131;
            checkBoxAttachPdf.Text = StringResources.ReadString(26997);
            checkBoxAttachPdf.UseVisualStyleBackColor = true;
            checkBoxAttachPdf.CheckedChanged += new EventHandler(checkBoxAttachPdf_CheckedChanged);
            // 
            // labelAttachedPdfLayout
            // 
            labelAttachedPdfLayout.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9f);
            labelAttachedPdfLayout.Location = new System.Drawing.Point(257, 158);
            labelAttachedPdfLayout.Margin = new Padding(4, 0, 4, 0);
            labelAttachedPdfLayout.Name = StringResources.ReadString(27042);
            labelAttachedPdfLayout.Size = new System.Drawing.Size(105, 30);
            labelAttachedPdfLayout.TabIndex = 132;
            labelAttachedPdfLayout.Text = StringResources.ReadString(27063);
            labelAttachedPdfLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxPdfLayout
            // 
            comboBoxPdfLayout.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPdfLayout.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9f);
            comboBoxPdfLayout.Location = new System.Drawing.Point(365, 159);
            comboBoxPdfLayout.Margin = new Padding(4);
            comboBoxPdfLayout.Name = StringResources.ReadString(27090);
            comboBoxPdfLayout.Size = new System.Drawing.Size(200, 28);
            comboBoxPdfLayout.TabIndex = 133;
            // 
            // buttonPdfLayoutCreate
            // 
            buttonPdfLayoutCreate.Location = new System.Drawing.Point(572, 159);
            buttonPdfLayoutCreate.Margin = new Padding(4);
            buttonPdfLayoutCreate.Name = StringResources.ReadString(27113);
            buttonPdfLayoutCreate.Size = new System.Drawing.Size(75, 28);
            buttonPdfLayoutCreate.TabIndex = 134;
            buttonPdfLayoutCreate.Text = StringResources.ReadString(23291);
            buttonPdfLayoutCreate.UseVisualStyleBackColor = true;
            buttonPdfLayoutCreate.Click += new EventHandler(buttonPdfLayoutCreate_Click);
            // 
            // buttonPdfLayoutUpdate
            // 
            buttonPdfLayoutUpdate.Location = new System.Drawing.Point(652, 159);
            buttonPdfLayoutUpdate.Margin = new Padding(4);
            buttonPdfLayoutUpdate.Name = StringResources.ReadString(27140);
            buttonPdfLayoutUpdate.Size = new System.Drawing.Size(75, 28);
            buttonPdfLayoutUpdate.TabIndex = 135;
            buttonPdfLayoutUpdate.Text = StringResources.ReadString(27169);
            buttonPdfLayoutUpdate.UseVisualStyleBackColor = true;
            buttonPdfLayoutUpdate.Click += new EventHandler(buttonPdfLayoutUpdate_Click);
            // 
            // buttonPdfLayoutTest
            // 
            buttonPdfLayoutTest.Location = new System.Drawing.Point(732, 159);
            buttonPdfLayoutTest.Margin = new Padding(4);
            buttonPdfLayoutTest.Name = StringResources.ReadString(27182);
            buttonPdfLayoutTest.Size = new System.Drawing.Size(75, 28);
            buttonPdfLayoutTest.TabIndex = 136;
            buttonPdfLayoutTest.Text = StringResources.ReadString(26875);
            buttonPdfLayoutTest.UseVisualStyleBackColor = true;
            buttonPdfLayoutTest.Click += new EventHandler(buttonPdfLayoutTest_Click);
            // 
            // checkBoxForceTls12
            // 
            checkBoxForceTls12.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            checkBoxForceTls12.Location = new System.Drawing.Point(257, 124);
            checkBoxForceTls12.Margin = new Padding(4);
            checkBoxForceTls12.Name = StringResources.ReadString(27558);
            checkBoxForceTls12.Size = new System.Drawing.Size(306, 30);
            checkBoxForceTls12.TabIndex = 126;
            checkBoxForceTls12.Text = StringResources.ReadString(27583);
            checkBoxForceTls12.UseVisualStyleBackColor = true;
            // 
            // labelESubject
            // 
            labelESubject.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9f);
            labelESubject.Location = new System.Drawing.Point(16, 53);
            labelESubject.Margin = new Padding(4, 0, 4, 0);
            labelESubject.Name = StringResources.ReadString(13467);
            labelESubject.Size = new System.Drawing.Size(227, 31);
            labelESubject.TabIndex = 123;
            labelESubject.Text = StringResources.ReadString(16187);
            labelESubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxESubject
            // 
            textBoxESubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxESubject.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9f);
            textBoxESubject.Location = new System.Drawing.Point(257, 53);
            textBoxESubject.Margin = new Padding(4);
            textBoxESubject.Name = StringResources.ReadString(16202);
            textBoxESubject.Size = new System.Drawing.Size(916, 27);
            textBoxESubject.TabIndex = 122;
            // 
            // buttonEmailRestore
            // 
            buttonEmailRestore.Location = new System.Drawing.Point(365, 89);
            buttonEmailRestore.Margin = new Padding(4);
            buttonEmailRestore.Name = StringResources.ReadString(27426);
            buttonEmailRestore.Size = new System.Drawing.Size(251, 28);
            buttonEmailRestore.TabIndex = 124;
            buttonEmailRestore.Text = StringResources.ReadString(27457);
            buttonEmailRestore.UseVisualStyleBackColor = true;
            buttonEmailRestore.Click += new EventHandler(buttonEmailRestore_Click);
            // 
            // buttonQueryBuilder
            // 
            buttonQueryBuilder.Location = new System.Drawing.Point(748, 89);
            buttonQueryBuilder.Margin = new Padding(4);
            buttonQueryBuilder.Name = StringResources.ReadString(27514);
            buttonQueryBuilder.Size = new System.Drawing.Size(117, 28);
            buttonQueryBuilder.TabIndex = 125;
            buttonQueryBuilder.Text = StringResources.ReadString(19209);
            buttonQueryBuilder.UseVisualStyleBackColor = true;
            buttonQueryBuilder.Click += new EventHandler(buttonQueryBuilder_Click);
            // 
            // panelEmailSettings
            // 
            panelEmailSettings.Controls.Add(labelSystemUser);
            panelEmailSettings.Controls.Add(comboBoxSystemUser);
            panelEmailSettings.Controls.Add(checkBoxSendEmailClientDiscounts);
            panelEmailSettings.Controls.Add(checkBoxAttachPdf);
            panelEmailSettings.Controls.Add(labelAttachedPdfLayout);
            panelEmailSettings.Controls.Add(comboBoxPdfLayout);
            panelEmailSettings.Controls.Add(buttonPdfLayoutCreate);
            panelEmailSettings.Controls.Add(buttonPdfLayoutUpdate);
            panelEmailSettings.Controls.Add(buttonPdfLayoutTest);
            panelEmailSettings.Controls.Add(checkBoxForceTls12);
            panelEmailSettings.Controls.Add(textBoxEFrom);
            panelEmailSettings.Controls.Add(checkBoxSendEmailCopy);
            panelEmailSettings.Controls.Add(buttonEmailTest);
            panelEmailSettings.Controls.Add(buttonEmailTemplate);
            panelEmailSettings.Controls.Add(checkBoxSendEmail);
            panelEmailSettings.Controls.Add(textBoxESubject);
            panelEmailSettings.Controls.Add(labelESubject);
            panelEmailSettings.Controls.Add(buttonEmailRestore);
            panelEmailSettings.Controls.Add(buttonQueryBuilder);
            panelEmailSettings.Dock = DockStyle.Fill;
            panelEmailSettings.Location = new System.Drawing.Point(0, 0);
            panelEmailSettings.Margin = new Padding(3, 2, 3, 2);
            panelEmailSettings.Name = StringResources.ReadString(13652);
            panelEmailSettings.Size = new System.Drawing.Size(1179, 207);
            panelEmailSettings.TabIndex = 126;
            // 
            // labelSystemUser
            // 
            labelSystemUser.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9f);
            labelSystemUser.Location = new System.Drawing.Point(16, 18);
            labelSystemUser.Margin = new Padding(4, 0, 4, 0);
            labelSystemUser.Name = StringResources.ReadString(13941);
            labelSystemUser.Size = new System.Drawing.Size(227, 31);
            labelSystemUser.TabIndex = 130;
            labelSystemUser.Text = StringResources.ReadString(27943);
            labelSystemUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxSystemUser
            // 
            comboBoxSystemUser.AddEmptyLine = false;
            comboBoxSystemUser.AddEmptyLineText = "";
            comboBoxSystemUser.AddEmptyLineValue = -1;
            comboBoxSystemUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxSystemUser.FormattingEnabled = true;
            comboBoxSystemUser.LoadOnInitialize = true;
            comboBoxSystemUser.Location = new System.Drawing.Point(257, 23);
            comboBoxSystemUser.Margin = new Padding(3, 2, 3, 2);
            comboBoxSystemUser.Name = StringResources.ReadString(27988);
            comboBoxSystemUser.Notices = null;
            comboBoxSystemUser.Size = new System.Drawing.Size(916, 24);
            comboBoxSystemUser.SystemUsers = null;
            comboBoxSystemUser.TabIndex = 129;
            // 
            // checkBoxSendEmailClientDiscounts
            // 
            checkBoxSendEmailClientDiscounts.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            checkBoxSendEmailClientDiscounts.Location = new System.Drawing.Point(819, 160);
            checkBoxSendEmailClientDiscounts.Margin = new Padding(4);
            checkBoxSendEmailClientDiscounts.Name = StringResources.ReadString(28273);
            checkBoxSendEmailClientDiscounts.Size = new System.Drawing.Size(306, 30);
            checkBoxSendEmailClientDiscounts.TabIndex = 137;
            checkBoxSendEmailClientDiscounts.Text = StringResources.ReadString(28326);
            checkBoxSendEmailClientDiscounts.UseVisualStyleBackColor = true;
            // 
            // textBoxEFrom
            // 
            textBoxEFrom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxEFrom.Cue = StringResources.ReadString(27211);
            textBoxEFrom.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9f);
            textBoxEFrom.Location = new System.Drawing.Point(571, 124);
            textBoxEFrom.Margin = new Padding(4);
            textBoxEFrom.Name = StringResources.ReadString(27405);
            textBoxEFrom.Size = new System.Drawing.Size(602, 27);
            textBoxEFrom.TabIndex = 118;
            // 
            // pnEmailError
            // 
            pnEmailError.Controls.Add(labelEmailNotConfigured);
            pnEmailError.Dock = DockStyle.Fill;
            pnEmailError.Location = new System.Drawing.Point(0, 0);
            pnEmailError.Margin = new Padding(3, 2, 3, 2);
            pnEmailError.Name = StringResources.ReadString(13364);
            pnEmailError.Size = new System.Drawing.Size(1179, 207);
            pnEmailError.TabIndex = 127;
            pnEmailError.Visible = false;
            // 
            // labelEmailNotConfigured
            // 
            labelEmailNotConfigured.Dock = DockStyle.Fill;
            labelEmailNotConfigured.Location = new System.Drawing.Point(0, 0);
            labelEmailNotConfigured.Name = StringResources.ReadString(28100);
            labelEmailNotConfigured.Size = new System.Drawing.Size(1179, 207);
            labelEmailNotConfigured.TabIndex = 0;
            labelEmailNotConfigured.Text = StringResources.ReadString(28131);
            labelEmailNotConfigured.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EmailSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelEmailSettings);
            Controls.Add(pnEmailError);
            Margin = new Padding(4);
            Name = StringResources.ReadString(28389);
            Size = new System.Drawing.Size(1179, 207);
            panelEmailSettings.ResumeLayout(false);
            panelEmailSettings.PerformLayout();
            pnEmailError.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        public void LoadControl()
        {
            // Looks up the email configuration of the user the engine is running as, in
            // App.SystemUsers. This is not the user picked in comboBoxSystemUser.
            EmailConfiguration emailConfiguration = new UserController().GetUserEmailConfiguration(
                App.SystemUsers, SmartApp.Engine.SystemSettings.User.SystemUserGUID);

            // A missing configuration or any method other than SMTP swaps in the error panel. The
            // settings controls stay beneath it and keep their values.
            if (emailConfiguration == null ||
                emailConfiguration.Method != SmartFramework.Core.Enums.Enums.EmailMethod.Smtp)
            {
                labelEmailNotConfigured.Text = Localization.Global.EmailSettingsNotConfigured;

                pnEmailError.Visible = true;

                pnEmailError.BringToFront();
            }

            // Runs in both branches, so the user combo is filled even when email is not
            // configured.
            comboBoxSystemUser.SystemUsers = App.SystemUsers;

            comboBoxSystemUser.Load();
        }

        #endregion

        #region Form Events

        private void LabelEmailTemplate_Click(object sender, EventArgs e)
        {

            using (FormHtmlEditor formHtmlEditor = new FormHtmlEditor())
            {
                // The editor offers the global template variables plus whatever
                // ExtractContentFromString returns from the current template for the $RowContent$
                // marker.
                formHtmlEditor.VariableList = App.VariableListForTemplates.Concat(StringUtility.ExtractContentFromString(EmailTemplate, "$RowContent$")).ToList();

                formHtmlEditor.HtmlContent = EmailTemplate;

                var result = formHtmlEditor.ShowDialog();

                // The editor content is copied back whatever the dialog result was.
                EmailTemplate = formHtmlEditor.HtmlContent;
            }
        }

        private void buttonEmailTest_Click(object sender, EventArgs e)
        {
            // Sends the on-screen subject and the current template, query, style and PDF settings.
            // Nothing is read back from the test dialog.
            using (var form = new FormSendEmailTest(
                SmartApp,
                textBoxESubject.Text,
                EmailTemplate,
                EmailTemplateQuery,
                MappingFields,
                SystemUserGUID,
                DataGridViewConfigurationColumns,
                SendEmailClientDiscounts))
            {
                form.RowBackColor = RowBackColor;
                form.AlternateRowBackColor = AlternateRowBackColor;
                form.HeaderRowBackColor = HeaderRowBackColor;
                form.TableBorderColor = TableBorderColor;
                form.BorderWidth = BorderWidth;
                form.BorderStyle = BorderStyle;
                form.AttachTableAsPdf = AttachTableAsPdf;
                form.PdfLayoutID = PdfLayoutID;
                form.ForceTls12 = ForceTls12;

                var result = form.ShowDialog();
            }
        }

        /// <summary>
        /// Also called with null arguments from the SendEmailCopy setter, so it must not use sender
        /// or e.
        /// </summary>
        private void checkBoxSendEmailCopy_CheckedChanged(object sender, EventArgs e)
        {
            textBoxEFrom.Visible = checkBoxSendEmailCopy.Checked;
        }

        /// <summary>
        /// All PDF layout controls follow the attach checkbox. While it is unchecked, the layout
        /// cannot be created, edited or tested.
        /// </summary>
        private void checkBoxAttachPdf_CheckedChanged(object sender, EventArgs e)
        {
            labelAttachedPdfLayout.Enabled = checkBoxAttachPdf.Checked;
            comboBoxPdfLayout.Enabled = checkBoxAttachPdf.Checked;
            buttonPdfLayoutCreate.Enabled = checkBoxAttachPdf.Checked;
            buttonPdfLayoutUpdate.Enabled = checkBoxAttachPdf.Checked;
            buttonPdfLayoutTest.Enabled = checkBoxAttachPdf.Checked;
        }

        private void buttonPdfLayoutCreate_Click(object sender, EventArgs e)
        {
            // An empty or null result leaves the current layout selection untouched.
            string layoutGUID = ReportLayoutHelper.CreateLayout(SmartApp, ReportModule);

            if (string.IsNullOrEmpty(layoutGUID))
            {
                return;
            }

            // Reloads the combo so the new layout is listed before the designer opens on it with
            // the current query.
            PdfLayoutID = layoutGUID;

            bool result = ReportLayoutHelper.OpenDesigner(SmartApp, layoutGUID, EmailTemplateQuery);
        }

        private void buttonPdfLayoutUpdate_Click(object sender, EventArgs e)
        {
            // A true result re-assigns the current id, which reruns the setter and reloads the
            // combo.
            if (ReportLayoutHelper.OpenDesigner(SmartApp, PdfLayoutID, EmailTemplateQuery))
            {
                PdfLayoutID = PdfLayoutID;
            }
        }

        private void buttonPdfLayoutTest_Click(object sender, EventArgs e)
        {
            // Disabled with a wait cursor so the export cannot be started twice while it runs.
            buttonPdfLayoutTest.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (ReportLayoutHelper.TestExport(SmartApp, PdfLayoutID, EmailTemplateQuery, DataGridViewConfigurationColumns, RowBackColor, AlternateRowBackColor, HeaderRowBackColor, 
                        TableBorderColor, BorderWidth, BorderStyle))
                {
                    PdfLayoutID = PdfLayoutID;
                }
            }
            finally
            {
                // The finally block restores the cursor even if the export throws. It re-enables
                // the button only if the attach checkbox is still checked, matching
                // checkBoxAttachPdf_CheckedChanged.
                Cursor.Current = Cursors.Default;

                buttonPdfLayoutTest.Enabled = checkBoxAttachPdf.Checked;
            }
        }

        private void buttonEmailRestore_Click(object sender, EventArgs e)
        {
            // Only the in-memory template is reset. The subject, query and styles are kept, and
            // saving is left to the host.
            EmailTemplate = EmailTemplateDefault;

            VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Localization.Global.InfoSaveSuccess, VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
        }

        private void buttonQueryBuilder_Click(object sender, EventArgs e)
        {
            using (var form = new FormQueryBuilder(SmartApp, EmailTemplateQuery, EmailTemplateQueryDefault, MappingFields, DataGridViewConfigurationColumns))
            {
                // The builder previews the query against a table from
                // PayHelper.GetDummyDataTableForEmail.
                form.DummyData = PayHelper.GetDummyDataTableForEmail();

                form.TableBorderColor = TableBorderColor;

                form.RowBackColor = RowBackColor;
                form.AlternateRowBackColor = AlternateRowBackColor;
                form.HeaderRowBackColor = HeaderRowBackColor;
                form.BorderWidth = BorderWidth;
                form.BorderStyle = BorderStyle;

                // Only OK copies the query, columns and every style value back. Cancel leaves all
                // of them as they were.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    EmailTemplateQuery = form.QuerySQL;

                    DataGridViewConfigurationColumns = form.DataGridViewConfigurationColumns;

                    TableBorderColor = form.TableBorderColor;
                    RowBackColor = form.RowBackColor;
                    AlternateRowBackColor = form.AlternateRowBackColor;
                    HeaderRowBackColor = form.HeaderRowBackColor;
                    BorderWidth = form.BorderWidth;
                    BorderStyle = form.BorderStyle;
                }
            }
        }

        #endregion
    }
}
