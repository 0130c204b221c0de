/*
 * A WinForms settings panel for SIBS that pairs an endpoint text box with an editable grid bound
 * to SibsGridModel rows. The constructor wraps the caller's row list in a BindingList, captions
 * the columns, hides the ClientSecret column, loads the endpoint from App.Settings and then
 * applies the workstation mode. WorkstationVisible toggles the workstation column and row adding,
 * and supplies one empty row when only a single workstation is edited. Save copies every complete
 * row into a new list and returns it with the endpoint text.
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
    public class MBSibsUC : UserControl, IUC<SibsSettingsModel>, IMBUC
    {
        private IContainer components = null;
        private C1FlexGrid FG;
        private Panel PN_Top;
        private Label LB_Endpoint;
        private TextBox TB_Endpoint;

        /// <summary>
        /// Read by Save to decide whether a row with WorkstationID 0 is dropped or given the
        /// current workstation; WorkstationVisible keeps it in step with the grid.
        /// </summary>
        public bool _visible { get; set; } = false;

        /// <summary>
        /// Both columns are passed to the masking helper after InitGridControl has run.
        /// </summary>
        public List<string> GridPasswordColumns { get; set; } = new List<string>
        {
            GV.BearerToken,
            GV.ClientSecret
        };

        public ISmartApp SmartApp { get; set; }

        /// <summary>
        /// Null if the grid's DataSource is not a BindingList of SibsGridModel, which is why Save
        /// guards against null.
        /// </summary>
        private BindingList<SibsGridModel> _grid => FG.DataSource as BindingList<SibsGridModel>;
        
        public MBSibsUC(ISmartApp smartApp, List<SibsGridModel> settings, bool visible)
        {
            InitializeComponent();

            SmartApp = smartApp;
            _visible = visible;
            
            // BindingList wraps the given list instead of copying it, so edits reach the caller's
            // list; a null list throws.
            var dataSource = new BindingList<SibsGridModel>(settings);
            FG.DataSource = dataSource;

            InitGridControl();
            FlexGridHelper.ApplyPasswordColumnMasking(FG, GridPasswordColumns);

            // Settings
            TB_Endpoint.Text = App.Settings.MB.Sibs.Endpoint;

            // Must follow the DataSource assignment, because it may add an empty row to the bound
            // list.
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
                    // Uses the column name itself when no localized caption is found.
                    col.Caption = Global.ResourceManager.GetString(col.Name) ?? col.Name;

                    col.Visible = true;
                    col.AllowEditing = true;
                }
            }

            // Set visibility of Workstation_ column
            if (FG.Cols.Contains(GV.Workstation_))
            {
                FG.Cols[GV.Workstation_].Visible = _visible;
            }

            // Hide
            if (FG.Cols.Contains(GV.ClientSecret))
            {
                // Applied after the loop that makes every named column visible, so the column
                // stays hidden.
                FG.Cols[GV.ClientSecret].Visible = false;
            }

            // Others
            FG.ExtendLastCol = true;

            // Set AddNew behaviour
            FG.AllowAddNew = _visible;

            FlexGridHelper.ApplyHeaderWordWrap(FG);
        }

        public SibsSettingsModel Save()
        {
            var grid = new List<SibsGridModel>();
            foreach (var item in _grid ?? Enumerable.Empty<SibsGridModel>())
            {
                // Empty rows
                if (_visible)
                {
                    // WorkstationID and TerminalID are numbers, so 0 stands for an unfilled cell.
                    if (item.WorkstationID == 0)
                    {
                        continue;
                    }
                }
                if (string.IsNullOrEmpty(item.ClientID))
                {
                    continue;
                }
                if (item.TerminalID == 0)
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.Entity))
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item.BearerToken))
                {
                    continue;
                }

                grid.Add(new SibsGridModel()
                {
                    WorkstationID = item.WorkstationID == 0 ? SmartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID : item.WorkstationID,
                    ClientID = item.ClientID,
                    TerminalID = item.TerminalID,
                    Entity = item.Entity,
                    BearerToken = item.BearerToken
                });
            }

            return new SibsSettingsModel()
            {
                Endpoint = TB_Endpoint.Text,

                Grid = grid
            };
        }

        public bool Verify()
        {
            // Always passes, so nothing here blocks saving.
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
                // Without this, single-workstation mode with no rows and AddNew disabled would
                // leave nothing to edit; Save drops the row again while it stays incomplete.
                if (_grid != null)
                {
                    if (_grid.Count == 0)
                    {
                        _grid.Add(new SibsGridModel());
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

        /// <summary>
        /// FG is added before PN_Top, so the fill-docked grid takes only the space left below the
        /// 30-pixel top panel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MBSibsUC));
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

            // MBSibsUC
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(FG);
            Controls.Add(PN_Top);
            Name = "MBSibsUC";
            Size = new Size(650, 229);
            ((ISupportInitialize)FG).EndInit();
            PN_Top.ResumeLayout(false);
            PN_Top.PerformLayout();
            ResumeLayout(false);
        }
    }
}
