/*
 * Edits the gateway key rows and the endpoint for these settings, then returns them as a
 * PBLIfthenpaySettingsModel. The constructor binds the given rows (or, in debug mode, one seeded
 * row) to the grid through a BindingList. It then styles the grid, masks the key columns, fills
 * the endpoint and applies workstation visibility. Save reads the rows back from that same
 * BindingList, drops incomplete ones and trims the rest. WorkstationVisible shows or hides the
 * WorkstationID column and row adding, and keeps at least one row when the column is hidden.
 */
using C1.Win.FlexGrid;
using Newtonsoft.Json;
using S50cSys22;
using SmartFramework.Core.Interfaces;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Engine;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Interfaces;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms.UserControls.Settings;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.UserControls.Settings.PBL
{
    public class PBLIfthenpayUC : UserControl, IUC<PBLIfthenpaySettingsModel>, IMBUC
    {
        private bool _visibleField;
        /// <summary>
        /// Columns whose cell values FlexGridHelper masks in the grid.
        /// </summary>
        private List<string> _gridPasswordColumns = new List<string> { "GatewayKey", "MultibancoGatewayKey", "MBWayGatewayKey", "BackOfficeKey" };
        private ISmartApp _smartApp;

        private IContainer components = null;
        private C1FlexGrid c1FlexGrid_gridView;
        private Panel panel1;
        private Label label1;
        private TextBox textBox1;

        public PBLIfthenpayUC(ISmartApp smartApp, List<PBLIfthenpayGridModel> settings, bool visible)
        {
            InitializeComponent();
            SmartApp = smartApp;
            _visible = visible;

            var rows = settings ?? new List<PBLIfthenpayGridModel>();

            // Seeding only happens in debug mode and only when NeedsCredentialSeed approves the
            // rows. The supplied rows are then replaced by a single default row.
            if (SmartApp?.Debug == true && PBLIfthenpaySettingsModel.NeedsCredentialSeed(rows))
            {
                string workstationId = null;

                // Any exception while reading the workstation id is swallowed, and null is passed
                // to the seed instead.
                try
                {
                    workstationId = SmartApp?.Engine?.SystemSettings?.WorkstationInfo?.WorkstationID.ToString();
                }
                catch
                {
                    workstationId = null;
                }

                rows = new List<PBLIfthenpayGridModel> {
                    PBLIfthenpaySettingsModel.CreatePostmanDefaultCredentials(workstationId)
                };
            }

            // InitGrid has to run after binding, because it walks the columns that the binding
            // creates.
            var list = new BindingList<PBLIfthenpayGridModel>(rows);
            c1FlexGrid_gridView.DataSource = list;
            InitGrid();
            FlexGridHelper.ApplyPasswordColumnMasking(c1FlexGrid_gridView, GridPasswordColumns);

            // A missing or blank stored endpoint falls back to DefaultEndpoint.
            var endpoint = App.Settings.PBL?.Ifthenpay?.Endpoint;
            if (string.IsNullOrWhiteSpace(endpoint))
            {
                endpoint = PBLIfthenpaySettingsModel.DefaultEndpoint;
            }

            textBox1.Text = endpoint;

            // This runs last so that, with the column hidden, an empty list still gets one blank
            // row to edit.
            WorkstationVisible(_visible);
        }

        #region Implementing IUC : SmartFramework

        public bool _visible { get => _visibleField; set => _visibleField = value; }
        public List<string> GridPasswordColumns { get => _gridPasswordColumns; set => _gridPasswordColumns = value; }
        public ISmartApp SmartApp { get => _smartApp; set => _smartApp = value; }

        /// <summary>
        /// Returns null if DataSource is not a BindingList of this row type.
        /// </summary>
        private BindingList<PBLIfthenpayGridModel> gdMB
        {
            get
            {
                return c1FlexGrid_gridView.DataSource as BindingList<PBLIfthenpayGridModel>;
            }
        }

        private void InitGrid()
        {
            FlexGridHelper.ApplyBaseStyle(c1FlexGrid_gridView, true, false);

            foreach (Column column in c1FlexGrid_gridView.Cols)
            {
                if (!string.IsNullOrEmpty(column.Name))
                {
                    // Captions come from the localized resources, using the column name as both
                    // the key and the fallback.
                    column.Caption = Localization.Global.ResourceManager.GetString(column.Name) ?? column.Name;
                    column.Visible = true;
                    column.AllowEditing = true;
                }
            }

            if (c1FlexGrid_gridView.Cols.Contains("WorkstationID")) { c1FlexGrid_gridView.Cols["WorkstationID"].Visible = _visible; }
            c1FlexGrid_gridView.ExtendLastCol = true;
            c1FlexGrid_gridView.AllowAddNew = _visible;
            FlexGridHelper.ApplyHeaderWordWrap(c1FlexGrid_gridView);
        }

        public PBLIfthenpaySettingsModel Save()
        {
            var rows = new List<PBLIfthenpayGridModel>();

            // With the WorkstationID column visible, rows without a WorkstationID are skipped.
            // Rows with a blank GatewayKey are always skipped. A row with no WorkstationID takes
            // the current workstation's id. For example, with the column hidden, GatewayKey " abc
            // " is saved as "abc" under the current workstation.
            foreach (var item in gdMB ?? Enumerable.Empty<PBLIfthenpayGridModel>())
            {
                if (_visible && string.IsNullOrEmpty(item.WorkstationID))
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(item.GatewayKey))
                {
                    continue;
                }

                rows.Add(new PBLIfthenpayGridModel
                {
                    WorkstationID = string.IsNullOrEmpty(item.WorkstationID) ? SmartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString() : item.WorkstationID,
                    GatewayKey = item.GatewayKey?.Trim(),
                    MultibancoEntity = item.MultibancoEntity?.Trim(),
                    MultibancoSubEntity = item.MultibancoSubEntity?.Trim(),
                    MultibancoGatewayKey = item.MultibancoGatewayKey?.Trim(),
                    MBWayGatewayKey = item.MBWayGatewayKey?.Trim(),
                    BackOfficeKey = item.BackOfficeKey?.Trim()
                });
            }

            return new PBLIfthenpaySettingsModel
            {
                Endpoint = !string.IsNullOrWhiteSpace(textBox1.Text) && textBox1.Text.IndexOf("checkout", StringComparison.OrdinalIgnoreCase) >= 0
                    ? textBox1.Text.Trim()
                    : PBLIfthenpaySettingsModel.DefaultEndpoint,
                Grid = rows
            };
        }

        /// <summary>
        /// Always reports the input as valid.
        /// </summary>
        public bool Verify()
        {
            return true;
        }

        public void WorkstationVisible(bool visible)
        {
            _visible = visible;
            if (c1FlexGrid_gridView.Cols.Contains("WorkstationID")) { c1FlexGrid_gridView.Cols["WorkstationID"].Visible = _visible; }
            c1FlexGrid_gridView.AllowAddNew = _visible;

            // With the column hidden, rows cannot be added, so an empty list gets one blank row to
            // type into.
            if (_visible is false)
            {
                if (gdMB != null)
                {
                    if (gdMB.Count == 0) { gdMB.Add(new PBLIfthenpayGridModel()); }
                }
            }
        }

        #endregion Implementing IUC : SmartFramework

        /// <summary>
        /// Disposes the designer component container before the base control.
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
        /// Designer layout: a 30-pixel top panel holds the endpoint label and text box, and the
        /// grid fills the rest. The BeginInit/EndInit and Suspend/ResumeLayout pairs hold back
        /// layout until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PBLIfthenpayUC));
            c1FlexGrid_gridView = new C1FlexGrid();
            panel1 = new Panel();
            label1 = new Label();
            textBox1 = new TextBox();
            ((ISupportInitialize)c1FlexGrid_gridView).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // c1FlexGrid_gridView
            // 
            c1FlexGrid_gridView.BackColor = Color.White;
            c1FlexGrid_gridView.Dock = DockStyle.Fill;
            c1FlexGrid_gridView.Location = new Point(0, 30);
            c1FlexGrid_gridView.Name = "c1FlexGrid_gridView";
            c1FlexGrid_gridView.Size = new Size(650, 199);
            c1FlexGrid_gridView.StyleInfo = resources.GetString("c1FlexGrid_gridView.StyleInfo");
            c1FlexGrid_gridView.TabIndex = 3;
            // 
            // panel1
            // 
            panel1.Controls.Add(label1);
            panel1.Controls.Add(textBox1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Margin = new Padding(2);
            panel1.Name = "panel1";
            panel1.Size = new Size(650, 30);
            panel1.TabIndex = 112;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 7);
            label1.Name = "label1";
            label1.Size = new Size(52, 13);
            label1.TabIndex = 109;
            label1.Text = "Endpoint:";
            // 
            // textBox1
            // 
            textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox1.Location = new Point(57, 5);
            textBox1.Margin = new Padding(2);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(503, 20);
            textBox1.TabIndex = 110;
            // 
            // PBLIfthenpayUC
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(c1FlexGrid_gridView);
            Controls.Add(panel1);
            Name = "PBLIfthenpayUC";
            Size = new Size(650, 229);
            ((ISupportInitialize)c1FlexGrid_gridView).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
