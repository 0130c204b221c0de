/*
 * Lets the user pick a report layout and send it to printing, using the party ID the form was
 * opened with. On Load, the combo box is bound to the layouts returned for the application's ID.
 * On the button click, the selected row's name, path and type decide the repository data type and
 * the item list used to build the report JSON. When JSON comes back, it goes to the
 * SmartLabelController field with WorkToDo.Print and the temp folder; otherwise the returned
 * message is shown in a front-office message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Utilities;
using SmartFramework.Core.Enums;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Core.Models;
using System.Data;
using System.Collections.Generic;
using System.IO;

namespace TelbeLio.Sage50c.Forms
{
    using Enums = SmartFramework.Core.Enums.Enums;

    public class FormDebitAuthorizationPrint : Form
    {
        #region Variables
        private ISmartApp _smartApp;
        private double _partyID;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox CmbLayout;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _UIBtnShow;
        private SmartLabelController _SmartLabelController = new SmartLabelController();
        #endregion

        #region Constructors
        public FormDebitAuthorizationPrint()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the parameterless constructor first so the controls exist, then stores the
        /// application and the party whose ID goes into debit-authorization queries.
        /// </summary>
        public FormDebitAuthorizationPrint(ISmartApp smartApp, double partyID) : this()
        {
            SmartApp = smartApp;
            PartyID = partyID;
        }
        #endregion

        #region Properties
        private ISmartApp SmartApp { get => _smartApp; set => _smartApp = value; }
        private double PartyID { get => _partyID; set => _partyID = value; }
        private SmartLabelController SmartLabelController { get => _SmartLabelController; set => _SmartLabelController = value; }
        #endregion

        #region Events
        private void FormDebitAuthorizationPrint_Load(object sender, EventArgs e)
        {
            // Binding fills the combo with the returned rows; the DisplayMember and ValueMember
            // set in InitializeComponent show LayoutName and carry LayoutID.
            CmbLayout.DataSource = SmartLabelController.GetAvailableLayouts(SmartApp, LicenseUtility.GetAppID(SmartApp._appName), false);
        }

        private async void _UIBtnShow_Click(object sender, EventArgs e)
        {
            // Nothing happens when no layout is selected, for example when the bound list is
            // empty.
            if (CmbLayout.SelectedItem != null)
            {
                // The cast assumes the data source yields DataRowView items, as a DataTable or
                // DataView does.
                DataRow layout = ((DataRowView)CmbLayout.SelectedItem).Row;

                string strLayoutName = layout["LayoutName"].ToString();
                string strLayoutPath = layout["LayoutPath"].ToString();

                // A null LayoutType column counts as type 1.
                int layoutType = layout["LayoutType"] != DBNull.Value ? Convert.ToInt16(layout["LayoutType"]) : 1;
                Enums.RepoItemsDataType repoType = Enums.RepoItemsDataType.Layout;
                List<ListLabelItemQuery> itemList = new List<ListLabelItemQuery>();
                // Type 1, and any value other than 2, keeps the Layout repository type with an
                // empty item list.
                if (layoutType == 1)
                {
                    repoType = Enums.RepoItemsDataType.Layout;
                }

                if (layoutType == 2)
                {
                    repoType = Enums.RepoItemsDataType.DebitAuthorization;

                    // Type 2 reports are limited to this form's party: a PartyID of 1234 becomes
                    // the single query item with PartyID "1234".
                    itemList = new List<ListLabelItemQuery> { new ListLabelItemQuery { PartyID = PartyID.ToString() } };
                }

                // Item1 of the returned pair holds the JSON, and Item2 holds the message shown
                // when Item1 is null or empty.
                var jsonResult = new SmartFramework.Sage50c.Controllers.Sage.SmartLabelController(SmartApp).GenerateJSONForReport(repoType, strLayoutName, strLayoutPath, itemList, false);

                if (!string.IsNullOrEmpty(jsonResult.Item1))
                {
                    // A fresh GUID string names the output, so each click passes a different
                    // output name.
                    Guid g = Guid.NewGuid();
                    string outputFilename = g.ToString();
                    string LayoutID = layout["LayoutID"].ToString();
                    // Despite its name, this holds the LayoutPath column; LayoutTypeV2 below takes
                    // its last folder name, so a path ending in a folder called Debit gives
                    // "Debit".
                    string LayoutType = layout["LayoutPath"].ToString();
                    int iCopies = 1;
                    string strPathToLayouts = System.IO.Path.GetTempPath();

                    // With iCopies fixed at 1 the loop runs once, and each call is awaited before
                    // the next copy would start.
                    for (int copies = 1; copies <= iCopies; copies++)
                    {
                        // The temp folder is passed both inside the SmartLabel as PathToLayouts
                        // and as the separate argument beside the output name.
                        await SmartLabelController.CallSmartLabel(
                        SmartApp,
                        new SmartLabel
                        {
                            LayoutID = LayoutID,
                            PathToLayouts = strPathToLayouts,
                            LayoutType = LayoutType,
                            LayoutTypeV2 = new DirectoryInfo(LayoutType).Name,
                            WorkToDo = WorkToDo.Print,
                            Json = jsonResult.Item1
                        },
                        strPathToLayouts,
                        outputFilename);
                    }

                    outputFilename = null;
                    LayoutID = null;
                    LayoutType = null;
                    strPathToLayouts = null;
                }
                else
                {
                    SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(jsonResult.Item2, VBA.VbMsgBoxStyle.vbOKOnly, SmartApp._appName);
                }

                jsonResult = null;
            }
        }
        #endregion

        #region Form Methods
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

        /// <summary>
        /// Builds the three controls and wires the button's Click and the form's Load handlers. The
        /// combo is a DropDownList, so only bound layouts can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            CmbLayout = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            _UIBtnShow = new System.Windows.Forms.Button();
            SuspendLayout();
            CmbLayout.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            CmbLayout.DisplayMember = "LayoutName";
            CmbLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CmbLayout.FormattingEnabled = true;
            CmbLayout.Location = new System.Drawing.Point(164, 6);
            CmbLayout.Margin = new System.Windows.Forms.Padding(4);
            CmbLayout.Name = "CmbLayout";
            CmbLayout.Size = new System.Drawing.Size(364, 24);
            CmbLayout.TabIndex = 104;
            CmbLayout.ValueMember = "LayoutID";
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(140, 26);
            label1.TabIndex = 103;
            label1.Text = "Debit Authorization";
            _UIBtnShow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _UIBtnShow.BackColor = System.Drawing.Color.FromArgb(41, 85, 172);
            _UIBtnShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            _UIBtnShow.Font = new Font("Arial", 9F);
            _UIBtnShow.ForeColor = Color.White;
            _UIBtnShow.Location = new System.Drawing.Point(419, 38);
            _UIBtnShow.Margin = new System.Windows.Forms.Padding(4);
            _UIBtnShow.Name = "_UIBtnShow";
            _UIBtnShow.Size = new System.Drawing.Size(109, 37);
            _UIBtnShow.TabIndex = 94;
            _UIBtnShow.Text = "Print/Email";
            _UIBtnShow.UseVisualStyleBackColor = false;
            _UIBtnShow.Click += new EventHandler(_UIBtnShow_Click);
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(541, 85);
            Controls.Add(_UIBtnShow);
            Controls.Add(label1);
            Controls.Add(CmbLayout);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDebitAuthorizationPrint";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Layout selection";
            Load += new EventHandler(FormDebitAuthorizationPrint_Load);
            ResumeLayout(false);
        }
        #endregion
    }
}
