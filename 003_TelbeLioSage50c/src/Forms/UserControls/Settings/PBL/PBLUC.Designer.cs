namespace TelbeLio.Sage50c.Forms.UserControls.Settings.PBL
{
    partial class PBLUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxReferences = new System.Windows.Forms.GroupBox();
            this.pnlPBLRefMode = new System.Windows.Forms.Panel();
            this.lblPBLRefMode = new System.Windows.Forms.Label();
            this.rbPBLRefRandom = new System.Windows.Forms.RadioButton();
            this.rbPBLRefSequential = new System.Windows.Forms.RadioButton();
            this.pnlValidity = new System.Windows.Forms.Panel();
            this.lblValidity = new System.Windows.Forms.Label();
            this.rbDefinite = new System.Windows.Forms.RadioButton();
            this.txtDynamic = new System.Windows.Forms.TextBox();
            this.rbDynamic = new System.Windows.Forms.RadioButton();
            this.pnlRefExtraField = new System.Windows.Forms.Panel();
            this.cbPBLRefExtraField = new System.Windows.Forms.ComboBox();
            this.lblPBLRefExtraField = new System.Windows.Forms.Label();
            this.checkBoxGroupDocumentsByClient = new System.Windows.Forms.CheckBox();
            this.lblPBLDueDateOffset = new System.Windows.Forms.Label();
            this.numPBLDueDateOffset = new System.Windows.Forms.NumericUpDown();
            this.cbPBLDueDateOffsetUnit = new System.Windows.Forms.ComboBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabDocuments = new System.Windows.Forms.TabPage();
            this.documentsUC = new SettingsDocumentsUC();
            this.tabProvider = new System.Windows.Forms.TabPage();
            this.pnlProvider = new System.Windows.Forms.Panel();
            this.groupBoxEmail = new System.Windows.Forms.GroupBox();
            this.emailSettings = new EmailSettings();
            this.groupBoxProvider = new System.Windows.Forms.GroupBox();
            this.pnlVersion = new System.Windows.Forms.Panel();
            this.lblPBLInfo = new System.Windows.Forms.Label();
            this.lblPBL = new System.Windows.Forms.Label();
            this.cbTypePayment = new System.Windows.Forms.ComboBox();
            this.ckbSingleConfig = new System.Windows.Forms.CheckBox();
            this.lblTypePayment = new System.Windows.Forms.Label();
            this.groupBoxReferences.SuspendLayout();
            this.pnlPBLRefMode.SuspendLayout();
            this.pnlValidity.SuspendLayout();
            this.pnlRefExtraField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPBLDueDateOffset)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabDocuments.SuspendLayout();
            this.tabProvider.SuspendLayout();
            this.groupBoxEmail.SuspendLayout();
            this.groupBoxProvider.SuspendLayout();
            this.pnlVersion.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxReferences
            // 
            this.groupBoxReferences.Controls.Add(this.pnlPBLRefMode);
            this.groupBoxReferences.Controls.Add(this.pnlValidity);
            this.groupBoxReferences.Controls.Add(this.pnlRefExtraField);
            this.groupBoxReferences.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxReferences.Location = new System.Drawing.Point(0, 86);
            this.groupBoxReferences.Name = "groupBoxReferences";
            this.groupBoxReferences.Size = new System.Drawing.Size(777, 147);
            this.groupBoxReferences.TabIndex = 117;
            this.groupBoxReferences.TabStop = false;
            this.groupBoxReferences.Text = "";
            // 
            // pnlPBLRefMode
            // 
            this.pnlPBLRefMode.Controls.Add(this.lblPBLRefMode);
            this.pnlPBLRefMode.Controls.Add(this.rbPBLRefRandom);
            this.pnlPBLRefMode.Controls.Add(this.rbPBLRefSequential);
            this.pnlPBLRefMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPBLRefMode.Location = new System.Drawing.Point(3, 113);
            this.pnlPBLRefMode.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pnlPBLRefMode.Name = "pnlPBLRefMode";
            this.pnlPBLRefMode.Size = new System.Drawing.Size(771, 31);
            this.pnlPBLRefMode.TabIndex = 128;
            // 
            // lblPBLRefMode
            // 
            this.lblPBLRefMode.AutoSize = true;
            this.lblPBLRefMode.Location = new System.Drawing.Point(5, 9);
            this.lblPBLRefMode.Name = "lblPBLRefMode";
            this.lblPBLRefMode.Size = new System.Drawing.Size(98, 13);
            this.lblPBLRefMode.TabIndex = 126;
            this.lblPBLRefMode.Text = "";
            // 
            // rbPBLRefRandom
            // 
            this.rbPBLRefRandom.AutoSize = true;
            this.rbPBLRefRandom.Checked = true;
            this.rbPBLRefRandom.Location = new System.Drawing.Point(135, 6);
            this.rbPBLRefRandom.Name = "rbPBLRefRandom";
            this.rbPBLRefRandom.Size = new System.Drawing.Size(66, 17);
            this.rbPBLRefRandom.TabIndex = 123;
            this.rbPBLRefRandom.TabStop = true;
            this.rbPBLRefRandom.Tag = "";
            this.rbPBLRefRandom.Text = "";
            this.rbPBLRefRandom.UseVisualStyleBackColor = true;
            // 
            // rbPBLRefSequential
            // 
            this.rbPBLRefSequential.AutoSize = true;
            this.rbPBLRefSequential.Location = new System.Drawing.Point(332, 6);
            this.rbPBLRefSequential.Name = "rbPBLRefSequential";
            this.rbPBLRefSequential.Size = new System.Drawing.Size(125, 17);
            this.rbPBLRefSequential.TabIndex = 125;
            this.rbPBLRefSequential.Tag = "";
            this.rbPBLRefSequential.Text = "";
            this.rbPBLRefSequential.UseVisualStyleBackColor = true;
            // 
            // pnlValidity
            // 
            this.pnlValidity.Controls.Add(this.lblValidity);
            this.pnlValidity.Controls.Add(this.rbDefinite);
            this.pnlValidity.Controls.Add(this.txtDynamic);
            this.pnlValidity.Controls.Add(this.rbDynamic);
            this.pnlValidity.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlValidity.Location = new System.Drawing.Point(3, 83);
            this.pnlValidity.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pnlValidity.Name = "pnlValidity";
            this.pnlValidity.Size = new System.Drawing.Size(771, 30);
            this.pnlValidity.TabIndex = 127;
            // 
            // lblValidity
            // 
            this.lblValidity.AutoSize = true;
            this.lblValidity.Location = new System.Drawing.Point(5, 8);
            this.lblValidity.Name = "lblValidity";
            this.lblValidity.Size = new System.Drawing.Size(103, 13);
            this.lblValidity.TabIndex = 122;
            this.lblValidity.Text = "";
            // 
            // rbDefinite
            // 
            this.rbDefinite.AutoSize = true;
            this.rbDefinite.Checked = true;
            this.rbDefinite.Location = new System.Drawing.Point(135, 7);
            this.rbDefinite.Name = "rbDefinite";
            this.rbDefinite.Size = new System.Drawing.Size(191, 17);
            this.rbDefinite.TabIndex = 119;
            this.rbDefinite.TabStop = true;
            this.rbDefinite.Tag = "";
            this.rbDefinite.Text = "";
            this.rbDefinite.UseVisualStyleBackColor = true;
            // 
            // txtDynamic
            // 
            this.txtDynamic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDynamic.Location = new System.Drawing.Point(489, 7);
            this.txtDynamic.Name = "txtDynamic";
            this.txtDynamic.Size = new System.Drawing.Size(210, 20);
            this.txtDynamic.TabIndex = 118;
            this.txtDynamic.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDynamic.Visible = false;
            this.txtDynamic.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._Number_KeyPress);
            // 
            // rbDynamic
            // 
            this.rbDynamic.AutoSize = true;
            this.rbDynamic.Location = new System.Drawing.Point(332, 7);
            this.rbDynamic.Name = "rbDynamic";
            this.rbDynamic.Size = new System.Drawing.Size(152, 17);
            this.rbDynamic.TabIndex = 121;
            this.rbDynamic.Tag = "";
            this.rbDynamic.Text = "";
            this.rbDynamic.UseVisualStyleBackColor = true;
            this.rbDynamic.CheckedChanged += new System.EventHandler(this.PBLRefType_CheckedChanged);
            // 
            // pnlRefExtraField
            // 
            this.pnlRefExtraField.Controls.Add(this.cbPBLRefExtraField);
            this.pnlRefExtraField.Controls.Add(this.lblPBLRefExtraField);
            this.pnlRefExtraField.Controls.Add(this.checkBoxGroupDocumentsByClient);
            this.pnlRefExtraField.Controls.Add(this.lblPBLDueDateOffset);
            this.pnlRefExtraField.Controls.Add(this.numPBLDueDateOffset);
            this.pnlRefExtraField.Controls.Add(this.cbPBLDueDateOffsetUnit);
            this.pnlRefExtraField.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlRefExtraField.Location = new System.Drawing.Point(3, 16);
            this.pnlRefExtraField.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pnlRefExtraField.Name = "pnlRefExtraField";
            this.pnlRefExtraField.Size = new System.Drawing.Size(771, 67);
            this.pnlRefExtraField.TabIndex = 126;
            // 
            // cbPBLRefExtraField
            // 
            this.cbPBLRefExtraField.DisplayMember = "Description";
            this.cbPBLRefExtraField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPBLRefExtraField.FormattingEnabled = true;
            this.cbPBLRefExtraField.Items.AddRange(new object[] {
            ""});
            this.cbPBLRefExtraField.Location = new System.Drawing.Point(197, 11);
            this.cbPBLRefExtraField.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbPBLRefExtraField.Name = "cbPBLRefExtraField";
            this.cbPBLRefExtraField.Size = new System.Drawing.Size(278, 21);
            this.cbPBLRefExtraField.TabIndex = 114;
            this.cbPBLRefExtraField.ValueMember = "";
            // 
            // lblPBLRefExtraField
            // 
            this.lblPBLRefExtraField.AutoSize = true;
            this.lblPBLRefExtraField.Location = new System.Drawing.Point(5, 14);
            this.lblPBLRefExtraField.Name = "lblPBLRefExtraField";
            this.lblPBLRefExtraField.Size = new System.Drawing.Size(59, 13);
            this.lblPBLRefExtraField.TabIndex = 113;
            this.lblPBLRefExtraField.Text = "";
            // 
            // checkBoxGroupDocumentsByClient
            // 
            this.checkBoxGroupDocumentsByClient.AutoSize = true;
            this.checkBoxGroupDocumentsByClient.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxGroupDocumentsByClient.Checked = true;
            this.checkBoxGroupDocumentsByClient.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxGroupDocumentsByClient.Location = new System.Drawing.Point(489, 14);
            this.checkBoxGroupDocumentsByClient.Name = "checkBoxGroupDocumentsByClient";
            this.checkBoxGroupDocumentsByClient.Size = new System.Drawing.Size(179, 17);
            this.checkBoxGroupDocumentsByClient.TabIndex = 122;
            this.checkBoxGroupDocumentsByClient.Text = "";
            this.checkBoxGroupDocumentsByClient.UseVisualStyleBackColor = true;
            // 
            // lblPBLDueDateOffset
            // 
            this.lblPBLDueDateOffset.Location = new System.Drawing.Point(5, 45);
            this.lblPBLDueDateOffset.Name = "lblPBLDueDateOffset";
            this.lblPBLDueDateOffset.Size = new System.Drawing.Size(186, 14);
            this.lblPBLDueDateOffset.TabIndex = 130;
            this.lblPBLDueDateOffset.Text = "";
            // 
            // numPBLDueDateOffset
            // 
            this.numPBLDueDateOffset.Font = new System.Drawing.Font("", 9F);
            this.numPBLDueDateOffset.Location = new System.Drawing.Point(197, 41);
            this.numPBLDueDateOffset.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numPBLDueDateOffset.Minimum = new decimal(new int[] {
            9999,
            0,
            0,
            -2147483648});
            this.numPBLDueDateOffset.Name = "numPBLDueDateOffset";
            this.numPBLDueDateOffset.Size = new System.Drawing.Size(75, 23);
            this.numPBLDueDateOffset.TabIndex = 131;
            this.numPBLDueDateOffset.Value = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            // 
            // cbPBLDueDateOffsetUnit
            // 
            this.cbPBLDueDateOffsetUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPBLDueDateOffsetUnit.FormattingEnabled = true;
            this.cbPBLDueDateOffsetUnit.Items.AddRange(new object[] {
            "",
            "",
            ""});
            this.cbPBLDueDateOffsetUnit.Location = new System.Drawing.Point(278, 42);
            this.cbPBLDueDateOffsetUnit.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbPBLDueDateOffsetUnit.Name = "cbPBLDueDateOffsetUnit";
            this.cbPBLDueDateOffsetUnit.Size = new System.Drawing.Size(198, 21);
            this.cbPBLDueDateOffsetUnit.TabIndex = 132;
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Controls.Add(this.tabControl);
            this.pnlMain.Controls.Add(this.groupBoxEmail);
            this.pnlMain.Controls.Add(this.groupBoxReferences);
            this.pnlMain.Controls.Add(this.groupBoxProvider);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(777, 700);
            this.pnlMain.TabIndex = 111;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabDocuments);
            this.tabControl.Controls.Add(this.tabProvider);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 423);
            this.tabControl.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(777, 277);
            this.tabControl.TabIndex = 122;
            // 
            // tabDocuments
            // 
            this.tabDocuments.Controls.Add(this.documentsUC);
            this.tabDocuments.Location = new System.Drawing.Point(4, 22);
            this.tabDocuments.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabDocuments.Name = "tabDocuments";
            this.tabDocuments.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabDocuments.Size = new System.Drawing.Size(769, 251);
            this.tabDocuments.TabIndex = 0;
            this.tabDocuments.Text = "";
            this.tabDocuments.UseVisualStyleBackColor = true;
            // 
            // documentsUC
            // 
            this.documentsUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentsUC.Location = new System.Drawing.Point(2, 2);
            this.documentsUC.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.documentsUC.Name = "documentsUC";
            this.documentsUC.Provider = default(TelbeLio.Enums.PayProvider);
            this.documentsUC.ShowDocOrigem = true;
            this.documentsUC.Size = new System.Drawing.Size(765, 247);
            this.documentsUC.SmartApp = null;
            this.documentsUC.TabIndex = 105;
            this.documentsUC.Load += new System.EventHandler(this.documentsUC_Load);
            // 
            // tabProvider
            // 
            this.tabProvider.Controls.Add(this.pnlProvider);
            this.tabProvider.Location = new System.Drawing.Point(4, 22);
            this.tabProvider.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabProvider.Name = "tabProvider";
            this.tabProvider.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabProvider.Size = new System.Drawing.Size(769, 325);
            this.tabProvider.TabIndex = 1;
            this.tabProvider.Text = "";
            this.tabProvider.UseVisualStyleBackColor = true;
            // 
            // pnlProvider
            // 
            this.pnlProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProvider.Location = new System.Drawing.Point(2, 2);
            this.pnlProvider.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pnlProvider.Name = "pnlProvider";
            this.pnlProvider.Size = new System.Drawing.Size(765, 321);
            this.pnlProvider.TabIndex = 99;
            // 
            // groupBoxEmail
            // 
            this.groupBoxEmail.Controls.Add(this.emailSettings);
            this.groupBoxEmail.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxEmail.Location = new System.Drawing.Point(0, 233);
            this.groupBoxEmail.Name = "groupBoxEmail";
            this.groupBoxEmail.Size = new System.Drawing.Size(777, 190);
            this.groupBoxEmail.TabIndex = 119;
            this.groupBoxEmail.TabStop = false;
            this.groupBoxEmail.Text = "";
            // 
            // emailSettings
            // 
            this.emailSettings.AlternateRowBackColor = null;
            this.emailSettings.AttachTableAsPdf = false;
            this.emailSettings.BorderStyle = null;
            this.emailSettings.BorderWidth = null;
            this.emailSettings.DataGridViewConfigurationColumns = null;
            this.emailSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.emailSettings.EmailTemplate = null;
            this.emailSettings.EmailTemplateDefault = null;
            this.emailSettings.EmailTemplateQuery = null;
            this.emailSettings.EmailTemplateQueryDefault = null;
            this.emailSettings.ForceTls12 = false;
            this.emailSettings.HeaderRowBackColor = null;
            this.emailSettings.Location = new System.Drawing.Point(3, 16);
            this.emailSettings.MappingFields = null;
            this.emailSettings.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.emailSettings.Name = "emailSettings";
            this.emailSettings.RowBackColor = null;
            this.emailSettings.SendEmail = false;
            this.emailSettings.SendEmailClientDiscounts = false;
            this.emailSettings.SendEmailCopy = false;
            this.emailSettings.SendEmailCopyEmails = "";
            this.emailSettings.SendEmailSubject = "";
            this.emailSettings.ShowEmailTemplateButton = true;
            this.emailSettings.ShowQueryBuilderButton = true;
            this.emailSettings.Size = new System.Drawing.Size(771, 171);
            this.emailSettings.SmartApp = null;
            this.emailSettings.SystemUserGUID = null;
            this.emailSettings.TabIndex = 112;
            this.emailSettings.TableBorderColor = null;
            // 
            // groupBoxProvider
            // 
            this.groupBoxProvider.Controls.Add(this.pnlVersion);
            this.groupBoxProvider.Controls.Add(this.cbTypePayment);
            this.groupBoxProvider.Controls.Add(this.ckbSingleConfig);
            this.groupBoxProvider.Controls.Add(this.lblTypePayment);
            this.groupBoxProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxProvider.Location = new System.Drawing.Point(0, 0);
            this.groupBoxProvider.Name = "groupBoxProvider";
            this.groupBoxProvider.Size = new System.Drawing.Size(777, 86);
            this.groupBoxProvider.TabIndex = 118;
            this.groupBoxProvider.TabStop = false;
            this.groupBoxProvider.Text = "";
            // 
            // pnlVersion
            // 
            this.pnlVersion.Controls.Add(this.lblPBLInfo);
            this.pnlVersion.Controls.Add(this.lblPBL);
            this.pnlVersion.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlVersion.Location = new System.Drawing.Point(554, 16);
            this.pnlVersion.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pnlVersion.Name = "pnlVersion";
            this.pnlVersion.Size = new System.Drawing.Size(220, 67);
            this.pnlVersion.TabIndex = 113;
            // 
            // lblPBLInfo
            // 
            this.lblPBLInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPBLInfo.Font = new System.Drawing.Font("", 10.2F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPBLInfo.ForeColor = System.Drawing.Color.Blue;
            this.lblPBLInfo.Location = new System.Drawing.Point(0, 33);
            this.lblPBLInfo.Name = "lblPBLInfo";
            this.lblPBLInfo.Size = new System.Drawing.Size(220, 34);
            this.lblPBLInfo.TabIndex = 105;
            this.lblPBLInfo.Text = "";
            this.lblPBLInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPBL
            // 
            this.lblPBL.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPBL.Font = new System.Drawing.Font("", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPBL.Location = new System.Drawing.Point(0, 0);
            this.lblPBL.Name = "lblPBL";
            this.lblPBL.Size = new System.Drawing.Size(220, 33);
            this.lblPBL.TabIndex = 104;
            this.lblPBL.Text = "";
            this.lblPBL.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbTypePayment
            // 
            this.cbTypePayment.DisplayMember = "Description";
            this.cbTypePayment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTypePayment.FormattingEnabled = true;
            this.cbTypePayment.Items.AddRange(new object[] {
            "",
            "",
            ""});
            this.cbTypePayment.Location = new System.Drawing.Point(138, 36);
            this.cbTypePayment.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbTypePayment.Name = "cbTypePayment";
            this.cbTypePayment.Size = new System.Drawing.Size(146, 21);
            this.cbTypePayment.TabIndex = 109;
            this.cbTypePayment.ValueMember = "";
            this.cbTypePayment.SelectedIndexChanged += new System.EventHandler(this.cbTypePayment_SelectedIndexChanged);
            // 
            // ckbSingleConfig
            // 
            this.ckbSingleConfig.AutoSize = true;
            this.ckbSingleConfig.Location = new System.Drawing.Point(288, 38);
            this.ckbSingleConfig.Name = "ckbSingleConfig";
            this.ckbSingleConfig.Size = new System.Drawing.Size(269, 17);
            this.ckbSingleConfig.TabIndex = 110;
            this.ckbSingleConfig.Text = "";
            this.ckbSingleConfig.UseVisualStyleBackColor = true;
            this.ckbSingleConfig.CheckedChanged += new System.EventHandler(this.ckbSingleConfig_CheckedChanged);
            // 
            // lblTypePayment
            // 
            this.lblTypePayment.AutoSize = true;
            this.lblTypePayment.Location = new System.Drawing.Point(8, 38);
            this.lblTypePayment.Name = "lblTypePayment";
            this.lblTypePayment.Size = new System.Drawing.Size(50, 13);
            this.lblTypePayment.TabIndex = 108;
            this.lblTypePayment.Text = "";
            // 
            // PBLUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "PBLUC";
            this.Size = new System.Drawing.Size(777, 700);
            this.Load += new System.EventHandler(this.PBLUC_Load);
            this.groupBoxReferences.ResumeLayout(false);
            this.pnlPBLRefMode.ResumeLayout(false);
            this.pnlPBLRefMode.PerformLayout();
            this.pnlValidity.ResumeLayout(false);
            this.pnlValidity.PerformLayout();
            this.pnlRefExtraField.ResumeLayout(false);
            this.pnlRefExtraField.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPBLDueDateOffset)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabDocuments.ResumeLayout(false);
            this.tabProvider.ResumeLayout(false);
            this.groupBoxEmail.ResumeLayout(false);
            this.groupBoxProvider.ResumeLayout(false);
            this.groupBoxProvider.PerformLayout();
            this.pnlVersion.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.CheckBox ckbSingleConfig;
        private System.Windows.Forms.ComboBox cbTypePayment;
        private System.Windows.Forms.Label lblTypePayment;
        private System.Windows.Forms.GroupBox groupBoxReferences;
        private System.Windows.Forms.Label lblPBLRefExtraField;
        private System.Windows.Forms.ComboBox cbPBLRefExtraField;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.TextBox txtDynamic;
        private SettingsDocumentsUC documentsUC;
        private System.Windows.Forms.GroupBox groupBoxProvider;
        private System.Windows.Forms.GroupBox groupBoxEmail;
        private EmailSettings emailSettings;
        private System.Windows.Forms.RadioButton rbDynamic;
        private System.Windows.Forms.RadioButton rbDefinite;
        private System.Windows.Forms.Panel pnlVersion;
        private System.Windows.Forms.Label lblPBLInfo;
        private System.Windows.Forms.Label lblPBL;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabDocuments;
        private System.Windows.Forms.TabPage tabProvider;
        private System.Windows.Forms.Panel pnlProvider;
        private System.Windows.Forms.CheckBox checkBoxGroupDocumentsByClient;
        private System.Windows.Forms.RadioButton rbPBLRefSequential;
        private System.Windows.Forms.RadioButton rbPBLRefRandom;
        private System.Windows.Forms.Panel pnlValidity;
        private System.Windows.Forms.Panel pnlRefExtraField;
        private System.Windows.Forms.Panel pnlPBLRefMode;
        private System.Windows.Forms.Label lblPBLRefMode;
        private System.Windows.Forms.Label lblValidity;
        private System.Windows.Forms.Label lblPBLDueDateOffset;
        private System.Windows.Forms.NumericUpDown numPBLDueDateOffset;
        private System.Windows.Forms.ComboBox cbPBLDueDateOffsetUnit;
    }
}
