/*
 * Lets the user tick customers in a grid and confirm the choice through a modal dialog. On load,
 * the customers found for the header IDs passed to the constructor are copied into a DataTable
 * with a bool check column, a long ID column and a name column. That table is bound to the grid,
 * and the grid's columns are then styled by the same keys. The select-all box sets every row's
 * check flag. OK is refused until at least one row is checked, and the caller then reads
 * SelectedCustomersIDs.
 */
namespace TelbeLio.Sage50c.Forms.Extra
{
    using global::App.Documents;
    using SmartFramework.Core.Localization;
    using SmartFramework.Sage50c.Interfaces;
    using TelbeLio.Localization;
    using TelbeLio.Sage50c.Helpers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using SmartFramework.Core.Extensions;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using VBA;
    using CoreGlobal = SmartFramework.Core.Localization.Global;
    using Customer = SmartFramework.Sage50c.EF.Customer;

    public class FormResendDossierEmail : Form
    {
        private ISmartApp _smartApp;
        private List<int> _headersIds;

        private IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel pnlButton;
        private C1.Win.FlexGrid.C1FlexGrid flgrdSelectCustomer;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.CheckBox chkSelectAll;

        public FormResendDossierEmail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both values must be set before the form loads, because FillGrid queries through
        /// _smartApp using _headersIds; the parameterless constructor leaves them null.
        /// </summary>
        public FormResendDossierEmail(ISmartApp smartApp, List<int> headersIds) : this()
        {
            _smartApp = smartApp;
            _headersIds = headersIds;
        }

        public bool Success { get; set; } = false;

        /// <summary>
        /// Recomputed from the bound table on each read. Only rows whose check column is true are
        /// kept, and their IDs are returned as long: rows (true, 7) and (false, 9) give [7].
        /// Reading it before the grid is bound throws, because GridDataTable returns null.
        /// </summary>
        public List<long> SelectedCustomersIDs => GridDataTable().Rows.Cast<DataRow>()
                .Where(row => Convert.ToBoolean(row[StringResources.ReadString(3686)]))
                .Select(row => Convert.ToInt64(row[StringResources.ReadString(25515)]))
                .ToList();

        /// <summary>
        /// Returns null when the grid is unbound or bound to something other than a DataTable, so
        /// callers that may run early must check for null.
        /// </summary>
        private DataTable GridDataTable()
        {
            return flgrdSelectCustomer.DataSource as DataTable;
        }

        private void FillGrid()
        {
            // Loads customers for the header ID list, which is wrapped in HeaderHolder, through
            // the app's DTO query layer.
            var query = _smartApp.DTO.Query<Customer>(
                StringResources.ReadString(52168),
                new HeaderHolder<List<int>>(_headersIds),
                30);

            // Every customer starts unchecked, so nothing is selected until the user acts.
            var schemes = query.Select(data => new
            {
                Check = false,
                CustomerID = data.CustomerID,
                OrganizationName = data.OrganizationName
            }).ToList();

            var dt = new DataTable();

            // These resource keys name the columns and must match the keys used by ConfigureGrid,
            // SelectedCustomersIDs, btnOk_Click and the select-all handler.
            var colSelected = dt.Columns.Add(StringResources.ReadString(3686), typeof(bool));
            var colCustomerId = dt.Columns.Add(StringResources.ReadString(25515), typeof(long));
            var colOrganizationName = dt.Columns.Add(StringResources.ReadString(25536), typeof(string));

            foreach (var scheme in schemes)
            {
                DataRow row = dt.Rows.Add(scheme.Check, scheme.CustomerID, scheme.OrganizationName);
            }

            // Binding replaces any earlier table, so running FillGrid again drops all checks.
            flgrdSelectCustomer.DataSource = dt;
        }

        private void ConfigureGrid()
        {
            flgrdSelectCustomer.ApplyBaseStyle(true, false);

            // The check column is made editable; the ID and name columns are given false instead.
            flgrdSelectCustomer.ConfigureColumn(
                StringResources.ReadString(3686),
                0,
                string.Empty,
                true,
                30,
                null,
                C1.Win.FlexGrid.TextAlignEnum.CenterCenter,
                true);

            flgrdSelectCustomer.ConfigureColumn(
                StringResources.ReadString(25515),
                1,
                CoreGlobal.LabelClientID,
                true,
                null,
                null,
                C1.Win.FlexGrid.TextAlignEnum.RightCenter,
                false);

            flgrdSelectCustomer.ConfigureColumn(
                StringResources.ReadString(25536),
                2,
                CoreGlobal.LabelName,
                true,
                null,
                null,
                null,
                false);

            flgrdSelectCustomer.ExtendLastCol = true;

            flgrdSelectCustomer.ApplyHeaderWordWrap();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Checked rows' IDs are converted to int and replace the header list given to the
            // constructor.
            _headersIds = GridDataTable().Rows.Cast<DataRow>()
                                .Where(row => Convert.ToBoolean(row[StringResources.ReadString(3686)]))
                                .Select(row => Convert.ToInt32(row[StringResources.ReadString(25515)]))
                                .ToList();

            // With no row checked, show a warning and return so the dialog stays open.
            if (_headersIds.Count == 0)
            {
                VbMsgBoxResult result = _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                        TelbeLio.Localization.Global.InfoToContinueSelectAtLeastOneDocument,
                        VbMsgBoxStyle.vbExclamation,
                        StringResources.ReadString(2318));
                return;
            }

            // Set OK before closing; a modal form closed without it reports Cancel to the caller.
            DialogResult = DialogResult.OK;
            btnCancel_Click(sender, e);
        }

        private void txt_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                btnOk_Click(sender, e);
            }
        }

        private void FormResendDossierEmail_Load(object sender, EventArgs e)
        {
            FillGrid();
            // ConfigureGrid runs after FillGrid so the keyed columns it styles already exist.
            ConfigureGrid();
        }

        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            DataTable dt = GridDataTable();
            if (dt == null) return;

            foreach (DataRow row in dt.Rows)
            {
                // Changes go through the DataTable, and the Refresh call below repaints the grid.
                row[StringResources.ReadString(3686)] = chkSelectAll.Checked;
            }

            flgrdSelectCustomer.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormResendDossierEmail));
            btnCancel = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            pnlButton = new System.Windows.Forms.Panel();
            flgrdSelectCustomer = new C1.Win.FlexGrid.C1FlexGrid();
            pnlHeader = new System.Windows.Forms.Panel();
            chkSelectAll = new System.Windows.Forms.CheckBox();
            pnlButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(flgrdSelectCustomer)).BeginInit();
            pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.SystemColors.Control;
            btnCancel.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            btnCancel.ForeColor = System.Drawing.Color.Black;
            btnCancel.Location = new System.Drawing.Point(10, 13);
            btnCancel.Name = StringResources.ReadString(51978);
            btnCancel.Size = new System.Drawing.Size(125, 30);
            btnCancel.TabIndex = 4;
            btnCancel.Text = StringResources.ReadString(15842);
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnOk
            // 
            btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            btnOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(85)))), ((int)(((byte)(172)))));
            btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnOk.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            btnOk.ForeColor = System.Drawing.Color.White;
            btnOk.Location = new System.Drawing.Point(185, 13);
            btnOk.Name = StringResources.ReadString(22742);
            btnOk.Size = new System.Drawing.Size(125, 30);
            btnOk.TabIndex = 3;
            btnOk.Text = StringResources.ReadString(51993);
            btnOk.UseVisualStyleBackColor = false;
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // pnlButton
            // 
            pnlButton.Controls.Add(btnOk);
            pnlButton.Controls.Add(btnCancel);
            pnlButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlButton.Location = new System.Drawing.Point(0, 234);
            pnlButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            pnlButton.Name = StringResources.ReadString(18602);
            pnlButton.Size = new System.Drawing.Size(320, 54);
            pnlButton.TabIndex = 5;
            // 
            // flgrdSelectCustomer
            // 
            flgrdSelectCustomer.BackColor = System.Drawing.Color.White;
            flgrdSelectCustomer.ColumnInfo = StringResources.ReadString(15411);
            flgrdSelectCustomer.Dock = System.Windows.Forms.DockStyle.Fill;
            flgrdSelectCustomer.Location = new System.Drawing.Point(0, 42);
            flgrdSelectCustomer.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            flgrdSelectCustomer.Name = StringResources.ReadString(15456);
            flgrdSelectCustomer.Size = new System.Drawing.Size(320, 192);
            flgrdSelectCustomer.StyleInfo = resources.GetString(StringResources.ReadString(15483));
            flgrdSelectCustomer.TabIndex = 6;
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(chkSelectAll);
            pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Name = StringResources.ReadString(30845);
            pnlHeader.Size = new System.Drawing.Size(320, 42);
            pnlHeader.TabIndex = 7;
            // 
            // chkSelectAll
            // 
            chkSelectAll.AutoSize = true;
            chkSelectAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkSelectAll.Location = new System.Drawing.Point(10, 12);
            chkSelectAll.Name = StringResources.ReadString(52012);
            chkSelectAll.Size = new System.Drawing.Size(109, 17);
            chkSelectAll.TabIndex = 72;
            chkSelectAll.Text = StringResources.ReadString(52035);
            chkSelectAll.UseVisualStyleBackColor = true;
            chkSelectAll.CheckedChanged += new System.EventHandler(chkSelectAll_CheckedChanged);
            // 
            // FormResendDossierEmail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 288);
            this.Controls.Add(flgrdSelectCustomer);
            this.Controls.Add(pnlHeader);
            this.Controls.Add(pnlButton);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.ReadString(52712);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.ReadString(52757);
            this.Load += new System.EventHandler(FormResendDossierEmail_Load);
            pnlButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(flgrdSelectCustomer)).EndInit();
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
