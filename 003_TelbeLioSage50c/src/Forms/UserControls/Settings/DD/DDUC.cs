/*
 * Settings page for direct-debit export. LoadData runs from the Load event and fills the controls
 * from App.Settings.DD and from the engine reached through SmartApp. Save reads the controls back
 * into a new DDSettingsModel, and Verify checks the document mappings and reports conflicts in a
 * message box. SmartApp must be set before the control loads, because LoadData hands it to the
 * child document and email controls and queries payments, banks and document types through its
 * engine. The bank and account combos share state through field lists: banks and their accounts
 * are gathered once, and each bank selection rebuilds the account list from them.
 */
using PresentationControls;
using SmartFramework.Core.Interfaces;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Sage50c.Helpers;
using TelbeLio.Sage50c.Properties;
using TelbeLio.Localization;
using S50cBO22;
using S50cCore22;
using S50cData22;
using S50cDL22;
using S50cPrint22;
using S50cSys22;
using ADODB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static S50cCore22.S50Types;
using Resources = TelbeLio.Sage50c.Properties.Resources;
using StringResources = App.Documents.StringResources;
using System.Linq;
using PayHelper = TelbeLio.Sage50c.Helpers.PayHelper;
using DDHelper = TelbeLio.Helpers.DDHelper;

namespace TelbeLio.Sage50c.Forms.UserControls.Settings.DD
{
    /// <summary>
    /// Implements IUC&lt;DDSettingsModel&gt; so a host can load, verify and save the direct-debit
    /// settings through Save and Verify without knowing the individual controls.
    /// </summary>
    public class DDUC : UserControl, IUC<DDSettingsModel>
    {
        ISmartApp _smartApp;
        /// <summary>
        /// Reassigned for every bank row read in LoadData, so after loading it holds only the
        /// account list of the last bank processed.
        /// </summary>
        PartyBankAccountList _partyBankAccountList;

        /// <summary>
        /// Distinct banks shown in comboBoxBank, one entry per BankID, built in LoadData and bound
        /// as that combo's DataSource.
        /// </summary>
        readonly List<ComboboxItem> comboboxBusinessBanks = new List<ComboboxItem>();
        /// <summary>
        /// Accounts of the currently selected bank; comboBoxBank_SelectionChangeCommitted clears
        /// and refills it, and LoadData searches it to reselect the stored account.
        /// </summary>
        readonly List<ComboboxItem> comboboxBusinessBankAccounts = new List<ComboboxItem>();
        /// <summary>
        /// Per-bank account groups collected in LoadData; each BankID in comboboxBusinessBanks has
        /// exactly one entry here, which the bank selection handler looks up.
        /// </summary>
        readonly List<BusinessBankAccountsModel> listBusinessBankAccounts = new List<BusinessBankAccountsModel>();

        /// <summary>
        /// Static, so the value is shared by every instance of this control; LoadData resets SEPAID
        /// and SEPAType to empty each time it runs.
        /// </summary>
        public static string SEPAID;
        public static string SEPAType;
        public static int BankID;
        public static int AccountID;

        public DDUC()
        {
            InitializeComponent();
        }

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        /// <summary>
        /// Builds a new settings model from the current control values instead of editing the
        /// stored one, so nothing is persisted until the caller stores the returned model.
        /// </summary>
        public DDSettingsModel Save()
        {
            // Only checked entries count; each wrapper's underlying ComboboxItem.Value holds the
            // payment ID set in LoadData.
            List<int> paymentsIDs = new List<int>();
            foreach (var item in checkBoxComboBoxPayment.CheckBoxItems.Where(i => i.Checked))
            {
                paymentsIDs.Add(Convert.ToInt32(((ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value));
            }

            // BankID and AccountID fall back to -1 when no item is selected. The offset unit is
            // the combo's SelectedIndex cast to DateOffsetUnit, so the order of the combo's three
            // items must match the enum: index 1 becomes unit value 1.
            GeneralSettingsModel general = new GeneralSettingsModel
            {
                SEPAID = textBoxSEPAID.Text,
                SEPAType = comboBoxSEPA.SelectedItem != null ? comboBoxSEPA.SelectedItem.ToString() : string.Empty,
                Payments = paymentsIDs,
                BankID = comboBoxBank.SelectedItem != null ? Convert.ToInt32(((ComboboxItem)comboBoxBank.SelectedItem).Value) : -1,
                AccountID = comboBoxAccount.SelectedItem != null ? Convert.ToInt32(((ComboboxItem)comboBoxAccount?.SelectedItem)?.Value) : -1,
                ExportPath = textBoxExportPath.Text,
                GroupDocumentsByClient = checkBoxGroupDocumentsByClient.Checked,
                RemoveXMLCharacters = checkBoxRemoveCharactersXML.Checked,
                OmitXmlDeclaration = checkBoxOmitXMLDeclaration.Checked,
                DueDateFilterStartOffsetValue = (int)numericUpDownDueDateFilterStart.Value,
                DueDateFilterStartOffsetUnit = (DateOffsetUnit)comboBoxDueDateFilterStart.SelectedIndex
            };

            // When the email section is enabled its values are read from the child control, with
            // the subject falling back to empty and the template and query falling back to the
            // built-in DD resources when left blank.
            if (emailSettingUC1.EmailSettingsEnabled)
            {
                general.EmailSendEmail = emailSettingUC1.SendEmail;
                general.EmailCCEmail = emailSettingUC1.SendEmailCopy ? emailSettingUC1.SendEmailCopyEmails : string.Empty;
                general.EmailSubject = !string.IsNullOrEmpty(emailSettingUC1.SendEmailSubject) ? emailSettingUC1.SendEmailSubject : string.Empty;
                general.EmailHtmlTemplate = string.IsNullOrEmpty(emailSettingUC1.EmailTemplate) ? Resources.emailDDPayment : emailSettingUC1.EmailTemplate;
                general.EmailTemplateQuery = string.IsNullOrEmpty(emailSettingUC1.EmailTemplateQuery) ? TelbeLio.Properties.Resources.emailDDQuery : emailSettingUC1.EmailTemplateQuery;
                general.DataGridViewConfigurationColumns = emailSettingUC1.DataGridViewConfigurationColumns;
                general.MappingFields = emailSettingUC1.MappingFields;
                general.EmailSendEmailClientDiscounts = emailSettingUC1.SendEmailClientDiscounts;
                general.SystemUserGUID = emailSettingUC1.SystemUserGUID;
                general.EmailForceTls12 = emailSettingUC1.ForceTls12;
                general.RowBackColor = emailSettingUC1.RowBackColor;
                general.AlternateRowBackColor = emailSettingUC1.AlternateRowBackColor;
                general.HeaderRowBackColor = emailSettingUC1.HeaderRowBackColor;
                general.TableBorderColor = emailSettingUC1.TableBorderColor;
                general.BorderWidth = emailSettingUC1.BorderWidth;
                general.BorderStyle = emailSettingUC1.BorderStyle;
                general.AttachTableAsPdf = emailSettingUC1.AttachTableAsPdf;
                general.PdfLayoutID = emailSettingUC1.PdfLayoutID;
            }
            else
            {
                // Otherwise load the model with the email settings from the model already stored in the settings file.
                general.EmailSendEmail = App.Settings.DD.General.EmailSendEmail;
                // Each email field is taken unchanged from the stored settings, so disabling the
                // section keeps whatever was saved before rather than clearing it.
                general.EmailCCEmail = App.Settings.DD.General.EmailCCEmail;
                general.EmailSubject = App.Settings.DD.General.EmailSubject;
                general.EmailHtmlTemplate = App.Settings.DD.General.EmailHtmlTemplate;
                general.EmailTemplateQuery = App.Settings.DD.General.EmailTemplateQuery;
                general.DataGridViewConfigurationColumns = App.Settings.DD.General.DataGridViewConfigurationColumns;
                general.MappingFields = App.Settings.DD.General.MappingFields;
                general.EmailSendEmailClientDiscounts = App.Settings.DD.General.EmailSendEmailClientDiscounts;
                general.SystemUserGUID = App.Settings.DD.General.SystemUserGUID;
                general.EmailForceTls12 = App.Settings.DD.General.EmailForceTls12;
                general.RowBackColor = App.Settings.DD.General.RowBackColor;
                general.AlternateRowBackColor = App.Settings.DD.General.AlternateRowBackColor;
                general.HeaderRowBackColor = App.Settings.DD.General.HeaderRowBackColor;
                general.TableBorderColor = App.Settings.DD.General.TableBorderColor;
                general.BorderWidth = App.Settings.DD.General.BorderWidth;
                general.BorderStyle = App.Settings.DD.General.BorderStyle;
                general.AttachTableAsPdf = App.Settings.DD.General.AttachTableAsPdf;
                general.PdfLayoutID = App.Settings.DD.General.PdfLayoutID;
            }

            // The Easypay and Ifthenpay sections are always written as fresh default models by
            // this page.
            EasypaySettingsModel easypay = new EasypaySettingsModel();
            IfthenpaySettingsModel ifthenpay = new IfthenpaySettingsModel();

            // Documents and DocumentsRefunds come straight from the two document controls, the
            // CORE tab and the B2B tab respectively.
            DDSettingsModel ddSettingsModel = new DDSettingsModel
            {
                General = general,
                Easypay = easypay,
                Ifthenpay = ifthenpay,
                Documents = settingsDocumentsUC1.Documents,
                DocumentsRefunds = settingsDocumentsRefundUC1.Documents
            };

            return ddSettingsModel;
        }

        /// <summary>
        /// Returns true only when no mapping on the CORE documents control pairs an account-type
        /// source with a non-account destination; the refund control is not checked here.
        /// </summary>
        public bool Verify()
        {
            // The header message and the per-row template are built from localized and
            // string-table text; the tokens inside them are replaced further down.
            string errorMessage = TelbeLio.Localization.Global.ErrorDocumentSourceNotOkDocumentDestination + Environment.NewLine;
            string errorTemplate = StringResources.ReadString(43735) + Environment.NewLine
                + StringResources.ReadString(43756) + TelbeLio.Localization.Global.InfoDocOrigem + StringResources.ReadString(43767) + Environment.NewLine
                + StringResources.ReadString(43756) + TelbeLio.Localization.Global.InfoDocDestination + StringResources.ReadString(43808);
            string currentSource = StringResources.ReadString(43861);

            // Collects each offending source document once, even when several mappings share it,
            // so the header lists it a single time.
            List<string> documentsSourceCannonDocDest = new List<string>();
            List<string> errors = new List<string>();
            settingsDocumentsUC1?.Documents?.ForEach(d =>
            {
                // Only the first source document and first source series of each mapping are
                // inspected.
                string docOrigem = d.TransDocumentIDSource.FirstOrDefault();
                string seriesOrigem = d.TransSerialSource.FirstOrDefault();
                string docDestino = d.TransDocumentIDestination;
                // Both document types are resolved through the engine's document provider, which
                // is why SmartApp must already be set.
                DocumentTypeEnum tipoDocOrigem = ((DSOFactory)_smartApp.Engine.DSOCache).DocumentProvider.GetDocumentType(docOrigem);
                DocumentTypeEnum tipoDocDestino = ((DSOFactory)_smartApp.Engine.DSOCache).DocumentProvider.GetDocumentType(docDestino);

                // Example: a source whose type is dcTypeAccount mapped to a destination of any
                // other type yields one error line; account to account, or a non-account source,
                // passes.
                if (tipoDocOrigem == DocumentTypeEnum.dcTypeAccount && tipoDocDestino != DocumentTypeEnum.dcTypeAccount)
                {
                    if (!documentsSourceCannonDocDest.Contains(docOrigem))
                    {
                        documentsSourceCannonDocDest.Add(docOrigem);
                    }
                    // Fills the template's four tokens with the current source label, the source
                    // document, its series and the destination document.
                    errors.Add(errorTemplate
                            .Replace(StringResources.ReadString(59130), currentSource)
                            .Replace(StringResources.ReadString(59145), docOrigem)
                            .Replace(StringResources.ReadString(59182), seriesOrigem)
                            .Replace(StringResources.ReadString(59221), docDestino));
                }
            });

            // All problems are shown together in one exclamation box: the header with the joined
            // source list, then one line per failing mapping.
            if (errors.Count > 0)
            {
                ((S50cCore22._GlobalSettings)_smartApp.Engine.CoreGlobalSettings).MsgBoxFrontOffice(
                    errorMessage.Replace(
                        StringResources.ReadString(43884), 
                        string.Join(", ", documentsSourceCannonDocDest)) 
                        + Environment.NewLine + string.Join(Environment.NewLine, errors)
                        ,VBA.VbMsgBoxStyle.vbExclamation
                        ,StringResources.ReadString(2318)
                    );
            }

            return errors.Count == 0;
        }
        #region Methods
        /// <summary>
        /// Does nothing in the designer. Otherwise it first wires SmartApp into the child controls,
        /// then loads payments, then banks and accounts, and finally applies the stored settings.
        /// Any exception is logged with inner message and stack trace and reported with a generic
        /// message box.
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                {
                    labelVersion.Text = string.Format(StringResources.ReadString(43901), StringResources.ReadString(2318), typeof(DDUC).Assembly.GetName().Version);

                    // The child controls need SmartApp before their own LoadData or LoadControl
                    // calls below use it.
                    settingsDocumentsUC1.SmartApp = SmartApp;

                    settingsDocumentsRefundUC1.SmartApp = SmartApp;

                    emailSettingUC1.SmartApp = SmartApp;

                    emailSettingUC1.ReportModule = TelbeLio.Sage50c.Helpers.ReportModule.DirectDebit;

                    emailSettingUC1.LoadControl();

                    var listPayments = new List<ComboboxItem>();
                    var listSelectedPayments = new List<ComboboxItem>();
                    // Walks the payment recordset row by row, loading each full payment by its
                    // PaymentID to get the description shown in the list.
                    for (Recordset rs = ((DSOPayment)((DSOFactory)_smartApp.Engine.DSOCache).PaymentProvider).GetPaymentRS(); !rs.EOF; rs.MoveNext())
                    {
                        var payment = ((DSOPayment)((DSOFactory)_smartApp.Engine.DSOCache).PaymentProvider).GetPayment(Convert.ToInt16(rs.Fields["PaymentID"].Value));
                        var comboboxItem = new ComboboxItem
                        {
                            Text = payment.Description,
                            Value = payment.PaymentID
                        };
                        listPayments.Add(comboboxItem);

                        // A payment is preselected when its ID appears in the stored Payments
                        // list.
                        if (App.Settings.DD.General.Payments.Any(c => c == Convert.ToInt32(payment.PaymentID)))
                        {
                            listSelectedPayments.Add(comboboxItem);
                        }
                    }

                    ListSelectionWrapper<ComboboxItem> listSelectionWrapPayments = new ListSelectionWrapper<ComboboxItem>(listPayments, "Text");
                    // The wrapper is attached to the combo before selection, so the Selected flags
                    // set on the next line show as checked items.
                    new PayHelper(_smartApp).InitializeCheckBoxComboBox(checkBoxComboBoxPayment, listSelectionWrapPayments);

                    listSelectedPayments.ForEach(p => { listSelectionWrapPayments.FindObjectWithItem(p).Selected = true; });

                    // Load Banks and Accounts
                    Recordset banksRS = ((DSOBank)((DSOFactory)_smartApp.Engine.DSOCache).BankProvider).GetBankRS();
                    comboBoxBank.Items.Clear();
                    comboBoxAccount.Items.Clear();

                    while (!banksRS.EOF)
                    {
                        // For each bank row, its party ID is looked up and that party's bank
                        // accounts are read; the accounts, not the bank rows, drive what the
                        // combos show.
                        double partyID = ((DSOBank)((DSOFactory)_smartApp.Engine.DSOCache).BankProvider).GetBankPartyID(Convert.ToInt32(banksRS.Fields["BankID"].Value));

                        _partyBankAccountList = (PartyBankAccountList)((DSOParty)((DSOFactory)_smartApp.Engine.DSOCache).PartyProvider).GetPartyBankAccountList(partyID);

                        foreach (PartyBankAccount item in _partyBankAccountList)
                        {
                            // Adds a bank only the first time its BankID appears and creates its
                            // account group at the same moment, which guarantees the lookup on the
                            // following line finds a group. Example: two accounts under bank 3
                            // give one bank entry with two accounts.
                            if (!comboboxBusinessBanks.Exists(c => Convert.ToInt32(c.Value) == item.BankID))
                            {
                                comboboxBusinessBanks.Add(new ComboboxItem
                                {
                                    Text = item.BankName,
                                    Value = item.BankID
                                });

                                listBusinessBankAccounts.Add(new BusinessBankAccountsModel { BankID = item.BankID });
                            }

                            listBusinessBankAccounts.FirstOrDefault(c => c.BankID == item.BankID).Accounts.Add(new BusinessAccountsModel
                            {
                                AccountID = item.BankAccountID,
                                AccountNumber = item.AccountNumber
                            });
                        }

                        banksRS.MoveNext();
                    }

                    // Binding the list and selecting index 0 raises SelectedIndexChanged, which
                    // the designer wires to comboBoxBank_SelectionChangeCommitted, so the first
                    // bank's accounts are loaded here.
                    if (comboboxBusinessBanks.Count > 0)
                    {
                        comboBoxBank.DataSource = comboboxBusinessBanks;
                        comboBoxBank.SelectedIndex = 0;
                    }

                    SEPAID = string.Empty;
                    SEPAType = string.Empty;

                    // Without stored settings the controls keep their designer defaults and the
                    // document and email controls are not loaded.
                    TelbeLio.Models.GeneralSettingsModel generalSettingsModel = App.Settings.DD.General;

                    if(generalSettingsModel != null)
                    {
                        DDHelper helper = new DDHelper(_smartApp);

                        textBoxExportPath.Text = generalSettingsModel.ExportPath;
                        textBoxSEPAID.Text = generalSettingsModel.SEPAID;
                        comboBoxSEPA.SelectedItem = generalSettingsModel.SEPAType;
                        // Setting SelectedItem in code does not raise SelectionChangeCommitted, so
                        // the handler is called directly to show or hide the B2B tab for the
                        // stored SEPA type; it does not use its arguments.
                        comboBoxSEPA_SelectionChangeCommitted(null, null);
                        comboBoxBank.SelectedItem = generalSettingsModel.BankID;
                        comboBoxAccount.SelectedItem = generalSettingsModel.AccountID;
                        checkBoxRemoveCharactersXML.Checked = generalSettingsModel.RemoveXMLCharacters;
                        checkBoxOmitXMLDeclaration.Checked = generalSettingsModel.OmitXmlDeclaration;
                        // Selecting the stored bank raises SelectedIndexChanged and rebuilds
                        // comboboxBusinessBankAccounts for it, which must happen before the next
                        // line searches that list for the stored account. If either ID is not
                        // found, FirstOrDefault yields null.
                        comboBoxBank.SelectedItem = comboboxBusinessBanks.FirstOrDefault(c => Convert.ToInt32(c.Value) == generalSettingsModel.BankID);
                        comboBoxAccount.SelectedItem = comboboxBusinessBankAccounts.FirstOrDefault(c => Convert.ToInt32(c.Value) == generalSettingsModel.AccountID);
                        checkBoxGroupDocumentsByClient.Checked = generalSettingsModel.GroupDocumentsByClient;
                        numericUpDownDueDateFilterStart.Value = generalSettingsModel.DueDateFilterStartOffsetValue;
                        comboBoxDueDateFilterStart.SelectedIndex = (int)generalSettingsModel.DueDateFilterStartOffsetUnit;

                        // The CORE control gets the source documents plus the refund destination
                        // documents as sources, and the DD destination documents as targets; the
                        // refund control gets the plain source documents and the refund
                        // destinations.
                        settingsDocumentsUC1.LoadData(PayProvider.DirectDebit, 
                            helper.GetListSourceDocuments(1,false).Concat(helper.GetListDestinationDocuments(App.ListDDTransDocTypeRefund, App.ListDDTransactionNatureIDRefund)).ToList(),
                            helper.GetListDestinationDocuments(App.ListDDTransDocType, App.ListDDTransactionNatureID), App.Settings.DD.Documents);
                        settingsDocumentsRefundUC1.LoadData(PayProvider.DirectDebit, helper.GetListSourceDocuments(1, false), helper.GetListDestinationDocuments(App.ListDDTransDocTypeRefund, App.ListDDTransactionNatureIDRefund), App.Settings.DD.DocumentsRefunds);

                        emailSettingUC1.SendEmail = generalSettingsModel.EmailSendEmail;
                        // The copy option is switched on only when a CC address was stored,
                        // mirroring Save, which stores an empty CC when copying is off.
                        emailSettingUC1.SendEmailCopy = !string.IsNullOrEmpty(generalSettingsModel.EmailCCEmail);
                        emailSettingUC1.SendEmailCopyEmails = generalSettingsModel.EmailCCEmail;
                        emailSettingUC1.EmailTemplate = string.IsNullOrEmpty(generalSettingsModel.EmailHtmlTemplate) ? Resources.emailDDPayment : generalSettingsModel.EmailHtmlTemplate;
                        emailSettingUC1.EmailTemplateDefault = Resources.emailDDPayment;
                        emailSettingUC1.SendEmailSubject = !string.IsNullOrEmpty(generalSettingsModel.EmailSubject) ? generalSettingsModel.EmailSubject : TelbeLio.Localization.Global.EmailSubjectDD;
                        emailSettingUC1.EmailTemplateQuery = string.IsNullOrEmpty(generalSettingsModel.EmailTemplateQuery) ? TelbeLio.Properties.Resources.emailDDQuery : generalSettingsModel.EmailTemplateQuery;
                        emailSettingUC1.EmailTemplateQueryDefault = TelbeLio.Properties.Resources.emailDDQuery;
                        // Mapping fields are always taken from App.DefaultMappingFields, not from
                        // the stored settings.
                        emailSettingUC1.MappingFields = App.DefaultMappingFields;
                        emailSettingUC1.DataGridViewConfigurationColumns = generalSettingsModel.DataGridViewConfigurationColumns;
                        // An empty stored user GUID falls back to the user logged into the engine.
                        emailSettingUC1.SystemUserGUID = string.IsNullOrEmpty(generalSettingsModel.SystemUserGUID) ? ((User)((SystemSettings)_smartApp.Engine.SystemSettings).User).SystemUserGUID : generalSettingsModel.SystemUserGUID;
                        emailSettingUC1.SendEmailClientDiscounts = generalSettingsModel.EmailSendEmailClientDiscounts;
                        emailSettingUC1.ForceTls12 = generalSettingsModel.EmailForceTls12;

                        emailSettingUC1.RowBackColor = generalSettingsModel.RowBackColor;
                        emailSettingUC1.AlternateRowBackColor = generalSettingsModel.AlternateRowBackColor;
                        emailSettingUC1.HeaderRowBackColor = generalSettingsModel.HeaderRowBackColor;
                        emailSettingUC1.TableBorderColor = generalSettingsModel.TableBorderColor;
                        emailSettingUC1.BorderWidth = generalSettingsModel.BorderWidth;
                        emailSettingUC1.BorderStyle = generalSettingsModel.BorderStyle;
                        emailSettingUC1.AttachTableAsPdf = generalSettingsModel.AttachTableAsPdf;
                        emailSettingUC1.PdfLayoutID = generalSettingsModel.PdfLayoutID;
                    }
                }
            }
            catch(System.Exception ex)
            {
                var message = "LoadData - " + ex.Message + " // " + (ex.InnerException != null ? ex.InnerException.Message : string.Empty) + Environment.NewLine + ex.StackTrace + StringResources.ReadString(3624);
                SmartApp.Logger.Error(message);
                DialogResult messageResult = MessageBox.Show(SmartFramework.Core.Localization.Global.ErrorGeneric);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Runs on every bank selection change, including programmatic ones, because it is wired to
        /// SelectedIndexChanged. The account list is unbound before clearing, and rebinding the
        /// same list instance afterwards makes the combo show the new contents. With no bank
        /// selected the account combo stays empty.
        /// </summary>
        private void comboBoxBank_SelectionChangeCommitted(object sender, EventArgs e)
        {
            comboBoxAccount.SelectedItem = -1;
            comboBoxAccount.DataSource = null;
            comboboxBusinessBankAccounts.Clear();

            if (comboBoxBank.SelectedItem != null)
            {
                foreach (var item in listBusinessBankAccounts.FirstOrDefault(c => c.BankID == Convert.ToInt32(((ComboboxItem)comboBoxBank.SelectedItem).Value)).Accounts.ToList())
                {
                    comboboxBusinessBankAccounts.Add(new ComboboxItem
                    {
                        Text = item.AccountNumber,
                        Value = item.AccountID
                    });
                }
                comboBoxAccount.DataSource = comboboxBusinessBankAccounts;
            }
        }

        private void DDUC_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// B2B adds the refund tab if it is missing and CORE removes it; any other value, including
        /// no selection, leaves the tabs as they are. The Contains checks keep the page from being
        /// added twice.
        /// </summary>
        private void comboBoxSEPA_SelectionChangeCommitted(object sender, EventArgs e)
        {
            switch (comboBoxSEPA.SelectedItem?.ToString())
            {
                case "B2B":
                    if (!tabControlSEPA.TabPages.Contains(tabPageB2B))
                    {
                        tabControlSEPA.TabPages.Add(tabPageB2B);
                    }
                    break;
                case "CORE":
                    if (tabControlSEPA.TabPages.Contains(tabPageB2B))
                    {
                        tabControlSEPA.TabPages.Remove(tabPageB2B);
                    }
                    break;
            }
        }
        /// <summary>
        /// Clicking the path box opens the folder picker, and the path changes only when the dialog
        /// returns OK.
        /// </summary>
        private void textBoxExportPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                textBoxExportPath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void checkBoxOmitXMLDeclaration_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region Designer

        /// <summary>
        /// Designer fields follow; settingsDocumentsUC1 sits on the CORE tab and
        /// settingsDocumentsRefundUC1 on the B2B tab, which the SEPA handler adds or removes.
        /// </summary>
        private IContainer components = null;
        private ComboBox comboBoxAccount;
        private ComboBox comboBoxBank;
        private Label labelAccount;
        private Label labelBank;
        private TextBox textBoxSEPAID;
        private Label labelPayments;
        private Label labelSEPAType;
        private Label labelSEPAID;
        private ComboBox comboBoxSEPA;
        private SettingsDocumentsUC settingsDocumentsUC1;
        private GroupBox groupBoxDocuments;
        private Panel panelDocumentsBottom;
        private GroupBox groupBoxGeneral;
        /// <summary>
        /// Multi-select payment list whose checked entries become GeneralSettingsModel.Payments in
        /// Save.
        /// </summary>
        private CheckBoxComboBox checkBoxComboBoxPayment;
        private TabControl tabControlSEPA;
        private TabPage tabPageCore;
        private TabPage tabPageB2B;
        private SettingsDocumentsUC settingsDocumentsRefundUC1;
        private TextBox textBoxExportPath;
        private Label labelExportPath;
        private FolderBrowserDialog folderBrowserDialog1;
        private EmailSettings emailSettingUC1;
        private GroupBox groupBoxEmail;
        private Panel panelVersion;
        private Label labelWebsite;
        private Label labelVersion;
        private CheckBox checkBoxGroupDocumentsByClient;
        private CheckBox checkBoxRemoveCharactersXML;
        private CheckBox checkBoxOmitXMLDeclaration;
        private Label labelDueDateFilterStart;
        /// <summary>
        /// Designer range is -9999 to 9999 with a default of -20; Save casts its value to int, so
        /// only whole numbers are stored.
        /// </summary>
        private NumericUpDown numericUpDownDueDateFilterStart;
        private ComboBox comboBoxDueDateFilterStart;

        /// <summary>
        /// Disposes the designer component container, then lets the base class dispose the child
        /// controls.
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
        /// Designer layout: the general, email and documents group boxes are docked so that general
        /// and email stack at the top and documents fill the remaining space. The due-date offset
        /// defaults to -20, and both the group-by-client and omit-declaration boxes start checked.
        /// The bank combo's SelectedIndexChanged event is connected to the account-refresh handler
        /// and the SEPA combo's SelectionChangeCommitted event to the tab handler. Load is wired to
        /// DDUC_Load.
        /// </summary>
        private void InitializeComponent()
        {
            CheckBoxProperties checkBoxProperties1 = new CheckBoxProperties();
            groupBoxGeneral = new GroupBox();
            labelDueDateFilterStart = new Label();
            numericUpDownDueDateFilterStart = new NumericUpDown();
            comboBoxDueDateFilterStart = new ComboBox();
            checkBoxOmitXMLDeclaration = new CheckBox();
            checkBoxRemoveCharactersXML = new CheckBox();
            checkBoxGroupDocumentsByClient = new CheckBox();
            panelVersion = new Panel();
            labelWebsite = new Label();
            labelVersion = new Label();
            textBoxExportPath = new TextBox();
            labelExportPath = new Label();
            checkBoxComboBoxPayment = new CheckBoxComboBox();
            comboBoxSEPA = new ComboBox();
            labelSEPAID = new Label();
            labelSEPAType = new Label();
            labelPayments = new Label();
            textBoxSEPAID = new TextBox();
            labelBank = new Label();
            labelAccount = new Label();
            comboBoxBank = new ComboBox();
            comboBoxAccount = new ComboBox();
            groupBoxEmail = new GroupBox();
            emailSettingUC1 = new EmailSettings();
            groupBoxDocuments = new GroupBox();
            tabControlSEPA = new TabControl();
            tabPageCore = new TabPage();
            settingsDocumentsUC1 = new SettingsDocumentsUC();
            tabPageB2B = new TabPage();
            settingsDocumentsRefundUC1 = new SettingsDocumentsUC();
            panelDocumentsBottom = new Panel();
            folderBrowserDialog1 = new FolderBrowserDialog();
            groupBoxGeneral.SuspendLayout();
            ((ISupportInitialize)numericUpDownDueDateFilterStart).BeginInit();
            panelVersion.SuspendLayout();
            groupBoxEmail.SuspendLayout();
            groupBoxDocuments.SuspendLayout();
            tabControlSEPA.SuspendLayout();
            tabPageCore.SuspendLayout();
            tabPageB2B.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxGeneral
            // 
            groupBoxGeneral.Controls.Add(labelDueDateFilterStart);
            groupBoxGeneral.Controls.Add(numericUpDownDueDateFilterStart);
            groupBoxGeneral.Controls.Add(comboBoxDueDateFilterStart);
            groupBoxGeneral.Controls.Add(checkBoxOmitXMLDeclaration);
            groupBoxGeneral.Controls.Add(checkBoxRemoveCharactersXML);
            groupBoxGeneral.Controls.Add(checkBoxGroupDocumentsByClient);
            groupBoxGeneral.Controls.Add(panelVersion);
            groupBoxGeneral.Controls.Add(textBoxExportPath);
            groupBoxGeneral.Controls.Add(labelExportPath);
            groupBoxGeneral.Controls.Add(checkBoxComboBoxPayment);
            groupBoxGeneral.Controls.Add(comboBoxSEPA);
            groupBoxGeneral.Controls.Add(labelSEPAID);
            groupBoxGeneral.Controls.Add(labelSEPAType);
            groupBoxGeneral.Controls.Add(labelPayments);
            groupBoxGeneral.Controls.Add(textBoxSEPAID);
            groupBoxGeneral.Controls.Add(labelBank);
            groupBoxGeneral.Controls.Add(labelAccount);
            groupBoxGeneral.Controls.Add(comboBoxBank);
            groupBoxGeneral.Controls.Add(comboBoxAccount);
            groupBoxGeneral.Dock = DockStyle.Top;
            groupBoxGeneral.Location = new Point(0, 0);
            groupBoxGeneral.Margin = new Padding(3, 2, 3, 2);
            groupBoxGeneral.Name = StringResources.ReadString(43966);
            groupBoxGeneral.Padding = new Padding(3, 2, 3, 2);
            groupBoxGeneral.Size = new Size(1145, 292);
            groupBoxGeneral.TabIndex = 109;
            groupBoxGeneral.TabStop = false;
            groupBoxGeneral.Text = StringResources.ReadString(25618);
            // 
            // labelDueDateFilterStart
            // 
            labelDueDateFilterStart.Font = new Font(StringResources.ReadString(13373), 9f);
            labelDueDateFilterStart.Location = new Point(13, 258);
            labelDueDateFilterStart.Margin = new Padding(4, 0, 4, 0);
            labelDueDateFilterStart.Name = StringResources.ReadString(43985);
            labelDueDateFilterStart.Size = new Size(278, 27);
            labelDueDateFilterStart.TabIndex = 116;
            labelDueDateFilterStart.Text = StringResources.ReadString(44018);
            labelDueDateFilterStart.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numericUpDownDueDateFilterStart
            // 
            numericUpDownDueDateFilterStart.Font = new Font(StringResources.ReadString(13373), 9f);
            numericUpDownDueDateFilterStart.Location = new Point(299, 257);
            numericUpDownDueDateFilterStart.Margin = new Padding(4);
            numericUpDownDueDateFilterStart.Maximum = 9999;
            numericUpDownDueDateFilterStart.Minimum = -9999;
            numericUpDownDueDateFilterStart.Name = StringResources.ReadString(44091);
            numericUpDownDueDateFilterStart.Size = new Size(70, 27);
            numericUpDownDueDateFilterStart.TabIndex = 117;
            numericUpDownDueDateFilterStart.Value = -20;
            // 
            // comboBoxDueDateFilterStart
            // 
            comboBoxDueDateFilterStart.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDueDateFilterStart.Font = new Font(StringResources.ReadString(13373), 9f);
            comboBoxDueDateFilterStart.FormattingEnabled = true;
            comboBoxDueDateFilterStart.Items.AddRange(new object[] { StringResources.ReadString(44134), StringResources.ReadString(44143), StringResources.ReadString(44154) });
            comboBoxDueDateFilterStart.Location = new Point(377, 256);
            comboBoxDueDateFilterStart.Margin = new Padding(4);
            comboBoxDueDateFilterStart.Name = StringResources.ReadString(44163);
            comboBoxDueDateFilterStart.Size = new Size(291, 28);
            comboBoxDueDateFilterStart.TabIndex = 118;
            // 
            // checkBoxOmitXMLDeclaration
            // 
            checkBoxOmitXMLDeclaration.AutoSize = true;
            checkBoxOmitXMLDeclaration.CheckAlign = ContentAlignment.MiddleRight;
            checkBoxOmitXMLDeclaration.Checked = true;
            checkBoxOmitXMLDeclaration.CheckState = CheckState.Checked;
            checkBoxOmitXMLDeclaration.Location = new Point(511, 222);
            checkBoxOmitXMLDeclaration.Margin = new Padding(4);
            checkBoxOmitXMLDeclaration.Name = StringResources.ReadString(44202);
            checkBoxOmitXMLDeclaration.Size = new Size(157, 21);
            checkBoxOmitXMLDeclaration.TabIndex = 115;
            checkBoxOmitXMLDeclaration.Text = StringResources.ReadString(44243);
            checkBoxOmitXMLDeclaration.UseVisualStyleBackColor = true;
            // 
            // checkBoxRemoveCharactersXML
            // 
            checkBoxRemoveCharactersXML.AutoSize = true;
            checkBoxRemoveCharactersXML.CheckAlign = ContentAlignment.MiddleRight;
            checkBoxRemoveCharactersXML.Location = new Point(269, 222);
            checkBoxRemoveCharactersXML.Margin = new Padding(4);
            checkBoxRemoveCharactersXML.Name = StringResources.ReadString(44280);
            checkBoxRemoveCharactersXML.Size = new Size(217, 21);
            checkBoxRemoveCharactersXML.TabIndex = 114;
            checkBoxRemoveCharactersXML.Text = StringResources.ReadString(44323);
            checkBoxRemoveCharactersXML.UseVisualStyleBackColor = true;
            checkBoxRemoveCharactersXML.CheckedChanged += new EventHandler(checkBoxOmitXMLDeclaration_CheckedChanged);
            // 
            // checkBoxGroupDocumentsByClient
            // 
            checkBoxGroupDocumentsByClient.AutoSize = true;
            checkBoxGroupDocumentsByClient.CheckAlign = ContentAlignment.MiddleRight;
            checkBoxGroupDocumentsByClient.Checked = true;
            checkBoxGroupDocumentsByClient.CheckState = CheckState.Checked;
            checkBoxGroupDocumentsByClient.Location = new Point(13, 222);
            checkBoxGroupDocumentsByClient.Margin = new Padding(4);
            checkBoxGroupDocumentsByClient.Name = StringResources.ReadString(44380);
            checkBoxGroupDocumentsByClient.Size = new Size(236, 21);
            checkBoxGroupDocumentsByClient.TabIndex = 113;
            checkBoxGroupDocumentsByClient.Text = StringResources.ReadString(44397);
            checkBoxGroupDocumentsByClient.UseVisualStyleBackColor = true;
            // 
            // panelVersion
            // 
            panelVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            panelVersion.Controls.Add(labelWebsite);
            panelVersion.Controls.Add(labelVersion);
            panelVersion.Location = new Point(841, 21);
            panelVersion.Margin = new Padding(3, 2, 3, 2);
            panelVersion.Name = StringResources.ReadString(44458);
            panelVersion.Size = new Size(293, 66);
            panelVersion.TabIndex = 112;
            // 
            // labelWebsite
            // 
            labelWebsite.Dock = DockStyle.Fill;
            labelWebsite.Font = new Font(StringResources.ReadString(18310), 10.2f, FontStyle.Underline, GraphicsUnit.Point, 0);
            labelWebsite.ForeColor = Color.Blue;
            labelWebsite.Location = new Point(0, 41);
            labelWebsite.Margin = new Padding(4, 0, 4, 0);
            labelWebsite.Name = StringResources.ReadString(44481);
            labelWebsite.Size = new Size(293, 25);
            labelWebsite.TabIndex = 105;
            labelWebsite.Text = StringResources.ReadString(44508);
            labelWebsite.TextAlign = ContentAlignment.TopCenter;
            // 
            // labelVersion
            // 
            labelVersion.Dock = DockStyle.Top;
            labelVersion.Font = new Font(StringResources.ReadString(18310), 10.2f, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelVersion.Location = new Point(0, 0);
            labelVersion.Margin = new Padding(4, 0, 4, 0);
            labelVersion.Name = StringResources.ReadString(44543);
            labelVersion.Size = new Size(293, 41);
            labelVersion.TabIndex = 104;
            labelVersion.Text = StringResources.ReadString(44558);
            labelVersion.TextAlign = ContentAlignment.TopCenter;
            // 
            // textBoxExportPath
            // 
            textBoxExportPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxExportPath.Font = new Font(StringResources.ReadString(13373), 9f);
            textBoxExportPath.Location = new Point(187, 21);
            textBoxExportPath.Margin = new Padding(4);
            textBoxExportPath.Name = StringResources.ReadString(44575);
            textBoxExportPath.Size = new Size(647, 27);
            textBoxExportPath.TabIndex = 0;
            textBoxExportPath.Click += new EventHandler(textBoxExportPath_Click);
            // 
            // labelExportPath
            // 
            labelExportPath.Font = new Font(StringResources.ReadString(13373), 9f);
            labelExportPath.Location = new Point(13, 18);
            labelExportPath.Margin = new Padding(4, 0, 4, 0);
            labelExportPath.Name = StringResources.ReadString(42882);
            labelExportPath.Size = new Size(151, 31);
            labelExportPath.TabIndex = 111;
            labelExportPath.Text = StringResources.ReadString(44610);
            labelExportPath.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // checkBoxComboBoxPayment
            // 
            checkBoxProperties1.ForeColor = SystemColors.ControlText;
            checkBoxComboBoxPayment.CheckBoxProperties = checkBoxProperties1;
            checkBoxComboBoxPayment.DisplayMemberSingleItem = "";
            checkBoxComboBoxPayment.FormattingEnabled = true;
            checkBoxComboBoxPayment.Location = new Point(187, 148);
            checkBoxComboBoxPayment.Margin = new Padding(4);
            checkBoxComboBoxPayment.Name = StringResources.ReadString(43305);
            checkBoxComboBoxPayment.Size = new Size(376, 24);
            checkBoxComboBoxPayment.TabIndex = 3;
            // 
            // comboBoxSEPA
            // 
            comboBoxSEPA.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxSEPA.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSEPA.Font = new Font(StringResources.ReadString(13373), 9f);
            comboBoxSEPA.FormattingEnabled = true;
            comboBoxSEPA.Items.AddRange(new object[] { "CORE", "B2B" });
            comboBoxSEPA.Location = new Point(187, 105);
            comboBoxSEPA.Margin = new Padding(4);
            comboBoxSEPA.Name = StringResources.ReadString(44637);
            comboBoxSEPA.Size = new Size(952, 28);
            comboBoxSEPA.TabIndex = 2;
            comboBoxSEPA.SelectionChangeCommitted += new EventHandler(comboBoxSEPA_SelectionChangeCommitted);
            // 
            // labelSEPAID
            // 
            labelSEPAID.Font = new Font(StringResources.ReadString(13373), 9f);
            labelSEPAID.Location = new Point(13, 57);
            labelSEPAID.Margin = new Padding(4, 0, 4, 0);
            labelSEPAID.Name = StringResources.ReadString(13467);
            labelSEPAID.Size = new Size(164, 31);
            labelSEPAID.TabIndex = 57;
            labelSEPAID.Text = StringResources.ReadString(44670);
            labelSEPAID.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelSEPAType
            // 
            labelSEPAType.Font = new Font(StringResources.ReadString(13373), 9f);
            labelSEPAType.Location = new Point(13, 102);
            labelSEPAType.Margin = new Padding(4, 0, 4, 0);
            labelSEPAType.Name = StringResources.ReadString(13941);
            labelSEPAType.Size = new Size(164, 31);
            labelSEPAType.TabIndex = 58;
            labelSEPAType.Text = StringResources.ReadString(44695);
            labelSEPAType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelPayments
            // 
            labelPayments.Font = new Font(StringResources.ReadString(13373), 9f);
            labelPayments.Location = new Point(13, 143);
            labelPayments.Margin = new Padding(4, 0, 4, 0);
            labelPayments.Name = StringResources.ReadString(16554);
            labelPayments.Size = new Size(164, 31);
            labelPayments.TabIndex = 59;
            labelPayments.Text = StringResources.ReadString(42845);
            labelPayments.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBoxSEPAID
            // 
            textBoxSEPAID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxSEPAID.Font = new Font(StringResources.ReadString(13373), 9f);
            textBoxSEPAID.Location = new Point(187, 57);
            textBoxSEPAID.Margin = new Padding(4);
            textBoxSEPAID.Name = StringResources.ReadString(44722);
            textBoxSEPAID.Size = new Size(647, 27);
            textBoxSEPAID.TabIndex = 1;
            // 
            // labelBank
            // 
            labelBank.Font = new Font(StringResources.ReadString(13373), 9f);
            labelBank.Location = new Point(572, 146);
            labelBank.Margin = new Padding(4, 0, 4, 0);
            labelBank.Name = StringResources.ReadString(16174);
            labelBank.Size = new Size(61, 31);
            labelBank.TabIndex = 62;
            labelBank.Text = StringResources.ReadString(44749);
            labelBank.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelAccount
            // 
            labelAccount.Font = new Font(StringResources.ReadString(13373), 9f);
            labelAccount.Location = new Point(13, 180);
            labelAccount.Margin = new Padding(4, 0, 4, 0);
            labelAccount.Name = StringResources.ReadString(25824);
            labelAccount.Size = new Size(164, 31);
            labelAccount.TabIndex = 63;
            labelAccount.Text = StringResources.ReadString(44760);
            labelAccount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBoxBank
            // 
            comboBoxBank.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxBank.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBank.Font = new Font(StringResources.ReadString(13373), 9f);
            comboBoxBank.FormattingEnabled = true;
            comboBoxBank.Items.AddRange(new object[] { "CORE", "B2B" });
            comboBoxBank.Location = new Point(641, 146);
            comboBoxBank.Margin = new Padding(4);
            comboBoxBank.Name = StringResources.ReadString(44771);
            comboBoxBank.Size = new Size(497, 28);
            comboBoxBank.TabIndex = 4;
            comboBoxBank.SelectedIndexChanged += new EventHandler(comboBoxBank_SelectionChangeCommitted);
            // 
            // comboBoxAccount
            // 
            comboBoxAccount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAccount.Font = new Font(StringResources.ReadString(13373), 9f);
            comboBoxAccount.FormattingEnabled = true;
            comboBoxAccount.Items.AddRange(new object[] { "CORE", "B2B" });
            comboBoxAccount.Location = new Point(187, 182);
            comboBoxAccount.Margin = new Padding(4);
            comboBoxAccount.Name = StringResources.ReadString(44796);
            comboBoxAccount.Size = new Size(952, 28);
            comboBoxAccount.TabIndex = 5;
            // 
            // groupBoxEmail
            // 
            groupBoxEmail.Controls.Add(emailSettingUC1);
            groupBoxEmail.Dock = DockStyle.Top;
            groupBoxEmail.Location = new Point(0, 292);
            groupBoxEmail.Margin = new Padding(4);
            groupBoxEmail.Name = StringResources.ReadString(44827);
            groupBoxEmail.Padding = new Padding(4);
            groupBoxEmail.Size = new Size(1145, 234);
            groupBoxEmail.TabIndex = 110;
            groupBoxEmail.TabStop = false;
            groupBoxEmail.Text = StringResources.ReadString(16076);
            // 
            // emailSettingUC1
            // 
            emailSettingUC1.DataGridViewConfigurationColumns = null;
            emailSettingUC1.Dock = DockStyle.Fill;
            emailSettingUC1.EmailTemplate = null;
            emailSettingUC1.EmailTemplateDefault = null;
            emailSettingUC1.EmailTemplateQuery = null;
            emailSettingUC1.EmailTemplateQueryDefault = null;
            emailSettingUC1.Location = new Point(4, 19);
            emailSettingUC1.MappingFields = null;
            emailSettingUC1.Margin = new Padding(5);
            emailSettingUC1.Name = StringResources.ReadString(44858);
            emailSettingUC1.SendEmail = false;
            emailSettingUC1.SendEmailClientDiscounts = false;
            emailSettingUC1.SendEmailCopy = false;
            emailSettingUC1.SendEmailCopyEmails = "";
            emailSettingUC1.SendEmailSubject = "";
            emailSettingUC1.ShowEmailTemplateButton = true;
            emailSettingUC1.ShowQueryBuilderButton = true;
            emailSettingUC1.Size = new Size(1137, 207);
            emailSettingUC1.SmartApp = null;
            emailSettingUC1.SystemUserGUID = null;
            emailSettingUC1.TabIndex = 112;
            // 
            // groupBoxDocuments
            // 
            groupBoxDocuments.Controls.Add(tabControlSEPA);
            groupBoxDocuments.Controls.Add(panelDocumentsBottom);
            groupBoxDocuments.Dock = DockStyle.Fill;
            groupBoxDocuments.Location = new Point(0, 434);
            groupBoxDocuments.Margin = new Padding(3, 2, 3, 2);
            groupBoxDocuments.Name = StringResources.ReadString(44887);
            groupBoxDocuments.Padding = new Padding(3, 2, 3, 2);
            groupBoxDocuments.Size = new Size(1145, 256);
            groupBoxDocuments.TabIndex = 108;
            groupBoxDocuments.TabStop = false;
            groupBoxDocuments.Text = StringResources.ReadString(44920);
            // 
            // tabControlSEPA
            // 
            tabControlSEPA.Controls.Add(tabPageCore);
            tabControlSEPA.Controls.Add(tabPageB2B);
            tabControlSEPA.Dock = DockStyle.Fill;
            tabControlSEPA.Location = new Point(3, 17);
            tabControlSEPA.Margin = new Padding(3, 2, 3, 2);
            tabControlSEPA.Name = StringResources.ReadString(44969);
            tabControlSEPA.SelectedIndex = 0;
            tabControlSEPA.Size = new Size(1139, 230);
            tabControlSEPA.TabIndex = 1;
            // 
            // tabPageCore
            // 
            tabPageCore.Controls.Add(settingsDocumentsUC1);
            tabPageCore.Location = new Point(4, 25);
            tabPageCore.Margin = new Padding(3, 2, 3, 2);
            tabPageCore.Name = StringResources.ReadString(45002);
            tabPageCore.Padding = new Padding(3, 2, 3, 2);
            tabPageCore.Size = new Size(1131, 201);
            tabPageCore.TabIndex = 0;
            tabPageCore.Text = StringResources.ReadString(45023);
            tabPageCore.UseVisualStyleBackColor = true;
            // 
            // settingsDocumentsUC1
            // 
            settingsDocumentsUC1.Dock = DockStyle.Fill;
            settingsDocumentsUC1.Location = new Point(3, 2);
            settingsDocumentsUC1.Margin = new Padding(3, 2, 3, 2);
            settingsDocumentsUC1.Name = StringResources.ReadString(45042);
            settingsDocumentsUC1.Provider = default(PayProvider);
            settingsDocumentsUC1.ShowDocOrigem = true;
            settingsDocumentsUC1.Size = new Size(1125, 197);
            settingsDocumentsUC1.SmartApp = null;
            settingsDocumentsUC1.TabIndex = 0;
            // 
            // tabPageB2B
            // 
            tabPageB2B.Controls.Add(settingsDocumentsRefundUC1);
            tabPageB2B.Location = new Point(4, 25);
            tabPageB2B.Margin = new Padding(3, 2, 3, 2);
            tabPageB2B.Name = StringResources.ReadString(45063);
            tabPageB2B.Padding = new Padding(3, 2, 3, 2);
            tabPageB2B.Size = new Size(1131, 201);
            tabPageB2B.TabIndex = 1;
            tabPageB2B.Text = StringResources.ReadString(45082);
            tabPageB2B.UseVisualStyleBackColor = true;
            // 
            // settingsDocumentsRefundUC1
            // 
            settingsDocumentsRefundUC1.Dock = DockStyle.Fill;
            settingsDocumentsRefundUC1.Location = new Point(3, 2);
            settingsDocumentsRefundUC1.Margin = new Padding(3, 2, 3, 2);
            settingsDocumentsRefundUC1.Name = StringResources.ReadString(45097);
            settingsDocumentsRefundUC1.Provider = default(PayProvider);
            settingsDocumentsRefundUC1.ShowDocOrigem = false;
            settingsDocumentsRefundUC1.Size = new Size(1125, 197);
            settingsDocumentsRefundUC1.SmartApp = null;
            settingsDocumentsRefundUC1.TabIndex = 106;
            // 
            // panelDocumentsBottom
            // 
            panelDocumentsBottom.Dock = DockStyle.Bottom;
            panelDocumentsBottom.Location = new Point(3, 247);
            panelDocumentsBottom.Margin = new Padding(3, 2, 3, 2);
            panelDocumentsBottom.Name = StringResources.ReadString(30858);
            panelDocumentsBottom.Size = new Size(1139, 7);
            panelDocumentsBottom.TabIndex = 109;
            // 
            // DDUC
            // 
            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBoxDocuments);
            Controls.Add(groupBoxEmail);
            Controls.Add(groupBoxGeneral);
            Margin = new Padding(4);
            Name = StringResources.ReadString(45116);
            Size = new Size(1145, 690);
            Load += new EventHandler(DDUC_Load);
            groupBoxGeneral.ResumeLayout(false);
            groupBoxGeneral.PerformLayout();
            ((ISupportInitialize)numericUpDownDueDateFilterStart).EndInit();
            panelVersion.ResumeLayout(false);
            groupBoxEmail.ResumeLayout(false);
            groupBoxDocuments.ResumeLayout(false);
            tabControlSEPA.ResumeLayout(false);
            tabPageCore.ResumeLayout(false);
            tabPageB2B.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
