/*
 * Fills the search filters and loads the dossier grid for the provider stored by ShowWindow.
 * InitializeFormProperties builds the state, workstation and user check-box lists and the default
 * date range, and must run before any refresh because the query reads those controls.
 * RefreshDataGridValues disables the form, keeps a database status request open around the load
 * and logs failures. RefreshDataGrid first runs CloseDossiersSettledOutsidePay on a worker thread
 * and shows the texts it returns, then queries headers and details with one shared WHERE clause,
 * joins them per header and binds the grid rows, whose columns InitDataGridBaseSettings then
 * orders and formats.
 */
using App.Documents;
using C1.Win.FlexGrid;
using Microsoft.VisualBasic.Compatibility.VB6;
using Newtonsoft.Json;
using PresentationControls;
using S50cBL22;
using S50cData22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Localization;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Handlers;
using TelbeLio.Sage50c.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VBA;
using VBRUN;
using PayLocalization = TelbeLio.Localization.Global;
using PayHelper = TelbeLio.Sage50c.Helpers.PayHelper;

namespace TelbeLio.Sage50c.Forms
{
    public partial class FormTelbeLio : Form
    {
        #region Atributos

        /// <summary>
        /// Host UI managers, taken from SystemHandler in ShowWindow when null and cleared by
        /// Dispose().
        /// </summary>
        public IUITransaction uiTransactionManager;
        public IUIMasterTable uiMasterTableManager;
        public IUIMenu uiMenuManager;

        /// <summary>
        /// Set by ShowWindow before anything else; it selects the settings checked, the query's
        /// provider filter, the reference column and which buttons show.
        /// </summary>
        private PayProvider _payProvider;
        private ISmartApp _smartApp;

        #endregion


        #region E P R O P R I E D A D E S

        /// <summary>
        /// Host window that embeds this form; ShowWindow creates it once and reuses it on later
        /// calls.
        /// </summary>
        public IChildWindow childWindow { get; set; }

        public ISmartApp SmartApp
        {
            get { return _smartApp; }
            set { _smartApp = value; }
        }

        #endregion


        #region Funcoes

        /// <summary>
        /// Builds the filter lists with only the Open state ticked, so the first search is limited
        /// to that state across all workstations and users.
        /// </summary>
        private void InitializeFormProperties()
        {
            /*
             * Situacao
             */


            List<ComboboxItem> stateDataSource = new List<ComboboxItem>();
            List<ComboboxItem> defaultStateItems = new List<ComboboxItem>();

            // The state list comes from a query kept in the string resources, the same one
            // RefreshDataGrid uses to resolve state names.
            SmartApp.DTO.Query<UX_SD_Pay_Headers_State>(StringResources.ReadString(21725)).ForEach(item =>
            {
                var state = new ComboboxItem
                {
                    Text = item.desig,
                    Value = item.id
                };

                // Open states are only remembered here, because they can be ticked only after
                // InitializeCheckBoxComboBox has attached the wrapper below.
                if (Convert.ToInt32(state.Value) == (int)PayHeaderStateEnum.Open)
                {
                    defaultStateItems.Add(state);
                }

                stateDataSource.Add(state);
            });

            cb_Situacao.DataSource = stateDataSource;

            // The wrapper holds one selectable entry per state; FindObjectWithItem below maps a
            // remembered state back to its entry.
            ListSelectionWrapper<ComboboxItem> allSelected = new ListSelectionWrapper<ComboboxItem>(stateDataSource, StringResources.ReadString(7643));
            new PayHelper(SmartApp).InitializeCheckBoxComboBox(cb_Situacao, allSelected);

            defaultStateItems
                .ForEach(item =>
                {
                    var cb = allSelected.FindObjectWithItem(item);
                    cb.Selected = true;
                });

            // Also sets the displayed item to the first Open state, or to null when the query
            // returned none.
            cb_Situacao.SelectedItem = stateDataSource.Where(p => Convert.ToByte(p.Value) == (int)PayHeaderStateEnum.Open).FirstOrDefault();


            /*
             * Posto de Trabalho
             */
            List<ComboboxItem> workstationDataSource = new List<ComboboxItem>();
            // Workstation and user lists start with nothing ticked, which RefreshDataGrid treats
            // as no restriction.
            new WorkstationUtility(SmartApp).GetListOfWorkstations().ForEach(item =>
            {
                workstationDataSource.Add(new ComboboxItem { Value = item.WorkstationID, Text = item.WorkstationID.ToString() });
            });
            cb_PostodeTrabalho.DataSource = workstationDataSource;

            ListSelectionWrapper<ComboboxItem> workstationAllSelected = new ListSelectionWrapper<ComboboxItem>(workstationDataSource, StringResources.ReadString(7643));
            new PayHelper(SmartApp).InitializeCheckBoxComboBox(cb_PostodeTrabalho, workstationAllSelected);


            /*
             * Utilizador
             */
            List<ComboboxItem> appUserDataSource = new List<ComboboxItem>();
            new AppUsersUtility(SmartApp).GetListOfAppUsers().ForEach(item =>
            {
                appUserDataSource.Add(new ComboboxItem { Value = item.AppUserID, Text = item.AppUserName });
            });
            cb_Utilizador.DataSource = appUserDataSource;

            ListSelectionWrapper<ComboboxItem> appUserAllSelected = new ListSelectionWrapper<ComboboxItem>(appUserDataSource, StringResources.ReadString(7643));
            new PayHelper(SmartApp).InitializeCheckBoxComboBox(cb_Utilizador, appUserAllSelected);


            /*
             * Datas
             */
            DateTime date = new SQLUtility(SmartApp).GetCurrentDate();
            // The range is taken from the date SQLUtility returns, not the local clock: it starts
            // on day 1 of that month and ends on day 1 of the next, so day 17 of any month gives
            // day 1 to day 1 of the following month, and December rolls into January of the next
            // year.
            dtp_DtIni.Value = new DateTime(date.Year, date.Month, 1);
            dtp_DtFim.Value = new DateTime(date.Year, date.Month, 1).AddMonths(1);
        }

        /// <summary>
        /// Marshals to the UI thread when called from elsewhere, because it touches controls. The
        /// form stays disabled and the status request stays open until the finally block, which
        /// ends both even when the load throws.
        /// </summary>
        private async void RefreshDataGridValues()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(RefreshDataGridValues));
            }
            else
            {
                try
                {
                    Enabled = false;

                    // A fresh GUID pairs this DBStatusStart with its DBStatusFinish.
                    string requestId = Guid.NewGuid().ToString();

                    SmartApp.Engine.DataManager.Events.DBStatusStart(requestId, 2030006);

                    try
                    {
                        await RefreshDataGrid();

                        // Column settings are reapplied after every load because the grid has just
                        // been rebound to a new list.
                        InitDataGridBaseSettings();
                    }
                    catch (Exception ex)
                    {
                        // Builds one log line from resource-string separators, the message, any
                        // inner message and the stack trace; the error goes to the log only and is
                        // not shown to the user.
                        string message = string.Concat(StringResources.ReadString(2433), ex.Message, StringResources.ReadString(2502),
                                ex.InnerException != null ? ex.InnerException.Message : string.Empty, StringResources.ReadString(2473),
                                ex.StackTrace, StringResources.ReadString(3624));

                        SmartApp.Logger.Error(message);
                    }
                    finally
                    {
                        SmartApp.Engine.DataManager.Events.DBStatusFinish(requestId);

                        Enabled = true;
                    }
                }
                catch (Exception exception)
                {
                }
            }
        }

        private void CheckClosedDossiersFromPreviousSessions(List<string> dossiers)
        {
            // Nothing is shown for a null or empty list; otherwise each text becomes its own
            // paragraph in a single warning box.
            if (dossiers == null || dossiers.Count == 0) return;

            VbMsgBoxResult result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(string.Join(Environment.NewLine + Environment.NewLine, dossiers), VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
        }

        /// <summary>
        /// The close step runs on a worker thread so the window stays responsive, and the await
        /// resumes on the UI thread before the combo boxes and grid are read or set.
        /// </summary>
        private async Task RefreshDataGrid()
        {
            var eventResult = await Task.Run(() => new TelbeLio.Helpers.PayHelper(SmartApp).CloseDossiersSettledOutsidePay(_payProvider));
            CheckClosedDossiersFromPreviousSessions(eventResult.Item2);

            // The provider is passed as a non-nullable int, so the IS NULL branch of the first
            // clause does not apply and the provider filter always takes effect.
            int provider = Convert.ToInt32(_payProvider);

            //query

            List<string> parameters = new List<string>()
            {
                "(@provider IS NULL OR (@provider IS NOT NULL AND P.UX_SD_PayProvider_ID = @provider))"
            };

            // Each list filter adds its IN clause only when at least one box is ticked; with none
            // ticked the column is not filtered.
            List<byte> stateFilter = cb_Situacao.CheckBoxItems.Where(x => x.Checked).Select(p => System.Convert.ToByte(((ObjectSelectionWrapper<ComboboxItem>)p.ComboBoxItem).Item.Value)).ToList();
            if (stateFilter.Count > 0)
            {
                parameters.Add("P.UX_SD_Pay_Headers_State_ID IN @stateFilter");
            }

            List<int> workstationFilter = cb_PostodeTrabalho.CheckBoxItems.Where(x => x.Checked).Select(p => System.Convert.ToInt32(((ObjectSelectionWrapper<ComboboxItem>)p.ComboBoxItem).Item.Value)).ToList();
            if (workstationFilter.Count > 0)
            {
                parameters.Add("P.WorkstationID IN @workstationFilter");
            }

            List<int> appUserFilter = cb_Utilizador.CheckBoxItems.Where(x => x.Checked).Select(p => System.Convert.ToInt32(((ObjectSelectionWrapper<ComboboxItem>)p.ComboBoxItem).Item.Value)).ToList();
            if (appUserFilter.Count > 0)
            {
                parameters.Add("P.UserID IN @appUserFilter");
            }

            // Escapes LIKE wildcards in the typed text by wrapping each in brackets, handling '['
            // first so the brackets added afterwards are not escaped again; 'a_b%' becomes
            // '%a[_]b[%]%'. An empty box leaves headerName null and adds no clause.
            string headerName = string.IsNullOrEmpty(tb_Desig.Text) ? null : $"%{tb_Desig.Text.Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]").Replace("*", "[*]")}%";
            if (headerName != null)
            {
                parameters.Add("P.Desig LIKE @headerName COLLATE DATABASE_DEFAULT");
            }

            // The end is pushed to the last second of its day; with the default end at midnight of
            // day 1, dtTo becomes 23:59:59 of that day, so the range includes it.
            DateTime dtTo = dtp_DtFim.Value.AddDays(1).AddSeconds(-1);
            DateTime dtFrom = dtp_DtIni.Value;

            parameters.Add("P.DtAlt >= @dtFrom AND P.DtAlt <= @dtTo");

            // The provider and date clauses are always present, so the WHERE is never empty and
            // the AND appended in the header query stays valid.
            string where = string.Format("WHERE {0}", string.Join(" AND ", parameters));

            // On top of the filters, headers with state ID 2 are kept only when DtAlt is at least
            // one month old, and headers in any other state only when DtAlt falls within the last
            // two days. Results come newest ID first, and a null result becomes an empty list.
            var headers = SmartApp.DTO.Query<UX_SD_Pay_Headers>(
                $"SELECT P.* FROM UX_SD_Pay_Headers P {where} AND ((P.UX_SD_Pay_Headers_State_ID = 2 " +
                "AND DATEADD(MONTH, 1, P.DtAlt) <= GETDATE()) " +
                "OR (P.UX_SD_Pay_Headers_State_ID != 2 AND P.DtAlt >= GETDATE() - 2)) ORDER BY P.ID DESC",
                new { provider, headerName, stateFilter, workstationFilter, appUserFilter, dtFrom, dtTo })
                ?? new List<UX_SD_Pay_Headers>();


            var headerStates = SmartApp.DTO.Query<UX_SD_Pay_Headers_State>(StringResources.ReadString(21725)).ToDictionary(p => p.id);
            // Details use only the filter WHERE, without the header query's extra state and age
            // conditions, so they can include details of headers that are not listed; the
            // per-header lookup never reads those.
            var details = SmartApp.DTO.Query<UX_SD_Pay_Details>(
                "SELECT PD.* FROM UX_SD_Pay_Details PD JOIN " +
                $"(SELECT P.ID FROM UX_SD_Pay_Headers P {where}) P ON PD.HeaderID = P.ID",
                new { provider, stateFilter, workstationFilter, appUserFilter, headerName, dtFrom, dtTo }).ToLookup(p => p.HeaderID);

            headers.ForEach(item =>
            {
                // A missing or unknown state ID leaves the state object null.
                item.UX_SD_Pay_Headers_State = item.UX_SD_Pay_Headers_State_ID.HasValue
                    && headerStates.TryGetValue(item.UX_SD_Pay_Headers_State_ID.Value, out var state)
                        ? state
                        : null;

                // Indexing a lookup with an absent key yields an empty sequence, so a header
                // without details gets an empty list and NumDocs 0.
                item.UX_SD_Pay_Details = details[item.ID].ToList();
            });

            var ds = new List<HeaderDefaultGridObj>();

            headers.ToList().ForEach(item =>
            {
                var xmlValue = string.Empty;
                if (_payProvider == PayProvider.Multibanco)
                {
                    // For Multibanco the stored value is decrypted and read as an MBReference, and
                    // its reference is shown; an empty stored value shows as empty.
                    xmlValue = !string.IsNullOrEmpty(item.XML)
                        ? CryptoUtility.Decrypt(item.XML, CryptoUtility.GenericKey)
                        : item.XML;

                    xmlValue = !string.IsNullOrEmpty(xmlValue) ? JsonConvert.DeserializeObject<MBReference>(xmlValue).Reference : string.Empty;
                }
                else if (_payProvider == PayProvider.MultiMB)
                {
                    xmlValue = !string.IsNullOrEmpty(item.XML)
                        ? CryptoUtility.Decrypt(item.XML, CryptoUtility.GenericKey)
                        : item.XML;

                    if (!string.IsNullOrEmpty(xmlValue))
                    {
                        var _ifthenpayref = JsonConvert.DeserializeObject<PBLReference>(xmlValue);
                        // For MultiMB the payment URL is shown, else the PIN code, else empty
                        // text; other providers leave the column empty, and the column is hidden
                        // for them.
                        xmlValue = _ifthenpayref?.PaymentUrl ?? _ifthenpayref?.PinCode ?? string.Empty;
                    }
                }

                // The discounted total falls back to the due amount when absent; NumDocsPerParty
                // counts distinct PartyID values, so three details for two parties give NumDocs 3
                // and NumDocsPerParty 2.
                ds.Add(new HeaderDefaultGridObj
                {
                    HeaderID = item.ID,
                    State = item.UX_SD_Pay_Headers_State.desig,
                    IdState = System.Convert.ToByte(item.UX_SD_Pay_Headers_State_ID),
                    DtAlt = item.DtAlt,
                    DueDate = item.DueDate,
                    HeaderName = item.Desig,
                    UserID = item.UserID.HasValue ? (int?)item.UserID : null,
                    Username = item.Username,
                    WorkstationID = item.WorkstationID.HasValue ? (int?)item.WorkstationID : null,
                    TotalAmount = item.DueAmount,
                    TotalAmountWithDiscount = item.DueAmountWithDiscount.HasValue ? item.DueAmountWithDiscount.Value : item.DueAmount,
                    XML = xmlValue,
                    NumDocs = item.UX_SD_Pay_Details.Count(),
                    NumDocsPerParty = item.UX_SD_Pay_Details.GroupBy(p => p.PartyID).Count(),
                    Documents = string.Join(StringResources.ReadString(54806), item.UX_SD_Pay_Details.Select(p => p.Document).ToArray())
                });
            });

            dataGrid.DataSource = ds;
        }

        /// <summary>
        /// Applies the shared grid settings with dragging off, then sets each column's position,
        /// caption, visibility, format and alignment by property name. The reference column is
        /// visible only for Multibanco and MultiMB, and the last column stretches to fill the
        /// width.
        /// </summary>
        private void InitDataGridBaseSettings()
        {
            //Settows of dataGrid


            new PayHelper(SmartApp).SetDataGridBaseSettings(dataGrid, AllowDragging: false);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.HeaderID), 0, Global.LabelDossieID, true, Halign: TextAlignEnum.RightCenter);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.HeaderName), 1, Global.LabelName, true);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.State), 2, Global.LabelState, true);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.XML), 3, PayLocalization.LabelReference, (_payProvider == PayProvider.Multibanco || _payProvider == PayProvider.MultiMB));

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.NumDocs), 4, PayLocalization.LabelNumDocs, true, Halign: TextAlignEnum.RightCenter);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.NumDocsPerParty), 5, PayLocalization.NumDocsPerParty, true, Halign: TextAlignEnum.RightCenter);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.Documents), 6, PayLocalization.LabelDocuments, true);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.Username), 7, Global.LabelUser, true);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.WorkstationID), 8, Global.LabelWorkstation, true, Halign: TextAlignEnum.RightCenter);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.DueDate), 9, PayLocalization.LabelDebitDate, true, null, StringResources.ReadString(17676));

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.DtAlt), 10, Global.LabelDtAlt, true, null, StringResources.ReadString(17676));

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.TotalAmount), 11, Global.LabelTotal, true, null, App.SageNumbeFormat, Halign: TextAlignEnum.RightCenter);

            FlexGridHelper.ConfigureColumn(dataGrid, nameof(HeaderDefaultGridObj.TotalAmountWithDiscount), 12, PayLocalization.LabelTotalWithDiscount, true, null, App.SageNumbeFormat, Halign: TextAlignEnum.RightCenter);

            dataGrid.ExtendLastCol = true;

            FlexGridHelper.ApplyHeaderWordWrap(dataGrid);
        }

        #endregion
    }
}
