/*
 * Shows a read-only summary of a new dossier as a wizard step. The caller first passes the
 * description, debit date and grouped documents to FormLoad, which stores them and works out a
 * document count and a total. LoadPanel, run later by the wizard, copies those stored values into
 * the labels and binds the documents, flattened into one list, to the grid. FormLoad must run
 * before LoadPanel, because LoadPanel reads only the stored properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Views.UserControls;
using TelbeLio.Sage50c.Helpers;
using TelbeLio.Models.Grid;
using SmartFramework.Core.Localization;
using PayHelper = TelbeLio.Sage50c.Helpers.PayHelper;

namespace TelbeLio.Sage50c.Forms.UserControls.NewDossier
{
    public partial class NewDossierReview : WizardPanel
    {
        /// <summary>
        /// Set by FormLoad and used by configureGrid to build the PayHelper that applies the grid's
        /// base settings.
        /// </summary>
        public ISmartApp SmartApp { get; set; }
        public string DossierDescription { get; private set; }
        public string DebitDate { get; private set; }
        public double NumDocuments { get; private set; }
        public double Total { get; private set; }
        public List<GridObj> NewDossierDocments = new List<GridObj>();

        public NewDossierReview()
        {
            InitializeComponent();
        }
        public void FormLoad(ISmartApp smartApp, string dossierDescription, string debitDate, List<GridObj> newDossierDocments)
        {
            SmartApp = smartApp;
            DossierDescription = dossierDescription;
            DebitDate = debitDate;
            // Adds up the document counts of all groups, so groups holding 2 and 3 documents give
            // 5.
            NumDocuments = newDossierDocments.Sum(x => x.Documents.Count);
            // Each document adds its discounted pending amount when CheckDiscount is set, and its
            // plain pending amount otherwise. For example, 100 pending (98 discounted) with the
            // check set, plus 50 unchecked, gives 148.
            Total = newDossierDocments.Sum(x => x.Documents.Sum(p => p.CheckDiscount ? p.DocumentPendingAmmountWithDiscount : p.DocumentPendingAmmount));
            // Replaces the initial empty list with the caller's list, which SetupDataSource reads
            // later.
            NewDossierDocments = newDossierDocments;
        }
        private void configureGrid()
        {
            // Base settings are applied first, and then each column is set by its bound property
            // name, index and caption.
            new PayHelper(SmartApp)
                .SetDataGridBaseSettings(FlexGrid, false, false, false, false, false);



            FlexGrid.ConfigureColumn("Codigo", 0);
            FlexGrid.ConfigureColumn("ClientID", 1, Global.LabelClientID, true, align: TextAlignEnum.RightCenter);
            FlexGrid.ConfigureColumn("CustomerFullName", 2, Global.LabelName, true, 300);
            FlexGrid.ConfigureColumn("Document", 3, Global.LabelDocument, true, 200);
            FlexGrid.ConfigureColumn("DueDays", 4, Localization.Global.LabelDueDateDays, true, align: TextAlignEnum.RightCenter);
            FlexGrid.ConfigureColumn("Date", 5, Global.LabelDocumentDate, true, null, "d");
            FlexGrid.ConfigureColumn("DueDate", 6, Global.LabelDueDate, true, null, "d");
            FlexGrid.ConfigureColumn("DocumentValue", 7, Global.LabelDocumentValue, true, null, App.SageNumbeFormat, align: TextAlignEnum.RightCenter);
            FlexGrid.ConfigureColumn("TermID", 8, Localization.Global.CashDiscountTerm, true);
            FlexGrid.ConfigureColumn("CashDaysPastDue", 9, Localization.Global.DiscountDaysPastDue, true, align: TextAlignEnum.RightCenter);
            FlexGrid.ConfigureColumn("CashDiscountPercent", 10, Localization.Global.DiscountPercent, true, align: TextAlignEnum.RightCenter, format: "0.00");
            FlexGrid.ConfigureColumn("CashDiscountAmount", 11, Localization.Global.DiscountAmount, true, align: TextAlignEnum.RightCenter, format: App.SageNumbeFormat);
            FlexGrid.ConfigureColumn("DocumentPendingAmmount", 12, Global.LabelDocumentPendingAmount, true, align: TextAlignEnum.RightCenter, format: App.SageNumbeFormat);
            FlexGrid.ConfigureColumn("DocumentPendingAmmountWithDiscount", 13, Localization.Global.LabelDocumentPendingAmountWithDiscount, true, align: TextAlignEnum.RightCenter, format: App.SageNumbeFormat);
            FlexGrid.ConfigureColumn("VRef", 15, Global.LabelVRef, true);
            FlexGrid.ConfigureColumn("Comments", 16, Global.LabelComments, true, 100);
            


            // Stretches the last column to fill any remaining grid width.
            FlexGrid.ExtendLastCol = true;


            FlexGridHelper.ApplyHeaderWordWrap(FlexGrid);
        }
        private void SetupDataSource()
        {
            // The data source is cleared before the new list is assigned, so running LoadPanel
            // again binds fresh rows.
            FlexGrid.DataSource = null;
            var dataSource = new List<GridObjDetail>();
            // Flattening the groups gives one grid row per document, with no row for the group
            // itself.
            NewDossierDocments.ForEach(c => dataSource.AddRange(c.Documents));
            FlexGrid.DataSource = dataSource;
            FlexGrid.Dock = DockStyle.Fill;
        }
        private void NewDossierReview_Load(object sender, System.EventArgs e)
        {

        }

        public override void LoadPanel()
        {
            base.LoadPanel();

            lblDescription.Text = DossierDescription;
            lblDebitDate.Text = DebitDate;
            lblDocuments.Text = NumDocuments.ToString();
            // The "c" format shows Total as currency in the current culture.
            lblTotal.Text = $"{Total:c}";

            // The grid is bound before configureGrid, whose column setup refers to the bound
            // properties by name.
            SetupDataSource();
            configureGrid();

        }

        /// <summary>
        /// Adds no checks of its own, so this step is valid whenever the base panel is.
        /// </summary>
        public override bool PanelValid()
        {

            bool valid = base.PanelValid();

            return valid;

        }



    }

}
