namespace TelbeLio.Sage50c.Forms.UserControls.Settings.MB
{
    partial class MBUC
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Liberta os recursos que estão a ser usados.
        /// </summary>
        /// <param name="disposing">true se for necessário libertar os recursos geridos; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        /// <summary>
        /// Método necessário para suporte do Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbProviderCommon = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbIDInterno2 = new System.Windows.Forms.Label();
            this.rbReferenciaAleatoria = new System.Windows.Forms.RadioButton();
            this.rbReferenciaMecanografica = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lbIdLimiteReferencia = new System.Windows.Forms.Label();
            this.rbReferenceDate = new System.Windows.Forms.RadioButton();
            this.txtLimiteReferencia = new System.Windows.Forms.TextBox();
            this.rbReferenceDays = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbEF = new System.Windows.Forms.ComboBox();
            this.lbEF = new System.Windows.Forms.Label();
            this.chkGroupDocumentsByClient = new System.Windows.Forms.CheckBox();
            this.lbDueDateStartOffset = new System.Windows.Forms.Label();
            this.nudDueDateFilterStartOffsetValue = new System.Windows.Forms.NumericUpDown();
            this.cbDueDateFilterStartOffsetUnit = new System.Windows.Forms.ComboBox();
            this.panelProvider = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.settingsDocumentsUC = new SettingsDocumentsUC();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pnlProvider = new System.Windows.Forms.Panel();
            this.gbEmails = new System.Windows.Forms.GroupBox();
            this.emailSettings = new EmailSettings();
            this.gbProvider = new System.Windows.Forms.GroupBox();
            this.pnlIDInterno = new System.Windows.Forms.Panel();
            this.lbRedirectUrl = new System.Windows.Forms.Label();
            this.lbIDInterno = new System.Windows.Forms.Label();
            this.cbProviders = new System.Windows.Forms.ComboBox();
            this.chkUmWorkstationPorRIB = new System.Windows.Forms.CheckBox();
            this.lbProvider = new System.Windows.Forms.Label();
            this.gbProviderCommon.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDueDateFilterStartOffsetValue)).BeginInit();
            this.panelProvider.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.gbEmails.SuspendLayout();
            this.gbProvider.SuspendLayout();
            this.pnlIDInterno.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProviderCommon
            // 
            this.gbProviderCommon.Controls.Add(this.panel2);
            this.gbProviderCommon.Controls.Add(this.panel3);
            this.gbProviderCommon.Controls.Add(this.panel1);
            this.gbProviderCommon.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbProviderCommon.Location = new System.Drawing.Point(0, 86);
            this.gbProviderCommon.Name = "gbProviderCommon";
            this.gbProviderCommon.Size = new System.Drawing.Size(777, 147);
            this.gbProviderCommon.TabIndex = 117;
            this.gbProviderCommon.TabStop = false;
            this.gbProviderCommon.Text = "Multibanco";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lbIDInterno2);
            this.panel2.Controls.Add(this.rbReferenciaAleatoria);
            this.panel2.Controls.Add(this.rbReferenciaMecanografica);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 113);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(771, 31);
            this.panel2.TabIndex = 128;
            // 
            // lbIDInterno2
            // 
            this.lbIDInterno2.AutoSize = true;
            this.lbIDInterno2.Location = new System.Drawing.Point(5, 9);
            this.lbIDInterno2.Name = "lbIDInterno2";
            this.lbIDInterno2.Size = new System.Drawing.Size(98, 13);
            this.lbIDInterno2.TabIndex = 126;
            this.lbIDInterno2.Text = "Tipo de Referência:";
            // 
            // rbReferenciaAleatoria
            // 
            this.rbReferenciaAleatoria.AutoSize = true;
            this.rbReferenciaAleatoria.Checked = true;
            this.rbReferenciaAleatoria.Location = new System.Drawing.Point(135, 6);
            this.rbReferenciaAleatoria.Name = "rbReferenciaAleatoria";
            this.rbReferenciaAleatoria.Size = new System.Drawing.Size(66, 17);
            this.rbReferenciaAleatoria.TabIndex = 123;
            this.rbReferenciaAleatoria.TabStop = true;
            this.rbReferenciaAleatoria.Tag = "False";
            this.rbReferenciaAleatoria.Text = "Aleatória";
            this.rbReferenciaAleatoria.UseVisualStyleBackColor = true;
            // 
            // rbReferenciaMecanografica
            // 
            this.rbReferenciaMecanografica.AutoSize = true;
            this.rbReferenciaMecanografica.Location = new System.Drawing.Point(332, 6);
            this.rbReferenciaMecanografica.Name = "rbReferenciaMecanografica";
            this.rbReferenciaMecanografica.Size = new System.Drawing.Size(125, 17);
            this.rbReferenciaMecanografica.TabIndex = 125;
            this.rbReferenciaMecanografica.Tag = "True";
            this.rbReferenciaMecanografica.Text = "Baseada no Documento";
            this.rbReferenciaMecanografica.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lbIdLimiteReferencia);
            this.panel3.Controls.Add(this.rbReferenceDate);
            this.panel3.Controls.Add(this.txtLimiteReferencia);
            this.panel3.Controls.Add(this.rbReferenceDays);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 83);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(771, 30);
            this.panel3.TabIndex = 127;
            // 
            // lbIdLimiteReferencia
            // 
            this.lbIdLimiteReferencia.AutoSize = true;
            this.lbIdLimiteReferencia.Location = new System.Drawing.Point(5, 8);
            this.lbIdLimiteReferencia.Name = "lbIdLimiteReferencia";
            this.lbIdLimiteReferencia.Size = new System.Drawing.Size(103, 13);
            this.lbIdLimiteReferencia.TabIndex = 122;
            this.lbIdLimiteReferencia.Text = "Forma de Validade:";
            // 
            // rbReferenceDate
            // 
            this.rbReferenceDate.AutoSize = true;
            this.rbReferenceDate.Checked = true;
            this.rbReferenceDate.Location = new System.Drawing.Point(135, 7);
            this.rbReferenceDate.Name = "rbReferenceDate";
            this.rbReferenceDate.Size = new System.Drawing.Size(191, 17);
            this.rbReferenceDate.TabIndex = 119;
            this.rbReferenceDate.TabStop = true;
            this.rbReferenceDate.Tag = "False";
            this.rbReferenceDate.Text = "Data Fixa (31-12-Ano Corrente)";
            this.rbReferenceDate.UseVisualStyleBackColor = true;
            // 
            // txtLimiteReferencia
            // 
            this.txtLimiteReferencia.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLimiteReferencia.Location = new System.Drawing.Point(489, 7);
            this.txtLimiteReferencia.Name = "txtLimiteReferencia";
            this.txtLimiteReferencia.Size = new System.Drawing.Size(210, 20);
            this.txtLimiteReferencia.TabIndex = 118;
            this.txtLimiteReferencia.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtLimiteReferencia.Visible = false;
            this.txtLimiteReferencia.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtLimiteReferencia_KeyPress);
            // 
            // rbReferenceDays
            // 
            this.rbReferenceDays.AutoSize = true;
            this.rbReferenceDays.Location = new System.Drawing.Point(332, 7);
            this.rbReferenceDays.Name = "rbReferenceDays";
            this.rbReferenceDays.Size = new System.Drawing.Size(152, 17);
            this.rbReferenceDays.TabIndex = 121;
            this.rbReferenceDays.Tag = "True";
            this.rbReferenceDays.Text = "Número de Dias da Criação";
            this.rbReferenceDays.UseVisualStyleBackColor = true;
            this.rbReferenceDays.CheckedChanged += new System.EventHandler(this.rbReferenceDays_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbEF);
            this.panel1.Controls.Add(this.lbEF);
            this.panel1.Controls.Add(this.chkGroupDocumentsByClient);
            this.panel1.Controls.Add(this.lbDueDateStartOffset);
            this.panel1.Controls.Add(this.nudDueDateFilterStartOffsetValue);
            this.panel1.Controls.Add(this.cbDueDateFilterStartOffsetUnit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(771, 67);
            this.panel1.TabIndex = 126;
            // 
            // cbEF
            // 
            this.cbEF.DisplayMember = "Description";
            this.cbEF.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEF.FormattingEnabled = true;
            this.cbEF.Items.AddRange(new object[] {
            "Nenhum"});
            this.cbEF.Location = new System.Drawing.Point(197, 11);
            this.cbEF.Margin = new System.Windows.Forms.Padding(2);
            this.cbEF.Name = "cbEF";
            this.cbEF.Size = new System.Drawing.Size(278, 21);
            this.cbEF.TabIndex = 114;
            this.cbEF.ValueMember = "ExtraFieldID";
            // 
            // lbEF
            // 
            this.lbEF.AutoSize = true;
            this.lbEF.Location = new System.Drawing.Point(5, 14);
            this.lbEF.Name = "lbEF";
            this.lbEF.Size = new System.Drawing.Size(59, 13);
            this.lbEF.TabIndex = 113;
            this.lbEF.Text = "Campo EF:";
            // 
            // chkGroupDocumentsByClient
            // 
            this.chkGroupDocumentsByClient.AutoSize = true;
            this.chkGroupDocumentsByClient.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkGroupDocumentsByClient.Checked = true;
            this.chkGroupDocumentsByClient.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkGroupDocumentsByClient.Location = new System.Drawing.Point(489, 14);
            this.chkGroupDocumentsByClient.Name = "chkGroupDocumentsByClient";
            this.chkGroupDocumentsByClient.Size = new System.Drawing.Size(179, 17);
            this.chkGroupDocumentsByClient.TabIndex = 122;
            this.chkGroupDocumentsByClient.Text = "Agrupar Documentos Por Cliente";
            this.chkGroupDocumentsByClient.UseVisualStyleBackColor = true;
            // 
            // lbDueDateStartOffset
            // 
            this.lbDueDateStartOffset.Location = new System.Drawing.Point(5, 45);
            this.lbDueDateStartOffset.Name = "lbDueDateStartOffset";
            this.lbDueDateStartOffset.Size = new System.Drawing.Size(186, 14);
            this.lbDueDateStartOffset.TabIndex = 130;
            this.lbDueDateStartOffset.Text = "Data Limite Pagamento:";
            // 
            // nudDueDateFilterStartOffsetValue
            // 
            this.nudDueDateFilterStartOffsetValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.nudDueDateFilterStartOffsetValue.Location = new System.Drawing.Point(197, 41);
            this.nudDueDateFilterStartOffsetValue.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudDueDateFilterStartOffsetValue.Minimum = new decimal(new int[] {
            9999,
            0,
            0,
            -2147483648});
            this.nudDueDateFilterStartOffsetValue.Name = "nudDueDateFilterStartOffsetValue";
            this.nudDueDateFilterStartOffsetValue.Size = new System.Drawing.Size(75, 23);
            this.nudDueDateFilterStartOffsetValue.TabIndex = 131;
            this.nudDueDateFilterStartOffsetValue.Value = new decimal(new int[] {
            20,
            0,
            0,
            -2147483648});
            // 
            // cbDueDateFilterStartOffsetUnit
            // 
            this.cbDueDateFilterStartOffsetUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDueDateFilterStartOffsetUnit.FormattingEnabled = true;
            this.cbDueDateFilterStartOffsetUnit.Items.AddRange(new object[] {
            "Dias",
            "Semanas",
            "Meses"});
            this.cbDueDateFilterStartOffsetUnit.Location = new System.Drawing.Point(278, 42);
            this.cbDueDateFilterStartOffsetUnit.Margin = new System.Windows.Forms.Padding(2);
            this.cbDueDateFilterStartOffsetUnit.Name = "cbDueDateFilterStartOffsetUnit";
            this.cbDueDateFilterStartOffsetUnit.Size = new System.Drawing.Size(198, 21);
            this.cbDueDateFilterStartOffsetUnit.TabIndex = 132;
            // 
            // panelProvider
            // 
            this.panelProvider.AutoScroll = true;
            this.panelProvider.Controls.Add(this.tabControl1);
            this.panelProvider.Controls.Add(this.gbEmails);
            this.panelProvider.Controls.Add(this.gbProviderCommon);
            this.panelProvider.Controls.Add(this.gbProvider);
            this.panelProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProvider.Location = new System.Drawing.Point(0, 0);
            this.panelProvider.Name = "panelProvider";
            this.panelProvider.Size = new System.Drawing.Size(777, 700);
            this.panelProvider.TabIndex = 111;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 423);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(777, 277);
            this.tabControl1.TabIndex = 122;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.settingsDocumentsUC);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(769, 251);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Documentos";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // settingsDocumentsUC
            // 
            this.settingsDocumentsUC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsDocumentsUC.Location = new System.Drawing.Point(2, 2);
            this.settingsDocumentsUC.Margin = new System.Windows.Forms.Padding(2);
            this.settingsDocumentsUC.Name = "settingsDocumentsUC";
            this.settingsDocumentsUC.Provider = default(TelbeLio.Enums.PayProvider);
            this.settingsDocumentsUC.ShowDocOrigem = true;
            this.settingsDocumentsUC.Size = new System.Drawing.Size(765, 247);
            this.settingsDocumentsUC.SmartApp = null;
            this.settingsDocumentsUC.TabIndex = 105;
            this.settingsDocumentsUC.Load += new System.EventHandler(this.Sett_Load);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.pnlProvider);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage2.Size = new System.Drawing.Size(769, 325);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Emails Fornecedores";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // pnlProvider
            // 
            this.pnlProvider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProvider.Location = new System.Drawing.Point(2, 2);
            this.pnlProvider.Margin = new System.Windows.Forms.Padding(2);
            this.pnlProvider.Name = "pnlProvider";
            this.pnlProvider.Size = new System.Drawing.Size(765, 321);
            this.pnlProvider.TabIndex = 99;
            // 
            // gbEmails
            // 
            this.gbEmails.Controls.Add(this.emailSettings);
            this.gbEmails.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbEmails.Location = new System.Drawing.Point(0, 233);
            this.gbEmails.Name = "gbEmails";
            this.gbEmails.Size = new System.Drawing.Size(777, 190);
            this.gbEmails.TabIndex = 119;
            this.gbEmails.TabStop = false;
            this.gbEmails.Text = "Emails";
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
            this.emailSettings.Margin = new System.Windows.Forms.Padding(4);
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
            // gbProvider
            // 
            this.gbProvider.Controls.Add(this.pnlIDInterno);
            this.gbProvider.Controls.Add(this.cbProviders);
            this.gbProvider.Controls.Add(this.chkUmWorkstationPorRIB);
            this.gbProvider.Controls.Add(this.lbProvider);
            this.gbProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbProvider.Location = new System.Drawing.Point(0, 0);
            this.gbProvider.Name = "gbProvider";
            this.gbProvider.Size = new System.Drawing.Size(777, 86);
            this.gbProvider.TabIndex = 118;
            this.gbProvider.TabStop = false;
            this.gbProvider.Text = "Fornecedor";
            // 
            // pnlIDInterno
            // 
            this.pnlIDInterno.Controls.Add(this.lbRedirectUrl);
            this.pnlIDInterno.Controls.Add(this.lbIDInterno);
            this.pnlIDInterno.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlIDInterno.Location = new System.Drawing.Point(554, 16);
            this.pnlIDInterno.Margin = new System.Windows.Forms.Padding(2);
            this.pnlIDInterno.Name = "pnlIDInterno";
            this.pnlIDInterno.Size = new System.Drawing.Size(220, 67);
            this.pnlIDInterno.TabIndex = 113;
            // 
            // lbRedirectUrl
            // 
            this.lbRedirectUrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbRedirectUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbRedirectUrl.ForeColor = System.Drawing.Color.Blue;
            this.lbRedirectUrl.Location = new System.Drawing.Point(0, 33);
            this.lbRedirectUrl.Name = "lbRedirectUrl";
            this.lbRedirectUrl.Size = new System.Drawing.Size(220, 34);
            this.lbRedirectUrl.TabIndex = 105;
            this.lbRedirectUrl.Text = "Pagamentos Online";
            this.lbRedirectUrl.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbIDInterno
            // 
            this.lbIDInterno.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbIDInterno.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbIDInterno.Location = new System.Drawing.Point(0, 0);
            this.lbIDInterno.Name = "lbIDInterno";
            this.lbIDInterno.Size = new System.Drawing.Size(220, 33);
            this.lbIDInterno.TabIndex = 104;
            this.lbIDInterno.Text = "Todas as Entidades";
            this.lbIDInterno.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbProviders
            // 
            this.cbProviders.DisplayMember = "Description";
            this.cbProviders.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProviders.FormattingEnabled = true;
            this.cbProviders.Items.AddRange(new object[] {
            "Nenhum",
            "Easypay",
            "Sibs"});
            this.cbProviders.Location = new System.Drawing.Point(138, 36);
            this.cbProviders.Margin = new System.Windows.Forms.Padding(2);
            this.cbProviders.Name = "cbProviders";
            this.cbProviders.Size = new System.Drawing.Size(146, 21);
            this.cbProviders.TabIndex = 109;
            this.cbProviders.ValueMember = "ExtraFieldID";
            this.cbProviders.SelectedIndexChanged += new System.EventHandler(this.CbProviders_SelectedIndexChanged);
            // 
            // chkUmWorkstationPorRIB
            // 
            this.chkUmWorkstationPorRIB.AutoSize = true;
            this.chkUmWorkstationPorRIB.Location = new System.Drawing.Point(288, 38);
            this.chkUmWorkstationPorRIB.Name = "chkUmWorkstationPorRIB";
            this.chkUmWorkstationPorRIB.Size = new System.Drawing.Size(269, 17);
            this.chkUmWorkstationPorRIB.TabIndex = 110;
            this.chkUmWorkstationPorRIB.Text = "Criar Uma Referência Multibanco Por Condição de Pag.";
            this.chkUmWorkstationPorRIB.UseVisualStyleBackColor = true;
            this.chkUmWorkstationPorRIB.CheckedChanged += new System.EventHandler(this.pnlUmWorkstationPorCondicaoPagamentoRIB_CheckedChanged);
            // 
            // lbProvider
            // 
            this.lbProvider.AutoSize = true;
            this.lbProvider.Location = new System.Drawing.Point(8, 38);
            this.lbProvider.Name = "lbProvider";
            this.lbProvider.Size = new System.Drawing.Size(50, 13);
            this.lbProvider.TabIndex = 108;
            this.lbProvider.Text = "Fornecedor:";
            // 
            // MBUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelProvider);
            this.Name = "MBUC";
            this.Size = new System.Drawing.Size(777, 700);
            this.Load += new System.EventHandler(this.Sett_MB_Load);
            this.gbProviderCommon.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDueDateFilterStartOffsetValue)).EndInit();
            this.panelProvider.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.gbEmails.ResumeLayout(false);
            this.gbProvider.ResumeLayout(false);
            this.gbProvider.PerformLayout();
            this.pnlIDInterno.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.CheckBox chkUmWorkstationPorRIB;
        private System.Windows.Forms.ComboBox cbProviders;
        private System.Windows.Forms.Label lbProvider;
        private System.Windows.Forms.Label lbIDInterno;
        private System.Windows.Forms.GroupBox gbProviderCommon;
        private System.Windows.Forms.Panel panelProvider;
        private System.Windows.Forms.ComboBox cbEF;
        private System.Windows.Forms.Label lbEF;
        private SettingsDocumentsUC settingsDocumentsUC;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtLimiteReferencia;
        private System.Windows.Forms.RadioButton rbReferenceDays;
        private System.Windows.Forms.RadioButton rbReferenceDate;
        private System.Windows.Forms.Label lbIdLimiteReferencia;
        private System.Windows.Forms.GroupBox gbProvider;
        private System.Windows.Forms.GroupBox gbEmails;
        private EmailSettings emailSettings;
        private System.Windows.Forms.Panel pnlIDInterno;
        private System.Windows.Forms.Label lbRedirectUrl;
        private System.Windows.Forms.RadioButton rbReferenciaMecanografica;
        private System.Windows.Forms.RadioButton rbReferenciaAleatoria;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lbIDInterno2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel pnlProvider;
        private System.Windows.Forms.CheckBox chkGroupDocumentsByClient;
        private System.Windows.Forms.Label lbDueDateStartOffset;
        private System.Windows.Forms.NumericUpDown nudDueDateFilterStartOffsetValue;
        private System.Windows.Forms.ComboBox cbDueDateFilterStartOffsetUnit;
    }
}
