namespace TelbeLio.Sage50c.Forms
{
    partial class FormCustomerTab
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.grpSepaMandate = new System.Windows.Forms.GroupBox();
            this.chkPaymentMandate = new System.Windows.Forms.CheckBox();
            this.cboBankAccounts = new System.Windows.Forms.ComboBox();
            this.lblBankAccount = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.lblReference = new System.Windows.Forms.Label();
            this.lblDateOfSignature = new System.Windows.Forms.Label();
            this.txtSepaMandateReference = new System.Windows.Forms.TextBox();
            this.lblIdentifierType = new System.Windows.Forms.Label();
            this.cboCustomerType = new System.Windows.Forms.ComboBox();
            this.cboIdentifierType = new System.Windows.Forms.ComboBox();
            this.lblCustomerType = new System.Windows.Forms.Label();
            this.grpSepaMandate.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSepaMandate
            // 
            this.grpSepaMandate.Controls.Add(this.chkPaymentMandate);
            this.grpSepaMandate.Controls.Add(this.cboBankAccounts);
            this.grpSepaMandate.Controls.Add(this.lblBankAccount);
            this.grpSepaMandate.Controls.Add(this.dtpDate);
            this.grpSepaMandate.Controls.Add(this.lblReference);
            this.grpSepaMandate.Controls.Add(this.lblDateOfSignature);
            this.grpSepaMandate.Controls.Add(this.txtSepaMandateReference);
            this.grpSepaMandate.Controls.Add(this.lblIdentifierType);
            this.grpSepaMandate.Controls.Add(this.cboCustomerType);
            this.grpSepaMandate.Controls.Add(this.cboIdentifierType);
            this.grpSepaMandate.Controls.Add(this.lblCustomerType);
            this.grpSepaMandate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSepaMandate.Location = new System.Drawing.Point(0, 0);
            this.grpSepaMandate.Name = "grpSepaMandate";
            this.grpSepaMandate.Size = new System.Drawing.Size(671, 198);
            this.grpSepaMandate.TabIndex = 33;
            this.grpSepaMandate.TabStop = false;
            this.grpSepaMandate.Text = "SEPA Mandate";
            // 
            // chkPaymentMandate
            // 
            this.chkPaymentMandate.AutoSize = true;
            this.chkPaymentMandate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.chkPaymentMandate.Location = new System.Drawing.Point(17, 140);
            this.chkPaymentMandate.Name = "chkPaymentMandate";
            this.chkPaymentMandate.Size = new System.Drawing.Size(265, 24);
            this.chkPaymentMandate.TabIndex = 5;
            this.chkPaymentMandate.Text = "Active payment mandate";
            this.chkPaymentMandate.UseVisualStyleBackColor = true;
            this.chkPaymentMandate.CheckedChanged += new System.EventHandler(this.ChkPaymentMandate_CheckedChanged);
            // 
            // cboBankAccounts
            // 
            this.cboBankAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBankAccounts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBankAccounts.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cboBankAccounts.FormattingEnabled = true;
            this.cboBankAccounts.Location = new System.Drawing.Point(164, 28);
            this.cboBankAccounts.Name = "cboBankAccounts";
            this.cboBankAccounts.Size = new System.Drawing.Size(494, 28);
            this.cboBankAccounts.TabIndex = 0;
            // 
            // lblBankAccount
            // 
            this.lblBankAccount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblBankAccount.Location = new System.Drawing.Point(17, 28);
            this.lblBankAccount.Name = "lblBankAccount";
            this.lblBankAccount.Size = new System.Drawing.Size(110, 25);
            this.lblBankAccount.TabIndex = 15;
            this.lblBankAccount.Text = "Bank account";
            this.lblBankAccount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpDate
            // 
            this.dtpDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpDate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDate.Location = new System.Drawing.Point(508, 67);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(150, 27);
            this.dtpDate.TabIndex = 2;
            // 
            // lblReference
            // 
            this.lblReference.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblReference.Location = new System.Drawing.Point(17, 67);
            this.lblReference.Name = "lblReference";
            this.lblReference.Size = new System.Drawing.Size(113, 25);
            this.lblReference.TabIndex = 17;
            this.lblReference.Text = "Reference";
            this.lblReference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDateOfSignature
            // 
            this.lblDateOfSignature.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDateOfSignature.Location = new System.Drawing.Point(374, 66);
            this.lblDateOfSignature.Name = "lblDateOfSignature";
            this.lblDateOfSignature.Size = new System.Drawing.Size(113, 25);
            this.lblDateOfSignature.TabIndex = 32;
            this.lblDateOfSignature.Text = "Signature date";
            this.lblDateOfSignature.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSepaMandateReference
            // 
            this.txtSepaMandateReference.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtSepaMandateReference.Location = new System.Drawing.Point(164, 67);
            this.txtSepaMandateReference.Name = "txtSepaMandateReference";
            this.txtSepaMandateReference.Size = new System.Drawing.Size(137, 27);
            this.txtSepaMandateReference.TabIndex = 1;
            // 
            // lblIdentifierType
            // 
            this.lblIdentifierType.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblIdentifierType.Location = new System.Drawing.Point(374, 110);
            this.lblIdentifierType.Name = "lblIdentifierType";
            this.lblIdentifierType.Size = new System.Drawing.Size(128, 25);
            this.lblIdentifierType.TabIndex = 26;
            this.lblIdentifierType.Text = "Identifier type";
            this.lblIdentifierType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboCustomerType
            // 
            this.cboCustomerType.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cboCustomerType.FormattingEnabled = true;
            this.cboCustomerType.Items.AddRange(new object[] {
            "Consumer",
            "Business",
            "Public entity",
            "Other"});
            this.cboCustomerType.Location = new System.Drawing.Point(164, 109);
            this.cboCustomerType.Name = "cboCustomerType";
            this.cboCustomerType.Size = new System.Drawing.Size(137, 28);
            this.cboCustomerType.TabIndex = 3;
            // 
            // cboIdentifierType
            // 
            this.cboIdentifierType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboIdentifierType.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cboIdentifierType.FormattingEnabled = true;
            this.cboIdentifierType.Items.AddRange(new object[] {
            "Tax number",
            "Other"});
            this.cboIdentifierType.Location = new System.Drawing.Point(508, 110);
            this.cboIdentifierType.Name = "cboIdentifierType";
            this.cboIdentifierType.Size = new System.Drawing.Size(150, 28);
            this.cboIdentifierType.TabIndex = 4;
            // 
            // lblCustomerType
            // 
            this.lblCustomerType.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblCustomerType.Location = new System.Drawing.Point(17, 107);
            this.lblCustomerType.Name = "lblCustomerType";
            this.lblCustomerType.Size = new System.Drawing.Size(113, 25);
            this.lblCustomerType.TabIndex = 20;
            this.lblCustomerType.Text = "Customer type";
            this.lblCustomerType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormCustomerTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(671, 198);
            this.ControlBox = false;
            this.Controls.Add(this.grpSepaMandate);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormCustomerTab";
            this.Text = "FormCustomerTab";
            this.grpSepaMandate.ResumeLayout(false);
            this.grpSepaMandate.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpSepaMandate;
        private System.Windows.Forms.CheckBox chkPaymentMandate;
        private System.Windows.Forms.ComboBox cboBankAccounts;
        private System.Windows.Forms.Label lblBankAccount;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label lblReference;
        private System.Windows.Forms.Label lblDateOfSignature;
        private System.Windows.Forms.TextBox txtSepaMandateReference;
        private System.Windows.Forms.Label lblIdentifierType;
        private System.Windows.Forms.ComboBox cboCustomerType;
        private System.Windows.Forms.ComboBox cboIdentifierType;
        private System.Windows.Forms.Label lblCustomerType;
    }
}
