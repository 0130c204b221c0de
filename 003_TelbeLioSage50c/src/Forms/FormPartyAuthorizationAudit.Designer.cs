namespace TelbeLio.Sage50c.Forms
{
    using global::App.Documents;

    public class FormPartyAuthorizationAudit : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// The SQL query to get descriptions to be displayed in the form.
        /// </summary>
        private const string SqlQueryPartyAuthorizationAudit = @"
            select
	            usppa.[AuditID],
                c.[OrganizationName],
                usppa.[CustomerBankAccountID],
                usppa.[Description],
                usppa.[Status],
                usppa.[First],
                usppa.[AgreementDate],
                usppa.[ChangeType],
                usppa.[ChangeDate]
            from UX_SD_Pay_PartyAuthorization_Audit usppa
            inner join Customer c on c.PartyID = usppa.PartyID
            order by usppa.AuditID desc
        ";

        /// <summary>
        /// The smart app object.
        /// </summary>
        private SmartFramework.Sage50c.Interfaces.ISmartApp smartApp;

        /// <summary>
        /// The components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The flex grid.
        /// </summary>
        private C1.Win.FlexGrid.C1FlexGrid flexGrid;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormPartyAuthorizationAudit"/> class.
        /// </summary>
        public FormPartyAuthorizationAudit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormPartyAuthorizationAudit"/> class.
        /// </summary>
        /// <param name="smartApp">The smart app object.</param>
        public FormPartyAuthorizationAudit(SmartFramework.Sage50c.Interfaces.ISmartApp smartApp)
            : this()
        {
            this.SmartApp = smartApp;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Smart App instance.
        /// </summary>
        private SmartFramework.Sage50c.Interfaces.ISmartApp SmartApp
        {
            get
            {
                return this.smartApp;
            }

            set
            {
                this.smartApp = value;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles the Dispose event of the FormPartyAuthorizationAudit control.
        /// </summary>
        /// <param name="disposing">The flag that indicates whether disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the Load event of the FormPartyAuthorizationAudit control.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void FormPartyAuthorizationAudit_Load(
            object sender,
            System.EventArgs e)
        {
            this.flexGrid.DataSource = this.SmartApp.DTO.GetDataTable(
                StringResources.ReadString(14353),
                15);

            this.flexGrid.ExtendLastCol = true;
            this.flexGrid.SelectionMode = C1.Win.FlexGrid.SelectionModeEnum.Row;
            this.flexGrid.HighLight = C1.Win.FlexGrid.HighLightEnum.Always;
            this.flexGrid.FocusRect = C1.Win.FlexGrid.FocusRectEnum.None;
            this.flexGrid.AllowEditing = false;
            TelbeLio.Sage50c.Helpers.FlexGridHelper.ApplyHeaderWordWrap(
                this.flexGrid);
        }

        /// <summary>
        /// Method from designer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(FormPartyAuthorizationAudit));

            this.flexGrid = new C1.Win.FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)this.flexGrid).BeginInit();
            this.SuspendLayout();

            this.flexGrid.BackColor = System.Drawing.Color.White;
            this.flexGrid.ColumnInfo = StringResources.ReadString(15411);
            this.flexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGrid.Location = new System.Drawing.Point(0, 0);
            this.flexGrid.Name = StringResources.ReadString(15456);
            this.flexGrid.Size = new System.Drawing.Size(800, 450);
            this.flexGrid.StyleInfo = resources.GetString(StringResources.ReadString(15483));
            this.flexGrid.TabIndex = 0;
            this.flexGrid.AllowEditing = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.flexGrid);
            this.Name = StringResources.ReadString(15530);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.ReadString(15585);
            this.Load += this.FormPartyAuthorizationAudit_Load;
            ((System.ComponentModel.ISupportInitialize)this.flexGrid).EndInit();

            this.ResumeLayout(false);
        }

        #endregion
    }
}
