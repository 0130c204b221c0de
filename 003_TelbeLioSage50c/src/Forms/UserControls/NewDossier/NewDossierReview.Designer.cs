namespace TelbeLio.Sage50c.Forms.UserControls.NewDossier
{
    partial class NewDossierReview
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDossierReview));
            this.lblDescriptionTitle = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblTotalTitle = new System.Windows.Forms.Label();
            this.lblDocuments = new System.Windows.Forms.Label();
            this.lblDocumentsTitle = new System.Windows.Forms.Label();
            this.lblDebitDateTitle = new System.Windows.Forms.Label();
            this.lblDebitDate = new System.Windows.Forms.Label();
            this.FlexGrid = new C1.Win.FlexGrid.C1FlexGrid();
            this.pnlGrid.SuspendLayout();
            this.pnlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FlexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescriptionTitle
            // 
            this.lblDescriptionTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDescriptionTitle.Location = new System.Drawing.Point(9, 59);
            this.lblDescriptionTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDescriptionTitle.Name = "lblDescriptionTitle";
            this.lblDescriptionTitle.Size = new System.Drawing.Size(140, 25);
            this.lblDescriptionTitle.TabIndex = 62;
            this.lblDescriptionTitle.Text = "Description:";
            this.lblDescriptionTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDescription.Location = new System.Drawing.Point(175, 59);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(404, 25);
            this.lblDescription.TabIndex = 63;
            this.lblDescription.Text = "-";
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.FlexGrid);
            this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrid.Location = new System.Drawing.Point(0, 146);
            this.pnlGrid.Margin = new System.Windows.Forms.Padding(4);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(583, 345);
            this.pnlGrid.TabIndex = 65;
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblHeader.Location = new System.Drawing.Point(9, 4);
            this.lblHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(570, 30);
            this.lblHeader.TabIndex = 66;
            this.lblHeader.Text = "Review the new dossier:";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblTotal);
            this.pnlTop.Controls.Add(this.lblTotalTitle);
            this.pnlTop.Controls.Add(this.lblDocuments);
            this.pnlTop.Controls.Add(this.lblDocumentsTitle);
            this.pnlTop.Controls.Add(this.lblDebitDateTitle);
            this.pnlTop.Controls.Add(this.lblDebitDate);
            this.pnlTop.Controls.Add(this.lblHeader);
            this.pnlTop.Controls.Add(this.lblDescriptionTitle);
            this.pnlTop.Controls.Add(this.lblDescription);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(583, 146);
            this.pnlTop.TabIndex = 67;
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotal.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblTotal.Location = new System.Drawing.Point(175, 109);
            this.lblTotal.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(404, 25);
            this.lblTotal.TabIndex = 72;
            this.lblTotal.Text = "-";
            this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTotalTitle
            // 
            this.lblTotalTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblTotalTitle.Location = new System.Drawing.Point(9, 109);
            this.lblTotalTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTotalTitle.Name = "lblTotalTitle";
            this.lblTotalTitle.Size = new System.Drawing.Size(140, 25);
            this.lblTotalTitle.TabIndex = 71;
            this.lblTotalTitle.Text = "Total:";
            this.lblTotalTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDocuments
            // 
            this.lblDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDocuments.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDocuments.Location = new System.Drawing.Point(175, 84);
            this.lblDocuments.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDocuments.Name = "lblDocuments";
            this.lblDocuments.Size = new System.Drawing.Size(404, 25);
            this.lblDocuments.TabIndex = 70;
            this.lblDocuments.Text = "-";
            this.lblDocuments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDocumentsTitle
            // 
            this.lblDocumentsTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDocumentsTitle.Location = new System.Drawing.Point(9, 84);
            this.lblDocumentsTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDocumentsTitle.Name = "lblDocumentsTitle";
            this.lblDocumentsTitle.Size = new System.Drawing.Size(140, 25);
            this.lblDocumentsTitle.TabIndex = 69;
            this.lblDocumentsTitle.Text = "Documents:";
            this.lblDocumentsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDebitDateTitle
            // 
            this.lblDebitDateTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDebitDateTitle.Location = new System.Drawing.Point(9, 34);
            this.lblDebitDateTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDebitDateTitle.Name = "lblDebitDateTitle";
            this.lblDebitDateTitle.Size = new System.Drawing.Size(140, 25);
            this.lblDebitDateTitle.TabIndex = 67;
            this.lblDebitDateTitle.Text = "Debit date:";
            this.lblDebitDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDebitDate
            // 
            this.lblDebitDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDebitDate.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblDebitDate.Location = new System.Drawing.Point(175, 34);
            this.lblDebitDate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDebitDate.Name = "lblDebitDate";
            this.lblDebitDate.Size = new System.Drawing.Size(404, 25);
            this.lblDebitDate.TabIndex = 68;
            this.lblDebitDate.Text = "-";
            this.lblDebitDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FlexGrid
            // 
            this.FlexGrid.BackColor = System.Drawing.Color.White;
            this.FlexGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FlexGrid.Location = new System.Drawing.Point(0, 0);
            this.FlexGrid.Name = "FlexGrid";
            this.FlexGrid.Size = new System.Drawing.Size(583, 345);
            this.FlexGrid.StyleInfo = resources.GetString("FlexGrid.StyleInfo");
            this.FlexGrid.TabIndex = 65;
            // 
            // NewDossierReview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.pnlTop);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "NewDossierReview";
            this.Size = new System.Drawing.Size(583, 491);
            this.Load += new System.EventHandler(this.NewDossierReview_Load);
            this.pnlGrid.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FlexGrid)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lblDescriptionTitle;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblDebitDateTitle;
        private System.Windows.Forms.Label lblDebitDate;
        private System.Windows.Forms.Label lblDocuments;
        private System.Windows.Forms.Label lblDocumentsTitle;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblTotalTitle;
        private C1.Win.FlexGrid.C1FlexGrid FlexGrid;
    }
}
