/*
 * A WinForms settings panel for Ifthenpay that pairs an endpoint text box with an editable grid
 * bound to IfthenpayGridModel rows. The constructor wraps the caller's row list in a BindingList,
 * sets up the grid columns, loads the endpoint from App.Settings and then applies the workstation
 * mode. WorkstationVisible switches between editing rows per workstation and editing a single row
 * for the current workstation. Save reads the bound rows back, drops incomplete ones and returns a
 * fresh settings model with the endpoint text.
 */
using C1.Win.FlexGrid;
using SmartFramework.Core.Enums;
using SmartFramework.Core.Interfaces;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Interfaces;
using TelbeLio.Localization;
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
    public class MBIfthenpayUC : UserControl, IUC<IfthenpaySettingsModel>, IMBUC
    {
        private IContainer components = null;
        private C1FlexGrid FG;
        private Panel PN_Top;
        private Label LB_Endpoint;
        private TextBox TB_Endpoint;

        /// <summary>
        /// True when rows are edited per workstation; WorkstationVisible sets it, and Save reads it
        /// to decide whether a row with a blank WorkstationID is dropped or given the current
        /// workstation.
        /// </summary>
        public bool _visible { get; set; } = false;

        public List<string> GridPasswordColumns { get; set; } = new List<string>
        {
            GV.BackOfficeKey
        };

        public ISmartApp SmartApp { get; set; }

        /// <summary>
        /// Null if the grid's DataSource is not a BindingList of this row type, which is why Save
        /// falls back to an empty sequence.
        /// </summary>
        private BindingList<IfthenpayGridModel> _grid => FG.DataSource as BindingList<IfthenpayGridModel>;
        
        public MBIfthenpayUC(ISmartApp smartApp, List<IfthenpayGridModel> settings, bool visible)
        {
            InitializeComponent();

            SmartApp = smartApp;
            _visible = visible;
            
            // BindingList wraps the given list rather than copying it, so grid edits and added
            // rows also land in the caller's list; a null list throws here.
            var dataSource = new BindingList<IfthenpayGridModel>(settings);
            FG.DataSource = dataSource;

            InitGridControl();
            FlexGridHelper.ApplyPasswordColumnMasking(FG, GridPasswordColumns);

            // Settings
            TB_Endpoint.Text = App.Settings.MB.Ifthenpay.Endpoint;

            // Besides repeating the column and AddNew settings, this can add an empty row, so it
            // must run after DataSource is set.
            WorkstationVisible(_visible);
        }

        private void InitGridControl()
        {
            // Default Style
            FlexGridHelper.ApplyBaseStyle(FG, true, false);

            // Set column captions
            foreach (Column col in FG.Cols)
            {
                if (!string.IsNullOrEmpty(col.Name))
                {
                    // Falls back to the raw column name when no localized string exists.
                    col.Caption = Global.ResourceManager.GetString(col.Name) ?? col.Name;

                    col.Visible = true;
                    col.AllowEditing = true;
                }
            }

            // Set visibility of Workstation_ column
            if (FG.Cols.Contains(GV.Workstation_))
            {
                // Undoes the blanket Visible = true from the loop for this one column unless
                // per-workstation mode is on.
                FG.Cols[GV.Workstation_].Visible = _visible;
            }

            // Others
            FG.ExtendLastCol = true;

            // Set AddNew behaviour
            FG.AllowAddNew = _visible;

            FlexGridHelper.ApplyHeaderWordWrap(FG);
        }

        public IfthenpaySettingsModel Save()
        {
            var grid = new List<IfthenpayGridModel>();
            foreach (var item in _grid ?? Enumerable.Empty<IfthenpayGridModel>())
            {
                // Empty rows
                if (_visible)
                {
                    // In per-workstation mode a row with no workstation counts as blank and is
                    // skipped.
                    if (string.IsNullOrEmpty(item.WorkstationID))
                    {
                        continue;
                    }
                }
                if (string.IsNullOrEmpty(item.Entity))
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.SubEntity))
                {
                    continue;
                }

                // Rows are copied rather than returned as is; with mode off, a row with
                // WorkstationID "" and Entity "A", SubEntity "B" is saved under the current
                // workstation's ID as a string.
                grid.Add(new IfthenpayGridModel()
                {
                    WorkstationID = string.IsNullOrEmpty(item.WorkstationID) ? SmartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString() : item.WorkstationID,
                    Entity = item.Entity,
                    SubEntity = item.SubEntity,
                    BackOfficeKey = item.BackOfficeKey
                });
            }

            return new IfthenpaySettingsModel()
            {
                Endpoint = TB_Endpoint.Text,

                Grid = grid
            };
        }

        public bool Verify()
        {
            // No checks are made, so every state is accepted.
            return true;
        }

        public void WorkstationVisible(bool visible)
        {
            _visible = visible;

            // Set visibility of Workstation_ column
            if (FG.Cols.Contains(GV.Workstation_))
            {
                FG.Cols[GV.Workstation_].Visible = _visible;
            }

            // Set AddNew behaviour
            FG.AllowAddNew = _visible;

            // Add new row
            if (!_visible)
            {
                // With AddNew off the user could not create a row, so an empty one is supplied;
                // Save drops it while Entity stays empty.
                if (_grid != null)
                {
                    if (_grid.Count == 0)
                    {
                        _grid.Add(new IfthenpayGridModel());
                    }
                }
            }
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
            var resources = new ComponentResourceManager(typeof(MBIfthenpayUC));
            FG = new C1FlexGrid();
            PN_Top = new Panel();
            LB_Endpoint = new Label();
            TB_Endpoint = new TextBox();
            ((ISupportInitialize)FG).BeginInit();
            PN_Top.SuspendLayout();
            SuspendLayout();

            // FG
            FG.BackColor = Color.White;
            FG.Dock = DockStyle.Fill;
            FG.Location = new Point(0, 30);
            FG.Name = "FG";
            FG.Size = new Size(650, 199);
            FG.StyleInfo = resources.GetString("FG.StyleInfo");
            FG.TabIndex = 3;

            // PN_Top
            PN_Top.Controls.Add(LB_Endpoint);
            PN_Top.Controls.Add(TB_Endpoint);
            PN_Top.Dock = DockStyle.Top;
            PN_Top.Location = new Point(0, 0);
            PN_Top.Margin = new Padding(2);
            PN_Top.Name = "PN_Top";
            PN_Top.Size = new Size(650, 30);
            PN_Top.TabIndex = 112;

            // LB_Endpoint
            LB_Endpoint.AutoSize = true;
            LB_Endpoint.Location = new Point(3, 7);
            LB_Endpoint.Name = "LB_Endpoint";
            LB_Endpoint.Size = new Size(52, 13);
            LB_Endpoint.TabIndex = 109;
            LB_Endpoint.Text = "Endpoint";

            // TB_Endpoint
            TB_Endpoint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TB_Endpoint.Location = new Point(57, 5);
            TB_Endpoint.Margin = new Padding(2);
            TB_Endpoint.Name = "TB_Endpoint";
            TB_Endpoint.Size = new Size(503, 20);
            TB_Endpoint.TabIndex = 110;

            // MBIfthenpayUC
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(FG);
            Controls.Add(PN_Top);
            Name = "MBIfthenpayUC";
            Size = new Size(650, 229);
            ((ISupportInitialize)FG).EndInit();
            PN_Top.ResumeLayout(false);
            PN_Top.PerformLayout();
            ResumeLayout(false);
        }
    }
}
