/*
 * Implements one wizard step for building a dossier. The user sets filters (groups, salesmen,
 * customers, zones, payments, tenders, document text and a due-date range), and the matching
 * documents are listed in an embedded grid. Header inputs hold the dossier name, debit date,
 * discount date and the send-email option. FormLoad must run first, because it stores the app and
 * provider that every query and default depends on. LoadPanel then fills the filter combos and
 * runs the first search, and each Filter click rebuilds FilterRules from the checked items and
 * hands it to the grid. Change handlers copy control values into FilterRules once it exists, and
 * PanelValid checks the selection before the wizard moves on.
 */
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Localization;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using SmartFramework.Sage50c.Views.UserControls;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VBA;
using StringResources = App.Documents.StringResources;
using PayHelper = TelbeLio.Sage50c.Helpers.PayHelper;
using Salesman = SmartFramework.Sage50c.EF.Salesman;

namespace TelbeLio.Sage50c.Forms.UserControls.NewDossier
{
    /// <summary>
    /// Wizard panel whose state lives in the six cached option lists, the FilterRules object and
    /// the grid's own selection.
    /// </summary>
    public class NewDossierStart : WizardPanel
    {
        #region Initialization

        /// <summary>
        /// Set only by FormLoad; every loader, the SQL date lookup and PanelValid's message boxes
        /// dereference it.
        /// </summary>
        private ISmartApp SmartApp { get; set; }
        private PayProvider Provider { get; set; }
        /// <summary>
        /// Re-read from the grid on every access, so PanelValid's repeated uses each query the
        /// grid's current selection rather than a snapshot.
        /// </summary>
        public List<GridObj> DocumentsToProcess
        {
            get
            {
                return dgList.GetDocumentToProcess();
            }
        }

        public string DossieName
        {
            get
            {
                return tDossieName.Text;
            }
        }
        /// <summary>
        /// The picker's MinDate is raised to DEFAULT_DEBIT_DATE in LoadPanel, so this never returns
        /// an earlier day once the panel is loaded.
        /// </summary>
        public DateTime DebitDate
        {
            get
            {
                return dpDebitDate.Value;
            }
        }
        public DateTime DiscountDate
        {
            get
            {
                return dpDiscountDate.Value;
            }
        }
        /// <summary>
        /// Comes from the database through SQLUtility, so due-date defaults follow the server date
        /// rather than the local clock.
        /// </summary>
        private DateTime CurrentDateTime { get; set; }
        /// <summary>
        /// Null until the first SaveFilter call; every change handler tests it, so edits made
        /// before the first filter run are not recorded here.
        /// </summary>
        public NewDossierFilterModel FilterRules { get; set; }

        /// <summary>
        /// Lazily filled caches of combo options; a non-empty list is never reloaded, which keeps
        /// repeated LoadPanel calls from duplicating entries.
        /// </summary>
        private List<ComboboxItem> Groups = new List<ComboboxItem>();
        private List<ComboboxItem> Salesmans = new List<ComboboxItem>();
        private List<ComboboxItem> Customers = new List<ComboboxItem>();
        private List<ComboboxItem> Zones = new List<ComboboxItem>();
        /// <summary>
        /// Unlike the other lists, each item's Value here is the whole Payment object, not an ID,
        /// and SaveFilter and the payment handler cast it back accordingly.
        /// </summary>
        private List<ComboboxItem> Payments = new List<ComboboxItem>();
        private List<ComboboxItem> Tenders = new List<ComboboxItem>();
        /// <summary>
        /// Computed once at construction from the local clock (two days ahead, passed through
        /// GetNextWeekDay), not from the database date used elsewhere.
        /// </summary>
        private readonly DateTime DEFAULT_DEBIT_DATE = DateTimeUtility.GetNextWeekDay(DateTime.Now.AddDays(2));

        /// <summary>
        /// Message templates are copied from Global when the control is constructed; the
        /// positive-value one contains {POSName} and {POSValue} placeholders filled in PanelValid.
        /// </summary>
        private string InfoToContinueSelectOneDocument = Global.InfoToContinueSelectOneDocument;
        private string InfoToContinueFillDossieDescription = Global.InfoToContinueFillDossieDescription;
        private string ErrorClientPositiveValue = Global.ErrorClientPositiveValue;

        public NewDossierStart()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Must be called before LoadPanel: it stores the app and provider, hands the app to the
        /// grid, and sets date and email defaults for the chosen provider.
        /// </summary>
        public void FormLoad(ISmartApp smartApp, PayProvider provider)
        {
            SmartApp = smartApp;
            Provider = provider;

            SQLUtility utility = new SQLUtility(smartApp);
            CurrentDateTime = utility.GetCurrentDate();

            dgList.SmartApp = SmartApp;

            // Picks the provider's settings block: GoCardless reads MB, PayByLink reads PBL, and
            // any other provider falls back to DD general; the unit and email lines below use the
            // same chain.
            int DueDateFilterStartOffsetValue = Provider == PayProvider.GoCardless ? App.Settings.MB.DueDateFilterStartOffsetValue : Provider == PayProvider.PayByLink ? App.Settings.PBL.DueDateFilterStartOffsetValue : App.Settings.DD.General.DueDateFilterStartOffsetValue;
            DateOffsetUnit DueDateFilterStartOffsetUnit = Provider == PayProvider.GoCardless ? App.Settings.MB.DueDateFilterStartOffsetUnit : Provider == PayProvider.PayByLink ? App.Settings.PBL.DueDateFilterStartOffsetUnit : App.Settings.DD.General.DueDateFilterStartOffsetUnit;
            // Truncated to midnight. With offset -1 and unit Months, a current time of the 15th at
            // 10:30 gives the 15th of the previous month at 00:00.
            dpDueDateStart.Value = GetOffsetDate(CurrentDateTime, DueDateFilterStartOffsetValue, DueDateFilterStartOffsetUnit).Date;

            // Midnight after day 30, minus one millisecond, is 23:59:59.999 on day 30, so
            // documents due at any time that day stay inside the range.
            dpDueDateEnd.Value = CurrentDateTime.AddDays(30).Date.AddDays(1).AddMilliseconds(-1);

            cEmailSendEmail.Checked = Provider == PayProvider.GoCardless ? App.Settings.MB.EmailSendEmail : Provider == PayProvider.PayByLink ? App.Settings.PBL.EmailSendEmail : App.Settings.DD.General.EmailSendEmail;
        }
        /// <summary>
        /// Negative offsets move backwards. Any unit other than Months or Days is treated as years.
        /// </summary>
        private static DateTime GetOffsetDate(DateTime originalDate, int offsetValue, DateOffsetUnit offsetUnit)
        {
            switch (offsetUnit)
            {
                case DateOffsetUnit.Months:
                    return originalDate.AddMonths(offsetValue);
                case DateOffsetUnit.Days:
                    return originalDate.AddDays(offsetValue);
                default:
                    return originalDate.AddYears(offsetValue);
            }
        }
        /// <summary>
        /// Fills only the lists that are still empty. A source that returned nothing is queried
        /// again on every call and its combo stays disabled.
        /// </summary>
        private void InitializeFilters()
        {
            if (Groups.Count() == 0)
            {
                CustomerGroupsDtoToList();

            }
            if (Salesmans.Count() == 0)
            {
                SalesmanDtoToList();

            }
            if (Customers.Count() == 0)
            {
                CustomerDtoToList();

            }
            if (Zones.Count() == 0)
            {
                ZoneDtoToList();

            }
            if (Payments.Count() == 0)
            {
                PaymentDtoToList();
            }
            if (Tenders.Count() == 0)
            {
                TendersDtoToList();
            }
        }
        /// <summary>
        /// Same pattern as the other loaders: query the rows, append Text/ID items to the cache,
        /// and bind the checkbox combo only when at least one item exists, otherwise disable it.
        /// </summary>
        private void CustomerGroupsDtoToList()
        {
            foreach (CustomerGroup item in SmartApp.DTO.Query<CustomerGroup>(nameof(CustomerGroup)))
            {
                this.Groups.Add(new ComboboxItem()
                {
                    Text = item.Description,
                    Value = item.GroupID
                });
            }
            if (Groups.Count > 0)
            {
                cbGroupCheckBox.Enabled = true;
                // Each loader creates its own PayHelper. The resource string passed to the wrapper
                // is the same one used for every combo.
                PayHelper payHelper = new PayHelper(SmartApp);
                payHelper.InitializeCheckBoxComboBox(cbGroupCheckBox, new PresentationControls.ListSelectionWrapper<ComboboxItem>(Groups, StringResources.ReadString(7643)));
            }
            else
            {
                cbGroupCheckBox.Enabled = false;
            }
        }
        private void SalesmanDtoToList()
        {
            foreach (Salesman item in SmartApp.DTO.Query<Salesman>(nameof(Salesman)))
            {
                this.Salesmans.Add(new ComboboxItem()
                {
                    Text = item.SalesmanName,
                    Value = item.SalesmanID
                });
            }
            if(Salesmans.Count > 0)
            {
                cbSalesmanCheckBox.Enabled = true;
                PayHelper payHelper = new PayHelper(SmartApp);
                payHelper.InitializeCheckBoxComboBox(cbSalesmanCheckBox, new PresentationControls.ListSelectionWrapper<ComboboxItem>(Salesmans, StringResources.ReadString(7643)));
            }
            else
            {
                cbSalesmanCheckBox.Enabled = false;
            }
        }
        /// <summary>
        /// Reads customers with raw SQL through the main ADO provider rather than the DTO layer.
        /// Because distinct applies to the Contact/CustomerID pair, a customer with several contact
        /// names appears once per name.
        /// </summary>
        private void CustomerDtoToList()
        {
            S50cData22.DataProvider data = SmartApp.Engine.DataManager.MainProvider;
            string sql = "select distinct a.[Contact] as CustomerName, c.CustomerID from [Activity] a inner join Customer c on a.CustomerID = c.CustomerID where a.[Contact] <> ''";

            int recordsAffected = 0;
            int options = -1;
            ADODB.Recordset recordset = data.Execute(sql, ref recordsAffected, ref options);
            // MoveNext at the end of the body is what advances toward EOF; removing it would loop
            // forever on the first row.
            while (!recordset.EOF)
            {
                this.Customers.Add(new ComboboxItem()
                {
                    Text = recordset.Fields["CustomerName"].Value.ToString(),
                    Value = Convert.ToInt64(recordset.Fields["CustomerID"].Value)
                });
                recordset.MoveNext();
            }
            if (Customers.Count > 0)
            {
                cbCustomerCheckBox.Enabled = true;
                PayHelper payHelper = new PayHelper(SmartApp);
                payHelper.InitializeCheckBoxComboBox(cbCustomerCheckBox, new PresentationControls.ListSelectionWrapper<ComboboxItem>(Customers, StringResources.ReadString(7643)));
            }
            else
            {
                cbCustomerCheckBox.Enabled = false;
            }
        }

        private void ZoneDtoToList()
        {
            foreach (Zone item in SmartApp.DTO.Query<Zone>(nameof(Zone)))
            {
                this.Zones.Add(new ComboboxItem()
                {
                    Text = item.Description,
                    Value = item.ZoneID
                });
            }
            if (Zones.Count > 0)
            {
                cbZoneCheckBox.Enabled = true;
                PayHelper payHelper = new PayHelper(SmartApp);
                payHelper.InitializeCheckBoxComboBox(cbZoneCheckBox, new PresentationControls.ListSelectionWrapper<ComboboxItem>(Zones, StringResources.ReadString(7643)));
            }
            else
            {
                cbZoneCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Keeps only the payments whose IDs appear in the DD general settings when that list is
        /// non-empty, whichever provider is active; an empty setting keeps every payment.
        /// </summary>
        private void PaymentDtoToList()
        {
            List<ComboboxItem> list = new List<ComboboxItem>();
            List<Payment> payments = SmartApp.DTO.Query<Payment>(nameof(Payment));
            if (App.Settings.DD.General.Payments.Count > 0)
            {
                payments = payments.Where(x => App.Settings.DD.General.Payments.Contains(x.PaymentID)).ToList();
            }
            foreach (Payment item in payments)
            {
                ComboboxItem cbItem = new ComboboxItem()
                {
                    Text = item.Description,
                    Value = item
                };
                this.Payments.Add(cbItem);

                list.Add(cbItem);
            }
            if (Payments.Count > 0)
            {
                cbPaymentCheckBox.Enabled = true;
                PresentationControls.ListSelectionWrapper<ComboboxItem> selection = new PresentationControls.ListSelectionWrapper<ComboboxItem>(Payments, StringResources.ReadString(7643));
                PayHelper payHelper = new PayHelper(SmartApp);
                payHelper.InitializeCheckBoxComboBox(cbPaymentCheckBox, selection);
                // Runs after the combo is bound so the wrapper has an entry for each item, leaving
                // every loaded payment checked by default.
                list.ForEach(x => selection.FindObjectWithItem(x).Selected = true);
            }
            else
            {
                cbPaymentCheckBox.Enabled = false;
            }
        }
        private void TendersDtoToList()
        {
            // The DTO query name comes from a string resource instead of nameof as in the other
            // loaders.
            foreach (TenderName item in SmartApp.DTO.Query<TenderName>(StringResources.ReadString(42658)))
            {
                this.Tenders.Add(new ComboboxItem()
                {
                    Text = item.Description,
                    Value = item.TenderID
                });
            }
            if (Tenders.Count > 0)
            {
                cbTenderCheckBox.Enabled = true;
                PayHelper payHelper = new PayHelper(SmartApp);
                payHelper.InitializeCheckBoxComboBox(cbTenderCheckBox, new PresentationControls.ListSelectionWrapper<ComboboxItem>(Tenders, StringResources.ReadString(7643)));
            }
            else
            {
                cbTenderCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// Replaces FilterRules with a fresh object on every call, so earlier selections never
        /// carry over. A combo with nothing checked contributes an empty list.
        /// </summary>
        public NewDossierFilterModel SaveFilter()
        {
            FilterRules = new NewDossierFilterModel()
            {
                Group = new List<int>(),
                Salesman = new List<int>(),
                Customer = new List<int>(),
                Zone = new List<int>(),
                Payment = new List<int>(),
                Tender = new List<int>()
            };

            // Grupos
            foreach (PresentationControls.CheckBoxComboBoxItem item in cbGroupCheckBox.CheckBoxItems.Where(cBox => cBox.Checked))
            {
                FilterRules.Group.Add(Convert.ToInt32(((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value));
            }

            // Vendedores
            foreach (PresentationControls.CheckBoxComboBoxItem item in cbSalesmanCheckBox.CheckBoxItems.Where(cBox => cBox.Checked))
            {
                FilterRules.Salesman.Add(Convert.ToInt32(((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value));
            }

            // Clientes
            foreach (PresentationControls.CheckBoxComboBoxItem item in cbCustomerCheckBox.CheckBoxItems.Where(cBox => cBox.Checked))
            {
                FilterRules.Customer.Add(Convert.ToInt32(((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value));
            }

            // Zonas
            foreach (PresentationControls.CheckBoxComboBoxItem item in cbZoneCheckBox.CheckBoxItems.Where(cBox => cBox.Checked))
            {
                FilterRules.Zone.Add(Convert.ToInt32(((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value));
            }

            // Pagamentos
            foreach (PresentationControls.CheckBoxComboBoxItem item in cbPaymentCheckBox.CheckBoxItems.Where(cBox => cBox.Checked))
            {
                // Payment items store the Payment object, so the ID is read from it instead of
                // converting Value.
                Payment itemValue = (Payment)((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value;
                FilterRules.Payment.Add(itemValue.PaymentID);
            }

            // Meios de pagamento
            foreach (PresentationControls.CheckBoxComboBoxItem item in cbTenderCheckBox.CheckBoxItems.Where(cBox => cBox.Checked))
            {
                FilterRules.Tender.Add(Convert.ToInt32(((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value));
            }

            // Documento
            if (!string.IsNullOrEmpty(tDocument.Text))
            {
                FilterRules.Document = tDocument.Text;
            }

            // The handlers are invoked with null arguments to copy the current dates, name and
            // email flag into the new FilterRules. They only write when FilterRules exists, so
            // without this those fields would stay unset until the user touched each control.
            dpDebitDate_ValueChanged(null, null);
            dpDueDateStart_ValueChanged(null, null);
            dpDueDateEnd_ValueChanged(null, null);
            dpDiscountDate_ValueChanged(null, null);
            tDossieName_TextChanged(null, null);
            cEmailSendEmail_CheckedChanged(null, null);

            return FilterRules;
        }
        /// <summary>
        /// Hands the rebuilt rules and an empty document list to the grid; how the remaining
        /// arguments affect loading is decided inside the grid.
        /// </summary>
        private void btnFilter_Click(object sender, EventArgs e)
        {
            dgList.GetData(SaveFilter(), new List<GridObj>(), Provider, true, true);
        }
        #endregion
        #region Validations
        /// <summary>
        /// Order matters. The filter caches and combos must exist before the simulated click reads
        /// their checked items, and MinDate is set first so the initial debit date is no earlier
        /// than DEFAULT_DEBIT_DATE.
        /// </summary>
        public override void LoadPanel()
        {
            base.LoadPanel();
            InitializeFilters();
            dpDebitDate.MinDate = DEFAULT_DEBIT_DATE;

            btnFilter_Click(null, null);
        }
        /// <summary>
        /// Runs every check instead of stopping at the first failure, so the user may see several
        /// message boxes in one attempt.
        /// </summary>
        public override bool PanelValid()
        {
            bool valid = base.PanelValid();

            if (DocumentsToProcess.Count() == 0)
            {
                valid = false;
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(InfoToContinueSelectOneDocument, VBA.VbMsgBoxStyle.vbExclamation, "Operações Financeiras");
            }
            if (string.IsNullOrEmpty(DossieName))
            {
                valid = false;
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(InfoToContinueFillDossieDescription, VBA.VbMsgBoxStyle.vbExclamation, "Operações Financeiras");
            }

            // Checks the pending total per grid entry. For example, documents pending 50 and -80
            // sum to -30, which fails and shows the message with the customer name and -30. An
            // entry with no documents sums to 0 and also fails.
            DocumentsToProcess.ForEach(items =>
            {
                if (items.Documents.Sum(x => x.DocumentPendingAmmount) <= 0)
                {
                    valid = false;
                    SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(ErrorClientPositiveValue.Replace("{POSName}", items.CustomerName)
                    .Replace("{POSValue}", items.Documents.Sum(x => (double)x.DocumentPendingAmmount).ToString())
                    , VBA.VbMsgBoxStyle.vbExclamation, "Operações Financeiras");
                }
            });

            return valid;
        }
        private void dpDebitDate_ValueChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.DebitDate = dpDebitDate.Value;
            }
        }
        private void dpDueDateEnd_ValueChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.DueDateEnd = dpDueDateEnd.Value;
            }
        }

        private void dpDueDateStart_ValueChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.DueDateStart = dpDueDateStart.Value;
            }
        }

        private void tDossieName_TextChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.DossieName = tDossieName.Text;
            }
        }
        /// <summary>
        /// Rebuilds the payment list from the checked items on every toggle. When FilterRules is
        /// still null the IDs are computed and discarded by the null-conditional add, and
        /// SaveFilter collects them later.
        /// </summary>
        private void cbPaymentCheckBox_CheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.Payment.Clear();
            }
            cbPaymentCheckBox.CheckBoxItems
                        .Where(item => item.Checked)
                        .Select(item =>
                        {
                            Payment payment = (Payment)((PresentationControls.ObjectSelectionWrapper<ComboboxItem>)item.ComboBoxItem).Item.Value;
                            return payment.PaymentID;
                        }).ToList()
                        .ForEach(item => FilterRules?.Payment.Add(item));
        }

        private void dpDiscountDate_ValueChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.DiscountDate = dpDiscountDate.Value;
            }
        }

        /// <summary>
        /// The discount flag is pushed straight onto every grid row rather than stored in
        /// FilterRules, and the grid is redrawn to show it.
        /// </summary>
        private void cDiscount_CheckedChanged(object sender, EventArgs e)
        {
            dgList?.DataSource?.ForEach(x => x.CheckDiscount = cDiscount.Checked);

            dgList.RefreshGrid();
        }
        private void cEmailSendEmail_CheckedChanged(object sender, EventArgs e)
        {
            if (FilterRules != null)
            {
                FilterRules.SendEmails = cEmailSendEmail.Checked;
            }
        }

        private void gbFilters_Enter(object sender, EventArgs e)
        {

        }
        #endregion
        #region Designer

        /// <summary>
        /// Designer container released in Dispose; it stays null unless the designer adds
        /// components.
        /// </summary>
        private IContainer components = null;
        private TextBox tDossieName;
        private Label lblDossieName;
        private DateTimePicker dpDebitDate;
        private Label lblDebitDate;
        private DateTimePicker dpDueDateEnd;
        private Label lblDueDateStart;
        private Label lblGroup;
        private Label lblSalesman;
        private Label lblZone;
        private Label lblPayment;
        private Label lblTender;
        private GroupBox gbFilters;
        private Panel pnlHeader;
        private Button btnFilter;
        private PresentationControls.CheckBoxComboBox cbGroupCheckBox;
        private PresentationControls.CheckBoxComboBox cbZoneCheckBox;
        private PresentationControls.CheckBoxComboBox cbPaymentCheckBox;
        private PresentationControls.CheckBoxComboBox cbSalesmanCheckBox;
        private PresentationControls.CheckBoxComboBox cbTenderCheckBox;
        private PresentationControls.CheckBoxComboBox cbHiddenPaymentCheckBox;
        private Label lblHiddenPayment;
        private PresentationControls.CheckBoxComboBox cbHiddenFilterCheckBox;
        private Label lblHiddenFilter;
        private NewDossierGrid dgList;
        private Panel pnlBody;
        private Label lblCustomer;
        private PresentationControls.CheckBoxComboBox cbCustomerCheckBox;
        private TextBox tDocument;
        private Label lblDocument;
        private Label lblDiscountDate;
        private DateTimePicker dpDiscountDate;
        private CheckBox cDiscount;
        private Label lblDiscount;
        private DateTimePicker dpDueDateStart;
        private Label lblDueDateEnd;
        private CheckBox cEmailSendEmail;

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Control names and captions come from string resources. The header
        /// panel is docked to the top at 103 pixels and the body fills the rest. Inside the body
        /// the filter group is docked to the top and the grid fills below it; this depends on the
        /// order controls are added, because WinForms docks the control added last first. Only the
        /// grid and the header inputs are wired to handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties2 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties3 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties4 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties5 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties6 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties7 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties8 = new PresentationControls.CheckBoxProperties();
            this.tDossieName = new TextBox();
            this.lblDossieName = new Label();
            this.dpDebitDate = new DateTimePicker();
            this.lblDebitDate = new Label();
            this.dpDueDateEnd = new DateTimePicker();
            this.lblDueDateStart = new Label();
            this.lblGroup = new Label();
            this.lblSalesman = new Label();
            this.lblZone = new Label();
            this.lblPayment = new Label();
            this.lblTender = new Label();
            this.gbFilters = new GroupBox();
            this.dpDueDateStart = new DateTimePicker();
            this.lblDueDateEnd = new Label();
            this.tDocument = new TextBox();
            this.lblDocument = new Label();
            this.lblCustomer = new Label();
            this.cbCustomerCheckBox = new PresentationControls.CheckBoxComboBox();
            this.btnFilter = new Button();
            this.cbTenderCheckBox = new PresentationControls.CheckBoxComboBox();
            this.cbSalesmanCheckBox = new PresentationControls.CheckBoxComboBox();
            this.cbPaymentCheckBox = new PresentationControls.CheckBoxComboBox();
            this.cbZoneCheckBox = new PresentationControls.CheckBoxComboBox();
            this.cbGroupCheckBox = new PresentationControls.CheckBoxComboBox();
            this.lblHiddenFilter = new Label();
            this.cbHiddenFilterCheckBox = new PresentationControls.CheckBoxComboBox();
            this.lblHiddenPayment = new Label();
            this.cbHiddenPaymentCheckBox = new PresentationControls.CheckBoxComboBox();
            this.pnlHeader = new Panel();
            this.lblDiscount = new Label();
            this.cDiscount = new CheckBox();
            this.lblDiscountDate = new Label();
            this.dpDiscountDate = new DateTimePicker();
            this.pnlBody = new Panel();
            this.dgList = new NewDossierGrid();
            this.cEmailSendEmail = new CheckBox();
            this.gbFilters.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // tDossieName
            // 
            this.tDossieName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tDossieName.Font = new Font(StringResources.ReadString(13373), 9F);
            this.tDossieName.Location = new Point(635, 15);
            this.tDossieName.Margin = new Padding(4, 4, 4, 4);
            this.tDossieName.MaxLength = 200;
            this.tDossieName.Name = StringResources.ReadString(38776);
            this.tDossieName.Size = new Size(243, 27);
            this.tDossieName.TabIndex = 1;
            this.tDossieName.TextChanged += new EventHandler(this.tDossieName_TextChanged);
            // 
            // lblDossieName
            // 
            this.lblDossieName.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDossieName.Location = new Point(444, 12);
            this.lblDossieName.Margin = new Padding(4, 0, 4, 0);
            this.lblDossieName.Name = StringResources.ReadString(13941);
            this.lblDossieName.Size = new Size(89, 30);
            this.lblDossieName.TabIndex = 61;
            this.lblDossieName.Text = StringResources.ReadString(18256);
            this.lblDossieName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dpDebitDate
            // 
            this.dpDebitDate.Font = new Font(StringResources.ReadString(13373), 9F);
            this.dpDebitDate.Format = DateTimePickerFormat.Short;
            this.dpDebitDate.Location = new Point(187, 14);
            this.dpDebitDate.Margin = new Padding(4, 4, 4, 4);
            this.dpDebitDate.Name = StringResources.ReadString(42709);
            this.dpDebitDate.Size = new Size(248, 27);
            this.dpDebitDate.TabIndex = 0;
            this.dpDebitDate.ValueChanged += new EventHandler(this.dpDebitDate_ValueChanged);
            // 
            // lblDebitDate
            // 
            this.lblDebitDate.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDebitDate.Location = new Point(8, 12);
            this.lblDebitDate.Margin = new Padding(4, 0, 4, 0);
            this.lblDebitDate.Name = StringResources.ReadString(16417);
            this.lblDebitDate.Size = new Size(171, 30);
            this.lblDebitDate.TabIndex = 66;
            this.lblDebitDate.Text = StringResources.ReadString(16430);
            this.lblDebitDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dpDueDateEnd
            // 
            this.dpDueDateEnd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dpDueDateEnd.Font = new Font(StringResources.ReadString(13373), 9F);
            this.dpDueDateEnd.Format = DateTimePickerFormat.Custom;
            this.dpDueDateEnd.Location = new Point(628, 31);
            this.dpDueDateEnd.Margin = new Padding(4, 4, 4, 4);
            this.dpDueDateEnd.Name = StringResources.ReadString(42740);
            this.dpDueDateEnd.Size = new Size(249, 27);
            this.dpDueDateEnd.TabIndex = 0;
            this.dpDueDateEnd.ValueChanged += new EventHandler(this.dpDueDateEnd_ValueChanged);
            // 
            // lblDueDateStart
            // 
            this.lblDueDateStart.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDueDateStart.Location = new Point(8, 32);
            this.lblDueDateStart.Margin = new Padding(4, 0, 4, 0);
            this.lblDueDateStart.Name = StringResources.ReadString(22776);
            this.lblDueDateStart.Size = new Size(167, 27);
            this.lblDueDateStart.TabIndex = 63;
            this.lblDueDateStart.Text = StringResources.ReadString(42773);
            this.lblDueDateStart.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblGroup
            // 
            this.lblGroup.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblGroup.Location = new Point(7, 98);
            this.lblGroup.Margin = new Padding(4, 0, 4, 0);
            this.lblGroup.Name = StringResources.ReadString(16554);
            this.lblGroup.Size = new Size(155, 27);
            this.lblGroup.TabIndex = 68;
            this.lblGroup.Text = StringResources.ReadString(42808);
            this.lblGroup.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblSalesman
            // 
            this.lblSalesman.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblSalesman.Location = new Point(444, 66);
            this.lblSalesman.Margin = new Padding(4, 0, 4, 0);
            this.lblSalesman.Name = StringResources.ReadString(16174);
            this.lblSalesman.Size = new Size(171, 27);
            this.lblSalesman.TabIndex = 99;
            this.lblSalesman.Text = StringResources.ReadString(42819);
            this.lblSalesman.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblZone
            // 
            this.lblZone.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblZone.Location = new Point(7, 135);
            this.lblZone.Margin = new Padding(4, 0, 4, 0);
            this.lblZone.Name = StringResources.ReadString(25824);
            this.lblZone.Size = new Size(167, 27);
            this.lblZone.TabIndex = 101;
            this.lblZone.Text = StringResources.ReadString(42836);
            this.lblZone.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPayment
            // 
            this.lblPayment.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblPayment.Location = new Point(444, 101);
            this.lblPayment.Margin = new Padding(4, 0, 4, 0);
            this.lblPayment.Name = StringResources.ReadString(25897);
            this.lblPayment.Size = new Size(175, 31);
            this.lblPayment.TabIndex = 103;
            this.lblPayment.Text = StringResources.ReadString(42845);
            this.lblPayment.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTender
            // 
            this.lblTender.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblTender.Location = new Point(8, 64);
            this.lblTender.Margin = new Padding(4, 0, 4, 0);
            this.lblTender.Name = StringResources.ReadString(42882);
            this.lblTender.Size = new Size(171, 31);
            this.lblTender.TabIndex = 108;
            this.lblTender.Text = StringResources.ReadString(42895);
            this.lblTender.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // gbFilters
            // 
            this.gbFilters.Controls.Add(this.dpDueDateStart);
            this.gbFilters.Controls.Add(this.lblDueDateEnd);
            this.gbFilters.Controls.Add(this.tDocument);
            this.gbFilters.Controls.Add(this.lblDocument);
            this.gbFilters.Controls.Add(this.lblCustomer);
            this.gbFilters.Controls.Add(this.cbCustomerCheckBox);
            this.gbFilters.Controls.Add(this.lblGroup);
            this.gbFilters.Controls.Add(this.dpDueDateEnd);
            this.gbFilters.Controls.Add(this.lblTender);
            this.gbFilters.Controls.Add(this.lblSalesman);
            this.gbFilters.Controls.Add(this.lblDueDateStart);
            this.gbFilters.Controls.Add(this.lblPayment);
            this.gbFilters.Controls.Add(this.lblZone);
            this.gbFilters.Controls.Add(this.btnFilter);
            this.gbFilters.Controls.Add(this.cbTenderCheckBox);
            this.gbFilters.Controls.Add(this.cbSalesmanCheckBox);
            this.gbFilters.Controls.Add(this.cbPaymentCheckBox);
            this.gbFilters.Controls.Add(this.cbZoneCheckBox);
            this.gbFilters.Controls.Add(this.cbGroupCheckBox);
            this.gbFilters.Controls.Add(this.lblHiddenFilter);
            this.gbFilters.Controls.Add(this.cbHiddenFilterCheckBox);
            this.gbFilters.Controls.Add(this.lblHiddenPayment);
            this.gbFilters.Controls.Add(this.cbHiddenPaymentCheckBox);
            this.gbFilters.Dock = DockStyle.Top;
            this.gbFilters.Location = new Point(0, 0);
            this.gbFilters.Margin = new Padding(4, 4, 4, 4);
            this.gbFilters.Name = StringResources.ReadString(42932);
            this.gbFilters.Padding = new Padding(4, 4, 4, 4);
            this.gbFilters.Size = new Size(905, 237);
            this.gbFilters.TabIndex = 110;
            this.gbFilters.TabStop = false;
            this.gbFilters.Text = StringResources.ReadString(42949);
            this.gbFilters.Enter += new EventHandler(this.gbFilters_Enter);
            // 
            // dpDueDateStart
            // 
            this.dpDueDateStart.Font = new Font(StringResources.ReadString(13373), 9F);
            this.dpDueDateStart.Format = DateTimePickerFormat.Custom;
            this.dpDueDateStart.Location = new Point(187, 30);
            this.dpDueDateStart.Margin = new Padding(4, 4, 4, 4);
            this.dpDueDateStart.Name = StringResources.ReadString(42964);
            this.dpDueDateStart.Size = new Size(249, 27);
            this.dpDueDateStart.TabIndex = 128;
            this.dpDueDateStart.ValueChanged += new EventHandler(this.dpDueDateStart_ValueChanged);
            // 
            // lblDueDateEnd
            // 
            this.lblDueDateEnd.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDueDateEnd.Location = new Point(444, 32);
            this.lblDueDateEnd.Margin = new Padding(4, 0, 4, 0);
            this.lblDueDateEnd.Name = StringResources.ReadString(43001);
            this.lblDueDateEnd.Size = new Size(167, 27);
            this.lblDueDateEnd.TabIndex = 129;
            this.lblDueDateEnd.Text = StringResources.ReadString(43016);
            this.lblDueDateEnd.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tDocument
            // 
            this.tDocument.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tDocument.Font = new Font(StringResources.ReadString(13373), 9F);
            this.tDocument.Location = new Point(627, 134);
            this.tDocument.Margin = new Padding(4, 4, 4, 4);
            this.tDocument.MaxLength = 200;
            this.tDocument.Name = StringResources.ReadString(22438);
            this.tDocument.Size = new Size(251, 27);
            this.tDocument.TabIndex = 126;
            // 
            // lblDocument
            // 
            this.lblDocument.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDocument.Location = new Point(444, 130);
            this.lblDocument.Margin = new Padding(4, 0, 4, 0);
            this.lblDocument.Name = StringResources.ReadString(43045);
            this.lblDocument.Size = new Size(167, 30);
            this.lblDocument.TabIndex = 127;
            this.lblDocument.Text = StringResources.ReadString(22419);
            this.lblDocument.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblCustomer
            // 
            this.lblCustomer.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblCustomer.Location = new Point(7, 169);
            this.lblCustomer.Margin = new Padding(4, 0, 4, 0);
            this.lblCustomer.Name = StringResources.ReadString(43060);
            this.lblCustomer.Size = new Size(167, 27);
            this.lblCustomer.TabIndex = 125;
            this.lblCustomer.Text = StringResources.ReadString(43075);
            this.lblCustomer.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbCustomerCheckBox
            // 
            checkBoxProperties1.ForeColor = SystemColors.ControlText;
            this.cbCustomerCheckBox.CheckBoxProperties = checkBoxProperties1;
            this.cbCustomerCheckBox.DisplayMemberSingleItem = "";
            this.cbCustomerCheckBox.FormattingEnabled = true;
            this.cbCustomerCheckBox.Location = new Point(185, 169);
            this.cbCustomerCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbCustomerCheckBox.Name = StringResources.ReadString(43090);
            this.cbCustomerCheckBox.Size = new Size(251, 24);
            this.cbCustomerCheckBox.TabIndex = 124;
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFilter.BackColor = Color.FromArgb(41, 85, 172);
            this.btnFilter.FlatStyle = FlatStyle.Flat;
            this.btnFilter.Font = new Font(StringResources.ReadString(13373), 9F);
            this.btnFilter.ForeColor = Color.White;
            this.btnFilter.Location = new Point(712, 184);
            this.btnFilter.Margin = new Padding(4, 4, 4, 4);
            this.btnFilter.Name = StringResources.ReadString(22742);
            this.btnFilter.Size = new Size(167, 37);
            this.btnFilter.TabIndex = 8;
            this.btnFilter.Text = StringResources.ReadString(22757);
            this.btnFilter.UseVisualStyleBackColor = false;
            this.btnFilter.Click += new EventHandler(this.btnFilter_Click);
            // 
            // cbTenderCheckBox
            // 
            checkBoxProperties2.ForeColor = SystemColors.ControlText;
            this.cbTenderCheckBox.CheckBoxProperties = checkBoxProperties2;
            this.cbTenderCheckBox.DisplayMemberSingleItem = "";
            this.cbTenderCheckBox.FormattingEnabled = true;
            this.cbTenderCheckBox.Location = new Point(187, 68);
            this.cbTenderCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbTenderCheckBox.Name = StringResources.ReadString(43123);
            this.cbTenderCheckBox.Size = new Size(249, 24);
            this.cbTenderCheckBox.TabIndex = 1;
            // 
            // cbSalesmanCheckBox
            // 
            this.cbSalesmanCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            checkBoxProperties3.ForeColor = SystemColors.ControlText;
            this.cbSalesmanCheckBox.CheckBoxProperties = checkBoxProperties3;
            this.cbSalesmanCheckBox.DisplayMemberSingleItem = "";
            this.cbSalesmanCheckBox.FormattingEnabled = true;
            this.cbSalesmanCheckBox.Location = new Point(627, 69);
            this.cbSalesmanCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbSalesmanCheckBox.Name = StringResources.ReadString(43156);
            this.cbSalesmanCheckBox.Size = new Size(251, 24);
            this.cbSalesmanCheckBox.TabIndex = 3;
            // 
            // cbPaymentCheckBox
            // 
            this.cbPaymentCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            checkBoxProperties4.ForeColor = SystemColors.ControlText;
            this.cbPaymentCheckBox.CheckBoxProperties = checkBoxProperties4;
            this.cbPaymentCheckBox.DisplayMemberSingleItem = "";
            this.cbPaymentCheckBox.FormattingEnabled = true;
            this.cbPaymentCheckBox.Location = new Point(627, 102);
            this.cbPaymentCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbPaymentCheckBox.Name = StringResources.ReadString(43193);
            this.cbPaymentCheckBox.Size = new Size(251, 24);
            this.cbPaymentCheckBox.TabIndex = 5;
            this.cbPaymentCheckBox.CheckBoxCheckedChanged += new EventHandler(this.cbPaymentCheckBox_CheckBoxCheckedChanged);
            // 
            // cbZoneCheckBox
            // 
            checkBoxProperties5.ForeColor = SystemColors.ControlText;
            this.cbZoneCheckBox.CheckBoxProperties = checkBoxProperties5;
            this.cbZoneCheckBox.DisplayMemberSingleItem = "";
            this.cbZoneCheckBox.FormattingEnabled = true;
            this.cbZoneCheckBox.Location = new Point(185, 135);
            this.cbZoneCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbZoneCheckBox.Name = StringResources.ReadString(43234);
            this.cbZoneCheckBox.Size = new Size(251, 24);
            this.cbZoneCheckBox.TabIndex = 4;
            // 
            // cbGroupCheckBox
            // 
            checkBoxProperties6.ForeColor = SystemColors.ControlText;
            this.cbGroupCheckBox.CheckBoxProperties = checkBoxProperties6;
            this.cbGroupCheckBox.DisplayMemberSingleItem = "";
            this.cbGroupCheckBox.FormattingEnabled = true;
            this.cbGroupCheckBox.Location = new Point(185, 101);
            this.cbGroupCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbGroupCheckBox.Name = StringResources.ReadString(43263);
            this.cbGroupCheckBox.Size = new Size(251, 24);
            this.cbGroupCheckBox.TabIndex = 2;
            // 
            // lblHiddenFilter
            // 
            this.lblHiddenFilter.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblHiddenFilter.Location = new Point(4, 305);
            this.lblHiddenFilter.Margin = new Padding(4, 0, 4, 0);
            this.lblHiddenFilter.Name = StringResources.ReadString(13467);
            this.lblHiddenFilter.Size = new Size(167, 27);
            this.lblHiddenFilter.TabIndex = 121;
            this.lblHiddenFilter.Text = StringResources.ReadString(43294);
            this.lblHiddenFilter.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbHiddenFilterCheckBox
            // 
            checkBoxProperties7.ForeColor = SystemColors.ControlText;
            this.cbHiddenFilterCheckBox.CheckBoxProperties = checkBoxProperties7;
            this.cbHiddenFilterCheckBox.DisplayMemberSingleItem = "";
            this.cbHiddenFilterCheckBox.FormattingEnabled = true;
            this.cbHiddenFilterCheckBox.Location = new Point(183, 305);
            this.cbHiddenFilterCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbHiddenFilterCheckBox.Name = StringResources.ReadString(43305);
            this.cbHiddenFilterCheckBox.Size = new Size(251, 24);
            this.cbHiddenFilterCheckBox.TabIndex = 6;
            // 
            // lblHiddenPayment
            // 
            this.lblHiddenPayment.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblHiddenPayment.Location = new Point(440, 305);
            this.lblHiddenPayment.Margin = new Padding(4, 0, 4, 0);
            this.lblHiddenPayment.Name = StringResources.ReadString(43340);
            this.lblHiddenPayment.Size = new Size(171, 31);
            this.lblHiddenPayment.TabIndex = 123;
            this.lblHiddenPayment.Text = StringResources.ReadString(42845);
            this.lblHiddenPayment.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbHiddenPaymentCheckBox
            // 
            checkBoxProperties8.ForeColor = SystemColors.ControlText;
            this.cbHiddenPaymentCheckBox.CheckBoxProperties = checkBoxProperties8;
            this.cbHiddenPaymentCheckBox.DisplayMemberSingleItem = "";
            this.cbHiddenPaymentCheckBox.FormattingEnabled = true;
            this.cbHiddenPaymentCheckBox.Location = new Point(623, 305);
            this.cbHiddenPaymentCheckBox.Margin = new Padding(4, 4, 4, 4);
            this.cbHiddenPaymentCheckBox.Name = StringResources.ReadString(43353);
            this.cbHiddenPaymentCheckBox.Size = new Size(251, 24);
            this.cbHiddenPaymentCheckBox.TabIndex = 7;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.cEmailSendEmail);
            this.pnlHeader.Controls.Add(this.lblDiscount);
            this.pnlHeader.Controls.Add(this.cDiscount);
            this.pnlHeader.Controls.Add(this.lblDiscountDate);
            this.pnlHeader.Controls.Add(this.dpDiscountDate);
            this.pnlHeader.Controls.Add(this.tDossieName);
            this.pnlHeader.Controls.Add(this.lblDossieName);
            this.pnlHeader.Controls.Add(this.lblDebitDate);
            this.pnlHeader.Controls.Add(this.dpDebitDate);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Margin = new Padding(4, 4, 4, 4);
            this.pnlHeader.Name = StringResources.ReadString(38841);
            this.pnlHeader.Size = new Size(905, 103);
            this.pnlHeader.TabIndex = 111;
            // 
            // lblDiscount
            // 
            this.lblDiscount.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDiscount.Location = new Point(444, 48);
            this.lblDiscount.Margin = new Padding(4, 0, 4, 0);
            this.lblDiscount.Name = StringResources.ReadString(43388);
            this.lblDiscount.Size = new Size(184, 43);
            this.lblDiscount.TabIndex = 70;
            this.lblDiscount.Text = StringResources.ReadString(43403);
            this.lblDiscount.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cDiscount
            // 
            this.cDiscount.AutoSize = true;
            this.cDiscount.Location = new Point(635, 63);
            this.cDiscount.Margin = new Padding(3, 2, 3, 2);
            this.cDiscount.Name = StringResources.ReadString(43470);
            this.cDiscount.Size = new Size(18, 17);
            this.cDiscount.TabIndex = 69;
            this.cDiscount.UseVisualStyleBackColor = true;
            this.cDiscount.CheckedChanged += new EventHandler(this.cDiscount_CheckedChanged);
            // 
            // lblDiscountDate
            // 
            this.lblDiscountDate.Font = new Font(StringResources.ReadString(13373), 9F);
            this.lblDiscountDate.Location = new Point(8, 48);
            this.lblDiscountDate.Margin = new Padding(4, 0, 4, 0);
            this.lblDiscountDate.Name = StringResources.ReadString(43519);
            this.lblDiscountDate.Size = new Size(171, 43);
            this.lblDiscountDate.TabIndex = 68;
            this.lblDiscountDate.Text = StringResources.ReadString(43534);
            this.lblDiscountDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dpDiscountDate
            // 
            this.dpDiscountDate.Font = new Font(StringResources.ReadString(13373), 9F);
            this.dpDiscountDate.Format = DateTimePickerFormat.Short;
            this.dpDiscountDate.Location = new Point(185, 57);
            this.dpDiscountDate.Margin = new Padding(4, 4, 4, 4);
            this.dpDiscountDate.Name = StringResources.ReadString(43615);
            this.dpDiscountDate.Size = new Size(248, 27);
            this.dpDiscountDate.TabIndex = 67;
            this.dpDiscountDate.ValueChanged += new EventHandler(this.dpDiscountDate_ValueChanged);
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.dgList);
            this.pnlBody.Controls.Add(this.gbFilters);
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Location = new Point(0, 103);
            this.pnlBody.Margin = new Padding(3, 2, 3, 2);
            this.pnlBody.Name = StringResources.ReadString(38967);
            this.pnlBody.Size = new Size(905, 682);
            this.pnlBody.TabIndex = 112;
            // 
            // dgList
            // 
            this.dgList.Dock = DockStyle.Fill;
            this.dgList.GridType = GridType.NewDossier;
            this.dgList.Location = new Point(0, 237);
            this.dgList.Margin = new Padding(5, 5, 5, 5);
            this.dgList.Name = StringResources.ReadString(30937);
            this.dgList.Provider = default(PayProvider);
            this.dgList.Size = new Size(905, 445);
            this.dgList.SmartApp = null;
            this.dgList.TabIndex = 0;
            this.dgList.TabStop = false;
            // 
            // cEmailSendEmail
            // 
            this.cEmailSendEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cEmailSendEmail.AutoSize = true;
            this.cEmailSendEmail.CheckAlign = ContentAlignment.MiddleRight;
            this.cEmailSendEmail.Location = new Point(763, 61);
            this.cEmailSendEmail.Margin = new Padding(3, 2, 3, 2);
            this.cEmailSendEmail.Name = StringResources.ReadString(43652);
            this.cEmailSendEmail.Size = new Size(115, 21);
            this.cEmailSendEmail.TabIndex = 71;
            this.cEmailSendEmail.Text = StringResources.ReadString(43677);
            this.cEmailSendEmail.UseVisualStyleBackColor = true;
            this.cEmailSendEmail.CheckedChanged += new EventHandler(this.cEmailSendEmail_CheckedChanged);
            // 
            // NewDossierStart
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlHeader);
            this.Margin = new Padding(5, 5, 5, 5);
            this.Name = StringResources.ReadString(43704);
            this.Size = new Size(905, 785);
            this.gbFilters.ResumeLayout(false);
            this.gbFilters.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
