using App.Documents;

namespace TelbeLio.Sage50c.Forms
{
    partial class FormSendEmailTest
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
            this.components = new System.ComponentModel.Container();
            this.lblDeliveryDate = new System.Windows.Forms.Label();
            this.dtpDeliveryDate = new System.Windows.Forms.DateTimePicker();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.lblToEmail = new System.Windows.Forms.Label();
            this.txtToEmail = new SmartFramework.Sage50c.Views.Component.TextBox(this.components);
            this.lblOrderId = new System.Windows.Forms.Label();
            this.txtOrderId = new System.Windows.Forms.TextBox();
            this.txtItems = new System.Windows.Forms.TextBox();
            this.lblItems = new System.Windows.Forms.Label();
            this.lblEmailSubject = new System.Windows.Forms.Label();
            this.txtEmailSubject = new SmartFramework.Sage50c.Views.Component.TextBox(this.components);
            this.chkUseQuery = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblDeliveryDate
            // 
            this.lblDeliveryDate.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblDeliveryDate.Location = new System.Drawing.Point(8, 39);
            this.lblDeliveryDate.Name = StringResources.ReadString(16417);
            this.lblDeliveryDate.Size = new System.Drawing.Size(90, 24);
            this.lblDeliveryDate.TabIndex = 68;
            this.lblDeliveryDate.Text = StringResources.ReadString(16430);
            this.lblDeliveryDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtpDeliveryDate
            // 
            this.dtpDeliveryDate.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.dtpDeliveryDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDeliveryDate.Location = new System.Drawing.Point(145, 40);
            this.dtpDeliveryDate.Name = StringResources.ReadString(16459);
            this.dtpDeliveryDate.Size = new System.Drawing.Size(201, 23);
            this.dtpDeliveryDate.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(512, 101);
            this.btnClose.Name = StringResources.ReadString(15823);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = StringResources.ReadString(15842);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(593, 101);
            this.btnSend.Name = StringResources.ReadString(15859);
            this.btnSend.Size = new System.Drawing.Size(75, 23);
            this.btnSend.TabIndex = 6;
            this.btnSend.Text = StringResources.ReadString(15870);
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // lblToEmail
            // 
            this.lblToEmail.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblToEmail.Location = new System.Drawing.Point(352, 39);
            this.lblToEmail.Name = StringResources.ReadString(13467);
            this.lblToEmail.Size = new System.Drawing.Size(90, 24);
            this.lblToEmail.TabIndex = 73;
            this.lblToEmail.Text = StringResources.ReadString(16076);
            this.lblToEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtToEmail
            // 
            this.txtToEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtToEmail.Cue = "";
            this.txtToEmail.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.txtToEmail.Location = new System.Drawing.Point(531, 40);
            this.txtToEmail.Name = StringResources.ReadString(16089);
            this.txtToEmail.Size = new System.Drawing.Size(137, 23);
            this.txtToEmail.TabIndex = 2;
            this.txtToEmail.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToEmail_KeyDown);
            // 
            // lblOrderId
            // 
            this.lblOrderId.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblOrderId.Location = new System.Drawing.Point(8, 66);
            this.lblOrderId.Name = StringResources.ReadString(13941);
            this.lblOrderId.Size = new System.Drawing.Size(90, 24);
            this.lblOrderId.TabIndex = 74;
            this.lblOrderId.Text = StringResources.ReadString(16484);
            this.lblOrderId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtOrderId
            // 
            this.txtOrderId.Location = new System.Drawing.Point(145, 69);
            this.txtOrderId.Name = StringResources.ReadString(16149);
            this.txtOrderId.Size = new System.Drawing.Size(201, 20);
            this.txtOrderId.TabIndex = 3;
            this.txtOrderId.Text = StringResources.ReadString(3497);
            // 
            // txtItems
            // 
            this.txtItems.Location = new System.Drawing.Point(531, 69);
            this.txtItems.Name = StringResources.ReadString(16507);
            this.txtItems.Size = new System.Drawing.Size(137, 20);
            this.txtItems.TabIndex = 4;
            this.txtItems.Text = StringResources.ReadString(3497);
            // 
            // lblItems
            // 
            this.lblItems.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblItems.Location = new System.Drawing.Point(352, 66);
            this.lblItems.Name = StringResources.ReadString(16554);
            this.lblItems.Size = new System.Drawing.Size(173, 24);
            this.lblItems.TabIndex = 76;
            this.lblItems.Text = StringResources.ReadString(16567);
            this.lblItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEmailSubject
            // 
            this.lblEmailSubject.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lblEmailSubject.Location = new System.Drawing.Point(8, 9);
            this.lblEmailSubject.Name = StringResources.ReadString(16174);
            this.lblEmailSubject.Size = new System.Drawing.Size(90, 24);
            this.lblEmailSubject.TabIndex = 78;
            this.lblEmailSubject.Text = StringResources.ReadString(16187);
            this.lblEmailSubject.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEmailSubject
            // 
            this.txtEmailSubject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmailSubject.Cue = "";
            this.txtEmailSubject.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.txtEmailSubject.Location = new System.Drawing.Point(145, 11);
            this.txtEmailSubject.Name = StringResources.ReadString(16202);
            this.txtEmailSubject.Size = new System.Drawing.Size(523, 23);
            this.txtEmailSubject.TabIndex = 0;
            // 
            // chkUseQuery
            // 
            this.chkUseQuery.AutoSize = true;
            this.chkUseQuery.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.chkUseQuery.Location = new System.Drawing.Point(8, 105);
            this.chkUseQuery.Name = StringResources.ReadString(16221);
            this.chkUseQuery.Size = new System.Drawing.Size(115, 19);
            this.chkUseQuery.TabIndex = 7;
            this.chkUseQuery.Text = StringResources.ReadString(16242);
            this.chkUseQuery.UseVisualStyleBackColor = true;
            this.chkUseQuery.CheckedChanged += new System.EventHandler(this.chkUseQuery_CheckedChanged);
            // 
            // FormSendEmailTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 136);
            this.Controls.Add(this.chkUseQuery);
            this.Controls.Add(this.txtEmailSubject);
            this.Controls.Add(this.lblEmailSubject);
            this.Controls.Add(this.txtItems);
            this.Controls.Add(this.lblItems);
            this.Controls.Add(this.txtOrderId);
            this.Controls.Add(this.lblOrderId);
            this.Controls.Add(this.lblToEmail);
            this.Controls.Add(this.txtToEmail);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.lblDeliveryDate);
            this.Controls.Add(this.dtpDeliveryDate);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.ReadString(16618);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.ReadString(16033);
            this.Load += new System.EventHandler(this.FormSendEmailTest_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblDeliveryDate;
        private System.Windows.Forms.DateTimePicker dtpDeliveryDate;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSend;
        private SmartFramework.Sage50c.Views.Component.TextBox txtToEmail;
        private System.Windows.Forms.Label lblToEmail;
        private System.Windows.Forms.Label lblOrderId;
        private System.Windows.Forms.TextBox txtOrderId;
        private System.Windows.Forms.TextBox txtItems;
        private System.Windows.Forms.Label lblItems;
        private System.Windows.Forms.Label lblEmailSubject;
        private SmartFramework.Sage50c.Views.Component.TextBox txtEmailSubject;
        private System.Windows.Forms.CheckBox chkUseQuery;
    }
}
