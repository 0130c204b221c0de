/*
 * Shows and stores one SEPA mandate row per party in GUsrAccountSepaMandate, as a child panel of
 * the customer form. OnLoad clears the controls, reads the party's row into them, then binds the
 * party's bank accounts and selects the stored AccountID. OnValidating checks the entries and
 * looks for the same reference on other parties, leaving the outcome in _valid. Save reads _valid,
 * then deactivates, updates or inserts the row and clears the form. The checkbox handler turns the
 * mandate inputs on or off together.
 */
using ADODB;
using S50cBL22;
using S50cBO22;
using S50cData22;
using S50cDL22;
using S50cPrint22;
using S50cSys22;
using S50cUtil22;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using stdole;
using C1.Win.FlexGrid;
using VBA;
using SmartFramework.Core;
using SmartFramework.Sage50c;
using Control = System.Windows.Forms.Control;

namespace TelbeLio.Sage50c.Forms
{
    public partial class FormCustomerTab : Form, IChildPanel
    {
        private ISmartApp _smartApp;
        private SmartLabelController _smartLabelController = new SmartLabelController();
        /// <summary>
        /// Bank accounts of the party last passed to Load_Accounts; the combo's items are built
        /// from this list.
        /// </summary>
        private PartyBankAccountList _partyBankAccounts;
        /// <summary>
        /// Written by OnValidating and read by Save. It starts true, so Save goes ahead if no
        /// validation has run yet.
        /// </summary>
        private bool _valid = true;

        public FormCustomerTab(ISmartApp smartApp)
        {
            InitializeComponent();
            SmartApp = smartApp;

            // Index 3 is "Other" among the four designer customer types; index 0 of the identifier
            // types is "Tax number".
            cboCustomerType.SelectedIndex = 3;
            cboIdentifierType.SelectedIndex = 0;

            dtpDate.CustomFormat = Languages.DateTimeFormat;
            
            // The combo is bound to ComboboxItem objects, so SelectedValue returns the
            // BankAccountID that Save casts to int.
            cboBankAccounts.DisplayMember = "Text";
            cboBankAccounts.ValueMember = "Value";
            
            chkPaymentMandate.CheckedChanged += ChkPaymentMandate_CheckedChanged;
        }

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        private SmartLabelController SmartLabelController
        {
            get => _smartLabelController;
            set => _smartLabelController = value;
        }

        #region IChildPanel Members

        /// <summary>
        /// Divides both sizes by 16 and places the form at the origin. For example, 10736 by 3168
        /// becomes 671 by 198, the designer client size. Any exception is swallowed.
        /// </summary>
        public void SetSize(float Width, float Height)
        {
            try
            {
                var newWidth = (int)(Width / 16);
                var newHeight = (int)(Height / 16);

                SetBounds(0, 0, newWidth, newHeight);
            }
            catch { }
        }

        /// <summary>
        /// Unlike InitData, this also unbinds the account list. It sets the customer type to index
        /// 0, not the constructor's 3. The date is set one hour before now.
        /// </summary>
        public void ResetInterface()
        {
            chkPaymentMandate.Checked = false;
            cboBankAccounts.DataSource = null;
            cboBankAccounts.SelectedIndex = -1;
            txtSepaMandateReference.Text = string.Empty;
            cboCustomerType.SelectedIndex = 0;
            cboIdentifierType.SelectedIndex = 0;
            dtpDate.Value = DateTime.Now.AddHours(-1);
        }

        public void SetFocus()
        {
            try
            {
                Focus();
            }
            catch
            { }
        }

        public bool OnMenuItem(string MenuItemID)
        {
            return false;
        }

        public void OnLoad(Customer value)
        {
            // Clears the previous customer's entries first. A null customer leaves the defaults
            // and does not reload the account list.
            InitData();

            if (value == null) return;

            double partyID = value.PartyID;
            
            var sql = string.Format(@"select * from GUsrAccountSepaMandate where PartyID = {0}", partyID);
            int l = 0, m = -1;
            var sourceRecordSet = SmartApp.Engine.DataManager.MainProvider.Execute(sql, ref l, ref m);

            // Holds the stored AccountID, not a list position. Load_Accounts assigns it as
            // SelectedValue.
            int? sepaSelectedIndex = null;

            if (sourceRecordSet.RecordCount > 0)
            {
                sepaSelectedIndex = Convert.ToInt32(sourceRecordSet.Fields["AccountID"].Value);
                txtSepaMandateReference.Text = sourceRecordSet.Fields["SepaMandateReference"].Value.ToString();
                // The type columns store combo indexes, the same values Save writes from
                // SelectedIndex.
                cboIdentifierType.SelectedIndex = Convert.ToInt32(sourceRecordSet.Fields["SepaMandateCustomerIdentifierTypeID"].Value);
                cboCustomerType.SelectedIndex = Convert.ToInt32(sourceRecordSet.Fields["SepaMandateCustomerTypeID"].Value);
                // A null or DBNull signature date leaves dtpDate at the value InitData gave it.
                if (sourceRecordSet.Fields["SepaMandateDateOfSignature"].Value != null)
                {
                    if (sourceRecordSet.Fields["SepaMandateDateOfSignature"].Value != DBNull.Value)
                    {
                        dtpDate.Value = Convert.ToDateTime(sourceRecordSet.Fields["SepaMandateDateOfSignature"].Value);
                    }
                }

                // A row whose active column is missing or DBNull counts as active.
                bool isActive = true;
                if(sourceRecordSet.Fields["SepaMandateIsActive"] != null)
                {
                    if (sourceRecordSet.Fields["SepaMandateIsActive"].Value != DBNull.Value)
                    {
                        isActive = Convert.ToBoolean(sourceRecordSet.Fields["SepaMandateIsActive"].Value);
                    }
                }

                // When this changes Checked, the CheckedChanged handler enables or disables the
                // inputs to match.
                chkPaymentMandate.Checked = isActive;
            }

            this.Load_Accounts(partyID, sepaSelectedIndex);
        }

        /// <summary>
        /// Each item shows "BankName AccountNumber" and carries BankAccountID as its value. After
        /// binding, SelectedIndex is reset to -1 so nothing is selected until a stored account is
        /// applied.
        /// </summary>
        private void Load_Accounts(double value, int? selectedIndex)
        {
            _partyBankAccounts = SmartApp.Engine.DSOCache.PartyProvider.GetPartyBankAccountList(value);
            cboBankAccounts.DataSource = _partyBankAccounts.Cast<PartyBankAccount>()
                                                           .Select(a => new ComboboxItem
                                                                        {
                                                                            Text = a.BankName +
                                                                                   " " + a.AccountNumber,
                                                                            Value = a.BankAccountID
                                                                        })
                                                           .ToList();
            cboBankAccounts.SelectedIndex = -1;

            if (selectedIndex.HasValue) cboBankAccounts.SelectedValue = selectedIndex.Value;
        }

        public bool CheckIDValue(string value)
        {
            return true;
        }

        public void SetBackcolor(int value)
        {
            this.BackColor = System.Drawing.Color.FromArgb(value);
        }

        /// <summary>
        /// Returns false without writing only when the last OnValidating failed. Every other path
        /// returns true, including a checked mandate with no account, which writes nothing.
        /// </summary>
        public bool Save(double partyID)
        {
            if (!_valid) return false;
            
            // -1 marks "no account selected". The cast needs SelectedValue to be a boxed int, as
            // the ComboboxItem values are.
            int bankAccountID = cboBankAccounts.SelectedValue != null ? (int)cboBankAccounts.SelectedValue : -1;
            
            int l = 0;
            int m = -1;
            var resultRecordset = SmartApp.Engine.DataManager.MainProvider.Execute("select PartyID from GUsrAccountSepaMandate " +
                                                                                   $"where PartyID = {partyID}", ref l, ref m);
            
            // Decides between update and insert, since the table keeps one row per PartyID.
            bool customerInfoExists = Convert.ToInt32(resultRecordset.RecordCount) > 0;
            // Doubling single quotes keeps the reference a valid SQL string literal; O'Neil
            // becomes O''Neil.
            var sepaMandateReference = txtSepaMandateReference.Text.Replace("'", "''");
            
            // Unchecked only marks an existing row inactive, keeping its other columns. No row is
            // inserted for a party that has none.
            if (!chkPaymentMandate.Checked)
            {
                if (customerInfoExists)
                {
                    m = 0;
                    l = -1;
                    SmartApp.Engine.DataManager.MainProvider.Execute("update GUsrAccountSepaMandate set [SepaMandateIsActive] = 0 " +
                                                                     $"where PartyID = {partyID}", ref m, ref l);
                }
            }
            else
            {
                if (bankAccountID != -1)
                {
                    if (customerInfoExists)
                    {
                        l = 0;
                        m = -1;
                        // The "s" invariant format writes the date as yyyy-MM-ddTHH:mm:ss,
                        // independent of the user's culture.
                        SmartApp.Engine.DataManager.MainProvider.Execute("update GUsrAccountSepaMandate set AccountID = " +
                                                                         $"{bankAccountID}, SepaMandateReference = '{sepaMandateReference}', " +
                                                                         $"SepaMandateCustomerTypeID = {cboCustomerType.SelectedIndex}, " +
                                                                         $"SepaMandateCustomerIdentifierTypeID = {cboIdentifierType.SelectedIndex}, " +
                                                                         $"SepaMandateDateOfSignature = '{dtpDate.Value.ToString("s", System.Globalization.CultureInfo.InvariantCulture)}', SepaMandateIsActive = 1 " +
                                                                         $"where PartyID = {partyID}", ref l, ref m);
                    }
                    else
                    {
                        m = 0;
                        l = -1;
                        SmartApp.Engine.DataManager.MainProvider.Execute("insert into GUsrAccountSepaMandate(PartyID, AccountID, SepaMandateReference, SepaMandateCustomerTypeID, SepaMandateCustomerIdentifierTypeID, SepaMandateDateOfSignature, SepaMandateIsActive) " +
                                                                         $"values({partyID}, {bankAccountID}, '{sepaMandateReference}', {cboCustomerType.SelectedIndex}, {cboIdentifierType.SelectedIndex}, '{dtpDate.Value.ToString("s", System.Globalization.CultureInfo.InvariantCulture)}', 1)", ref m, ref l);
                    }
                }
            }
            
            // Clears the form after the write; the shown values are read back only on the next
            // OnLoad.
            InitData();

            return true;
        }
        
        /// <summary>
        /// ResetText clears the shown text but keeps the bound account list, unlike ResetInterface.
        /// </summary>
        private void InitData()
        {
            cboBankAccounts.ResetText();
            txtSepaMandateReference.Text = string.Empty;
            cboCustomerType.SelectedIndex = 0;
            cboIdentifierType.SelectedIndex = 0;
            dtpDate.Value = DateTime.Now.AddHours(-1);
            chkPaymentMandate.Checked = false;
        }

        /// <summary>
        /// The mandate inputs are editable only while the mandate is checked.
        /// </summary>
        private void ChkPaymentMandate_CheckedChanged(object sender, EventArgs e)
        {
            var canChange = chkPaymentMandate.Checked;
            cboBankAccounts.Enabled = canChange;
            txtSepaMandateReference.Enabled = canChange;
            cboCustomerType.Enabled = canChange;
            cboIdentifierType.Enabled = canChange;
            dtpDate.Enabled = canChange;
        }

        public bool BeforeCancel()
        {
            return true;
        }

        /// <summary>
        /// Exposes the window handle as an int for the host.
        /// </summary>
        public int Handler => Handle.ToInt32();

        public StdPicture Picture => null;

        public string Title => "SEPA Mandates";

        public string Description => "Adds tab for Payment Mandate";

        /// <summary>
        /// The error out value is always empty. The result comes from the return value, from _valid
        /// for Save, and from message boxes shown to the user.
        /// </summary>
        public bool OnValidating(Customer customer, bool forDeletion, out string error)
        {
            var partyID = customer.PartyID;
            
            // With the mandate unchecked there is nothing to check, so Save may only deactivate
            // the row.
            if (!chkPaymentMandate.Checked)
            {
                _valid = true;
                error = string.Empty;
                return _valid;
            }
            
            // A blank reference together with no account counts as nothing entered and is valid;
            // Save then writes nothing because no account is set. Any partial entry falls through
            // to the mandatory-fields message.
            if (!(String.IsNullOrWhiteSpace(txtSepaMandateReference.Text) && cboBankAccounts.SelectedValue == null)) {
                
                if (!String.IsNullOrWhiteSpace(txtSepaMandateReference.Text)) {
                    
                    if (cboBankAccounts.SelectedValue != null && cboCustomerType.SelectedIndex >= 0) {
                        
                        if (cboIdentifierType.SelectedIndex >= 0) {
                            var partiesWithSepa = new List<string>();
                            var sepaMandateReference = txtSepaMandateReference.Text.Replace("'", "''");

                            int l = 0;
                            int m = -1;
                            // Finds other parties that already use the same escaped reference; the
                            // current party is excluded, so re-saving its own reference passes.
                            var recordset = SmartApp.Engine.DataManager.MainProvider
                                                    .Execute("SELECT SepaMA.PartyID, P.Party FROM dbo.GUsrAccountSepaMandate SepaMa " +
                                                             $"INNER JOIN dbo.Party P on SepaMA.PartyID = P.PartyID WHERE SepaMa.PartyID <> {partyID} " +
                                                             $"AND SepaMandateReference = '{sepaMandateReference}'", ref l, ref m);

                            while (!recordset.EOF)
                            {
                                partiesWithSepa.Add($"{recordset.Fields["PartyID"].Value} - {recordset.Fields["Party"].Value}");

                                recordset.MoveNext();
                            }

                            recordset.Close();

                            if (partiesWithSepa.Count == 0) {
                                
                                _valid = true;
                            }
                            else {
                                
                                // The %1 placeholder is replaced by one "PartyID - Party" line per
                                // conflicting party.
                                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorReferenceFoundInOtherParties.Replace("%1", string.Join(Environment.NewLine, partiesWithSepa.ToArray())),
                                                                           VbMsgBoxStyle.vbExclamation,
                                                                           SmartFramework.Core.Localization.Global.AppName);
                                _valid = false;
                            }

                            error = string.Empty;
                            return _valid;
                        }
                        
                    }
                    
                }

                // Reached when the reference is blank, no account is chosen, or a type combo has
                // no selection.
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(SmartFramework.Core.Localization.Global.ErrorAllFieldsAreMandatory,
                                                              VbMsgBoxStyle.vbExclamation,
                                                              SmartFramework.Core.Localization.Global.AppName);
                _valid = false;
                error = string.Empty;
                return false;

            }
            else {
            
                _valid = true;
                
            }
            error = string.Empty;
            return _valid;
        }

        public bool BeforeOk()
        {
            return true;
        }

        #endregion
    }
}
