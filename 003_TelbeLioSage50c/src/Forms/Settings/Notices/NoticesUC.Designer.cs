using App.Documents;

namespace TelbeLio.Sage50c.Forms.Settings.Notices
{
    partial class NoticesUC
    {
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxActive = new System.Windows.Forms.CheckBox();
            this.ProfileNameText = new System.Windows.Forms.TextBox();
            this.labelProfileName = new System.Windows.Forms.Label();
            this.comboBoxNoticeType = new SmartFramework.Sage50c.Views.Component.ComboBox(this.components);
            this.labelNoticeType = new System.Windows.Forms.Label();
            this.noticesUcEmail1 = new NoticesUCEmail();
            this.panelMain = new System.Windows.Forms.Panel();
            this.groupBoxCertificate = new System.Windows.Forms.GroupBox();
            this.groupBoxProfile = new System.Windows.Forms.GroupBox();
            this.ProfileIDtext = new System.Windows.Forms.TextBox();
            this.labelProfileID = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.groupBoxCertificate.SuspendLayout();
            this.groupBoxProfile.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxActive
            // 
            this.checkBoxActive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxActive.Location = new System.Drawing.Point(16, 29);
            this.checkBoxActive.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxActive.Name = StringResources.ReadString(47283);
            this.checkBoxActive.Size = new System.Drawing.Size(196, 30);
            this.checkBoxActive.TabIndex = 0;
            this.checkBoxActive.Text = StringResources.ReadString(47300);
            this.checkBoxActive.UseVisualStyleBackColor = true;
            this.checkBoxActive.CheckedChanged += new System.EventHandler(this._CheckedChanged);
            // 
            // ProfileNameText
            // 
            this.ProfileNameText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ProfileNameText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ProfileNameText.Font = new System.Drawing.Font(StringResources.ReadString(18310), 8.25f);
            this.ProfileNameText.Location = new System.Drawing.Point(710, 32);
            this.ProfileNameText.Margin = new System.Windows.Forms.Padding(4);
            this.ProfileNameText.Name = StringResources.ReadString(47311);
            this.ProfileNameText.Size = new System.Drawing.Size(460, 23);
            this.ProfileNameText.TabIndex = 131;
            // 
            // labelProfileName
            // 
            this.labelProfileName.AutoSize = true;
            this.labelProfileName.Font = new System.Drawing.Font(StringResources.ReadString(18310), 8.25f);
            this.labelProfileName.Location = new System.Drawing.Point(597, 35);
            this.labelProfileName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelProfileName.Name = StringResources.ReadString(16174);
            this.labelProfileName.Size = new System.Drawing.Size(105, 17);
            this.labelProfileName.TabIndex = 132;
            this.labelProfileName.Text = StringResources.ReadString(47334);
            // 
            // comboBoxNoticeType
            // 
            this.comboBoxNoticeType.AddEmptyLine = false;
            this.comboBoxNoticeType.AddEmptyLineText = "";
            this.comboBoxNoticeType.AddEmptyLineValue = -1;
            this.comboBoxNoticeType.FormattingEnabled = true;
            this.comboBoxNoticeType.Items.AddRange(new object[] {
            StringResources.ReadString(47365),
            StringResources.ReadString(47380)});
            this.comboBoxNoticeType.LoadOnInitialize = true;
            this.comboBoxNoticeType.Location = new System.Drawing.Point(349, 32);
            this.comboBoxNoticeType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboBoxNoticeType.Name = StringResources.ReadString(47399);
            this.comboBoxNoticeType.Size = new System.Drawing.Size(136, 24);
            this.comboBoxNoticeType.TabIndex = 1;
            this.comboBoxNoticeType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxNoticeType_SelectionChangeCommitted);
            // 
            // labelNoticeType
            // 
            this.labelNoticeType.AutoSize = true;
            this.labelNoticeType.Location = new System.Drawing.Point(230, 35);
            this.labelNoticeType.Name = StringResources.ReadString(47424);
            this.labelNoticeType.Size = new System.Drawing.Size(95, 16);
            this.labelNoticeType.TabIndex = 0;
            this.labelNoticeType.Text = StringResources.ReadString(47445);
            // 
            // noticesUcEmail1
            // 
            this.noticesUcEmail1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noticesUcEmail1.Enabled = false;
            this.noticesUcEmail1.Location = new System.Drawing.Point(4, 19);
            this.noticesUcEmail1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.noticesUcEmail1.Name = StringResources.ReadString(47474);
            this.noticesUcEmail1.NoticeSettingsModel = null;
            this.noticesUcEmail1.Size = new System.Drawing.Size(1169, 758);
            this.noticesUcEmail1.SmartApp = null;
            this.noticesUcEmail1.TabIndex = 0;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.groupBoxCertificate);
            this.panelMain.Controls.Add(this.groupBoxProfile);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4);
            this.panelMain.Name = StringResources.ReadString(13652);
            this.panelMain.Size = new System.Drawing.Size(1177, 855);
            this.panelMain.TabIndex = 122;
            // 
            // groupBoxCertificate
            // 
            this.groupBoxCertificate.Controls.Add(this.noticesUcEmail1);
            this.groupBoxCertificate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxCertificate.Location = new System.Drawing.Point(0, 74);
            this.groupBoxCertificate.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxCertificate.Name = StringResources.ReadString(47495);
            this.groupBoxCertificate.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxCertificate.Size = new System.Drawing.Size(1177, 781);
            this.groupBoxCertificate.TabIndex = 120;
            this.groupBoxCertificate.TabStop = false;
            this.groupBoxCertificate.Text = StringResources.ReadString(16076);
            // 
            // groupBoxProfile
            // 
            this.groupBoxProfile.Controls.Add(this.ProfileIDtext);
            this.groupBoxProfile.Controls.Add(this.labelProfileID);
            this.groupBoxProfile.Controls.Add(this.ProfileNameText);
            this.groupBoxProfile.Controls.Add(this.checkBoxActive);
            this.groupBoxProfile.Controls.Add(this.labelProfileName);
            this.groupBoxProfile.Controls.Add(this.comboBoxNoticeType);
            this.groupBoxProfile.Controls.Add(this.labelNoticeType);
            this.groupBoxProfile.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxProfile.Location = new System.Drawing.Point(0, 0);
            this.groupBoxProfile.Name = StringResources.ReadString(47534);
            this.groupBoxProfile.Size = new System.Drawing.Size(1177, 74);
            this.groupBoxProfile.TabIndex = 121;
            this.groupBoxProfile.TabStop = false;
            this.groupBoxProfile.Text = StringResources.ReadString(25618);
            // 
            // ProfileIDtext
            // 
            this.ProfileIDtext.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ProfileIDtext.Enabled = false;
            this.ProfileIDtext.Font = new System.Drawing.Font(StringResources.ReadString(18310), 8.25f);
            this.ProfileIDtext.Location = new System.Drawing.Point(532, 32);
            this.ProfileIDtext.Margin = new System.Windows.Forms.Padding(4);
            this.ProfileIDtext.Name = StringResources.ReadString(47553);
            this.ProfileIDtext.ReadOnly = true;
            this.ProfileIDtext.Size = new System.Drawing.Size(57, 23);
            this.ProfileIDtext.TabIndex = 134;
            // 
            // labelProfileID
            // 
            this.labelProfileID.AutoSize = true;
            this.labelProfileID.Location = new System.Drawing.Point(505, 36);
            this.labelProfileID.Name = StringResources.ReadString(13467);
            this.labelProfileID.Size = new System.Drawing.Size(20, 16);
            this.labelProfileID.TabIndex = 133;
            this.labelProfileID.Text = StringResources.ReadString(5913);
            // 
            // NoticesUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = StringResources.ReadString(47562);
            this.Size = new System.Drawing.Size(1177, 855);
            this.Load += new System.EventHandler(this.UserControl1_Load);
            this.panelMain.ResumeLayout(false);
            this.groupBoxCertificate.ResumeLayout(false);
            this.groupBoxProfile.ResumeLayout(false);
            this.groupBoxProfile.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private SmartFramework.Sage50c.Views.Component.ComboBox comboBoxNoticeType;
        private System.Windows.Forms.Label labelNoticeType;
        private NoticesUCEmail noticesUcEmail1;
        private System.Windows.Forms.CheckBox checkBoxActive;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.GroupBox groupBoxCertificate;
        private System.Windows.Forms.TextBox ProfileNameText;
        private System.Windows.Forms.Label labelProfileName;
        private System.Windows.Forms.GroupBox groupBoxProfile;
        private System.Windows.Forms.TextBox ProfileIDtext;
        private System.Windows.Forms.Label labelProfileID;
    }
}
