using TelbeLio.Sage50c.Components;
using StringResources = global::App.Documents.StringResources;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    partial class EmailSettingsWithEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailSettingsWithEditor));
            this.chkSendEmail = new System.Windows.Forms.CheckBox();
            this.btnSendTestEmail = new System.Windows.Forms.Button();
            this.chkSendEmailCopy = new System.Windows.Forms.CheckBox();
            this.chkAttachTableAsPdf = new System.Windows.Forms.CheckBox();
            this.lblReportLayout = new System.Windows.Forms.Label();
            this.cmbReportLayout = new System.Windows.Forms.ComboBox();
            this.btnGenerateNewPdfLayout = new System.Windows.Forms.Button();
            this.btnOpenPdfLayout = new System.Windows.Forms.Button();
            this.btnTestPdfLayout = new System.Windows.Forms.Button();
            this.txtSendEmailCopy = new SmartFramework.Sage50c.Views.Component.TextBox(this.components);
            this.lblSendEmailSubject = new System.Windows.Forms.Label();
            this.txtSendEmailSubject = new System.Windows.Forms.TextBox();
            this.btnResetDefaultTemplate = new System.Windows.Forms.Button();
            this.btnEditDataGrid = new System.Windows.Forms.Button();
            this.pnlEmailSettings = new System.Windows.Forms.Panel();
            this.chkForceTls12 = new System.Windows.Forms.CheckBox();
            this.lblGenerateMbReferenceInfo = new System.Windows.Forms.Label();
            this.chkGenerateMbReference = new System.Windows.Forms.CheckBox();
            this.lblSystemUser = new System.Windows.Forms.Label();
            this.cmbSystemUser = new TelbeLio.Sage50c.Components.ComboBoxSystemUser();
            this.btnSendTestEmailWithContext = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlEmailTemplate = new System.Windows.Forms.Panel();
            this.wbEmailTemplate = new HtmlEditorWithVariables();
            this.pnlEmailSettingsNotConfigured = new System.Windows.Forms.Panel();
            this.lblEmailSettingsNotConfigured = new System.Windows.Forms.Label();
            this.pnlEmailSettings.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlEmailTemplate.SuspendLayout();
            this.pnlEmailSettingsNotConfigured.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkSendEmail
            // 
            this.chkSendEmail.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSendEmail.Location = new System.Drawing.Point(16, 89);
            this.chkSendEmail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSendEmail.Name = StringResources.ReadString(26802);
            this.chkSendEmail.Size = new System.Drawing.Size(227, 30);
            this.chkSendEmail.TabIndex = 121;
            this.chkSendEmail.Text = StringResources.ReadString(26825);
            this.chkSendEmail.UseVisualStyleBackColor = true;
            // 
            // btnSendTestEmail
            // 
            this.btnSendTestEmail.Location = new System.Drawing.Point(271, 89);
            this.btnSendTestEmail.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSendTestEmail.Name = StringResources.ReadString(26854);
            this.btnSendTestEmail.Size = new System.Drawing.Size(100, 28);
            this.btnSendTestEmail.TabIndex = 119;
            this.btnSendTestEmail.Text = StringResources.ReadString(26875);
            this.btnSendTestEmail.UseVisualStyleBackColor = true;
            this.btnSendTestEmail.Click += new System.EventHandler(this.btnSendTestEmail_Click);
            // 
            // chkSendEmailCopy
            // 
            this.chkSendEmailCopy.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSendEmailCopy.Location = new System.Drawing.Point(16, 126);
            this.chkSendEmailCopy.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSendEmailCopy.Name = StringResources.ReadString(26888);
            this.chkSendEmailCopy.Size = new System.Drawing.Size(227, 30);
            this.chkSendEmailCopy.TabIndex = 117;
            this.chkSendEmailCopy.Text = StringResources.ReadString(26919);
            this.chkSendEmailCopy.UseVisualStyleBackColor = true;
            this.chkSendEmailCopy.CheckedChanged += new System.EventHandler(this.chkSendEmailCopy_CheckedChanged);
            // 
            // chkAttachTableAsPdf
            // 
            this.chkAttachTableAsPdf.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAttachTableAsPdf.Location = new System.Drawing.Point(16, 198);
            this.chkAttachTableAsPdf.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkAttachTableAsPdf.Name = StringResources.ReadString(26960);
            this.chkAttachTableAsPdf.Size = new System.Drawing.Size(227, 30);
            this.chkAttachTableAsPdf.TabIndex = 131;
            this.chkAttachTableAsPdf.Text = StringResources.ReadString(26997);
            this.chkAttachTableAsPdf.UseVisualStyleBackColor = true;
            this.chkAttachTableAsPdf.CheckedChanged += new System.EventHandler(this.chkAttachTableAsPdf_CheckedChanged);
            // 
            // lblReportLayout
            // 
            this.lblReportLayout.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblReportLayout.Location = new System.Drawing.Point(272, 198);
            this.lblReportLayout.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblReportLayout.Name = StringResources.ReadString(27042);
            this.lblReportLayout.Size = new System.Drawing.Size(117, 30);
            this.lblReportLayout.TabIndex = 132;
            this.lblReportLayout.Text = StringResources.ReadString(27063);
            this.lblReportLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbReportLayout
            // 
            this.cmbReportLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReportLayout.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.cmbReportLayout.Location = new System.Drawing.Point(392, 199);
            this.cmbReportLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmbReportLayout.Name = StringResources.ReadString(27090);
            this.cmbReportLayout.Size = new System.Drawing.Size(225, 28);
            this.cmbReportLayout.TabIndex = 133;
            // 
            // btnGenerateNewPdfLayout
            // 
            this.btnGenerateNewPdfLayout.Location = new System.Drawing.Point(627, 198);
            this.btnGenerateNewPdfLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnGenerateNewPdfLayout.Name = StringResources.ReadString(27113);
            this.btnGenerateNewPdfLayout.Size = new System.Drawing.Size(83, 30);
            this.btnGenerateNewPdfLayout.TabIndex = 134;
            this.btnGenerateNewPdfLayout.Text = StringResources.ReadString(23291);
            this.btnGenerateNewPdfLayout.UseVisualStyleBackColor = true;
            this.btnGenerateNewPdfLayout.Click += new System.EventHandler(this.btnGenerateNewPdfLayout_Click);
            // 
            // btnOpenPdfLayout
            // 
            this.btnOpenPdfLayout.Location = new System.Drawing.Point(716, 198);
            this.btnOpenPdfLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnOpenPdfLayout.Name = StringResources.ReadString(27140);
            this.btnOpenPdfLayout.Size = new System.Drawing.Size(83, 30);
            this.btnOpenPdfLayout.TabIndex = 135;
            this.btnOpenPdfLayout.Text = StringResources.ReadString(27169);
            this.btnOpenPdfLayout.UseVisualStyleBackColor = true;
            this.btnOpenPdfLayout.Click += new System.EventHandler(this.btnOpenPdfLayout_Click);
            // 
            // btnTestPdfLayout
            // 
            this.btnTestPdfLayout.Location = new System.Drawing.Point(805, 198);
            this.btnTestPdfLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnTestPdfLayout.Name = StringResources.ReadString(27182);
            this.btnTestPdfLayout.Size = new System.Drawing.Size(83, 30);
            this.btnTestPdfLayout.TabIndex = 136;
            this.btnTestPdfLayout.Text = StringResources.ReadString(26875);
            this.btnTestPdfLayout.UseVisualStyleBackColor = true;
            this.btnTestPdfLayout.Click += new System.EventHandler(this.btnTestPdfLayout_Click);
            // 
            // txtSendEmailCopy
            // 
            this.txtSendEmailCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSendEmailCopy.Cue = StringResources.ReadString(27211);
            this.txtSendEmailCopy.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.txtSendEmailCopy.Location = new System.Drawing.Point(272, 126);
            this.txtSendEmailCopy.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtSendEmailCopy.Name = StringResources.ReadString(27405);
            this.txtSendEmailCopy.Size = new System.Drawing.Size(949, 27);
            this.txtSendEmailCopy.TabIndex = 118;
            // 
            // lblSendEmailSubject
            // 
            this.lblSendEmailSubject.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblSendEmailSubject.Location = new System.Drawing.Point(16, 54);
            this.lblSendEmailSubject.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSendEmailSubject.Name = StringResources.ReadString(13467);
            this.lblSendEmailSubject.Size = new System.Drawing.Size(167, 31);
            this.lblSendEmailSubject.TabIndex = 123;
            this.lblSendEmailSubject.Text = StringResources.ReadString(16187);
            this.lblSendEmailSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSendEmailSubject
            // 
            this.txtSendEmailSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSendEmailSubject.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.txtSendEmailSubject.Location = new System.Drawing.Point(272, 54);
            this.txtSendEmailSubject.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtSendEmailSubject.Name = StringResources.ReadString(16202);
            this.txtSendEmailSubject.Size = new System.Drawing.Size(951, 27);
            this.txtSendEmailSubject.TabIndex = 122;
            // 
            // btnResetDefaultTemplate
            // 
            this.btnResetDefaultTemplate.Location = new System.Drawing.Point(379, 89);
            this.btnResetDefaultTemplate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnResetDefaultTemplate.Name = StringResources.ReadString(27426);
            this.btnResetDefaultTemplate.Size = new System.Drawing.Size(251, 28);
            this.btnResetDefaultTemplate.TabIndex = 124;
            this.btnResetDefaultTemplate.Text = StringResources.ReadString(27457);
            this.btnResetDefaultTemplate.UseVisualStyleBackColor = true;
            this.btnResetDefaultTemplate.Click += new System.EventHandler(this.btnResetDefaultTemplate_Click);
            // 
            // btnEditDataGrid
            // 
            this.btnEditDataGrid.Location = new System.Drawing.Point(637, 89);
            this.btnEditDataGrid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnEditDataGrid.Name = StringResources.ReadString(27514);
            this.btnEditDataGrid.Size = new System.Drawing.Size(117, 28);
            this.btnEditDataGrid.TabIndex = 125;
            this.btnEditDataGrid.Text = StringResources.ReadString(19209);
            this.btnEditDataGrid.UseVisualStyleBackColor = true;
            this.btnEditDataGrid.Visible = false;
            this.btnEditDataGrid.Click += new System.EventHandler(this.btnEditDataGrid_Click);
            // 
            // pnlEmailSettings
            // 
            this.pnlEmailSettings.Controls.Add(this.chkForceTls12);
            this.pnlEmailSettings.Controls.Add(this.chkAttachTableAsPdf);
            this.pnlEmailSettings.Controls.Add(this.lblReportLayout);
            this.pnlEmailSettings.Controls.Add(this.cmbReportLayout);
            this.pnlEmailSettings.Controls.Add(this.btnGenerateNewPdfLayout);
            this.pnlEmailSettings.Controls.Add(this.btnOpenPdfLayout);
            this.pnlEmailSettings.Controls.Add(this.btnTestPdfLayout);
            this.pnlEmailSettings.Controls.Add(this.lblGenerateMbReferenceInfo);
            this.pnlEmailSettings.Controls.Add(this.chkGenerateMbReference);
            this.pnlEmailSettings.Controls.Add(this.lblSystemUser);
            this.pnlEmailSettings.Controls.Add(this.cmbSystemUser);
            this.pnlEmailSettings.Controls.Add(this.btnSendTestEmailWithContext);
            this.pnlEmailSettings.Controls.Add(this.lblSendEmailSubject);
            this.pnlEmailSettings.Controls.Add(this.btnEditDataGrid);
            this.pnlEmailSettings.Controls.Add(this.txtSendEmailCopy);
            this.pnlEmailSettings.Controls.Add(this.btnResetDefaultTemplate);
            this.pnlEmailSettings.Controls.Add(this.chkSendEmailCopy);
            this.pnlEmailSettings.Controls.Add(this.btnSendTestEmail);
            this.pnlEmailSettings.Controls.Add(this.txtSendEmailSubject);
            this.pnlEmailSettings.Controls.Add(this.chkSendEmail);
            this.pnlEmailSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlEmailSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlEmailSettings.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pnlEmailSettings.Name = StringResources.ReadString(27541);
            this.pnlEmailSettings.Size = new System.Drawing.Size(1227, 240);
            this.pnlEmailSettings.TabIndex = 126;
            // 
            // chkForceTls12
            // 
            this.chkForceTls12.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkForceTls12.Location = new System.Drawing.Point(903, 198);
            this.chkForceTls12.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkForceTls12.Name = StringResources.ReadString(27558);
            this.chkForceTls12.Size = new System.Drawing.Size(273, 30);
            this.chkForceTls12.TabIndex = 137;
            this.chkForceTls12.Text = StringResources.ReadString(27583);
            this.chkForceTls12.UseVisualStyleBackColor = true;
            // 
            // lblGenerateMbReferenceInfo
            // 
            this.lblGenerateMbReferenceInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGenerateMbReferenceInfo.ForeColor = System.Drawing.Color.Red;
            this.lblGenerateMbReferenceInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblGenerateMbReferenceInfo.Location = new System.Drawing.Point(271, 167);
            this.lblGenerateMbReferenceInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblGenerateMbReferenceInfo.Name = StringResources.ReadString(27650);
            this.lblGenerateMbReferenceInfo.Size = new System.Drawing.Size(949, 28);
            this.lblGenerateMbReferenceInfo.TabIndex = 130;
            this.lblGenerateMbReferenceInfo.Text = StringResources.ReadString(27705);
            // 
            // chkGenerateMbReference
            // 
            this.chkGenerateMbReference.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkGenerateMbReference.Location = new System.Drawing.Point(16, 162);
            this.chkGenerateMbReference.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkGenerateMbReference.Name = StringResources.ReadString(27873);
            this.chkGenerateMbReference.Size = new System.Drawing.Size(227, 30);
            this.chkGenerateMbReference.TabIndex = 129;
            this.chkGenerateMbReference.Text = StringResources.ReadString(27916);
            this.chkGenerateMbReference.UseVisualStyleBackColor = true;
            this.chkGenerateMbReference.CheckedChanged += new System.EventHandler(this.btnGenerateMbReference_Click);
            // 
            // lblSystemUser
            // 
            this.lblSystemUser.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblSystemUser.Location = new System.Drawing.Point(16, 18);
            this.lblSystemUser.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSystemUser.Name = StringResources.ReadString(13941);
            this.lblSystemUser.Size = new System.Drawing.Size(168, 31);
            this.lblSystemUser.TabIndex = 128;
            this.lblSystemUser.Text = StringResources.ReadString(27943);
            this.lblSystemUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSystemUser
            // 
            this.cmbSystemUser.AddEmptyLine = false;
            this.cmbSystemUser.AddEmptyLineText = "";
            this.cmbSystemUser.AddEmptyLineValue = -1;
            this.cmbSystemUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSystemUser.FormattingEnabled = true;
            this.cmbSystemUser.LoadOnInitialize = true;
            this.cmbSystemUser.Location = new System.Drawing.Point(272, 23);
            this.cmbSystemUser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmbSystemUser.Name = StringResources.ReadString(27988);
            this.cmbSystemUser.Notices = null;
            this.cmbSystemUser.Size = new System.Drawing.Size(949, 24);
            this.cmbSystemUser.SystemUsers = null;
            this.cmbSystemUser.TabIndex = 127;
            // 
            // btnSendTestEmailWithContext
            // 
            this.btnSendTestEmailWithContext.Location = new System.Drawing.Point(763, 89);
            this.btnSendTestEmailWithContext.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSendTestEmailWithContext.Name = StringResources.ReadString(28013);
            this.btnSendTestEmailWithContext.Size = new System.Drawing.Size(163, 28);
            this.btnSendTestEmailWithContext.TabIndex = 126;
            this.btnSendTestEmailWithContext.Text = StringResources.ReadString(28046);
            this.btnSendTestEmailWithContext.UseVisualStyleBackColor = true;
            this.btnSendTestEmailWithContext.Click += new System.EventHandler(this.btnSendTestEmailWithContext_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlEmailTemplate);
            this.pnlMain.Controls.Add(this.pnlEmailSettings);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pnlMain.Name = StringResources.ReadString(13652);
            this.pnlMain.Size = new System.Drawing.Size(1227, 334);
            this.pnlMain.TabIndex = 127;
            // 
            // pnlEmailTemplate
            // 
            this.pnlEmailTemplate.Controls.Add(this.wbEmailTemplate);
            this.pnlEmailTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlEmailTemplate.Location = new System.Drawing.Point(0, 240);
            this.pnlEmailTemplate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlEmailTemplate.Name = StringResources.ReadString(28081);
            this.pnlEmailTemplate.Size = new System.Drawing.Size(1227, 94);
            this.pnlEmailTemplate.TabIndex = 128;
            // 
            // wbEmailTemplate
            // 
            this.wbEmailTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbEmailTemplate.HtmlContent = "";
            this.wbEmailTemplate.Location = new System.Drawing.Point(0, 0);
            this.wbEmailTemplate.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.wbEmailTemplate.Name = StringResources.ReadString(14171);
            this.wbEmailTemplate.Size = new System.Drawing.Size(1227, 94);
            this.wbEmailTemplate.TabIndex = 0;
            this.wbEmailTemplate.VariableList = ((System.Collections.Generic.List<string>)(resources.GetObject(StringResources.ReadString(14220))));
            // 
            // pnlEmailSettingsNotConfigured
            // 
            this.pnlEmailSettingsNotConfigured.Controls.Add(this.lblEmailSettingsNotConfigured);
            this.pnlEmailSettingsNotConfigured.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlEmailSettingsNotConfigured.Location = new System.Drawing.Point(0, 0);
            this.pnlEmailSettingsNotConfigured.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlEmailSettingsNotConfigured.Name = StringResources.ReadString(13364);
            this.pnlEmailSettingsNotConfigured.Size = new System.Drawing.Size(1227, 334);
            this.pnlEmailSettingsNotConfigured.TabIndex = 129;
            this.pnlEmailSettingsNotConfigured.Visible = false;
            // 
            // lblEmailSettingsNotConfigured
            // 
            this.lblEmailSettingsNotConfigured.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEmailSettingsNotConfigured.Location = new System.Drawing.Point(0, 0);
            this.lblEmailSettingsNotConfigured.Name = StringResources.ReadString(28100);
            this.lblEmailSettingsNotConfigured.Size = new System.Drawing.Size(1227, 334);
            this.lblEmailSettingsNotConfigured.TabIndex = 0;
            this.lblEmailSettingsNotConfigured.Text = StringResources.ReadString(28131);
            this.lblEmailSettingsNotConfigured.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EmailSettingsWithEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlEmailSettingsNotConfigured);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = StringResources.ReadString(28162);
            this.Size = new System.Drawing.Size(1227, 334);
            this.pnlEmailSettings.ResumeLayout(false);
            this.pnlEmailSettings.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlEmailTemplate.ResumeLayout(false);
            this.pnlEmailSettingsNotConfigured.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.CheckBox chkSendEmail;
        private System.Windows.Forms.Button btnSendTestEmail;
        private System.Windows.Forms.CheckBox chkSendEmailCopy;
        private SmartFramework.Sage50c.Views.Component.TextBox txtSendEmailCopy;
        private System.Windows.Forms.Label lblSendEmailSubject;
        private System.Windows.Forms.TextBox txtSendEmailSubject;
        private System.Windows.Forms.Button btnResetDefaultTemplate;
        private System.Windows.Forms.Button btnEditDataGrid;
        private System.Windows.Forms.Panel pnlEmailSettings;
        private System.Windows.Forms.Panel pnlMain;
        private HtmlEditorWithVariables wbEmailTemplate;
        private System.Windows.Forms.Button btnSendTestEmailWithContext;
        private System.Windows.Forms.Panel pnlEmailTemplate;
        private System.Windows.Forms.Panel pnlEmailSettingsNotConfigured;
        private System.Windows.Forms.Label lblEmailSettingsNotConfigured;
        private System.Windows.Forms.Label lblSystemUser;
        private TelbeLio.Sage50c.Components.ComboBoxSystemUser cmbSystemUser;
        private System.Windows.Forms.CheckBox chkGenerateMbReference;
        private System.Windows.Forms.Label lblGenerateMbReferenceInfo;
        private System.Windows.Forms.CheckBox chkAttachTableAsPdf;
        private System.Windows.Forms.Label lblReportLayout;
        private System.Windows.Forms.ComboBox cmbReportLayout;
        private System.Windows.Forms.Button btnGenerateNewPdfLayout;
        private System.Windows.Forms.Button btnOpenPdfLayout;
        private System.Windows.Forms.Button btnTestPdfLayout;
        private System.Windows.Forms.CheckBox chkForceTls12;
    }
}
