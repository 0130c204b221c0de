namespace TelbeLio.Sage50c.Forms.UserControls
{
    partial class NewDossierGrid
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.panTitle = new System.Windows.Forms.Panel();
            this.panGrid = new System.Windows.Forms.Panel();
            this._flexGrid = new C1.Win.FlexGrid.C1FlexGrid();
            this.panTitle.SuspendLayout();
            this.panGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._flexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(this.lblTitle.Font.FontFamily, 9F);
            this.lblTitle.Location = new System.Drawing.Point(3, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(251, 15);
            this.lblTitle.TabIndex = 1;
            // 
            // panTitle
            // 
            this.panTitle.Controls.Add(this.lblTitle);
            this.panTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTitle.Location = new System.Drawing.Point(0, 0);
            this.panTitle.Name = "panTitle";
            this.panTitle.Size = new System.Drawing.Size(481, 24);
            this.panTitle.TabIndex = 2;
            // 
            // panGrid
            // 
            this.panGrid.Controls.Add(this._flexGrid);
            this.panGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panGrid.Location = new System.Drawing.Point(0, 24);
            this.panGrid.Name = "panGrid";
            this.panGrid.Size = new System.Drawing.Size(481, 398);
            this.panGrid.TabIndex = 3;
            // 
            // _flexGrid
            // 
            this._flexGrid.BackColor = System.Drawing.Color.White;
            this._flexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flexGrid.Location = new System.Drawing.Point(0, 0);
            this._flexGrid.Name = "_flexGrid";
            this._flexGrid.Size = new System.Drawing.Size(481, 398);
            this._flexGrid.TabIndex = 0;
            this._flexGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flexGrid_MouseDown);
            this._flexGrid.AfterEdit += new C1.Win.FlexGrid.RowColEventHandler(this.flexGrid_AfterEdit);
            // 
            // NewDossierGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panGrid);
            this.Controls.Add(this.panTitle);
            this.Name = "NewDossierGrid";
            this.Size = new System.Drawing.Size(481, 422);
            this.panTitle.ResumeLayout(false);
            this.panTitle.PerformLayout();
            this.panGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._flexGrid)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panTitle;
        private System.Windows.Forms.Panel panGrid;
        private C1.Win.FlexGrid.C1FlexGrid _flexGrid;
    }
}
