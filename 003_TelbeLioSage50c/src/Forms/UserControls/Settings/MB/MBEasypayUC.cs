/*
 * Shows an editable grid of Easypay merchant rows (workstation, account, API key) under an
 * endpoint text box, and turns their contents into an EasypaySettingsModel. The constructor binds
 * the given rows. WorkstationVisible then flips the shared _visible flag and rebuilds the grid's
 * binding list: with the workstation column shown, several rows are allowed; with it hidden, the
 * grid is cut down to one row. SetupGrid reruns after each rebuild so that column settings and
 * AllowAddNew follow _visible. Save reads whatever binding list the grid holds at that moment and
 * drops incomplete rows.
 */
using C1.Win.FlexGrid;
using SmartFramework.Core.Interfaces;
using TelbeLio;
using TelbeLio.Interfaces;
using TelbeLio.Models;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.UserControls.Settings.MB
{
    public class MBEasypayUC : UserControl, IUC<EasypaySettingsModel>, IMBUC
    {
        /// <summary>
        /// Backing flag for _visible; true means the WorkstationID column is shown and new rows can
        /// be added.
        /// </summary>
        private bool _isWorkstationVisible = false;

        private IContainer components = null;
        private C1FlexGrid flexMerchants;
        private TextBox txtMBEndpoint;
        private Label lblEndpoint;
        private Panel pnlTop;

        /// <summary>
        /// Setting this directly changes no grid state; only WorkstationVisible and SetupGrid apply
        /// it to the grid.
        /// </summary>
        public bool _visible
        {
            get => _isWorkstationVisible;
            set => _isWorkstationVisible = value;
        }

        /// <summary>
        /// Columns to mask (apply password styling)
        /// </summary>
        public List<string> GridPasswordColumns { get; set; } =
            new List<string> { "AccountID", "ApiKey" };

        /// <summary>
        /// Null when the grid's DataSource is anything other than a BindingList of
        /// EasypayGridModel, which is why callers fall back to an empty sequence.
        /// </summary>
        private BindingList<EasypayGridModel> BindingList =>
                    flexMerchants.DataSource as BindingList<EasypayGridModel>;

        public MBEasypayUC(List<EasypayGridModel> settings, bool visible)
        {
            InitializeComponent();
            // Stored inverted because WorkstationVisible below flips it back. For example, visible
            // = true gives false here, so the first SetupGrid runs with the column hidden, and the
            // toggle ends with _visible true.
            _visible = !visible;

            var userRows = new BindingList<EasypayGridModel>(settings);

            flexMerchants.DataSource = userRows;

            SetupGrid();

            // Masking is applied once here, to the grid built from the settings passed in.
            FlexGridHelper.ApplyPasswordColumnMasking(flexMerchants, GridPasswordColumns);
            
            WorkstationVisible(_visible);

            // The endpoint comes from the global App settings, not from the settings argument.
            txtMBEndpoint.Text = App.Settings.MB.Easypay.Endpoint;
        }

        /// <summary>
        /// Configure FlexGrid appearance + behavior
        /// </summary>
        private void SetupGrid()
        {
            FlexGridHelper.ApplyBaseStyle(flexMerchants, true, false);

            FlexGridHelper.ConfigureColumn(flexMerchants, "WorkstationID", 0, "WorkstationID", _visible);

            FlexGridHelper.ConfigureColumn(flexMerchants, "AccountID", 1, "AccountID", true);
            
            FlexGridHelper.ConfigureColumn(flexMerchants, "ApiKey", 2, "ApiKey", true);
            
            if (flexMerchants.Cols.Contains("DisplayUserID"))
                flexMerchants.Cols["DisplayUserID"].Visible = false;

            // Final layout
            flexMerchants.ExtendLastCol = true;
            // Only the workstation-visible mode allows the grid's new-row line.
            flexMerchants.AllowAddNew = _visible;

            FlexGridHelper.ApplyHeaderWordWrap(flexMerchants);
        }

        /// <summary>
        /// To save the settings data of the MB.
        /// </summary>
        /// <returns>Returns the settings data of the MB.</returns>
        public EasypaySettingsModel Save()
        {
            var dataToSave = new List<EasypayGridModel>();

            foreach (var item in BindingList ?? Enumerable.Empty<EasypayGridModel>())
            {
                // With workstations shown, rows without a WorkstationID are dropped; with them
                // hidden, such rows are kept and saved with an empty WorkstationID.
                if (_visible && string.IsNullOrEmpty(item.WorkstationID))
                    continue;                

                // A row needs both AccountID and ApiKey; a row with only one of them is discarded
                // without notice.
                if (!string.IsNullOrEmpty(item.AccountID) && !string.IsNullOrEmpty(item.ApiKey))
                {
                    dataToSave.Add(new EasypayGridModel
                    {
                        WorkstationID = item.WorkstationID ?? string.Empty,
                        AccountID = item.AccountID,
                        ApiKey = item.ApiKey
                    });
                }
            }

            return new EasypaySettingsModel
            {
                Endpoint = txtMBEndpoint.Text,
                Grid = dataToSave
            };
        }

        /// <summary>
        /// To verify all the inputs in the MB's flexgrid all filled.
        /// </summary>
        /// <returns>Returns true or false depending on the verification.</returns>
        public bool Verify()
        {
            // Performs no checks and always returns true.
            return true;
        }

        /// <summary>
        /// Toggles whether the WorkstationID column is shown at the MB's setting UI.
        /// </summary>
        /// <param name="visible">Not used; the current state is toggled.</param>
        public void WorkstationVisible(bool visible)
        {
            // The argument is ignored; every call inverts the current state.
            _visible = !_visible;

            if (flexMerchants.Cols.Contains("WorkstationID"))
                flexMerchants.Cols["WorkstationID"].Visible = _visible;

            if (_visible == false)
            {
                flexMerchants.AllowAddNew = false;

                var dataToSave = new List<EasypayGridModel>();

                var bindingList = BindingList;

                // Hidden mode keeps one row: rows [A with account and key, B] become [A] alone. An
                // empty or missing list becomes one blank row, so the grid still has a line to
                // edit.
                if (bindingList != null && bindingList.Count > 0)
                {
                    var item = bindingList[0];
                    if (_visible && string.IsNullOrEmpty(item.WorkstationID))
                        return;

                    // If the first row is incomplete, the method returns here. The column is
                    // already hidden and AllowAddNew is off, but the existing rows stay bound and
                    // SetupGrid is not rerun.
                    if (string.IsNullOrEmpty(item.AccountID) || string.IsNullOrEmpty(item.ApiKey))
                        return;

                    dataToSave.Add(new EasypayGridModel
                    {
                        WorkstationID = item.WorkstationID,
                        AccountID = item.AccountID,
                        ApiKey = item.ApiKey
                    });
                }
                else
                {
                    dataToSave.Add(new EasypayGridModel());
                }

                var userRows = new BindingList<EasypayGridModel>(dataToSave);

                flexMerchants.DataSource = userRows;
            }
            else
            {
                flexMerchants.AllowAddNew = true;

                var dataToSave = new List<EasypayGridModel>();

                foreach (var item in BindingList ?? Enumerable.Empty<EasypayGridModel>())
                {
                    // Rows missing a WorkstationID, AccountID or ApiKey are dropped when switching
                    // to visible, so a blank row left by hidden mode disappears.
                    if (_visible && string.IsNullOrEmpty(item.WorkstationID))
                        continue;                

                    if (!string.IsNullOrEmpty(item.AccountID) && !string.IsNullOrEmpty(item.ApiKey))
                    {
                        dataToSave.Add(new EasypayGridModel
                        {
                            WorkstationID = item.WorkstationID,
                            AccountID = item.AccountID,
                            ApiKey = item.ApiKey
                        });
                    }
                }

                var userRows = new BindingList<EasypayGridModel>(dataToSave);

                flexMerchants.DataSource = userRows;
            }

            // Reapplies column setup to the newly bound list and sets AllowAddNew from _visible
            // again.
            SetupGrid();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the space below a 30-pixel top panel that holds the endpoint label and
        /// text box; the grid's style string is read from the control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MBEasypayUC));
            flexMerchants = new C1FlexGrid();
            txtMBEndpoint = new TextBox();
            lblEndpoint = new Label();
            pnlTop = new Panel();
            ((ISupportInitialize)flexMerchants).BeginInit();
            pnlTop.SuspendLayout();
            SuspendLayout();
            // 
            // flexMerchants
            // 
            flexMerchants.BackColor = Color.White;
            flexMerchants.ColumnInfo = "10,1,0,0,0,-1,Columns:";
            flexMerchants.Dock = DockStyle.Fill;
            flexMerchants.Location = new Point(0, 30);
            flexMerchants.Name = "flexMerchants";
            flexMerchants.Size = new Size(638, 199);
            flexMerchants.StyleInfo = resources.GetString("flexMerchants.StyleInfo");
            flexMerchants.TabIndex = 3;
            // 
            // txtMBEndpoint
            // 
            txtMBEndpoint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMBEndpoint.Location = new Point(57, 5);
            txtMBEndpoint.Margin = new Padding(2);
            txtMBEndpoint.Name = "txtMBEndpoint";
            txtMBEndpoint.Size = new Size(491, 20);
            txtMBEndpoint.TabIndex = 110;
            // 
            // lblEndpoint
            // 
            lblEndpoint.AutoSize = true;
            lblEndpoint.Location = new Point(3, 7);
            lblEndpoint.Name = "lblEndpoint";
            lblEndpoint.Size = new Size(52, 13);
            lblEndpoint.TabIndex = 109;
            lblEndpoint.Text = "Endpoint:";
            // 
            // pnlTop
            // 
            pnlTop.Controls.Add(lblEndpoint);
            pnlTop.Controls.Add(txtMBEndpoint);
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Location = new Point(0, 0);
            pnlTop.Margin = new Padding(2);
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new Size(638, 30);
            pnlTop.TabIndex = 111;
            // 
            // MBEasypayUC
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flexMerchants);
            Controls.Add(pnlTop);
            Name = "MBEasypayUC";
            Size = new Size(638, 229);
            ((ISupportInitialize)flexMerchants).EndInit();
            pnlTop.ResumeLayout(false);
            pnlTop.PerformLayout();
            ResumeLayout(false);
        }
    }
}
