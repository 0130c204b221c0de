/*
 * Shows pending customer documents in a FlexGrid so a user can tick which ones to hand to a
 * payment provider, with optional cash discounts and simulated payments. GetData stores the
 * filter, the groups and the provider, then InitializeProcessingGrid runs LoadData and
 * SetGridColumns. In Process mode LoadData reads a SQL template from the database and fills it
 * with document types, series, provider and the filter clauses from SQLRefunds; in Monitoring mode
 * it flattens the groups it was given. The bound List<GridObjDetail> is the shared state: the
 * mouse and edit handlers change its Check and SimulatePayment flags and keep the header checkbox
 * in step, and GetDocumentToProcess and the two GetDataGridProcessing methods read it back as
 * per-customer or per-header objects. SmartApp and Provider must be set before loading, because
 * the query, the logging and the column layout read them.
 */
using ADODB;

using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util;

using S50cData22;

using SmartFramework.Core.Utilities;
using SmartFramework.Core.Extensions;
using SmartFramework.Sage50c.Interfaces;

using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Properties;
using TelbeLio.Helpers;
using TelbeLio.Providers;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Helpers;
using TelbeLio.Sage50c.Properties;

using System;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using PayHelper = TelbeLio.Sage50c.Helpers.PayHelper;
using CheckEnum = C1.Win.FlexGrid.CheckEnum;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    public partial class NewDossierGrid : UserControl
    {
        #region Instance Variables

        /// <summary>
        /// Set by LoadData: the number of customer groups built from the query in Process mode, or
        /// the number of groups passed in DSProcessing in Monitoring mode. It is not the number of
        /// grid rows.
        /// </summary>
        public int GridCount;

        #region Pagination

        /// <summary>
        /// Groups supplied through GetData. Only the Monitoring branch of LoadData reads them,
        /// flattening their Documents into the grid.
        /// </summary>
        public List<GridObj> DSProcessing = new List<GridObj>();
        private PayProvider _Provider;
        private ISmartApp _SmartApp;
        #endregion

        /// <summary>
        /// Set once the user accepts the simulate-payment warning. It stays true for the life of
        /// the control, so later simulations skip the prompt; a rejection is not remembered.
        /// </summary>
        private bool continueSimulationPayment;

        /// <summary>
        /// Backing delegate for the MatchActionRequested event accessors. flexGrid_MouseDown raises
        /// it with the clicked row's detail.
        /// </summary>
        private EventHandler<GridObjDetail> MatchActionRequestedEvent;

        #endregion

        #region Properties

        #region Pagination

        /// <summary>
        /// Get current data source
        /// </summary>
        public List<GridObjDetail> DataSource => (List<GridObjDetail>)_flexGrid.DataSource;

        /// <summary>
        /// Indicates our provider.
        /// </summary>
        public PayProvider Provider
        {
            get => _Provider;
            set => _Provider = value;
        }
        #endregion

        #region Metodo My Dossiers FilterRules

        /// <summary>
        /// Read by SQLRefunds to build the WHERE clauses, and by LoadData for the discount date
        /// passed to the cash discount lookup.
        /// </summary>
        public NewDossierFilterModel FilterRules = new NewDossierFilterModel();

        #endregion Metodo My Dossiers FilterRules

        /// <summary>
        /// Selects the LoadData branch and the column layout. It defaults to Process, which queries
        /// the database; Monitoring only shows the groups handed in.
        /// </summary>
        private GridType _GridType = GridType.Process;

        public GridType GridType
        {
            get => this._GridType;
            set => this._GridType = value;
        }

        /// <summary>
        /// SmartApp property.
        /// </summary>
        public ISmartApp SmartApp
        {
            get => _SmartApp;
            set => _SmartApp = value;
        }

        /// <summary>
        /// When true, new rows get Process = "Association", the TransDocumentID column is shown as
        /// an "Association" column, and clicks on it raise MatchActionRequested.
        /// </summary>
        public bool ShowMatchAction { get; set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Custom accessors forward subscriptions to the private delegate field, so the handler can
        /// invoke it with a null-conditional call.
        /// </summary>
        public event EventHandler<GridObjDetail> MatchActionRequested
        {
            add { MatchActionRequestedEvent += value; }
            remove { MatchActionRequestedEvent -= value; }
        }

        #endregion Events

        #region Constructor

        public NewDossierGrid()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Methods

        #region Pagination

        /// <summary>
        /// Get data.
        /// </summary>
        public void GetData(NewDossierFilterModel _FilterRules, List<GridObj> _DSProcessing, PayProvider provider, bool processing = true, bool newDossie = true)
        {
            // The title panel is shown only when not processing.
            panTitle.Visible = !processing;

            FilterRules = _FilterRules;
            DSProcessing = _DSProcessing;

            Provider = provider;

            // When the caller is not starting a new dossier and passes no groups, nothing is
            // reloaded, and the grid keeps whatever it was showing.
            if (!newDossie)
            {
                if (DSProcessing.Count == 0)
                    return;
            }

            InitializeProcessingGrid(processing);
        }
        /// <summary>
        /// Simulation mode is active only when all four conditions hold: SmartApp is set, debug
        /// mode is on, the grid is in Monitoring mode, and the provider is TPA or SDD. It turns on
        /// the SimulationPayment column, moves later columns one place right, and enables bulk
        /// simulation toggling.
        /// </summary>
        private bool IsMbDebugMonitoringSageApiSimulation =>
     SmartApp != null &&
     SmartApp.Debug &&
     GridType == GridType.Monitoring &&
     (Provider == PayProvider.TPA || Provider == PayProvider.SDD);

        /// <summary>
        /// Add new documents.
        /// Add new items to grid and refresh it.
        /// </summary>
        public void AddManualDocuments(IEnumerable<GridObjDetail> details)
        {
            // Appends to the list already bound to the grid. The same list instance grows, and a
            // fresh list is created only when nothing is bound yet.
            var currentSource = (List<GridObjDetail>)_flexGrid.DataSource ?? new List<GridObjDetail>();
            var newDetails = details.ToList();

            if (ShowMatchAction)
                newDetails.ForEach(d => d.Process = "Association");

            currentSource.AddRange(newDetails);

            // Re-bind when grid starts without rows
            _flexGrid.DataSource = null;
            _flexGrid.DataSource = currentSource;

            // Reapplies the column layout with the default checkbox flags, because rebinding can
            // reset the column setup.
            SetGridColumns(true, false, true, false);
        }


        /// <summary>
        /// Load data and set up grid columns.
        /// </summary>
        public void InitializeProcessingGrid(bool processing, bool checkBoxColumn = true, bool checkBoxValue = false, bool checkBoxColumnDiscount = true, bool checkBoxValueDiscount = false)
        {
            // Loading must come before column setup, because SetGridColumns does nothing while
            // DataSource is null.
            LoadData();
            SetGridColumns(checkBoxColumn, checkBoxValue, checkBoxColumnDiscount, checkBoxValueDiscount);
        }

        /// <summary>
        /// Load grid data.
        /// </summary>
        private void LoadData()
        {
            #region Data

            // The grid is cleared first. If the template query returns nothing, or the grid type
            // matches no case, the grid stays empty.
            _flexGrid.DataSource = null;

            switch (GridType)
            {
                case GridType.Process:
                    {
                        List<string> lTransDocumentIDSource = new List<string>();
                        List<string> lTransSerialSource = new List<string>();

                        switch (Provider)
                        {
                            case PayProvider.TPA:
                                // Each configured document type and series is wrapped in single
                                // quotes for a SQL IN list. For example, types FA and FR become
                                // 'FA' and 'FR', later joined as 'FA','FR'.
                                App.Settings.MB.Documents.ForEach(c => lTransDocumentIDSource.AddRange(c.TransDocumentIDSource.Select(t => "'" + t + "'").ToList()));
                                App.Settings.MB.Documents.ForEach(c => lTransSerialSource.AddRange(c.TransSerialSource.Select(t => "'" + t + "'").ToList()));
                                break;
                            case PayProvider.SDD:
                                App.Settings.PBL.Documents.ForEach(c => lTransDocumentIDSource.AddRange(c.TransDocumentIDSource.Select(t => "'" + t + "'").ToList()));
                                App.Settings.PBL.Documents.ForEach(c => lTransSerialSource.AddRange(c.TransSerialSource.Select(t => "'" + t + "'").ToList()));
                                break;
                            // The Single provider reads its document lists from the DD settings,
                            // while TPA uses MB and SDD uses PBL. Any other provider leaves both
                            // lists empty.
                            case PayProvider.Single:
                                App.Settings.DD.Documents.ForEach(c => lTransDocumentIDSource.AddRange(c.TransDocumentIDSource.Select(t => "'" + t + "'").ToList()));
                                App.Settings.DD.Documents.ForEach(c => lTransSerialSource.AddRange(c.TransSerialSource.Select(t => "'" + t + "'").ToList()));
                                break;
                            default:
                                break;
                        }

                        List<GridObj> lGridObj = new List<GridObj>();

                        string str = string.Empty;
                        _DataProvider measureStatus = SmartApp.Engine.DataManager.MainProvider;

                        // Looks up the query template stored for this provider, using the
                        // provider's enum value as the row id.
                        string accept_Nolbitemizable_Pay_Discount = $@"SELECT {SQLSagePayManager.AcceptNolbitemizablePayDiscount} AS a FROM {SQLSagePayManager.GeneralSQLPayOptions} WHERE id={(int)Provider}";
                        Recordset measureResult = (Recordset)measureStatus.Execute(accept_Nolbitemizable_Pay_Discount);
                        // If several rows come back, only the last row's first field is kept.
                        while (!measureResult.EOF)
                        {
                            str = measureResult.Fields[0].Value.ToString();
                            measureResult.MoveNext();
                        }

                        // An empty template loads nothing, leaving the grid unbound and GridCount
                        // unchanged.
                        if (!string.IsNullOrEmpty(str))
                        {
                            // Fills each placeholder in the template. When no series are
                            // configured, the series filter is replaced by an empty string instead
                            // of an empty IN list. TPA and SDD also get the extra partial-refund
                            // clause.
                            str = str.Replace(SQLSagePayManager.sLitemizableCustomerIDs, string.Join(",", lTransDocumentIDSource.ToArray()))
                                .Replace(SQLSagePayManager.sLitemizableTransSerialIDs, lTransSerialSource.Count == 0 ? "" : "AND f.SerieCobro IN (" + string.Join(",", lTransSerialSource.ToArray()) + ") ")
                                        .Replace(SQLSagePayManager.sProvider, ((int)Provider).ToString())
                                        .Replace(SQLSagePayManager.sWhereClause, SQLRefunds)
                                        .Replace(SQLSagePayManager.sWhereClauseExtra, Provider == PayProvider.TPA || Provider == PayProvider.SDD ? SQLSagePayManager.sOrderPartiallyRefund : string.Empty);

                            // In debug mode the final SQL is logged before it runs.
                            if (SmartApp.Debug)
                                SmartApp.Logger.Info($"{GetType().Name}|{MethodBase.GetCurrentMethod().Name}|{str}");

                            Recordset recordset = (Recordset)SmartApp.Engine.DataManager.MainProvider.Execute(str);
                            List<GridObjDetail> lGridObj2 = new List<GridObjDetail>();
                            GridObjDetail gridObjDetail = null;

                            List<Tuple<double, string>> cashDiscountTerms = new List<Tuple<double, string>>();

                            while (!recordset.EOF)
                            {
                                // Rows are grouped by customer ID into lGridObj. The first row
                                // seen for a customer creates its group and, if that row has
                                // non-empty payment terms, records them once for that customer.
                                var result = lGridObj.FirstOrDefault(c => c.CustomerID == Convert.ToDouble(recordset.Fields[ClientID].Value));
                                if (result == null || result.CustomerID <= 0)
                                {
                                    result = new GridObj
                                    {
                                        CustomerID = Convert.ToDouble(recordset.Fields[ClientID].Value),
                                        CustomerName = recordset.Fields[ClientName].Value.ToString(),
                                        Documents = new List<GridObjDetail>()
                                    };
                                    lGridObj.Add(result);
                                    if (!string.IsNullOrEmpty(recordset.Fields[TermsOfPayment].Value.ToString()))
                                        cashDiscountTerms.Add(Tuple.Create(Convert.ToDouble(recordset.Fields[ClientID].Value), recordset.Fields[TermsOfPayment].Value.ToString()));
                                }

                                // Document joins type, series and number with dashes, so type FA,
                                // series A and number 12 give "FA-A-12". DueDays is due date minus
                                // document date in whole days, and all three pending amounts start
                                // from the same Pending field.
                                gridObjDetail = new GridObjDetail
                                {
                                    Check = false,
                                    CustomerID = Convert.ToDouble(recordset.Fields[ClientID].Value),
                                    CustomerName = recordset.Fields[ClientName].Value.ToString(),
                                    TryNumber = "-",
                                    Document = $"{recordset.Fields[TransDocumentID].Value}-{recordset.Fields[TransSerial].Value}-{recordset.Fields[DocNumber].Value}",
                                    Doc = $"{recordset.Fields[TransDocumentID].Value}",
                                    DocSerie = $"{recordset.Fields[TransSerial].Value}",
                                    DocNumber = $"{recordset.Fields[DocNumber].Value}",
                                    DueDays = (Convert.ToDateTime(recordset.Fields[DueDate].Value) -
                                               Convert.ToDateTime(recordset.Fields[DocumentDate].Value)).Days.ToString(),
                                    DocumentDate = Convert.ToDateTime(recordset.Fields[DocumentDate].Value)
                                        .ToString("dd-MM-yyyy"),
                                    DocumentDueDate = Convert.ToDateTime(recordset.Fields[DueDate].Value)
                                        .ToString("dd-MM-yyyy"),
                                    DocumentTotalAmmount = Convert.ToDouble(recordset.Fields["NetoPendiente"].Value),
                                    DocumentPendingAmmount = Convert.ToDouble(recordset.Fields[Pending].Value),
                                    DocumentPendingAmmountWithDiscount = Convert.ToDouble(recordset.Fields[Pending].Value),
                                    DocumentDueAmmount = Convert.ToDouble(recordset.Fields[Pending].Value),
                                    DocumentVRef = recordset.Fields["VRef"].Value.ToString(),
                                    DocumentComments = recordset.Fields["Comentarios"].Value.ToString(),
                                    Reference = recordset.Fields["Referencia"].Value.ToString(),
                                    TransDocument = recordset.Fields[TransDocumentID].Value.ToString(),
                                    TransSerial = recordset.Fields[TransSerial].Value.ToString(),
                                    TransDocNumber = Convert.ToInt64(recordset.Fields[DocNumber].Value),
                                    DeferredPaymentDate = Convert.ToDateTime(recordset.Fields[DueDate].Value),
                                    Process = ShowMatchAction ? "Association" : null
                                };
                                lGridObj2.Add(gridObjDetail);
                                result.Documents.Add(gridObjDetail);
                                recordset.MoveNext();
                            }

                            // Passes the flat document list, the per-customer payment terms and
                            // the filter's discount date to ExtensibilityHelper before binding, so
                            // whatever it sets on the details is in place when the grid shows
                            // them.
                            new ExtensibilityHelper(SmartApp).GetCashDiscountTerms(lGridObj2, cashDiscountTerms, FilterRules.DiscountDate);

                            // Binds only when at least one customer row came back; otherwise a "no
                            // data found" message is shown and the grid stays empty.
                            if (lGridObj.Count > 0)
                                _flexGrid.DataSource = lGridObj2;
                            else
                                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Localization.Global.ErrorDDNoDataFound, VBA.VbMsgBoxStyle.vbOKOnly, SmartApp._appName);

                            // Counts customers, not documents. Three invoices for two customers
                            // give 2.
                            GridCount = lGridObj.Count;
                            _flexGrid.Dock = DockStyle.Fill;
                        }

                        break;
                    }
                case GridType.Monitoring:
                    {
                        List<GridObjDetail> list = new List<GridObjDetail>();
                        DSProcessing.ForEach(c => list.AddRange(c.Documents));
                        // Monitoring mode flattens every group's documents into one list, in group
                        // order.
                        _flexGrid.DataSource = list;

                        GridCount = DSProcessing.Count;
                        _flexGrid.Dock = DockStyle.Fill;
                        break;
                    }
            }
            #endregion
        }



        /// <summary>
        /// Builds extra AND clauses from FilterRules. Each clause ends with a space so the clauses
        /// can be concatenated. An empty string means no extra filtering.
        /// </summary>
        private string SQLRefunds
        {
            get
            {
                string sql = "";

                // A list filter is added only when it is non-null and non-empty. Its values are
                // joined unquoted, so Zone [1, 3] gives "AND cli.Zona IN (1,3) ".
                if (FilterRules.Group != null)
                    if (FilterRules.Group.Count > 0)
                        sql = sql + $"AND cli.GrupoComercial IN ({string.Join(",", FilterRules.Group.Select(i => i.ToString()).ToArray())}) ";
                if (FilterRules.Zone != null)
                    if (FilterRules.Zone.Count > 0)
                        sql = sql + $"AND cli.Zona IN ({string.Join(",", FilterRules.Zone.Select(i => i.ToString()).ToArray())}) ";
                if (FilterRules.Salesman != null)
                    if (FilterRules.Salesman.Count > 0)
                        sql = sql + $"AND COALESCE(p.CodigoVendedor, cv.CodigoVendedor) IN ({string.Join(",", FilterRules.Salesman.Select(i => i.ToString()).ToArray())}) ";
                if (FilterRules.Customer != null)
                    if (FilterRules.Customer.Count > 0)
                        sql = sql + $"AND cli.CodigoCliente IN ({string.Join(",", FilterRules.Customer.Select(i => i.ToString()).ToArray())}) ";
                if (FilterRules.Payment != null)
                    if (FilterRules.Payment.Count > 0)
                        sql = sql + $"AND cli.CodigoFormaPago IN ({string.Join(",", FilterRules.Payment.Select(i => i.ToString()).ToArray())}) ";
                if (FilterRules.Tender != null)
                    if (FilterRules.Tender.Count > 0)
                        sql = sql + $"AND cli.CondicionPago IN ({string.Join(",", FilterRules.Tender.Select(i => i.ToString()).ToArray())}) ";

                // The due-date range is added only when both ends have a year of 1889 or later.
                // DateTime.MinValue (year 1) on either end leaves the range out.
                if (FilterRules.DueDateEnd.Year >= 1889)
                    if (FilterRules.DueDateStart.Year >= 1889)
                    {
                        // Dates are formatted with the invariant culture as yyyyMMdd HH:mm:ss, so
                        // the literal does not change with the machine's regional settings.
                        sql += string.Format(System.Globalization.CultureInfo.InvariantCulture, "AND f." + DueDate + " BETWEEN '{0:yyyyMMdd HH:mm:ss}' AND '{1:yyyyMMdd HH:mm:ss}'", FilterRules.DueDateStart, FilterRules.DueDateEnd);
                    }

                if (!string.IsNullOrEmpty(FilterRules.Document))
                {
                    // Single quotes in the search text are doubled so the text stays inside the
                    // SQL string literal.
                    string document = FilterRules.Document.Replace("'", "''");
                    // Matches the search text against three forms: the dashed document key, the
                    // key without dashes, and the number alone. For example, "FA-A-12" matches the
                    // first form, and "FAA12" matches the second.
                    sql = sql + $"AND ({TransDocumentID} + '-' + {TransSerial} + '-' + {DocNumber} LIKE '%{document}%' OR " +
                                   $"{TransDocumentID} + {TransSerial} + {DocNumber} LIKE '%{document}%' OR " +
                                   $"{DocNumber} LIKE '%{document}%') ";
                }

                return sql;
            }
        }
        /// <summary>
        /// Get current documents to process
        /// </summary>
        /// <returns></returns>
        public List<GridObj> GetDocumentToProcess()
        {
            try
            {
                // Grouping is read from the MB settings for TPA and from the PBL settings for SDD;
                // every other provider always groups by client.
                bool groupDocumentsByClient = Provider switch
                {
                    PayProvider.TPA => App.Settings.MB.GroupDocumentsByClient,
                    PayProvider.SDD => App.Settings.PBL.GroupDocumentsByClient,
                    _ => true
                };

                List<GridObj> collection = new List<GridObj>();
                // Only ticked rows are collected. Casting a null DataSource leaves null, so Where
                // throws, and the catch below returns an empty list.
                IEnumerable<GridObjDetail> query = ((List<GridObjDetail>)_flexGrid.DataSource).Where(c => c.Check);
                foreach (var item in query)
                {
                    // If discount checkbox was not clicked, undo any possible to change made
                    if (!item.CheckDiscount)
                    {
                        // These resets change the bound row objects themselves, so the grid also
                        // shows the cleared discount after this call.
                        item.DiscountAmount = 0;
                        item.DiscountDaysPastDue = 0;
                        item.DiscountPercent = 0;
                        item.DocumentPendingAmmountWithDiscount = item.DocumentPendingAmmount;
                    }

                    // Ungrouped?
                    if (!groupDocumentsByClient)
                    {
                        // Without grouping, each ticked document becomes its own GridObj, and its
                        // total is that document's due amount.
                        collection.Add(new GridObj
                        {
                            CustomerID = item.CustomerID,
                            CustomerName = item.CustomerName,
                            TotalToPay = item.DocumentDueAmmount,
                            Documents = new List<GridObjDetail> { item }
                        });
                    }
                    else // Group by client
                    {
                        // Find customer inside orm collection
                        var result = collection.Where(c => c.CustomerID == item.CustomerID);
                        // With grouping, later documents of a customer already in the collection
                        // are appended to the first matching group.
                        if (result.Count() > 0)
                        {
                            // Found, update document list
                            IEnumerable<GridObj> qResult = collection.Where(c => c.CustomerID == item.CustomerID);
                            qResult.First().Documents.Add(item);
                        }
                        else
                        {
                            // Not found, create object and add it to document list
                            collection.Add(new GridObj
                            {
                                CustomerID = item.CustomerID,
                                CustomerName = item.CustomerName,
                                TotalToPay = query.Where(c => c.CustomerID == item.CustomerID).Sum(c => c.DocumentDueAmmount),
                                Documents = new List<GridObjDetail> { item }
                            });
                        }
                    }
                }
                return collection;
            }
            catch (Exception ex)
            {
                // Any failure is logged through SmartApp and turned into an empty list, so callers
                // cannot tell an error from having nothing ticked.
                SmartApp.LogController.RegisterError(ex);
                return new List<GridObj>();
            }
        }

        /// <summary>
        /// Convert default data to expected format.
        /// </summary>
        public List<DefaultGridObj> GetDataGridProcessingDefaultData()
        {
            // Get grouped by client or invoice
            bool groupByClient = App.Settings.DD.General.GroupDocumentsByClient;

            // Grouping here always follows the DD settings, whatever the Provider. A DataSource
            // that is not a List<GridObjDetail> yields an empty result.
            List<DefaultGridObj> collection = new List<DefaultGridObj>();
            if (_flexGrid.DataSource is List<GridObjDetail> items)
            {
                // Builds the distinct group keys as dynamic objects. Grouped mode keys on header,
                // customer, name and creation date; ungrouped mode adds the row Id, so each row
                // becomes its own key.
                IEnumerable<dynamic> collar = groupByClient ?
                                        items.GroupBy(p => new { p.HeaderID, p.CustomerID, p.CustomerName, p.DocumentCreateDate })
                                              .Select(g => new { g.Key.HeaderID, g.Key.CustomerID, g.Key.CustomerName, g.Key.DocumentCreateDate }) :
                                        (IEnumerable<dynamic>)items.GroupBy(p => new { p.HeaderID, p.CustomerID, p.CustomerName, p.DocumentCreateDate, p.Id })
                                              .Select(g => new { g.Key.HeaderID, g.Key.CustomerID, g.Key.CustomerName, g.Key.DocumentCreateDate, g.Key.Id });

                collar.ToList().ForEach(fe =>
                {
                    // Finds the rows of each key again. Grouped mode compares the creation date,
                    // and ungrouped mode compares Id in place of the date.
                    IEnumerable<GridObjDetail> result = groupByClient ?
                                                items.Where(c => c.HeaderID == fe.HeaderID && c.CustomerID == fe.CustomerID && c.CustomerName == fe.CustomerName && c.DocumentCreateDate == fe.DocumentCreateDate) :
                                                items.Where(c => c.HeaderID == fe.HeaderID && c.CustomerID == fe.CustomerID && c.CustomerName == fe.CustomerName && c.Id == fe.Id);

                    // DueAmount adds up every row of the group, ticked or not, while Details below
                    // holds only the ticked rows. A group with nothing ticked is still added, with
                    // no details.
                    DefaultGridObj defaultGridObj = new DefaultGridObj
                    {
                        HeaderID = fe.HeaderID,
                        CustomerID = fe.CustomerID,
                        CustomerName = fe.CustomerName,
                        DueAmount = (decimal)result.Sum(c => c.DocumentDueAmmount),
                        XML = CryptoUtility.Decrypt(result.FirstOrDefault()?.Xml, CryptoUtility.GenericKey),
                        DocumentCreateDate = fe.DocumentCreateDate
                    };

                    // Each ticked row becomes a detail carrying its amounts, discount data,
                    // process state and result codes. A non-empty Reference is decrypted with the
                    // generic key.
                    foreach (var item in result.ToList().Where(c => c.Check))
                    {
                        defaultGridObj.Details.Add(new DefaultGridObjDetail
                        {
                            ID = item.Id,
                            DetailDueAmount = (decimal)item.DocumentDueAmmount,
                            DetailDueAmountWithDiscount = (decimal)item.DocumentPendingAmmountWithDiscount,
                            Document = item.Document,
                            Process = true,
                            SimulatePayment = item.SimulatePayment,
                            Reference = string.IsNullOrEmpty(item.Reference) ? string.Empty : CryptoUtility.Decrypt(item.Reference, CryptoUtility.GenericKey),

                            State = item.Process,

                            Success = item.Success,
                            ErrorCode = item.ErrorCode,
                            ErrorCodeType = item.ErrorCodeType,

                            CashDiscountTermID = item.CashDiscountTermID,
                            DiscountDaysPastDue = item.DiscountDaysPastDue,
                            DiscountPercent = item.DiscountPercent,
                            DiscountAmount = item.DiscountAmount,

                            TransactionConverted = item.TransactionConverted,
                            TransStatus = item.TransStatus,

                            DocumentDate = DateTime.TryParse(item.DocumentDate, out DateTime converted) ? converted : (DateTime?)null,
                            IsRefund = item.isRefundFile
                        });
                    }

                    collection.Add(defaultGridObj);
                });
            }
            return collection;
        }

        /// <summary>
        /// Convert default data to expected format.
        /// </summary>
        public List<GridObjDetail> GetDataGridProcessingDefaultDetailsData()
        {
            // The returned list holds the same objects that are bound to the grid. Zeroing their
            // due and pending amounts therefore also changes what the grid shows, and a null
            // DataSource yields an empty list.
            List<GridObjDetail> collection = new List<GridObjDetail>();
            List<GridObjDetail> items = (List<GridObjDetail>)_flexGrid.DataSource;

            items?.ForEach(c =>
            {
                c.DocumentDueAmmount = 0;
                c.DocumentPendingAmmount = 0;
                collection.Add(c);
            });

            return collection;
        }

        /// <summary>
        /// Set grid columns config.
        /// </summary>
        private void SetGridColumns(bool checkBoxColumn = true, bool checkBoxValue = false, bool checkBoxColumnDiscount = true, bool checkBoxValueDiscount = false)
        {
            // The shared base settings always apply, even with nothing bound. The per-column
            // layout below runs only once a data source is bound.
            new PayHelper(SmartApp).SetDataGridBaseSettings(_flexGrid, checkBoxColumn, checkBoxValue, checkBoxColumnDiscount, checkBoxValueDiscount,false);

            if (((C1FlexGridBase)_flexGrid).DataSource != null)
            {
                // When simulation mode is on, the SimulationPayment column takes position 1, so
                // every column from CheckDiscount onwards moves right by one. CustomerID then
                // lands at 3 instead of 2.
                int iCheckboxValue = IsMbDebugMonitoringSageApiSimulation ? 1 : 0;

                switch (GridType)
                {
                    case GridType.Process:
                        {
                            // In Process mode the TransDocumentID column becomes the "Association"
                            // column, placed at position 18 and centred, only when ShowMatchAction
                            // is set.
                            if (ShowMatchAction)
                                FlexGridHelper.ConfigureColumn(_flexGrid, TransDocumentID, 18, "Association", true, 140, textAlign: TextAlignEnum.CenterCenter);
                            break;
                        }
                    case GridType.Monitoring:
                        {
                            // In Monitoring mode the TransDocumentID column is placed at position
                            // 0 with a "-" caption.
                            FlexGridHelper.ConfigureColumn(_flexGrid, TransDocumentID, 0, "-", true);
                            break;
                        }
                }

                // Doc is the row checkbox column at position 0. flexGrid_MouseDown and
                // UpdateProcessingGridHeaderState look it up by this name.
                FlexGridHelper.ConfigureColumn(_flexGrid, Doc, 0, string.Empty, true, 30, textAlign: TextAlignEnum.CenterCenter, autoSize: true);
                // SimulationPayment gets the simulation-mode flag in the same argument where
                // CheckDiscount below gets checkBoxColumnDiscount.
                FlexGridHelper.ConfigureColumn(_flexGrid, SimulationPayment, 1, Localization.Global.SimulatePayment, IsMbDebugMonitoringSageApiSimulation, 70, textAlign: TextAlignEnum.CenterCenter, autoSize: IsMbDebugMonitoringSageApiSimulation);
                // Sorting is turned off on this column, so clicking its header does not sort the
                // rows.
                if (((C1FlexGridBase)_flexGrid).Cols.Contains(SimulationPayment))
                    ((C1FlexGridBase)_flexGrid).Cols[SimulationPayment].AllowSorting = false;
                FlexGridHelper.ConfigureColumn(_flexGrid, CheckDiscount, 1 + iCheckboxValue, Localization.Global.ApplyDiscount, checkBoxColumnDiscount, 70, textAlign: TextAlignEnum.CenterCenter, autoSize: true);
                FlexGridHelper.ConfigureColumn(_flexGrid, CustomerID, 2 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelClientID, true, null, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, CustomerName, 3 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelName, true);
                FlexGridHelper.ConfigureColumn(_flexGrid, Document, 4 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelDocument, true);
                FlexGridHelper.ConfigureColumn(_flexGrid, DueDays, 5 + iCheckboxValue, Localization.Global.LabelDueDateDays, true, null, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentDate, 6 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelDocumentDate, true, format: "dd/MM/yyyy");
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentDueDate, 7 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelDueDate, true, null, format: "dd/MM/yyyy", textAlign: TextAlignEnum.CenterCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentTotalAmmount, 8 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelDocumentValue, true, format: App.SageNumbeFormat, textAlign: TextAlignEnum.RightCenter);

                FlexGridHelper.ConfigureColumn(_flexGrid, CashDiscountTerm, 9 + iCheckboxValue, Localization.Global.CashDiscountTerm, true);
                FlexGridHelper.ConfigureColumn(_flexGrid, DiscountDaysPastDue, 10 + iCheckboxValue, Localization.Global.DiscountDaysPastDue, true, null, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DiscountPercent, 11 + iCheckboxValue, Localization.Global.DiscountPercent, true, null, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DiscountAmount, 12 + iCheckboxValue, Localization.Global.DiscountAmount, true, format: App.SageNumbeFormat, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentPendingAmmount, 13 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelDocumentPendingAmount, true, format: App.SageNumbeFormat, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentPendingAmmountWithDiscount, 14 + iCheckboxValue, Localization.Global.LabelDocumentPendingAmountWithDiscount, true, format: App.SageNumbeFormat, textAlign: TextAlignEnum.RightCenter);
                // DocumentDueAmmount is the only column configured with false in that argument,
                // although it shares its caption with DocumentPendingAmmount.
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentDueAmmount, 15 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelDocumentPendingAmount, false, format: App.SageNumbeFormat, textAlign: TextAlignEnum.RightCenter);
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentVRef, 16 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelVRef, true);
                FlexGridHelper.ConfigureColumn(_flexGrid, DocumentComments, 17 + iCheckboxValue, SmartFramework.Core.Localization.Global.LabelComments, true);

                ((C1FlexGridBase)_flexGrid).ExtendLastCol = true;
                // Header captions wrap. After that, the header checkbox is set from the current
                // Check values.
                FlexGridHelper.ApplyHeaderWordWrap(_flexGrid);
                UpdateProcessingGridHeaderState();
            }
        }


        /// <summary>
        /// Refresh all grid
        /// </summary>
        public void RefreshGrid()
        {
            // Repaints from the bound objects, so changes made directly to GridObjDetail instances
            // become visible.
            _flexGrid.Refresh();
        }


        /// <summary>
        /// flexGrid mouse down event
        /// </summary>
        private void flexGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks outside any column are ignored.
            var hit = ((C1FlexGridBase)_flexGrid).HitTest(e.X, e.Y);
            if (hit.Column < 0)  // Clic fuera de columna
                return;



            // Header row: aplicar check-all
            if (hit.Row < ((RowColCollection)((C1FlexGridBase)_flexGrid).Rows).Fixed)
            {
                // In a header row, only a click on a column header or checkbox in the Doc column
                // goes on to toggle all rows. Every other header click is ignored.
                if (hit.Type != HitTestTypeEnum.ColumnHeader &&
                    hit.Type != HitTestTypeEnum.Checkbox ||
                    (!((C1FlexGridBase)_flexGrid).Cols.Contains(Doc) ||
                    ((C1FlexGridBase)_flexGrid).Cols[hit.Column].Name != Doc))
                    return;

                // An unbound or empty list leaves the header unchanged.
                var source = ((C1FlexGridBase)_flexGrid).DataSource as List<GridObjDetail>;
                if (source == null || source.Count == 0)
                    return;

                // If every row is ticked, all rows are unticked; otherwise all are ticked. With 2
                // of 5 ticked, the click ticks all 5.
                bool newState = !source.All(c => c.Check);
                foreach (var item in source) item.Check = newState;

                _flexGrid.Refresh();
                UpdateProcessingGridHeaderState();
                return;
            }


            // For data rows, the click goes on only when ShowMatchAction is set and the clicked
            // column is TransDocumentID.
            if (!ShowMatchAction ||
                (!((C1FlexGridBase)_flexGrid).Cols.Contains(TransDocumentID) ||
                ((C1FlexGridBase)_flexGrid).Cols[hit.Column].Name != TransDocumentID))
                return;

            var colName = ((C1FlexGridBase)_flexGrid).Cols[hit.Column].Name;
            var source2 = ((C1FlexGridBase)_flexGrid).DataSource as List<GridObjDetail>;
            // Converts the grid row to a list index by subtracting the fixed header rows. With one
            // header row, grid row 3 is list item 2.
            int row = hit.Row - ((RowColCollection)((C1FlexGridBase)_flexGrid).Rows).Fixed;

            // Clicks past the end of the bound list are ignored.
            if (source2 == null || row < 0 || row >= source2.Count)
                return;


            if (colName == Doc)
            {
                bool newState = !source2.All(c => c.Check);
                foreach (var item in source2) item.Check = newState;
            }
            else if (colName == SimulationPayment)
            {
                if (IsMbDebugMonitoringSageApiSimulation)
                {
                    // Simulation is turned on for all rows unless every row is already simulated,
                    // in which case it is turned off for all. Turning it on needs confirmation and
                    // also ticks and logs each row.
                    bool newState = !source2.All(c => c.SimulatePayment);
                    if (newState && !ConfirmSimulationPayment())
                        return;

                    foreach (var item in source2)
                    {
                        item.SimulatePayment = newState;
                        if (newState)
                        {
                            item.Check = true;
                            LogSimulationPayment(item);
                        }
                    }
                }
                else
                    return;

            }
            else if (colName != TransDocumentID)
                return;


            // Refreshes and updates the header checkbox before raising MatchActionRequested, so
            // subscribers see the grid already repainted.
            _flexGrid.Refresh();
            UpdateProcessingGridHeaderState();
            MatchActionRequestedEvent?.Invoke(this, source2[row]);

        }

        /// <summary>
        /// flexGrid cells changed event
        /// </summary>
        private void flexGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            // Edits in header rows or at a negative column index are ignored.
            if (e.Col < 0 || e.Row < ((RowColCollection)((C1FlexGridBase)_flexGrid).Rows).Fixed)
                return;

            string colName = ((C1FlexGridBase)_flexGrid).Cols[e.Col].Name;
            // Only an edit that leaves the SimulationPayment cell set to true asks for
            // confirmation. Clearing the cell needs none.
            if (colName == SimulationPayment &&
                ((C1FlexGridBase)_flexGrid)[e.Row, SimulationPayment] is bool simulatePayment &&
                simulatePayment)
            {
                // The row's bound object is updated alongside the cell, so GetDocumentToProcess
                // and GetDataGridProcessingDefaultData see the same state as the grid.
                GridObjDetail selectedRow = ((C1FlexGridBase)_flexGrid).Rows[e.Row].DataSource as GridObjDetail;

                // Accepting ticks the row's Doc checkbox, because a simulated document must also
                // be selected. Rejecting puts the cell and the bound flag back to false.
                if (ConfirmSimulationPayment())
                {
                    ((C1FlexGridBase)_flexGrid)[e.Row, Doc] = true;
                    if (selectedRow != null)
                    {
                        selectedRow.Check = true;
                        LogSimulationPayment(selectedRow);
                    }
                }
                else
                {
                    ((C1FlexGridBase)_flexGrid)[e.Row, SimulationPayment] = false;
                    if (selectedRow != null)
                        selectedRow.SimulatePayment = false;
                }
            }

            // Only edits to the row checkbox or the simulation flag can change the header checkbox
            // state.
            if (colName == Doc || colName == SimulationPayment)
                UpdateProcessingGridHeaderState();
        }

        private bool ConfirmSimulationPayment()
        {
            // Once accepted, the warning is not shown again; each rejection is logged and the next
            // attempt asks again.
            if (continueSimulationPayment)
                return true;

            // A Yes/No warning box asks the user to confirm the simulation.
            if (MessageBox.Show(
                    Localization.Global.SimulatePaymentConfirmMessage,
                    Localization.Global.SimulatePaymentConfirmTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                continueSimulationPayment = true;
                SmartApp.Logger.Info($"{GetType().Name}|{MethodBase.GetCurrentMethod().Name}|{Localization.Global.SimulatePaymentConfirmAccepted}");
                return true;
            }

            SmartApp.Logger.Info($"{GetType().Name}|{MethodBase.GetCurrentMethod().Name}|{Localization.Global.SimulatePaymentConfirmRejected}");
            return false;
        }

        private void LogSimulationPayment(GridObjDetail document)
        {
            // A null row is skipped without logging.
            if (document == null)
                return;

            // Writes one pipe-separated log line with the customer ID, name and document key, and
            // marks that transaction creation is to be skipped for this document.
            SmartApp.Logger.Info(string.Format(
                "{0}|{1}|clientId={2}|clientName={3}|document={4}|sageTransactionCreationWillBeSkipped=true",
                GetType().Name,
                MethodBase.GetCurrentMethod().Name,
                document.CustomerID,
                document.CustomerName,
                document.Document));
        }

        /// <summary>
        /// Update the header check box state.
        /// </summary>
        private void UpdateProcessingGridHeaderState()
        {
            // The header checkbox lives in row 0, so a grid without fixed rows has nowhere to show
            // it.
            if (((RowColCollection)((C1FlexGridBase)_flexGrid).Rows).Fixed < 1)
                return;

            if (!(((C1FlexGridBase)_flexGrid).DataSource is List<GridObjDetail> items))
                return;

            // Sets the Doc header checkbox in three states. For example, 3 rows with 1 ticked show
            // Grayed, all ticked show Checked, and none ticked or no rows show Unchecked.
            if (((C1FlexGridBase)_flexGrid).Cols.Contains(Doc))
            {
                RowCol DocCol = ((C1FlexGridBase)_flexGrid).Cols[Doc];
                FlexGridHelper.CenterHeaderCheckbox(_flexGrid, Doc);
                CellRange hdrCell = ((C1FlexGridBase)_flexGrid).GetCellRange(0, DocCol.Index);

                if (items.Count == 0)
                    hdrCell.Checkbox = CheckEnum.Unchecked;          // caja vacía
                else if (items.All(c => c.Check))
                    hdrCell.Checkbox = CheckEnum.Checked;            // todo marcado
                else if (items.Any(c => c.Check))
                    hdrCell.Checkbox = CheckEnum.Grayed;             // parcial
                else
                    hdrCell.Checkbox = CheckEnum.Unchecked;          // nada marcado
            }
            ((C1FlexGridBase)_flexGrid).Invalidate();
        }
        #region IDisposable

        /// <summary>
        /// Disposes the components container created by InitializeComponent when disposing is true,
        /// then lets UserControl release the child controls.
        /// </summary>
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

        #endregion IDisposable

        #endregion

        #endregion Methods
    }
}
