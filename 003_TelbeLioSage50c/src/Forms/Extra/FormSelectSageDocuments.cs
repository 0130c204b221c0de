/*
 * Shows one customer's open ledger documents in a check-box grid and returns the ticked row to the
 * caller as a GridObjDetail list. On load, the document-ID and serial filters come from the
 * application settings, the customer name and ledger entries are queried, and the result is bound
 * to the grid as a DataTable before the columns are styled. Ticking a row clears the tick on every
 * other row. The add button copies the ticked rows into SelectedDocuments and closes with OK, and
 * cancel closes with Cancel.
 */
using App.Documents;
using C1.Win.FlexGrid;
using SmartFramework.Core.Extensions;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VBA;
using Customer = SmartFramework.Sage50c.EF.Customer;

namespace TelbeLio.Sage50c.Forms.Extra
{
    public class FormSelectSageDocuments : Form
    {
        /// <summary>
        /// These are set only by the two-argument constructor. The load handler dereferences
        /// _smartApp, so the form must be built with that constructor before it is shown.
        /// </summary>
        private readonly ISmartApp _smartApp;
        private readonly long _customerId;

        private IContainer components;
        private Label _customerNameLabel;
        private C1FlexGrid _flexGrid;
        private Panel _panelButtons;
        private Button _btnAddDocuments;
        private Button _btnCancel;

        /// <summary>
        /// Stays an empty list until the add button finds a ticked row, so the caller should read
        /// it only after ShowDialog returns OK.
        /// </summary>
        public List<GridObjDetail> SelectedDocuments { get; private set; } = new List<GridObjDetail>();

        public FormSelectSageDocuments()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the controls and event handlers already
        /// exist when the fields are assigned.
        /// </summary>
        public FormSelectSageDocuments(ISmartApp smartApp, long customerId) : this()
        {
            _smartApp = smartApp;
            _customerId = customerId;
        }

        /// <summary>
        /// Returns null when the grid is not bound to a DataTable, for example before LoadDocuments
        /// has run. Both callers return early in that case.
        /// </summary>
        private DataTable GetBoundTable()
        {
            return this._flexGrid.DataSource as DataTable;
        }

        private void LoadDocuments()
        {
            var transDocumentIDSource = new List<string>();
            var transSerialSource = new List<string>();

            // The lists are merged across every configured document definition, and duplicates are
            // kept.
            App.Settings.DD.Documents.ForEach(c => transDocumentIDSource.AddRange(c.TransDocumentIDSource));
            App.Settings.DD.Documents.ForEach(c => transSerialSource.AddRange(c.TransSerialSource));

            // If no customer is found or it has no name, the label shows only the id, for example
            // "Cliente #42".
            var customer = _smartApp.DTO.QueryFirstOrDefault<Customer>(StringResources.ReadString(52911), new CustomerIdHolder<long>(_customerId));
            _customerNameLabel.Text = string.IsNullOrEmpty(customer?.OrganizationName)
                ? $"Cliente #{_customerId}"
                : $"Cliente #{_customerId} - {customer.OrganizationName}";

            // With no configured source document IDs the query is skipped, so the grid stays empty
            // and the information message below is shown.
            var customerLedgerAccounts = transDocumentIDSource.Count == 0
                ? new List<CustomerLedgerAccount>()
                : _smartApp.DTO.Query<CustomerLedgerAccount>(StringResources.ReadString(53113), new CustomerEligibility<long, List<string>>(
                    _customerId,
                    transDocumentIDSource));

            // The serial filter runs in memory and only when serials are configured. An empty
            // serial list accepts every serial.
            if (transSerialSource.Count > 0)
            {
                customerLedgerAccounts = customerLedgerAccounts
                    .Where(c => transSerialSource.Contains(c.TransSerial))
                    .ToList();
            }

            // The latest due date comes first. Null dates sort below every value, so they end up
            // last.
            customerLedgerAccounts = customerLedgerAccounts
                .OrderByDescending(c => c.DeferredPaymentDate)
                .ToList();

            // These column names are also used by ConfigureFlexGrid, _flexGrid_AfterEdit and the
            // add button, so renaming one means changing all of them.
            var dataTable = new DataTable();
            var colCheck = dataTable.Columns.Add("CHECK", typeof(bool));
            dataTable.Columns.Add("TransDocument", typeof(string));
            dataTable.Columns.Add("TransSerial", typeof(string));
            dataTable.Columns.Add("TransDocNumber", typeof(long));
            var colCreateDate = dataTable.Columns.Add("CreateDate", typeof(DateTime));
            var colDueDate = dataTable.Columns.Add("DeferredPaymentDate", typeof(DateTime));
            var colTotal = dataTable.Columns.Add("TotalAmount", typeof(double));
            var colPending = dataTable.Columns.Add("TotalPendingAmount", typeof(double));
            dataTable.Columns.Add("ContractReferenceNumber", typeof(string));

            foreach (var cla in customerLedgerAccounts)
            {
                // Missing dates are stored as DBNull so the DateTime columns accept them. The add
                // button tests for DBNull before formatting them.
                dataTable.Rows.Add(
                    false,
                    cla.TransDocument,
                    cla.TransSerial,
                    cla.TransDocNumber,
                    cla.CreateDate.HasValue ? (object)cla.CreateDate.Value : DBNull.Value,
                    cla.DeferredPaymentDate.HasValue ? (object)cla.DeferredPaymentDate.Value : DBNull.Value,
                    cla.TotalAmount,
                    cla.TotalPendingAmount,
                    cla.ContractReferenceNumber);
            }

            this._flexGrid.DataSource = dataTable;

            // The message is shown after binding, so the empty grid is already in place behind it.
            if (customerLedgerAccounts.Count == 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(StringResources.ReadString(53319), VbMsgBoxStyle.vbInformation, StringResources.ReadString(2318));
            }
        }

        /// <summary>
        /// Columns are looked up by name, so this must run after LoadDocuments has bound the table.
        /// Only CHECK is given allowEditing: true here.
        /// </summary>
        private void ConfigureFlexGrid()
        {
            FlexGridHelper.ApplyBaseStyle(this._flexGrid);

            FlexGridHelper.ConfigureColumn(this._flexGrid, "CHECK", 0, string.Empty, width: 30, align: TextAlignEnum.CenterCenter, allowEditing: true);
            FlexGridHelper.ConfigureColumn(this._flexGrid, "TransDocument", 1, StringResources.ReadString(22419));
            FlexGridHelper.ConfigureColumn(this._flexGrid, "TransSerial", 2, StringResources.ReadString(53438));
            FlexGridHelper.ConfigureColumn(this._flexGrid, "TransDocNumber", 3, StringResources.ReadString(53449));
            FlexGridHelper.ConfigureColumn(this._flexGrid, "CreateDate", 4, StringResources.ReadString(53462), format: "dd/MM/yyyy");
            FlexGridHelper.ConfigureColumn(this._flexGrid, "DeferredPaymentDate", 5, StringResources.ReadString(53481), format: "dd/MM/yyyy");
            FlexGridHelper.ConfigureColumn(this._flexGrid, "TotalAmount", 6, StringResources.ReadString(53510),
                allowEditing: false, format: App.SageNumbeFormat, align: TextAlignEnum.RightCenter);
            FlexGridHelper.ConfigureColumn(this._flexGrid, "TotalPendingAmount", 7, StringResources.ReadString(53533),
                allowEditing: false, format: App.SageNumbeFormat, align: TextAlignEnum.RightCenter);
            FlexGridHelper.ConfigureColumn(this._flexGrid, "ContractReferenceNumber", 8, StringResources.ReadString(53562));

            // Stretches the last column, the contract reference, to fill the remaining grid width.
            this._flexGrid.ExtendLastCol = true;
            FlexGridHelper.ApplyHeaderWordWrap(this._flexGrid);
        }

        /// <summary>
        /// The order matters: the columns must exist before ConfigureFlexGrid styles them.
        /// </summary>
        private void _formLoad(object sender, EventArgs e)
        {
            LoadDocuments();
            ConfigureFlexGrid();
        }

        /// <summary>
        /// Keeps at most one row ticked when the user edits the CHECK column. Example: row 0 is
        /// ticked and the user ticks row 2, so row 0 is reset to false. Unticking a row changes
        /// nothing else.
        /// </summary>
        private void _flexGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Col < 0 || !this._flexGrid.Cols.Contains("CHECK") || this._flexGrid.Cols[e.Col].Name != "CHECK")
            {
                return;
            }

            var boundTable = GetBoundTable();
            if (boundTable == null)
            {
                return;
            }

            // The grid row is mapped to its DataRow through the DataRowView instead of by index,
            // because grid row numbers include the header row. A non-data row gives a null row,
            // which is not found, and the next check rejects it.
            var rowIndex = boundTable.Rows.IndexOf((this._flexGrid.Rows[e.Row].DataSource as DataRowView)?.Row);
            if (rowIndex < 0 || rowIndex >= boundTable.Rows.Count)
            {
                return;
            }

            if (!Convert.ToBoolean(boundTable.Rows[rowIndex]["CHECK"]))
            {
                return;
            }

            for (int i = 0; i < boundTable.Rows.Count; i++)
            {
                if (i != rowIndex)
                {
                    boundTable.Rows[i]["CHECK"] = false;
                }
            }

            // The grid is redrawn so the ticks cleared in the table show up in the grid.
            this._flexGrid.Refresh();
        }

        private void _btnAddDocuments_Click(object sender, EventArgs e)
        {
            var boundTable = GetBoundTable();
            if (boundTable == null)
            {
                return;
            }

            // All three pending-amount fields take TotalPendingAmount. Document joins the three
            // keys, for example "FAC A 15". CustomerName copies the label text, including the
            // "Cliente #id - " prefix. Dates become dd/MM/yyyy strings, or an empty string when
            // null.
            SelectedDocuments = boundTable.Rows.Cast<DataRow>()
                .Where(row => Convert.ToBoolean(row["CHECK"]))
                .Select(row => new GridObjDetail
                {
                    Check = true,
                    CustomerID = _customerId,
                    CustomerName = _customerNameLabel.Text,
                    Document = $"{row["TransDocument"]} {row["TransSerial"]} {row["TransDocNumber"]}",
                    Doc = row["TransDocument"].ToString(),
                    DocSerie = row["TransSerial"].ToString(),
                    DocNumber = row["TransDocNumber"].ToString(),
                    TransDocument = row["TransDocument"].ToString(),
                    TransSerial = row["TransSerial"].ToString(),
                    TransDocNumber = Convert.ToInt64(row["TransDocNumber"]),
                    DocumentDate = row["CreateDate"] != DBNull.Value
                        ? Convert.ToDateTime(row["CreateDate"]).ToString("dd/MM/yyyy")
                        : string.Empty,
                    DocumentDueDate = row["DeferredPaymentDate"] != DBNull.Value
                        ? Convert.ToDateTime(row["DeferredPaymentDate"]).ToString("dd/MM/yyyy")
                        : string.Empty,
                    DocumentTotalAmmount = Convert.ToDouble(row["TotalAmount"]),
                    DocumentPendingAmmount = Convert.ToDouble(row["TotalPendingAmount"]),
                    DocumentPendingAmmountWithDiscount = Convert.ToDouble(row["TotalPendingAmount"]),
                    DocumentDueAmmount = Convert.ToDouble(row["TotalPendingAmount"]),
                    DocumentVRef = row["ContractReferenceNumber"]?.ToString()
                })
                .ToList();

            // If nothing is ticked, a warning is shown and the form stays open with
            // SelectedDocuments empty.
            if (SelectedDocuments.Count == 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(StringResources.ReadString(53571), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return;
            }

            // The OK result tells a ShowDialog caller that SelectedDocuments holds at least one
            // document.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            // SelectedDocuments is left unchanged, which is normally empty because a successful
            // add closes the form.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Disposes the components container when there is one, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the Load, AfterEdit and Click handlers. Because the label
        /// and panel are added after the grid, they dock first (top and bottom) and the grid fills
        /// the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormSelectSageDocuments));
            this._customerNameLabel = new Label();
            this._flexGrid = new C1FlexGrid();
            this._panelButtons = new Panel();
            this._btnAddDocuments = new Button();
            this._btnCancel = new Button();
            ((ISupportInitialize)this._flexGrid).BeginInit();
            this._panelButtons.SuspendLayout();
            this.SuspendLayout();

            this._customerNameLabel.AutoSize = true;
            this._customerNameLabel.Dock = DockStyle.Top;
            this._customerNameLabel.Font = new Font(StringResources.ReadString(13373), 9.75F, FontStyle.Bold);
            this._customerNameLabel.Location = new Point(0, 0);
            this._customerNameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._customerNameLabel.Name = StringResources.ReadString(53640);
            this._customerNameLabel.Padding = new System.Windows.Forms.Padding(16, 15, 16, 10);
            this._customerNameLabel.Size = new Size(98, 48);
            this._customerNameLabel.TabIndex = 0;
            this._customerNameLabel.Text = StringResources.ReadString(43075);

            this._flexGrid.BackColor = Color.White;
            this._flexGrid.ColumnInfo = StringResources.ReadString(15411);
            this._flexGrid.Dock = DockStyle.Fill;
            this._flexGrid.Location = new Point(0, 48);
            this._flexGrid.Margin = new System.Windows.Forms.Padding(4);
            this._flexGrid.Name = StringResources.ReadString(15456);
            this._flexGrid.Size = new Size(1067, 445);
            this._flexGrid.StyleInfo = resources.GetString(StringResources.ReadString(15483));
            this._flexGrid.TabIndex = 1;
            this._flexGrid.AfterEdit += new RowColEventHandler(this._flexGrid_AfterEdit);

            this._panelButtons.Controls.Add(this._btnAddDocuments);
            this._panelButtons.Controls.Add(this._btnCancel);
            this._panelButtons.Dock = DockStyle.Bottom;
            this._panelButtons.Location = new Point(0, 493);
            this._panelButtons.Margin = new System.Windows.Forms.Padding(4);
            this._panelButtons.Name = StringResources.ReadString(49770);
            this._panelButtons.Size = new Size(1067, 66);
            this._panelButtons.TabIndex = 2;

            this._btnAddDocuments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._btnAddDocuments.BackColor = Color.FromArgb(41, 85, 172);
            this._btnAddDocuments.FlatStyle = FlatStyle.Flat;
            this._btnAddDocuments.ForeColor = Color.White;
            this._btnAddDocuments.Location = new Point(816, 12);
            this._btnAddDocuments.Margin = new System.Windows.Forms.Padding(4);
            this._btnAddDocuments.Name = StringResources.ReadString(53663);
            this._btnAddDocuments.Size = new Size(231, 43);
            this._btnAddDocuments.TabIndex = 1;
            this._btnAddDocuments.Text = StringResources.ReadString(53682);
            this._btnAddDocuments.UseVisualStyleBackColor = false;
            this._btnAddDocuments.Click += new EventHandler(this._btnAddDocuments_Click);

            this._btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._btnCancel.Location = new Point(575, 12);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this._btnCancel.Name = StringResources.ReadString(49843);
            this._btnCancel.Size = new Size(183, 43);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = StringResources.ReadString(15842);
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new EventHandler(this._btnCancel_Click);

            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1067, 559);
            this.Controls.Add(this._flexGrid);
            this.Controls.Add(this._panelButtons);
            this.Controls.Add(this._customerNameLabel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(794, 358);
            this.Name = StringResources.ReadString(53721);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringResources.ReadString(53768);
            this.Load += new EventHandler(this._formLoad);
            ((ISupportInitialize)this._flexGrid).EndInit();
            this._panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
