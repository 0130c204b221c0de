/*
 * Lets the user edit document mapping rules in a C1FlexGrid, where each row maps source documents
 * and series to a destination document, series and tender. LoadData stores the combo lists and
 * models, then RenderGeneralSettingsDocuments builds a DataTable, binds it, formats the columns
 * with combo data maps and fills one row per model. The Documents property reads the bound table
 * back into models by splitting the comma-joined cells. A hidden per-row flag decides whether a
 * row may be removed, both through the grid's own delete and through a click on the delete column,
 * which asks for confirmation first. SmartApp is read when the columns are formatted, so it is set
 * before LoadData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Documents;
using SmartFramework.Core.Localization;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Sage50c.Helpers;
using Global = SmartFramework.Core.Localization.Global;

namespace TelbeLio.Sage50c.Forms.UserControls
{
    public class SettingsDocumentsUC : UserControl
    {
        #region Private Fields

        private ISmartApp _smartApp;
        private PayProvider _provider;
        private IContainer components;
        private C1.Win.FlexGrid.C1FlexGrid c1FlexGrid;
        private Panel panelGrid;
        /// <summary>
        /// These localized captions are used as the DataTable column names and the grid column
        /// names, so every cell read and write goes through them.
        /// </summary>
        private string _columnNameDocumentsSource = Global.LabelOrigemDocuments;
        private string _columnNameSeriesSource = Global.LabelOrigemSerial;
        private string _columnNameDocumentsDestination = Global.LabelDestinationDocuments;
        private string _columnNameSeriesDestination = Global.LabelDestinationSerial;
        private string _columnNameTenderDestination = TelbeLio.Localization.Global.LabelDestinationTender;
        private string _columnNameCanDelete = Global.LabelCanDelete;
        /// <summary>
        /// The delete column's name is also written into each of its cells as visible text and used
        /// as the title of the confirmation dialog.
        /// </summary>
        private string _columnNameDelete = TelbeLio.Localization.Global.InfoDelete;
        private List<ComboboxItem> _documentsSource = new List<ComboboxItem>();
        private List<ComboboxItem> _documentsDestination = new List<ComboboxItem>();
        private List<GeneralSettingsDocumentsModel> _generalSettingsDocumentsModels = new List<GeneralSettingsDocumentsModel>();
        /// <summary>
        /// When false, the source columns are hidden and Documents returns empty source lists for
        /// every row.
        /// </summary>
        private bool _showDocOrigem = true;

        #endregion

        #region Constructors

        public SettingsDocumentsUC()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        private string ColumnNameDocumentsSource
        {
            get => _columnNameDocumentsSource;
            set => _columnNameDocumentsSource = value;
        }

        private string ColumnNameSeriesSource
        {
            get => _columnNameSeriesSource;
            set => _columnNameSeriesSource = value;
        }

        private string ColumnNameDocumentsDestination
        {
            get => _columnNameDocumentsDestination;
            set => _columnNameDocumentsDestination = value;
        }

        private string ColumnNameSeriesDestination
        {
            get => _columnNameSeriesDestination;
            set => _columnNameSeriesDestination = value;
        }

        private string ColumnNameTenderDestination
        {
            get => _columnNameTenderDestination;
            set => _columnNameTenderDestination = value;
        }

        private string ColumnNameCanDelete
        {
            get => _columnNameCanDelete;
            set => _columnNameCanDelete = value;
        }

        public PayProvider Provider
        {
            get => _provider;
            set => _provider = value;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Rebuilt from the bound table on every get, so it includes rows the user added or
        /// removed; it returns an empty list when no DataTable is bound yet.
        /// </summary>
        public List<GeneralSettingsDocumentsModel> Documents
        {
            get
            {
                var documents = new List<GeneralSettingsDocumentsModel>();
                var dataTable = GetDataTable();
                if (dataTable != null)
                {
                    dataTable.Rows.Cast<DataRow>().ToList().ForEach(row =>
                    {
                        // The cell holds comma-joined entries, and each entry keeps only the
                        // trimmed text before its first '-'; for example "A - x,B" becomes
                        // ["A","B"].
                        var transDocumentIDSource = Convert.ToString(row[ColumnNameDocumentsSource]).Split(',').Select(d => d.Split('-')[0].Trim()).ToList();
                        var serieSource = Convert.ToString(row[ColumnNameSeriesSource]);
                        // The destination holds a single entry and is cut at the first '-' the
                        // same way.
                        var transDocumentIDDestination = Convert.ToString(row[ColumnNameDocumentsDestination]).Split('-')[0].Trim();
                        var serieDestination = Convert.ToString(row[ColumnNameSeriesDestination]);
                        int? tenderDestination = null;
                        // A DBNull tender cell stays null in the model, matching how
                        // RenderGeneralSettingsDocuments writes a missing tender.
                        if (row[ColumnNameTenderDestination] != DBNull.Value) tenderDestination = Convert.ToInt32(row[ColumnNameTenderDestination]);

                        // Source series are split on commas without trimming, and an empty cell
                        // yields an empty list instead of a list holding one empty string.
                        var generalSettingsDocumentRow = new GeneralSettingsDocumentsModel
                        {
                            TransDocumentIDSource = transDocumentIDSource,
                            TransSerialSource = !string.IsNullOrEmpty(serieSource) ? serieSource.Split(',').ToList() : new List<string>(),
                            TransDocumentIDestination = transDocumentIDDestination,
                            SerieDestination = serieDestination,
                            TenderDestination = tenderDestination
                        };

                        // Hidden source columns win over whatever the cells contain.
                        if (!ShowDocOrigem)
                        {
                            generalSettingsDocumentRow.TransDocumentIDSource = new List<string>();
                            generalSettingsDocumentRow.TransSerialSource = new List<string>();
                        }

                        documents.Add(generalSettingsDocumentRow);
                    });
                }

                return documents;
            }
        }

        private List<ComboboxItem> DocumentsSource
        {
            get => _documentsSource;
            set => _documentsSource = value;
        }

        private List<ComboboxItem> DocumentsDestination
        {
            get => _documentsDestination;
            set => _documentsDestination = value;
        }

        private List<GeneralSettingsDocumentsModel> GeneralSettingsDocumentsModels
        {
            get => _generalSettingsDocumentsModels;
            set => _generalSettingsDocumentsModels = value;
        }

        public bool ShowDocOrigem
        {
            get => _showDocOrigem;
            set => _showDocOrigem = value;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null when the grid's data source is not a DataTable, which callers check before
        /// touching rows.
        /// </summary>
        private DataTable GetDataTable()
        {
            return c1FlexGrid.DataSource as DataTable;
        }

        /// <summary>
        /// Order matters here: the columns exist before binding, FormatColumns needs the bound
        /// columns to attach data maps, and rows are added last. Only the can-delete column is
        /// typed bool; the others use the DataColumn default type of string.
        /// </summary>
        private void RenderGeneralSettingsDocuments()
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn(ColumnNameDocumentsSource));
            dataTable.Columns.Add(new DataColumn(ColumnNameSeriesSource));
            dataTable.Columns.Add(new DataColumn(ColumnNameDocumentsDestination));
            dataTable.Columns.Add(new DataColumn(ColumnNameSeriesDestination));
            dataTable.Columns.Add(new DataColumn(ColumnNameTenderDestination));
            dataTable.Columns.Add(new DataColumn(ColumnNameCanDelete, typeof(bool)));
            dataTable.Columns.Add(new DataColumn(_columnNameDelete));

            c1FlexGrid.DataSource = dataTable;

            FormatColumns();

            GeneralSettingsDocumentsModels.ForEach(generalSettingsDocumentsModel =>
            {
                var dataRow = dataTable.NewRow();
                // Lists are joined with commas, which is the inverse of the split performed in
                // Documents.
                dataRow[ColumnNameDocumentsSource] = string.Join(",", generalSettingsDocumentsModel.TransDocumentIDSource.ToArray());
                dataRow[ColumnNameSeriesSource] = string.Join(",", generalSettingsDocumentsModel.TransSerialSource.ToArray());
                dataRow[ColumnNameDocumentsDestination] = generalSettingsDocumentsModel.TransDocumentIDestination;
                dataRow[ColumnNameSeriesDestination] = generalSettingsDocumentsModel.SerieDestination;
                // A null tender is stored as DBNull so the round trip through Documents returns
                // null again.
                dataRow[ColumnNameTenderDestination] = generalSettingsDocumentsModel.TenderDestination.HasValue ? generalSettingsDocumentsModel.TenderDestination.Value : (object)DBNull.Value;
                dataRow[ColumnNameCanDelete] = generalSettingsDocumentsModel.CanDelete;
                // The delete cell shows the column's own name as its button-like text.
                dataRow[_columnNameDelete] = _columnNameDelete;

                dataTable.Rows.Add(dataRow);
            });

            // Each column is hidden only if the grid actually created it from the table.
            if (c1FlexGrid.Cols.Contains(ColumnNameCanDelete))
                c1FlexGrid.Cols[ColumnNameCanDelete].Visible = false;

            if (c1FlexGrid.Cols.Contains(ColumnNameDocumentsSource))
                c1FlexGrid.Cols[ColumnNameDocumentsSource].Visible = ShowDocOrigem;

            if (c1FlexGrid.Cols.Contains(ColumnNameSeriesSource))
                c1FlexGrid.Cols[ColumnNameSeriesSource].Visible = ShowDocOrigem;
        }

        /// <summary>
        /// Sets up editing, column order, combo lists and header layout for the bound grid; it runs
        /// on every render, so helper lists are fetched again each time.
        /// </summary>
        private void FormatColumns()
        {
            FlexGridHelper.ApplyBaseStyle(c1FlexGrid, true, false);

            // Allowing add and delete lets the grid create and remove table rows directly, and the
            // event handlers below police both.
            c1FlexGrid.AllowAddNew = true;
            c1FlexGrid.AllowDelete = true;

            // The index increments 0 through 6 in the same order the table columns were added.
            var columnIndex = 0;
            ConfigureColumn(ColumnNameDocumentsSource, columnIndex++, true, null);
            ConfigureColumn(ColumnNameSeriesSource, columnIndex++, true, null);
            ConfigureColumn(ColumnNameDocumentsDestination, columnIndex++, true, null);
            ConfigureColumn(ColumnNameSeriesDestination, columnIndex++, true, null);
            ConfigureColumn(ColumnNameTenderDestination, columnIndex++, true, null);
            ConfigureColumn(ColumnNameCanDelete, columnIndex++, false, null);
            ConfigureColumn(_columnNameDelete, columnIndex++, false, 70);

            FlexGridHelper.ApplyComboColumnDataMap(c1FlexGrid, ColumnNameDocumentsSource, DocumentsSource);
            // Both series columns receive their own freshly fetched list, requested with a null
            // filter.
            FlexGridHelper.ApplyComboColumnDataMap(c1FlexGrid, ColumnNameSeriesSource, new DocumentHelper(SmartApp).GetListOfDocumentsSeries((List<string>)null));
            FlexGridHelper.ApplyComboColumnDataMap(c1FlexGrid, ColumnNameDocumentsDestination, DocumentsDestination);
            FlexGridHelper.ApplyComboColumnDataMap(c1FlexGrid, ColumnNameSeriesDestination, new DocumentHelper(SmartApp).GetListOfDocumentsSeries((List<string>)null));
            FlexGridHelper.ApplyComboColumnDataMap(c1FlexGrid, ColumnNameTenderDestination, new TenderHelper(SmartApp).GetListOfTenders(null, -1, (List<string>)null, false));

            // The header caption is blanked because each cell already carries the column name as
            // text.
            if (c1FlexGrid.Cols.Contains(_columnNameDelete))
            {
                c1FlexGrid.Cols[_columnNameDelete].Caption = string.Empty;
                c1FlexGrid.Cols[_columnNameDelete].TextAlign = C1.Win.FlexGrid.TextAlignEnum.CenterCenter;
            }

            // Estica a última coluna para preencher o espaco sobrando
            c1FlexGrid.ExtendLastCol = true;

            // Habilita quebra de texto no cabeçalho
            FlexGridHelper.ApplyHeaderWordWrap(c1FlexGrid);
        }

        /// <summary>
        /// Passes fieldName as both the bound field and the caption, and keeps the remaining
        /// FlexGridHelper options at fixed values.
        /// </summary>
        private void ConfigureColumn(string fieldName, int columnIndex, bool allowEdit = true, int? width = null)
        {
            FlexGridHelper.ConfigureColumn(
                c1FlexGrid,
                fieldName,
                columnIndex,
                fieldName,
                true,
                width,
                null,
                (C1.Win.FlexGrid.TextAlignEnum?)null,
                allowEdit
            );
        }

        /// <summary>
        /// Header rows are below Rows.Fixed and are left untouched; data rows get the delete text.
        /// </summary>
        private void UpdateDeleteCellState(int rowIndex)
        {
            if (rowIndex < c1FlexGrid.Rows.Fixed) return;

            if (c1FlexGrid.Cols.Contains(_columnNameDelete))
                c1FlexGrid[rowIndex, _columnNameDelete] = _columnNameDelete;
        }

        #endregion

        #region Public Methods

        public void LoadData(PayProvider provider, List<ComboboxItem> documentsSource, List<ComboboxItem> documentsDestination, List<GeneralSettingsDocumentsModel> generalSettingsDocumentsModels)
        {
            Provider = provider;
            DocumentsSource = documentsSource;
            DocumentsDestination = documentsDestination;
            GeneralSettingsDocumentsModels = generalSettingsDocumentsModels;

            RenderGeneralSettingsDocuments();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Cancels the grid's own row deletion when the row's flag is false; rows with no bound
        /// table or no DataRowView are left to the grid.
        /// </summary>
        private void c1FlexGridCashTenders_BeforeDeleteRow(object sender, C1.Win.FlexGrid.RowColEventArgs e)
        {
            var dataTable = GetDataTable();
            if (dataTable == null) return;

            var dataRowView = c1FlexGrid.Rows[e.Row].DataSource as DataRowView;
            if (dataRowView == null) return;

            var canDelete = Convert.ToBoolean(dataRowView.Row[ColumnNameCanDelete]);
            if (!canDelete)
                e.Cancel = true;
        }

        /// <summary>
        /// Rows the user adds are marked deletable, so only rows loaded with CanDelete false are
        /// protected.
        /// </summary>
        private void c1FlexGridCashTenders_AfterAddRow(object sender, C1.Win.FlexGrid.RowColEventArgs e)
        {
            UpdateDeleteCellState(e.Row);

            if (c1FlexGrid.Cols.Contains(ColumnNameCanDelete))
                c1FlexGrid[e.Row, ColumnNameCanDelete] = true;
        }

        /// <summary>
        /// Acts only on a data cell in the delete column: it checks the row's flag, asks for
        /// confirmation and then removes the DataRow from the table, which drops it from the grid.
        /// </summary>
        private void c1FlexGrid_MouseDown(object sender, MouseEventArgs e)
        {
            var hitTestInfo = c1FlexGrid.HitTest(e.X, e.Y);
            // Header rows and non-cell areas such as borders are ignored.
            if (hitTestInfo.Row < c1FlexGrid.Rows.Fixed || hitTestInfo.Type != C1.Win.FlexGrid.HitTestTypeEnum.Cell)
                return;

            // Cols.Contains is checked first, so a grid without a delete column never reaches the
            // name comparison.
            if (!c1FlexGrid.Cols.Contains(_columnNameDelete) || c1FlexGrid.Cols[hitTestInfo.Column].Name != _columnNameDelete)
                return;

            var dataTable = GetDataTable();
            if (dataTable == null) return;

            var dataRowView = c1FlexGrid.Rows[hitTestInfo.Row].DataSource as DataRowView;
            if (dataRowView == null) return;

            var canDelete = Convert.ToBoolean(dataRowView.Row[ColumnNameCanDelete]);
            if (!canDelete) return;

            var confirm = MessageBox.Show(
               StringResources.ReadString(30966),
               _columnNameDelete,
               MessageBoxButtons.YesNo,
               MessageBoxIcon.Question
           );

            if (confirm != DialogResult.Yes) return;

            // Removing through the DataTable bypasses BeforeDeleteRow, which is why the flag is
            // checked above.
            dataTable.Rows.Remove(dataRowView.Row);
        }

        /// <summary>
        /// Wired in InitializeComponent but performs no work; deletion is handled on MouseDown.
        /// </summary>
        private void c1FlexGrid_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region Component Designer

        /// <summary>
        /// Disposes the designer component container only when disposing from code, then lets the
        /// base control release the rest.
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
        /// Docks the grid to fill a panel that fills the control, loads names, column info and
        /// style from string resources, and attaches the event handlers, so they are active before
        /// LoadData binds any data.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SettingsDocumentsUC));
            c1FlexGrid = new C1.Win.FlexGrid.C1FlexGrid();
            panelGrid = new Panel();
            ((ISupportInitialize)c1FlexGrid).BeginInit();
            panelGrid.SuspendLayout();
            SuspendLayout();
            // 
            // c1FlexGrid
            // 
            c1FlexGrid.BackColor = Color.White;
            c1FlexGrid.ColumnInfo = StringResources.ReadString(15411);
            c1FlexGrid.Dock = DockStyle.Fill;
            c1FlexGrid.Location = new Point(0, 0);
            c1FlexGrid.Margin = new Padding(2, 2, 2, 2);
            c1FlexGrid.Name = StringResources.ReadString(15456);
            c1FlexGrid.Size = new Size(651, 339);
            c1FlexGrid.StyleInfo = resources.GetString(StringResources.ReadString(15483));
            c1FlexGrid.TabIndex = 0;
            c1FlexGrid.TabStop = false;
            c1FlexGrid.AfterAddRow += new C1.Win.FlexGrid.RowColEventHandler(c1FlexGridCashTenders_AfterAddRow);
            c1FlexGrid.BeforeDeleteRow += new C1.Win.FlexGrid.RowColEventHandler(c1FlexGridCashTenders_BeforeDeleteRow);
            c1FlexGrid.Click += new EventHandler(c1FlexGrid_Click);
            c1FlexGrid.MouseDown += new MouseEventHandler(c1FlexGrid_MouseDown);
            // 
            // panelGrid
            // 
            panelGrid.Controls.Add(c1FlexGrid);
            panelGrid.Dock = DockStyle.Fill;
            panelGrid.Location = new Point(0, 0);
            panelGrid.Margin = new Padding(2, 2, 2, 2);
            panelGrid.Name = StringResources.ReadString(31019);
            panelGrid.Size = new Size(651, 339);
            panelGrid.TabIndex = 67;
            // 
            // SettingsDocumentsUC
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelGrid);
            Margin = new Padding(2, 2, 2, 2);
            Name = StringResources.ReadString(31040);
            Size = new Size(651, 339);
            ((ISupportInitialize)c1FlexGrid).EndInit();
            panelGrid.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
