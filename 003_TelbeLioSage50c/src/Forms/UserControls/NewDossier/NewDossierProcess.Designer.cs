namespace TelbeLio.Sage50c.Forms.UserControls.NewDossier
{
    partial class NewDossierProcess
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.panelMain = new System.Windows.Forms.Panel();
            this.tboxProcessLog = new System.Windows.Forms.TextBox();
            this.progressBarDownload = new System.Windows.Forms.ProgressBar();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tboxProcessLog);
            this.panelMain.Controls.Add(this.progressBarDownload);
            this.panelMain.Controls.Add(this.panelHeader);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(437, 399);
            this.panelMain.TabIndex = 11;
            // 
            // tboxProcessLog
            // 
            this.tboxProcessLog.BackColor = System.Drawing.Color.White;
            this.tboxProcessLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tboxProcessLog.Location = new System.Drawing.Point(0, 47);
            this.tboxProcessLog.Multiline = true;
            this.tboxProcessLog.Name = "tboxProcessLog";
            this.tboxProcessLog.ReadOnly = true;
            this.tboxProcessLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tboxProcessLog.Size = new System.Drawing.Size(437, 352);
            this.tboxProcessLog.TabIndex = 7;
            // 
            // progressBarDownload
            // 
            this.progressBarDownload.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBarDownload.Location = new System.Drawing.Point(0, 24);
            this.progressBarDownload.Name = "progressBarDownload";
            this.progressBarDownload.Size = new System.Drawing.Size(437, 23);
            this.progressBarDownload.TabIndex = 10;
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.labelTitle);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(437, 24);
            this.panelHeader.TabIndex = 9;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.labelTitle.Location = new System.Drawing.Point(3, 5);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(146, 15);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "Registo do processamento";
            // 
            // NewDossierProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.HeaderText = "Processamento";
            this.Name = "NewDossierProcess";
            this.Size = new System.Drawing.Size(437, 399);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.TextBox tboxProcessLog;
        private System.Windows.Forms.ProgressBar progressBarDownload;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label labelTitle;
    }
}
