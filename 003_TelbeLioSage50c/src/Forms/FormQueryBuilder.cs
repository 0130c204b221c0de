/*
 * Implements a modal editor in which the user writes a read-only query, runs it against the
 * application's main data provider, previews the rows in a FlexGrid, maps source fields to result
 * columns and styles each result column. A query run turns the recordset into a string DataTable
 * and binds it through LoadDataFrid. LoadDataFrid refreshes the destination choices in the mapping
 * grid, reapplies any saved per-column layout and then the table-wide colours. Mouse handlers keep
 * a column multi-selection and capture the target columns when a context menu opens, and every
 * menu action works on that captured list. Per-column layout is saved into
 * DataGridViewConfigurationColumns before each run. On OK the query text, mapping destinations and
 * layout are left in the public properties for the caller.
 */
namespace TelbeLio.Sage50c.Forms
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Globalization;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Windows.Forms;
  using global::App.Documents;
  using C1.Win.FlexGrid;
  using SmartFramework.Core.Models;
  using SmartFramework.Sage50c.Interfaces;
  using SmartFramework.Sage50c.Models;
  using ADODB;
  using TelbeLio.Helpers;
  using ListView = System.Windows.Forms.ListView;



  /// <summary>
  /// The form keeps state in its fields and the two grids. The caller passes mappings and saved
  /// layout in through the constructor, and reads QuerySQL, MappingFields and
  /// DataGridViewConfigurationColumns back after DialogResult.OK.
  /// </summary>
  public class FormQueryBuilder: Form {
    #region Private fields
    /// <summary>
    /// Host application object; ExecSQL runs queries through its Engine.DataManager.MainProvider,
    /// so it must be set before any query is executed.
    /// </summary>
    private ISmartApp smartApp;
    /// <summary>
    /// One entry per mapping-grid row, in the same order; IsValidMappingWithHeaderColumn writes
    /// each row's chosen destination back by position.
    /// </summary>
    private List<MappingField> mappingFields = new List<MappingField>();
    /// <summary>
    /// Captions of the data columns from the last query load; they become the choices in the
    /// mapping grid's destination combo.
    /// </summary>
    private List<string>       mappingFieldsDestination = new List<string>();
    /// <summary>
    /// Saved per-column layout (visibility, width, order, alignment, fonts, colours, header style,
    /// format); rebuilt from the grid before each run and reapplied after a fresh load.
    /// </summary>
    private List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns = new List<DataGridViewConfigurationColumn>();

    /// <summary>
    /// Table bound to the result grid when a query succeeds but returns no records; it may be null.
    /// </summary>
    private DataTable dummyData;

    /// <summary>
    /// Query restored by the Default button.
    /// </summary>
    private string querySQLDefault;
    /// <summary>
    /// Only assigned when the user confirms with OK; edits in progress live in textBoxCommon.
    /// </summary>
    private string querySQL;

    /// <summary>
    /// The four colour properties hold hex strings read by ParseFontColor; null or unparsable
    /// values fall back to the grid defaults in ApplyTableStyle.
    /// </summary>
    private string tableBorderColor;
    private string rowBackColor;
    private string alternateRowBackColor;
    private string headerRowBackColor;
    /// <summary>
    /// Border width and style are passed to and from the table-colours dialog together with the
    /// colours.
    /// </summary>
    private int?   borderWidth;
    private string borderStyle;

    private const int c_RowIndexHeader = 1;

    /// <summary>
    /// Grid column index of the cell that was right-clicked when the cell menu opened; it is -1
    /// when the menu came from the corner cell or a row header. EventHandlerHideColumns uses it to
    /// narrow a hide that would otherwise cover every column.
    /// </summary>
    private int columnIndex_ = -1;

    /// <summary>
    /// Pixel width given to the single fixed (row header) column of the result grid.
    /// </summary>
    private const int c_ColumnWidth = 20;

    // Multi-selection
    private readonly System.Collections.Generic.List<C1.Win.FlexGrid.Column> multiSelectedColumns_ = new System.Collections.Generic.List<C1.Win.FlexGrid.Column>();
    /// <summary>
    /// Anchor for Shift+click range selection; it is set by plain and Ctrl clicks but not by Shift
    /// clicks, so repeated Shift clicks extend from the same anchor.
    /// </summary>
    private C1.Win.FlexGrid.Column lastSelectedColumn_ = null;
    /// <summary>
    /// Snapshot of target columns taken when a context menu opens; every menu action later reads it
    /// through GetContextMenuColumns.
    /// </summary>
    private List<C1.Win.FlexGrid.Column> columnsForContextMenu_ = new List<C1.Win.FlexGrid.Column>();

    /// <summary>
    /// Point sizes offered in the font-size submenus of both context menus.
    /// </summary>
    private static readonly int[] fontSizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20 };

    /// <summary>
    /// Font family names offered in the font-name submenus; each entry becomes a menu item and is
    /// passed to the Font constructor unchanged.
    /// </summary>
    private static readonly string[] fontFamilies = {
        StringResources.ReadString(19246),
        StringResources.ReadString(19257),
        StringResources.ReadString(19272),
        StringResources.ReadString(19287),
        StringResources.ReadString(19300),
        StringResources.ReadString(19331),
        StringResources.ReadString(19346)
    };
    #endregion

    #region Public properties
    /// <summary>
    /// Not set by the parameterless constructor, so a form built that way has no provider to run
    /// queries against.
    /// </summary>
    public ISmartApp SmartApp {
        get => smartApp;
        set => smartApp = value;
    }

    /// <summary>
    /// The setter is private, so callers replace the list only through the constructor; the list
    /// returned is the same object the mapping grid is bound to.
    /// </summary>
    public List<MappingField> MappingFields {
      get => mappingFields;
      private set => mappingFields = value;
    }

    public List<string> MappingFieldsDestination {
      get => mappingFieldsDestination;
      private set => mappingFieldsDestination = value;
    }

    public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns {
      get => dataGridViewConfigurationColumns;
      set => dataGridViewConfigurationColumns = value;
    }

    public DataTable DummyData {
      get => dummyData;
      set => dummyData = value;
    }

    public string QuerySQLDefault {
      get => querySQLDefault;
      set => querySQLDefault = value;
    }

    public string QuerySQL {
      get => querySQL;
      set => querySQL = value;
    }

    public string TableBorderColor {
      get => tableBorderColor;
      set => tableBorderColor = value;
    }

    public string RowBackColor {
      get => rowBackColor;
      set => rowBackColor = value;
    }

    public string AlternateRowBackColor {
      get => alternateRowBackColor;
      set => alternateRowBackColor = value;
    }

    public string HeaderRowBackColor {
      get => headerRowBackColor;
      set => headerRowBackColor = value;
    }

    public int? BorderWidth {
      get => borderWidth;
      set => borderWidth = value;
    }

    public string BorderStyle {
      get => borderStyle;
      set => borderStyle = value;
    }
    #endregion

    #region Constructor
    /// <summary>
    /// InitializeComponent must run first because every later step configures controls that it
    /// creates. The mouse handlers are attached here and not in the designer code.
    /// </summary>
    public FormQueryBuilder() {
      InitializeComponent();
      InitializeFlexGrid();
      InitializeFlexGridCommon();
      // Builds the extra context-menu items and the header menu; it must follow
      // InitializeComponent because it inserts into the designer-created alignment submenu.
      InitializeFlexGridContextMenu();
      ((Control)this.c1FlexGrid).MouseDown += new MouseEventHandler(FlexGrid_MouseDown);
      ((Control)this.c1FlexGrid).MouseUp += new MouseEventHandler(FlexGrid_MouseUp);
      c1FlexGrid.OwnerDrawCell += FlexGrid_OwnerDrawCell;
    }

    /// <summary>
    /// Chains to the parameterless constructor so the controls exist before the data is assigned.
    /// Null lists become empty lists, and a null query shows the default query in the editor. The
    /// mapping grid is not bound here; that happens on Load in ApplyDummyGridStyle.
    /// </summary>
    public FormQueryBuilder(ISmartApp smartApp, string querySQL, string querySQLDefault, List<MappingField> mappingFields,
                            List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns): this() {
      this.SmartApp = smartApp;
      this.MappingFields = mappingFields ?? new List<MappingField>();
      this.DataGridViewConfigurationColumns = dataGridViewConfigurationColumns ?? new List<DataGridViewConfigurationColumn>();
      this.QuerySQLDefault = querySQLDefault;
      this.textBoxCommon.Text = querySQL ?? querySQLDefault;
    }
    #endregion

    #region Initialize
    /// <summary>
    /// Result grid setup: read-only cells, column resizing only, no sorting, one fixed header row
    /// and owner drawing, so FlexGrid_OwnerDrawCell can apply column formats and the
    /// multi-selection tint.
    /// </summary>
    private void InitializeFlexGrid() {
      this.c1FlexGrid.VisualStyle = VisualStyle.Custom;
      this.c1FlexGrid.AllowResizing = AllowResizingEnum.Columns;
      this.c1FlexGrid.SelectionMode = SelectionModeEnum.Default;
      this.c1FlexGrid.AllowSorting = AllowSortingEnum.None;
      this.c1FlexGrid.HighLight = HighLightEnum.Always;
      this.c1FlexGrid.FocusRect = FocusRectEnum.None;
      this.c1FlexGrid.ExtendLastCol = true;
      this.c1FlexGrid.AllowEditing = false;
      this.c1FlexGrid.DrawMode = DrawModeEnum.OwnerDraw;
      this.c1FlexGrid.Rows.Fixed = 1;
      this.c1FlexGrid.Rows.DefaultSize = 28;
      InitializeDummyGrid();
    }

    /// <summary>
    /// Resets the result grid to a single narrow fixed column with only the header row.
    /// LoadDataFrid calls it before binding a fresh table so that no column from an earlier result
    /// survives.
    /// </summary>
    private void InitializeDummyGrid() {
      this.c1FlexGrid.Cols.Count = 1;
      this.c1FlexGrid.Cols.Fixed = 1;
      this.c1FlexGrid.Cols[0].Width = c_ColumnWidth;
      this.c1FlexGrid.ExtendLastCol = false;
      // Setting the row count to the fixed count removes every data row.
      this.c1FlexGrid.Rows.Count = this.c1FlexGrid.Rows.Fixed;
    }

    /// <summary>
    /// Selects every data cell (first data row/column through the last) without scrolling; it does
    /// nothing on an empty grid.
    /// </summary>
    private void SelectAllRows() {
      if (!HasData()) {
        return;
      }
      this.c1FlexGrid.Select(this.c1FlexGrid.Rows.Fixed, this.c1FlexGrid.Cols.Fixed, this.c1FlexGrid.Rows.Count - 1, this.c1FlexGrid.Cols.Count - 1, false);
    }

    /// <summary>
    /// Mapping grid setup: whole-row selection, editable cells (the destination column is a combo),
    /// and no fixed columns, so the bound Source and Destination columns start at index 0.
    /// </summary>
    private void InitializeFlexGridCommon() {
      this.c1FlexGridCommon.VisualStyle = VisualStyle.Custom;
      this.c1FlexGridCommon.AllowResizing = AllowResizingEnum.None;
      this.c1FlexGridCommon.SelectionMode = SelectionModeEnum.Row;
      this.c1FlexGridCommon.HighLight = HighLightEnum.Always;
      this.c1FlexGridCommon.FocusRect = FocusRectEnum.None;
      this.c1FlexGridCommon.ExtendLastCol = true;
      this.c1FlexGridCommon.AllowEditing = true;
      this.c1FlexGridCommon.Cols.Fixed = 0;
      this.c1FlexGridCommon.Rows.Fixed = 1;
      this.c1FlexGridCommon.Rows.DefaultSize = 28;
    }

    /// <summary>
    /// Builds both context menus. contextMenuStrip is for data cells, row headers and the corner,
    /// and has alignment, hide, font style/size/name, text and back colour, and format.
    /// contextMenuStrip1 is for column headers and has the same font and colour items in header
    /// mode plus header alignment and hide.
    /// </summary>
    private void InitializeFlexGridContextMenu() {
      ToolStripMenuItem contextMenuStripAlignmentCenterCell = new ToolStripMenuItem(StringResources.ReadString(17418));
      contextMenuStripAlignmentCenterCell.Click += EventHandlerAlignCenter;
      // Index 1 places Center between the designer's Left (index 0) and Right items.
      this.alignmentToolStripMenuItem.DropDownItems.Insert(1, contextMenuStripAlignmentCenterCell);
      this.contextMenuStrip.Items.Add(new ToolStripSeparator());
      this.contextMenuStrip.Items.Add(CreateFontStyleToolStripMenuItem(false));
      this.contextMenuStrip.Items.Add(CreateFontSizeToolStripMenuItem(false));
      this.contextMenuStrip.Items.Add(CreateFontNameToolStripMenuItem(false));
      this.contextMenuStrip.Items.Add(CreateColorToolStripMenuItem(StringResources.ReadString(17431), false, false));
      this.contextMenuStrip.Items.Add(CreateColorToolStripMenuItem(StringResources.ReadString(17458), false, true));
      this.contextMenuStrip.Items.Add(CreateFormatToolStripMenuItem());

      // Created on the form's components container so Dispose frees it together with the designer
      // menus.
      this.contextMenuStrip1 = new ContextMenuStrip(this.components);
      var contextMenuStripAlignment = new ToolStripMenuItem(StringResources.ReadString(17485));
      var contextMenuStripAlignmentLeft = new ToolStripMenuItem(StringResources.ReadString(17500), null, EventHandlerAlignHeaderLeft);
      var contextMenuStripAlignmentMidle = new ToolStripMenuItem(StringResources.ReadString(17418), null, EventHandlerAlignHeaderCenter);
      var contextMenuStripAlignmentRight = new ToolStripMenuItem(StringResources.ReadString(17517), null, EventHandlerAlignHeaderRight);
      contextMenuStripAlignment.DropDownItems.AddRange(new ToolStripItem[] {
      contextMenuStripAlignmentLeft,
      contextMenuStripAlignmentMidle,
      contextMenuStripAlignmentRight
      });
      this.contextMenuStrip1.Items.Add(contextMenuStripAlignment);
      this.contextMenuStrip1.Items.Add(CreateFontStyleToolStripMenuItem(true));
      this.contextMenuStrip1.Items.Add(CreateFontSizeToolStripMenuItem(true));
      this.contextMenuStrip1.Items.Add(CreateFontNameToolStripMenuItem(true));
      this.contextMenuStrip1.Items.Add(CreateColorToolStripMenuItem(StringResources.ReadString(17431), true, false));
      this.contextMenuStrip1.Items.Add(CreateColorToolStripMenuItem(StringResources.ReadString(17458), true, true));
      this.contextMenuStrip1.Items.Add(new ToolStripSeparator());
      ToolStripMenuItem contextMenuStripHide = new ToolStripMenuItem(StringResources.ReadString(17532), null, EventHandlerHideColumnFromMenu);
      this.contextMenuStrip1.Items.Add(contextMenuStripHide);
    }

    /// <summary>
    /// isHeader_ is captured by the lambdas, so the same builder gives cell items (false) and
    /// header items (true) that later act on CellStyle or StyleFixed.
    /// </summary>
    private ToolStripMenuItem CreateFontStyleToolStripMenuItem(bool isHeader_) {
      ToolStripMenuItem _fontStyleMenu = new ToolStripMenuItem(StringResources.ReadString(17563));
      ToolStripMenuItem _boldItem = new ToolStripMenuItem(StringResources.ReadString(17576));
      _boldItem.Click += (s, e) => EventHandlerChangeEffects(isHeader_, FontStyle.Bold);
      ToolStripMenuItem _italicItem = new ToolStripMenuItem(StringResources.ReadString(17585));
      _italicItem.Click += (s, e) => EventHandlerChangeEffects(isHeader_, FontStyle.Italic);
      ToolStripMenuItem _underlineItem = new ToolStripMenuItem(StringResources.ReadString(17598));
      _underlineItem.Click += (s, e) => EventHandlerChangeEffects(isHeader_, FontStyle.Underline);
      _fontStyleMenu.DropDownItems.AddRange(new ToolStripItem[] { _boldItem, _italicItem, _underlineItem });
      return _fontStyleMenu;
    }

    /// <summary>
    /// Each item's lambda captures its own loop variable, so clicking "12" passes 12 to
    /// EventHandlerChangeFontSize.
    /// </summary>
    private ToolStripMenuItem CreateFontSizeToolStripMenuItem(bool isHeader_) {
      ToolStripMenuItem _fontSizeMenu = new ToolStripMenuItem(StringResources.ReadString(17617));
      // Add font size options
      foreach (int size in fontSizes) {
        var _sizeItem = new ToolStripMenuItem(size.ToString());
        _sizeItem.Click += (s, e) => {
          EventHandlerChangeFontSize(isHeader_, size);
        };
        _fontSizeMenu.DropDownItems.Add(_sizeItem);
      }
      return _fontSizeMenu;
    }

    private ToolStripMenuItem CreateFontNameToolStripMenuItem(bool isHeader_) {
      ToolStripMenuItem _fontNameMenu = new ToolStripMenuItem(StringResources.ReadString(17632));
      // Add font family options
      foreach (string _fontName in fontFamilies) {
        var _nameItem = new ToolStripMenuItem(_fontName);
        _nameItem.Click += (s, e) => {
          EventHandlerChangeFontName(isHeader_, _fontName);
        };
        _fontNameMenu.DropDownItems.Add(_nameItem);
      }
      return _fontNameMenu;
    }

    /// <summary>
    /// isColorBack_ chooses between back colour (true) and text colour (false); both menus call it
    /// twice with the same two captions.
    /// </summary>
    private ToolStripMenuItem CreateColorToolStripMenuItem(string text, bool isHeader_, bool isColorBack_) {
      ToolStripMenuItem _colorMenu = new ToolStripMenuItem(text);

      _colorMenu.Click += (s, e) => {
        ChooseColorFontEffect(isHeader_, isColorBack_);
      };
      return _colorMenu;
    }

    private ToolStripMenuItem CreateFormatToolStripMenuItem() {
      ToolStripMenuItem _formatMenu = new ToolStripMenuItem(StringResources.ReadString(17659));
      _formatMenu.Click += EventHandlerApplyFormat;
      return _formatMenu;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// The text is lower-cased and trimmed, then anything that matches the resource comment pattern
    /// is removed. The result must start with the resource-defined prefix and must contain none of
    /// the five resource-defined keywords. The check is a plain substring search, so a keyword
    /// inside a column name or literal also makes the query invalid. A null query throws here
    /// before any check.
    /// </summary>
    private bool IsValidQuery(string querySQL) {
      string _query = querySQL.ToLower().Trim();
      _query = RemoveComments(_query);
      if (_query.StartsWith(StringResources.ReadString(9713))) {
        foreach (string _keyword in new string[] {
            StringResources.ReadString(16772),
            StringResources.ReadString(16785),
            StringResources.ReadString(16798),
            StringResources.ReadString(16815),
            StringResources.ReadString(16828) }) {
          if (_query.Contains(_keyword)) {
            return false;
          }
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Multiline mode lets anchors in the resource pattern match at every line break of a
    /// multi-line query.
    /// </summary>
    private string RemoveComments(string querySQL) {
      return Regex.Replace(querySQL, StringResources.ReadString(16837), string.Empty, RegexOptions.Multiline);
    }

    /// <summary>
    /// Copies each mapping-grid row's destination into MappingFields by position. This needs the
    /// rows to be in the same order as the list and at least as many as its entries. The check
    /// passes only when every mapping has a non-empty destination; otherwise the status label turns
    /// red with an error text and false is returned. For example, with three mappings and the
    /// second row left blank, the label turns red and OK does not close the form.
    /// </summary>
    private bool IsValidMappingWithHeaderColumn() {
      List<string> _columnHeaderList = new List<string>();
      for (int i = c1FlexGridCommon.Rows.Fixed; i < c1FlexGridCommon.Rows.Count; i++) {
        _columnHeaderList.Add(c1FlexGridCommon[i, StringResources.ReadString(16870)]?.ToString());
      }

      for (int i = 0; i < MappingFields.Count; i++) {
        MappingFields[i].Destination = _columnHeaderList[i]?.ToString();
      }

      bool isValidMapping = MappingFields.All(x => !string.IsNullOrEmpty(x.Destination));

      if (!isValidMapping) {
        labelCommon.ForeColor = Color.Red;
        labelCommon.Text = StringResources.ReadString(16893);
        return isValidMapping;
      }
      else {
        labelCommon.ForeColor = Color.Blue;
      }
      return isValidMapping;
    }

    /// <summary>
    /// Returns true when the query passes IsValidQuery and the provider returns a recordset, either
    /// with rows (loaded into a new string table) or without (DummyData is loaded instead). It
    /// returns false, with a status text, on a rejected query, a null recordset or any exception
    /// raised while running or reading. The label colour is left to the caller.
    /// </summary>
    private bool ExecSQL(string querySQL, bool newDatagridview_ = true) {
      if (IsValidQuery(querySQL)) {
        try {
          int records = 0;
          int options = -1;
          // records and options are passed by reference to the provider's Execute; -1 is the
          // options value passed in.
          ADODB.Recordset rs = SmartApp.Engine.DataManager.MainProvider.Execute(querySQL, ref records, ref options);
          if (rs != null) {
            if (rs.RecordCount > 0) {
              System.Data.DataTable dataTable = new System.Data.DataTable();
              for (int i = 0; i < rs.Fields.Count; i++) {
                // Every result column is typed as string, so numbers and dates reach the grid as
                // their string values before any owner-draw formatting.
                dataTable.Columns.Add(rs.Fields[i].Name, typeof(string));
              }
              // The loop reads the recordset from its current row to EOF, copying every field by
              // position into a new DataRow.
              while (!rs.EOF) {
                System.Data.DataRow dataRow = dataTable.NewRow();
                for (int i = 0; i < rs.Fields.Count; i++) {
                  dataRow[i] = rs.Fields[i].Value;
                }
                dataTable.Rows.Add(dataRow);
                rs.MoveNext();
              }
              LoadDataFrid(newDatagridview_, dataTable);

              labelCommon.Text = StringResources.ReadString(16964);
              return true;
            }

            LoadDataFrid(newDatagridview_, DummyData);
            labelCommon.Text = StringResources.ReadString(17025);
            return true;
          }
          else {
            labelCommon.Text = StringResources.ReadString(17144);
            return false;
          }
        }
        catch (Exception) {
          labelCommon.Text = StringResources.ReadString(17193);
          return false;
        }
      }
      else {
        labelCommon.Text = StringResources.ReadString(17240);
        return false;
      }
    }

    /// <summary>
    /// Binds a result table to the result grid. newDatagridview_ = true first clears the binding
    /// and column layout, then reapplies the saved configuration after binding. false rebinds over
    /// the current layout and skips the saved configuration. Both paths clear the column
    /// multi-selection, since the old Column objects may no longer belong to the grid.
    /// </summary>
    private void LoadDataFrid(bool newDatagridview_, DataTable dataTable) {
      if (newDatagridview_) {
        this.c1FlexGrid.DataSource = null;
        InitializeDummyGrid();
      }
      multiSelectedColumns_.Clear();
      lastSelectedColumn_ = null;

      this.c1FlexGrid.DataSource = dataTable;
      // ExtendLastCol stays off while only the fixed column exists, so an empty grid does not
      // stretch its header column.
      this.c1FlexGrid.ExtendLastCol = this.c1FlexGrid.Cols.Count > this.c1FlexGrid.Cols.Fixed;
      this.MappingFieldsDestination.Clear();
      // Unnamed columns take their caption as name, so name-based lookups (layout, style names)
      // work. The destination list prefers the caption and falls back to the name.
      for (int i = this.c1FlexGrid.Cols.Fixed; i < this.c1FlexGrid.Cols.Count; i++) {
        Column column = this.c1FlexGrid.Cols[i];
        if (string.IsNullOrEmpty(column.Name)) {
          column.Name = column.Caption;
        }
        MappingFieldsDestination.Add(string.IsNullOrEmpty(column.Caption) ? column.Name : column.Caption);
      }
      UpdateDestinationComboList();
      if (newDatagridview_) {
        LoadDataGridViewConfigurationColumns();
      }
      ApplyTableStyle();
    }

    /// <summary>
    /// Pushes the new destination choices into the mapping grid, if its Destination column exists;
    /// before Load binds that grid the column may be absent and this returns early.
    /// </summary>
    private void UpdateDestinationComboList() {
      if (!this.c1FlexGridCommon.Cols.Contains(StringResources.ReadString(16870))) {
        return;
      }
      this.c1FlexGridCommon.Cols[StringResources.ReadString(16870)].ComboList = BuildComboList(this.MappingFieldsDestination);
    }

    /// <summary>
    /// Builds a FlexGrid combo list with the resource separator placed before every item, nulls
    /// skipped. For example ["A", null, "B"] gives separator+"A"+separator+"B". A null or empty
    /// list gives an empty string.
    /// </summary>
    private static string BuildComboList(IList<string> items) {
      if (items == null || items.Count == 0) {
        return string.Empty;
      }
      return StringResources.ReadString(17333) + string.Join(StringResources.ReadString(17333), items.Where(x => x != null));
    }

    /// <summary>
    /// Applica i colori di bordo, sfondo righe, sfondo alternato e sfondo intestazione
    /// salvati nelle proprieta' dell'istanza corrente.
    /// </summary>
    private void ApplyTableStyle() {
      // A border is drawn only when TableBorderColor parses, with width 1 and a flat style. A null
      // or unparsable colour removes the border from the Normal style.
      Color? borderColor = ParseFontColor(TableBorderColor);
      if (borderColor.HasValue) {
        this.c1FlexGrid.Styles.Normal.Border.Style = BorderStyleEnum.Flat;
        this.c1FlexGrid.Styles.Normal.Border.Width = 1;
        this.c1FlexGrid.Styles.Normal.Border.Color = borderColor.Value;
      }
      else {
        this.c1FlexGrid.Styles.Normal.Border.Style = BorderStyleEnum.None;
      }

      Color? backRow = ParseFontColor(RowBackColor);
      // Color.Empty puts the style back to the grid's inherited colour, so clearing a colour
      // property also clears what was shown.
      this.c1FlexGrid.Styles.Normal.BackColor = backRow ?? Color.Empty;

      Color? backAlternate = ParseFontColor(AlternateRowBackColor);
      this.c1FlexGrid.Styles.Alternate.BackColor = backAlternate ?? Color.Empty;

      Color? backHeader = ParseFontColor(HeaderRowBackColor);
      this.c1FlexGrid.Styles.Fixed.BackColor = backHeader ?? Color.Empty;
    }

    /// <summary>
    /// Runs on form Load. It binds MappingFields to the mapping grid, makes the Source column
    /// read-only and the Destination column editable. Until a query runs, the combo offers the
    /// destinations already stored in the mappings. Each row's destination is then written again by
    /// matching its Source text to a mapping; a row whose Source matches nothing gets null.
    /// </summary>
    private void ApplyDummyGridStyle() {
      this.c1FlexGridCommon.DataSource = MappingFields;
      this.c1FlexGridCommon.AllowEditing = true;

      if (this.c1FlexGridCommon.Cols.Contains(StringResources.ReadString(17336))) {
        var sourceCol = this.c1FlexGridCommon.Cols[StringResources.ReadString(17336)];
        sourceCol.Caption = StringResources.ReadString(17349);
        sourceCol.AllowEditing = false;
      }

      if (this.c1FlexGridCommon.Cols.Contains(StringResources.ReadString(16870))) {
        var destinationCol = this.c1FlexGridCommon.Cols[StringResources.ReadString(16870)];
        destinationCol.Caption = StringResources.ReadString(17360);
        destinationCol.AllowEditing = true;
        destinationCol.ComboList = BuildComboList(MappingFields.Select(x => x.Destination).ToList());
      }

      for (int i = this.c1FlexGridCommon.Rows.Fixed; i < this.c1FlexGridCommon.Rows.Count; i++) {
        string columnSource = this.c1FlexGridCommon[i, StringResources.ReadString(17336)]?.ToString();
        MappingField mappingField = MappingFields.FirstOrDefault(x => x.Source == columnSource);
        this.c1FlexGridCommon[i, StringResources.ReadString(16870)] = mappingField?.Destination;
      }
    }

    /// <summary>
    /// Reapplies each saved column setting to the result grid column with the same name; entries
    /// whose column is not in the current result are skipped. Header styling is touched only when
    /// at least one header property is set, so columns without header settings keep the shared
    /// Fixed style.
    /// </summary>
    private void LoadDataGridViewConfigurationColumns() {
      DataGridViewConfigurationColumns?.ForEach(configurationColumn => {
        if (!this.c1FlexGrid.Cols.Contains(configurationColumn.ColumnName)) {
          return;
        }
        Column column = this.c1FlexGrid.Cols[configurationColumn.ColumnName];
        column.Visible = configurationColumn.Visible;
        if (configurationColumn.Width.HasValue) { column.Width = configurationColumn.Width.Value; }
        // DisplayIndex counts data columns from 0, so the fixed-column count is added back: with
        // one fixed column, DisplayIndex 2 moves the column to grid index 3.
        if (configurationColumn.DisplayIndex.HasValue) { column.Move(configurationColumn.DisplayIndex.Value + this.c1FlexGrid.Cols.Fixed); }
        column.AllowEditing = !configurationColumn.ReadOnly;
        column.DataType = configurationColumn.Type;
        column.Caption = configurationColumn.HeaderText;
        // The format string is kept in UserData, where FlexGrid_OwnerDrawCell reads it when
        // drawing cells.
        column.UserData = configurationColumn.Format;

        // GetStyle gives the column its own named style, so the changes below affect only this
        // column.
        CellStyle style = GetStyle(this.c1FlexGrid, column);
        style.TextAlign = ConvertDataGridViewContentAlignmentToAlignEnum(configurationColumn.Aligment);
        column.TextAlign = style.TextAlign;
        style.Font = GetNewFont(style.Font ?? this.c1FlexGrid.Styles.Normal.Font ?? this.c1FlexGrid.Font, configurationColumn.FontFamily, configurationColumn.FontSize, configurationColumn.FontStyle);
        // A non-empty Color value wins over its hex text; if both are missing the style keeps the
        // colour it was seeded with.
        Color? backColor = !configurationColumn.BackColor.IsEmpty ? configurationColumn.BackColor : ParseFontColor(configurationColumn.BackColorHex);
        if (backColor.HasValue) { style.BackColor = backColor.Value; }
        Color? foreColor = !configurationColumn.ForeColor.IsEmpty ? configurationColumn.ForeColor : ParseFontColor(configurationColumn.ForeColorHex);
        if (foreColor.HasValue) { style.ForeColor = foreColor.Value; }

        if (configurationColumn.HeaderAlignment != null ||
            !string.IsNullOrEmpty(configurationColumn.HeaderBackColor) || !string.IsNullOrEmpty(configurationColumn.HeaderForeColor) ||
            configurationColumn.HeaderFontFamily != null || configurationColumn.HeaderFontSize != null || configurationColumn.HeaderFontStyle != null) {
          CellStyle styleFixed = GetStyleFixed(this.c1FlexGrid, column);
          if (configurationColumn.HeaderAlignment != null) {
            column.TextAlignFixed = ConvertDataGridViewContentAlignmentToAlignEnum(configurationColumn.HeaderAlignment.Value);
            styleFixed.TextAlign = column.TextAlignFixed;
          }
          Color? hbColor = ParseFontColor(configurationColumn.HeaderBackColor);
          if (hbColor.HasValue) { styleFixed.BackColor = hbColor.Value; }
          Color? hfColor = ParseFontColor(configurationColumn.HeaderForeColor);
          if (hfColor.HasValue) { styleFixed.ForeColor = hfColor.Value; }
          if (configurationColumn.HeaderFontFamily != null ||
              configurationColumn.HeaderFontSize != null ||
              configurationColumn.HeaderFontStyle != null) {
            // A missing header font style counts as Regular, while family and size fall back to
            // the current header font.
            styleFixed.Font = GetNewFont(styleFixed.Font ?? this.c1FlexGrid.Styles.Fixed.Font ?? this.c1FlexGrid.Font,
              configurationColumn.HeaderFontFamily, configurationColumn.HeaderFontSize, configurationColumn.HeaderFontStyle ?? FontStyle.Regular);
          }
        }
      });
      this.c1FlexGrid.ExtendLastCol = true;
    }

    /// <summary>
    /// Rebuilds DataGridViewConfigurationColumns from the result grid. It covers every named data
    /// column, hidden ones included, and records visibility, width, position, type, caption,
    /// format, alignment, font and colours. Header settings are saved only for columns with their
    /// own header style, which mirrors the condition in LoadDataGridViewConfigurationColumns.
    /// </summary>
    private void SaveDataGridViewConfigurationColumns() {
      DataGridViewConfigurationColumns?.Clear();
      foreach (Column column in VisibleNonFixedColumns()) {
        DataGridViewConfigurationColumn configurationColumn = new DataGridViewConfigurationColumn();
        configurationColumn.Visible = column.Visible;
        configurationColumn.Width = column.Width;
        // The inverse of the Move in the load method: a column at grid index 3 with one fixed
        // column is saved as DisplayIndex 2.
        configurationColumn.DisplayIndex = column.Index - this.c1FlexGrid.Cols.Fixed;
        configurationColumn.ReadOnly = !column.AllowEditing;
        configurationColumn.Type = column.DataType;
        configurationColumn.ColumnName = column.Name;
        configurationColumn.HeaderText = column.Caption;
        configurationColumn.Format = column.UserData as string;

        CellStyle style = column.Style ?? this.c1FlexGrid.Styles.Normal;
        configurationColumn.Aligment = ConvertAlignEnumToDataGridViewContentAlignment(style.TextAlign);
        if (style.Font != null) {
          configurationColumn.FontStyle = style.Font.Style;
          configurationColumn.FontFamily = style.Font.FontFamily.Name;
          // Sizes are rounded to whole points, so 9.75 pt is saved as 10.
          configurationColumn.FontSize = (int)Math.Round((double)style.Font.Size);
        }
        if (!style.BackColor.IsEmpty) {
          configurationColumn.BackColor = style.BackColor;
          configurationColumn.BackColorHex = ColorToFontColor(style.BackColor);
        }
        if (!style.ForeColor.IsEmpty) {
          configurationColumn.ForeColor = style.ForeColor;
          configurationColumn.ForeColorHex = ColorToFontColor(style.ForeColor);
        }

        // A column still on the grid-wide Fixed style has no header customisation, so its header
        // properties stay unset.
        if (column.StyleFixed != null && column.StyleFixed != this.c1FlexGrid.Styles.Fixed) {
          CellStyle styleFixed = column.StyleFixed;
          DataGridViewContentAlignment headerAlignment = ConvertAlignEnumToDataGridViewContentAlignment(GetTextAlignEffectiveFixed(this.c1FlexGrid, column));
          if (headerAlignment != DataGridViewContentAlignment.NotSet) {
            configurationColumn.HeaderAlignment = headerAlignment;
          }
          if (!styleFixed.BackColor.IsEmpty) {
            configurationColumn.HeaderBackColor = ColorToFontColor(styleFixed.BackColor);
          }
          if (!styleFixed.ForeColor.IsEmpty) {
            configurationColumn.HeaderForeColor = ColorToFontColor(styleFixed.ForeColor);
          }
          if (styleFixed.Font != null) {
            configurationColumn.HeaderFontStyle = styleFixed.Font.Style;
            configurationColumn.HeaderFontFamily = styleFixed.Font.FontFamily.Name;
            configurationColumn.HeaderFontSize = (int)Math.Round((double)styleFixed.Font.Size);
          }
        }
        DataGridViewConfigurationColumns.Add(configurationColumn);
      }
    }

    /// <summary>
    /// A null family keeps the old family, and a null or non-positive size keeps the old size. The
    /// style given always replaces the old one; for example (Arial 9 Bold, null, 0, Italic) gives
    /// Arial 9 Italic.
    /// </summary>
    private static Font GetNewFont(Font oldFont, string newFamily, int? newSize, FontStyle newStyle) {
      string family = newFamily ?? oldFont.FontFamily.Name;
      // If size is null OR size <= 0, fallback to the original font size.
      float size = (newSize is int s && s > 0) ? s : oldFont.Size;
      return new Font(family, size, newStyle);
    }

    /// <summary>
    /// Leading and trailing spaces and a leading '#' are removed. Eight hex digits are read as
    /// alpha, red, green, blue; six as red, green, blue with full opacity. So "#80FF0000" is
    /// half-transparent red and "FF0000" opaque red. Any other length, or a non-hex digit caught by
    /// the catch, gives null.
    /// </summary>
    private static Color? ParseFontColor(string fc) {
      if (string.IsNullOrWhiteSpace(fc)) { return null; }

      string cleaned = fc.Trim().TrimStart('#');
      try {
        if (cleaned.Length == 8) { // ARGB
          return Color.FromArgb(
            byte.Parse(cleaned.Substring(0, 2), NumberStyles.HexNumber),
            byte.Parse(cleaned.Substring(2, 2), NumberStyles.HexNumber),
            byte.Parse(cleaned.Substring(4, 2), NumberStyles.HexNumber),
            byte.Parse(cleaned.Substring(6, 2), NumberStyles.HexNumber));
        }
        if (cleaned.Length == 6) { // RGB
          return Color.FromArgb(
            byte.Parse(cleaned.Substring(0, 2), NumberStyles.HexNumber),
            byte.Parse(cleaned.Substring(2, 2), NumberStyles.HexNumber),
            byte.Parse(cleaned.Substring(4, 2), NumberStyles.HexNumber));
        }
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Writes the components in alpha, red, green, blue order, the same order that ParseFontColor
    /// reads for eight digits. An empty colour returns null, so nothing is stored for it.
    /// </summary>
    private static string ColorToFontColor(Color color) {
      if (color.IsEmpty) {
        return null;
      }
      string hexFormat = StringResources.ReadString(17378);
      return StringResources.ReadString(17375) + color.A.ToString(hexFormat) + color.R.ToString(hexFormat) + color.G.ToString(hexFormat) + color.B.ToString(hexFormat);
    }

    /// <summary>
    /// Maps each of the nine positional alignments one to one; any other value, such as a general
    /// alignment, becomes NotSet. Header alignments that map to NotSet are not saved.
    /// </summary>
    private static DataGridViewContentAlignment ConvertAlignEnumToDataGridViewContentAlignment(TextAlignEnum alignItem) {
      switch (alignItem) {
        case TextAlignEnum.LeftTop: return DataGridViewContentAlignment.TopLeft;
        case TextAlignEnum.CenterTop: return DataGridViewContentAlignment.TopCenter;
        case TextAlignEnum.RightTop: return DataGridViewContentAlignment.TopRight;
        case TextAlignEnum.LeftCenter: return DataGridViewContentAlignment.MiddleLeft;
        case TextAlignEnum.CenterCenter: return DataGridViewContentAlignment.MiddleCenter;
        case TextAlignEnum.RightCenter: return DataGridViewContentAlignment.MiddleRight;
        case TextAlignEnum.LeftBottom: return DataGridViewContentAlignment.BottomLeft;
        case TextAlignEnum.CenterBottom: return DataGridViewContentAlignment.BottomCenter;
        case TextAlignEnum.RightBottom: return DataGridViewContentAlignment.BottomRight;
        default: return DataGridViewContentAlignment.NotSet;
      }
    }

    /// <summary>
    /// Reverse mapping; NotSet and any other value become LeftCenter, so a saved column with no
    /// alignment loads left-aligned.
    /// </summary>
    private static TextAlignEnum ConvertDataGridViewContentAlignmentToAlignEnum(DataGridViewContentAlignment alignment) {
      switch (alignment) {
        case DataGridViewContentAlignment.TopLeft: return TextAlignEnum.LeftTop;
        case DataGridViewContentAlignment.TopCenter: return TextAlignEnum.CenterTop;
        case DataGridViewContentAlignment.TopRight: return TextAlignEnum.RightTop;
        case DataGridViewContentAlignment.MiddleLeft: return TextAlignEnum.LeftCenter;
        case DataGridViewContentAlignment.MiddleCenter: return TextAlignEnum.CenterCenter;
        case DataGridViewContentAlignment.MiddleRight: return TextAlignEnum.RightCenter;
        case DataGridViewContentAlignment.BottomLeft: return TextAlignEnum.LeftBottom;
        case DataGridViewContentAlignment.BottomCenter: return TextAlignEnum.CenterBottom;
        case DataGridViewContentAlignment.BottomRight: return TextAlignEnum.RightBottom;
        default: return TextAlignEnum.LeftCenter;
      }
    }

    /// <summary>
    /// Gives a column its own style when it has none or shares the grid's Normal or EmptyArea
    /// style. The style name combines resource text with the column name, so the same style object
    /// is found again after a reload. A new style copies the Normal colours and font and the
    /// column's current alignment. A column that already has a custom style keeps it.
    /// </summary>
    private static CellStyle GetStyle(C1.Win.FlexGrid.C1FlexGrid grid, Column column) {
      if (column.Style == null || column.Style == grid.Styles.Normal || column.Style == grid.Styles.EmptyArea) {
        string styleName = StringResources.ReadString(17383) + column.Name + StringResources.ReadString(17392);
        CellStyle cellStyle;
        if (grid.Styles.Contains(styleName)) {
          cellStyle = grid.Styles[styleName];
        }
        else {
          cellStyle = grid.Styles.Add(styleName);
          cellStyle.BackColor = grid.Styles.Normal.BackColor;
          cellStyle.ForeColor = grid.Styles.Normal.ForeColor;
          cellStyle.Font = grid.Styles.Normal.Font;
          cellStyle.TextAlign = column.TextAlign;
        }
        column.Style = cellStyle;
      }
      return column.Style;
    }

    /// <summary>
    /// The header counterpart of GetStyle, seeded from the grid's Fixed style and the column's
    /// TextAlignFixed, so header edits affect one column only.
    /// </summary>
    private static CellStyle GetStyleFixed(C1.Win.FlexGrid.C1FlexGrid grid, Column column) {
      if (column.StyleFixed == null || column.StyleFixed == grid.Styles.Fixed) {
        string styleName = StringResources.ReadString(17383) + column.Name + StringResources.ReadString(17403);
        CellStyle cellStyle;
        if (grid.Styles.Contains(styleName)) {
          cellStyle = grid.Styles[styleName];
        }
        else {
          cellStyle = grid.Styles.Add(styleName);
          cellStyle.BackColor = grid.Styles.Fixed.BackColor;
          cellStyle.ForeColor = grid.Styles.Fixed.ForeColor;
          cellStyle.Font = grid.Styles.Fixed.Font;
          cellStyle.TextAlign = column.TextAlignFixed;
        }
        column.StyleFixed = cellStyle;
      }
      return column.StyleFixed;
    }

    /// <summary>
    /// Effective cell font: the column style, then the grid's Normal style, then the control font;
    /// used as the base when a menu changes one font property.
    /// </summary>
    private static Font GetFontEffective(C1.Win.FlexGrid.C1FlexGrid grid, C1.Win.FlexGrid.Column column) {
      CellStyle style = column.Style ?? grid.Styles.Normal;
      return style.Font
        ?? grid.Styles.Normal.Font
        ?? grid.Font;
    }

    /// <summary>
    /// Same fallback chain for the header font.
    /// </summary>
    private static Font GetFontEffectiveFixed(C1.Win.FlexGrid.C1FlexGrid grid, C1.Win.FlexGrid.Column column) {
      CellStyle style = column.StyleFixed ?? grid.Styles.Fixed;
      return style.Font
        ?? grid.Styles.Fixed.Font
        ?? grid.Font;
    }

    private static TextAlignEnum GetTextAlignEffectiveFixed(C1.Win.FlexGrid.C1FlexGrid grid, C1.Win.FlexGrid.Column column) {
      // If the column has a dedicated StyleFixed, prefer it
      if (column.StyleFixed != null && column.StyleFixed != grid.Styles.Fixed) {
        return column.StyleFixed.TextAlign;
      }
      // Otherwise fall back to the column's fixed alignment
      return column.TextAlignFixed;
    }

    /// <summary>
    /// Lazily yields every non-fixed column that has a name, visible or hidden; it runs again on
    /// each enumeration, so callers see the current column order.
    /// </summary>
    private IEnumerable<C1.Win.FlexGrid.Column> VisibleNonFixedColumns() {
      for (int c = this.c1FlexGrid.Cols.Fixed; c < this.c1FlexGrid.Cols.Count; c++) {
        C1.Win.FlexGrid.Column col = this.c1FlexGrid.Cols[c];
        if (string.IsNullOrEmpty(col.Name)) {
          continue;
        }
        yield return col;
      }
    }
    #endregion

    #region Private event handlers
    /// <summary>
    /// Load handler; binding the mapping grid here makes sure the constructor has already assigned
    /// MappingFields.
    /// </summary>
    private void EventHandlerLoadDataGrid(object sender, EventArgs e) {
      ApplyDummyGridStyle();
    }

    /// <summary>
    /// Saves the current column layout before running, because the fresh load clears the grid and
    /// then restores the layout from the saved list. With no data columns shown, nothing is saved
    /// and any layout passed in is kept.
    /// </summary>
    private void ButtonCreateQuery_Click(object sender, EventArgs e) {
      string _querySQL = textBoxCommon.Text;

      if (c1FlexGrid.Cols.Count > c1FlexGrid.Cols.Fixed) {
        SaveDataGridViewConfigurationColumns();
      }

      if (ExecSQL(_querySQL, true)) {
        labelCommon.ForeColor = Color.Blue;
      }
      else {
        labelCommon.ForeColor = Color.Red;
      }
    }

    /// <summary>
    /// Saves the layout, runs the query again without rebuilding the grid, and closes with OK only
    /// if the query ran and every mapping has a destination. On any failure the form stays open
    /// with the status label showing why.
    /// </summary>
    private void ButtonOk_Click(object sender, EventArgs e) {
      string _querySQL = textBoxCommon.Text;

      if (c1FlexGrid.Cols.Count > c1FlexGrid.Cols.Fixed) {
        SaveDataGridViewConfigurationColumns();
      }

      if (ExecSQL(_querySQL, false)) {
        if (IsValidMappingWithHeaderColumn()) {
          // Saves again only when the first save produced nothing, so the caller gets a layout for
          // the result just loaded.
          if (DataGridViewConfigurationColumns == null || DataGridViewConfigurationColumns.Count == 0) {
            if (c1FlexGrid.Cols.Count > c1FlexGrid.Cols.Fixed) {
              SaveDataGridViewConfigurationColumns();
            }
          }
          QuerySQL = textBoxCommon.Text;
          DialogResult = DialogResult.OK;
          Close();
        }
      }
    }

    private void CloseToolStripButton_Click(object sender, EventArgs e) {

      Close();
    }

    private void DefaultToolStripButton_Click(object sender, EventArgs e) {
      textBoxCommon.Text = QuerySQLDefault;
    }

    /// <summary>
    /// Left button: any click that is not on a data column header clears the multi-selection, and
    /// the corner cell also selects all data. The header click itself is handled on mouse up. Right
    /// button works only when there is data. It chooses the menu and fixes the target columns from
    /// where the click landed: the corner or a row header give the cell menu with columnIndex_ =
    /// -1, a data column header gives the header menu, and a data cell gives the cell menu with
    /// columnIndex_ set to that column.
    /// </summary>
    private void FlexGrid_MouseDown(object sender, MouseEventArgs mouseEvent) {
      C1.Win.FlexGrid.HitTestInfo hitTestInfo = ((C1.Win.FlexGrid.C1FlexGridBase)this.c1FlexGrid).HitTest(mouseEvent.X, mouseEvent.Y);

      bool isFixedCornerCell = hitTestInfo.Row >= 0 && hitTestInfo.Row < this.c1FlexGrid.Rows.Fixed
                               && hitTestInfo.Column >= 0 && hitTestInfo.Column < this.c1FlexGrid.Cols.Fixed;

      if (mouseEvent.Button == MouseButtons.Left) {
        // Any click other than on a data column header clears the column multi-selection.
        if (hitTestInfo.Type != C1.Win.FlexGrid.HitTestTypeEnum.ColumnHeader || hitTestInfo.Column < this.c1FlexGrid.Cols.Fixed) {
          ResetSelectionDestinationColumns();
        }
        if (isFixedCornerCell) {
          SelectAllRows();
        }
        return;
      }

      if (mouseEvent.Button != MouseButtons.Right || !HasData()) {
        return;
      }

      // Right-click on the fixed top-left corner.
      if (isFixedCornerCell) {
        ResetSelectionDestinationColumns();
        SelectAllRows();
        columnIndex_ = -1;
        columnsForContextMenu_ = BuildTargetColumns();
        this.contextMenuStrip.Show(Cursor.Position);
        return;
      }

      // Right-click on a column header.
      if (hitTestInfo.Type == C1.Win.FlexGrid.HitTestTypeEnum.ColumnHeader) {
        if (hitTestInfo.Column >= this.c1FlexGrid.Cols.Fixed) {
          C1.Win.FlexGrid.Column hitColumn = this.c1FlexGrid.Cols[hitTestInfo.Column];
          if (!multiSelectedColumns_.Contains(hitColumn)) {
            // A right-click on a header inside the current plain selection, with no
            // multi-selection, keeps that selection so the menu acts on all its columns. Otherwise
            // the clicked column is added as a plain click would add it.
            if (multiSelectedColumns_.Count != 0 || !IsColumnInsideFlexGridSelectionRange(hitTestInfo.Column)) {
              AddColumnToSelectionDestination(hitColumn, Keys.None);
            }
          }
          columnsForContextMenu_ = BuildTargetColumns();
          this.contextMenuStrip1.Show(Cursor.Position);
          return;
        }
      }

      // Right-click on a row header: select the whole row and target every column.
      if (hitTestInfo.Type == C1.Win.FlexGrid.HitTestTypeEnum.RowHeader) {
        if (hitTestInfo.Row >= this.c1FlexGrid.Rows.Fixed) {
          ResetSelectionDestinationColumns();
          if (!IsRowSelected(hitTestInfo.Row)) {
            this.c1FlexGrid.Select(hitTestInfo.Row, this.c1FlexGrid.Cols.Fixed, hitTestInfo.Row, this.c1FlexGrid.Cols.Count - 1, false);
          }
          columnIndex_ = -1;
          // Every named column is targeted because the whole row is selected.
          columnsForContextMenu_ = VisibleNonFixedColumns().ToList();
          this.contextMenuStrip.Show(Cursor.Position);
          return;
        }
      }

      // Right-click on a cell (not in the fixed area).
      if (hitTestInfo.Type == C1.Win.FlexGrid.HitTestTypeEnum.Cell) {
        if (hitTestInfo.Row >= this.c1FlexGrid.Rows.Fixed && hitTestInfo.Column >= this.c1FlexGrid.Cols.Fixed) {
          // If the clicked column is in the multi-selection, that selection is kept for the menu.
          // Otherwise it is cleared, and the grid selection moves to the clicked cell only if the
          // cell is outside the current selection.
          if (!multiSelectedColumns_.Contains(this.c1FlexGrid.Cols[hitTestInfo.Column])) {
            ResetSelectionDestinationColumns();
            C1.Win.FlexGrid.CellRange selection = this.c1FlexGrid.Selection;
            if (!selection.Contains(hitTestInfo.Row, hitTestInfo.Column)) {
              this.c1FlexGrid.Select(hitTestInfo.Row, hitTestInfo.Column, false);
            }
          }
          columnIndex_ = hitTestInfo.Column;
          columnsForContextMenu_ = BuildTargetColumns();
          this.contextMenuStrip.Show(Cursor.Position);
        }
      }
    }

    /// <summary>
    /// Left-button release on a data column header updates the multi-selection, using the modifier
    /// keys held at release time.
    /// </summary>
    private void FlexGrid_MouseUp(object sender, MouseEventArgs mouseEvent) {
      if (mouseEvent.Button != MouseButtons.Left || !HasData()) {
        return;
      }

      C1.Win.FlexGrid.HitTestInfo hitTestInfo = ((C1.Win.FlexGrid.C1FlexGridBase)this.c1FlexGrid).HitTest(mouseEvent.X, mouseEvent.Y);

      if (hitTestInfo.Type != C1.Win.FlexGrid.HitTestTypeEnum.ColumnHeader
          || hitTestInfo.Column < this.c1FlexGrid.Cols.Fixed
          || hitTestInfo.Column >= this.c1FlexGrid.Cols.Count) {
        return;
      }

      AddColumnToSelectionDestination(this.c1FlexGrid.Cols[hitTestInfo.Column], ModifierKeys);
    }

    /// <summary>
    /// Shift with a valid anchor selects every visible column whose index lies between the anchor
    /// and the clicked column, inclusive. It replaces the current set unless Ctrl is also held, and
    /// it does not move the anchor. For example, anchor index 2 and a Shift-click on 5 select
    /// columns 2 to 5. Ctrl alone toggles the clicked column and makes it the anchor. A plain click
    /// keeps only the clicked column.
    /// </summary>
    private void AddColumnToSelectionDestination(C1.Win.FlexGrid.Column column, Keys modifierKeys) {
      bool isShiftHeld = (modifierKeys & Keys.Shift) == Keys.Shift;
      bool isControlHeld = (modifierKeys & Keys.Control) == Keys.Control;

      if (isShiftHeld && lastSelectedColumn_ != null && lastSelectedColumn_.Index >= this.c1FlexGrid.Cols.Fixed) {
        // Range selection from last anchor to clicked column
        int startIndex = Math.Min(lastSelectedColumn_.Index, column.Index);
        int endIndex = Math.Max(lastSelectedColumn_.Index, column.Index);

        if (!isControlHeld) {
          multiSelectedColumns_.Clear();
        }

        IEnumerable<C1.Win.FlexGrid.Column> rangeColumns = from col in VisibleNonFixedColumns()
                                                           where col.Visible && col.Index >= startIndex && col.Index <= endIndex
                                                           select col;

        foreach (C1.Win.FlexGrid.Column col in rangeColumns) {
          if (!multiSelectedColumns_.Contains(col)) {
            multiSelectedColumns_.Add(col);
          }
        }
      }
      else if (isControlHeld) {
        // Ctrl+click: toggle the column
        if (!multiSelectedColumns_.Remove(column)) {
          multiSelectedColumns_.Add(column);
        }
        lastSelectedColumn_ = column;
      }
      else {
        // Plain click: single selection (clear everything else)
        multiSelectedColumns_.Clear();
        multiSelectedColumns_.Add(column);
        lastSelectedColumn_ = column;
      }

      // Reflect the clicked column on the grid selection (all data rows).
      this.c1FlexGrid.Select(this.c1FlexGrid.Rows.Fixed, column.Index, this.c1FlexGrid.Rows.Count - 1, column.Index, false);
      this.c1FlexGrid.Invalidate();
    }

    /// <summary>
    /// Returns early when nothing is selected, so clicks do not repaint the grid without need.
    /// </summary>
    private void ResetSelectionDestinationColumns() {
      if (multiSelectedColumns_.Count == 0) {
        return;
      }
      multiSelectedColumns_.Clear();
      lastSelectedColumn_ = null;
      this.c1FlexGrid.Invalidate();
    }

    /// <summary>
    /// Data means at least one non-fixed column and one non-fixed row.
    /// </summary>
    private bool HasData() {
      if (this.c1FlexGrid.Cols.Count <= this.c1FlexGrid.Cols.Fixed) {
        return false;
      }
      return this.c1FlexGrid.Rows.Count > this.c1FlexGrid.Rows.Fixed;
    }

    /// <summary>
    /// True when the column index falls within the current selection's column span, whatever rows
    /// it covers.
    /// </summary>
    private bool IsColumnInsideFlexGridSelectionRange(int colIndex) {
      C1.Win.FlexGrid.CellRange selection = this.c1FlexGrid.Selection;
      if (!selection.IsValid) {
        return false;
      }
      return colIndex >= selection.c1 && colIndex <= selection.c2;
    }

    /// <summary>
    /// A row counts as selected only if the selection covers it and spans every data column, from
    /// the first data column (or earlier) through the last.
    /// </summary>
    private bool IsRowSelected(int rowIndex) {
      C1.Win.FlexGrid.CellRange selection = this.c1FlexGrid.Selection;
      if (!selection.IsValid) {
        return false;
      }
      return rowIndex >= selection.r1
          && rowIndex <= selection.r2
          && selection.c1 <= this.c1FlexGrid.Cols.Fixed
          && selection.c2 >= this.c1FlexGrid.Cols.Count - 1;
    }

    /// <summary>
    /// Builds the list of columns targeted by the context menu. The multi-selected columns take precedence;
    /// otherwise the columns covered by the current grid selection are used.
    /// </summary>
    private List<C1.Win.FlexGrid.Column> BuildTargetColumns() {
      List<C1.Win.FlexGrid.Column> columns = multiSelectedColumns_.Where(c => c.Index >= this.c1FlexGrid.Cols.Fixed).ToList();
      if (columns.Count > 0) {
        return columns;
      }
      C1.Win.FlexGrid.CellRange selection = this.c1FlexGrid.Selection;
      if (!selection.IsValid) {
        return new List<C1.Win.FlexGrid.Column>();
      }
      // The selection's column span is clamped to the data columns: with one fixed column and four
      // columns in all, a span of 0..10 becomes 1..3.
      int startIndex = Math.Max(selection.c1, this.c1FlexGrid.Cols.Fixed);
      int endIndex = Math.Min(selection.c2, this.c1FlexGrid.Cols.Count - 1);
      return (from col in VisibleNonFixedColumns() where col.Index >= startIndex && col.Index <= endIndex select col).ToList();
    }

    /// <summary>
    /// Filters the snapshot again by current index, in case columns became fixed or the grid
    /// changed after the menu opened.
    /// </summary>
    private IEnumerable<C1.Win.FlexGrid.Column> GetContextMenuColumns() {
      return columnsForContextMenu_.Where(c => c.Index >= this.c1FlexGrid.Cols.Fixed).ToList();
    }

    /// <summary>
    /// If the targets include every named column, only the right-clicked column is hidden, so one
    /// action cannot hide the whole result. When columnIndex_ is -1 (corner or row-header menu)
    /// that leaves nothing to hide.
    /// </summary>
    private void EventHandlerHideColumns(object sender, EventArgs e) {
      List<C1.Win.FlexGrid.Column> columns = GetContextMenuColumns().ToList();
      if (columns.Count == VisibleNonFixedColumns().Count()) {
        columns = columns.Where(c => c.Index == columnIndex_).ToList();
      }
      columns.ForEach(c => c.Visible = false);
    }

    /// <summary>
    /// Drops the saved column layout and all table colours and border settings, then runs the query
    /// again with a fresh grid, so columns come back with default layout and style.
    /// </summary>
    private void EventHandlerResetColoumns(object sender, EventArgs e) {
      DataGridViewConfigurationColumns = new List<DataGridViewConfigurationColumn>();
      TableBorderColor = null;
      RowBackColor = null;
      AlternateRowBackColor = null;
      HeaderRowBackColor = null;
      BorderWidth = null;
      BorderStyle = null;
      if (ExecSQL(textBoxCommon.Text, true)) {
        labelCommon.ForeColor = Color.Blue;
      }
      else {
        labelCommon.ForeColor = Color.Red;
      }
    }
    #endregion

    #region Macro methods
    /// <summary>
    /// Applies a cell-alignment action to every captured context-menu column.
    /// </summary>
    private void ApplyAlignmentToAll(Action<Column> align) {
      foreach (Column c in GetContextMenuColumns()) {
        align(c);
      }
    }

    /// <summary>
    /// Same loop for header actions; EventHandlerHideColumnFromMenu also uses it for hiding.
    /// </summary>
    private void ApplyHeaderActionToAll(Action<Column> action) {
      foreach (Column c in GetContextMenuColumns()) {
        action(c);
      }
    }

    /// <summary>
    /// Both the column style and Column.TextAlign are set, so the drawn alignment, the value saved
    /// by SaveDataGridViewConfigurationColumns and the seed for a newly created style agree.
    /// </summary>
    private void AlignLeft(Column c) { GetStyle(this.c1FlexGrid, c).TextAlign = TextAlignEnum.LeftCenter; c.TextAlign = TextAlignEnum.LeftCenter; }
    private void AlignRight(Column c) { GetStyle(this.c1FlexGrid, c).TextAlign = TextAlignEnum.RightCenter; c.TextAlign = TextAlignEnum.RightCenter; }
    private void AlignCenter(Column c) { GetStyle(this.c1FlexGrid, c).TextAlign = TextAlignEnum.CenterCenter; c.TextAlign = TextAlignEnum.CenterCenter; }
    /// <summary>
    /// Header alignment is set on the column's own header style and on TextAlignFixed, which
    /// GetTextAlignEffectiveFixed falls back to.
    /// </summary>
    private void AlignHeaderLeft(Column c) { CellStyle h = GetStyleFixed(this.c1FlexGrid, c); c.TextAlignFixed = TextAlignEnum.LeftCenter; h.TextAlign = TextAlignEnum.LeftCenter; }
    private void AlignHeaderRight(Column c) { CellStyle f = GetStyleFixed(this.c1FlexGrid, c); c.TextAlignFixed = TextAlignEnum.RightCenter; f.TextAlign = TextAlignEnum.RightCenter; }
    private void AlignHeaderCenter(Column c) { CellStyle f = GetStyleFixed(this.c1FlexGrid, c); c.TextAlignFixed = TextAlignEnum.CenterCenter; f.TextAlign = TextAlignEnum.CenterCenter; }

    private void EventHandlerAlignCenter(object sender, EventArgs e) {
      ApplyAlignmentToAll(AlignCenter);
    }

    private void EventHandlerAlignRight(object sender, EventArgs e) {
      ApplyAlignmentToAll(AlignRight);
    }

    private void EventHandlerAlignLeft(object sender, EventArgs e) {
      ApplyAlignmentToAll(AlignLeft);
    }
    private void EventHandlerAlignHeaderLeft(object sender, EventArgs e) {
      ApplyHeaderActionToAll(AlignHeaderLeft);
    }
    private void EventHandlerAlignHeaderRight(object sender, EventArgs e) {
      ApplyHeaderActionToAll(AlignHeaderRight);
    }
    private void EventHandlerAlignHeaderCenter(object sender, EventArgs e) {
      ApplyHeaderActionToAll(AlignHeaderCenter);
    }

    private void EventHandlerHideColumnFromMenu(object sender, EventArgs e) {
      // The header menu hides all targets, with no guard against hiding every column.
      ApplyHeaderActionToAll(c => c.Visible = false);
    }

    /// <summary>
    /// Copies the current colours and border settings into the colours dialog and takes them back
    /// only when the user confirms. The new colours are then applied to the grid at once.
    /// </summary>
    private void ButtonGetExcelOptions_Click(object sender, EventArgs e) {
      using (FormTableColors formColors = new FormTableColors()) {
        formColors.RowBackColor = RowBackColor;
        formColors.AlternateRowBackColor = AlternateRowBackColor;
        formColors.HeaderRowBackColor = HeaderRowBackColor;
        formColors.TableBorderColor = TableBorderColor;
        formColors.BorderWidth = BorderWidth;
        formColors.BorderStyle = BorderStyle;


        if (formColors.ShowDialog(this) == DialogResult.OK) {
          RowBackColor = formColors.RowBackColor;
          AlternateRowBackColor = formColors.AlternateRowBackColor;
          HeaderRowBackColor = formColors.HeaderRowBackColor;
          TableBorderColor = formColors.TableBorderColor;
          BorderWidth = formColors.BorderWidth;
          BorderStyle = formColors.BorderStyle;

          // Applica gli stili della tabella al datagridview corrente
          ApplyTableStyle();
        }
      }
    }

    /// <summary>
    /// Cell actions edit the column's own style and header actions its own header style; either is
    /// created on first use.
    /// </summary>
    private CellStyle GetTargetStyle(bool isHeader_, C1.Win.FlexGrid.Column column) {
      if (!isHeader_) {
        return GetStyle(this.c1FlexGrid, column);
      }
      return GetStyleFixed(this.c1FlexGrid, column);
    }

    private Font GetTargetFont(bool isHeader_, C1.Win.FlexGrid.Column column) {
      if (!isHeader_) {
        return GetFontEffective(this.c1FlexGrid, column);
      }
      return GetFontEffectiveFixed(this.c1FlexGrid, column);
    }

    /// <summary>
    /// Header and cell actions target the same captured context-menu columns.
    /// </summary>
    private List<C1.Win.FlexGrid.Column> GetTargetColumns(bool isHeader_) {
      return GetContextMenuColumns().ToList();
    }

    /// <summary>
    /// The toggle direction comes from the first target column and is then applied to all. If that
    /// column is already bold, Bold is removed from every column, including those that were not
    /// bold. Each column keeps its own other style flags.
    /// </summary>
    private void EventHandlerChangeEffects(bool isHeader_, FontStyle effect_) {
      List<C1.Win.FlexGrid.Column> columns = GetTargetColumns(isHeader_);
      if (columns.Count == 0) {
        return;
      }

      // Toggle: se la prima colonna ha gia' l'effetto lo rimuove da tutte, altrimenti lo aggiunge.
      bool shouldAdd = (GetTargetFont(isHeader_, columns[0]).Style & effect_) == 0;

      foreach (C1.Win.FlexGrid.Column column in columns) {
        CellStyle cellStyle = GetTargetStyle(isHeader_, column);
        Font currentFont = GetTargetFont(isHeader_, column);
        cellStyle.Font = new Font(currentFont, shouldAdd
          ? (currentFont.Style | effect_)
          : (currentFont.Style & ~effect_));
      }
    }

    /// <summary>
    /// Keeps each column's own family and style and changes only the size.
    /// </summary>
    private void EventHandlerChangeFontSize(bool isHeader_, int size_) {
      foreach (C1.Win.FlexGrid.Column column in GetTargetColumns(isHeader_)) {
        CellStyle cellStyle = GetTargetStyle(isHeader_, column);
        Font currentFont = GetTargetFont(isHeader_, column);
        cellStyle.Font = new Font(currentFont.FontFamily, size_, currentFont.Style);
      }
    }

    /// <summary>
    /// Keeps each column's size and style and changes only the family.
    /// </summary>
    private void EventHandlerChangeFontName(bool isHeader_, string fontName_) {
      foreach (C1.Win.FlexGrid.Column column in GetTargetColumns(isHeader_)) {
        CellStyle cellStyle = GetTargetStyle(isHeader_, column);
        Font currentFont = GetTargetFont(isHeader_, column);
        cellStyle.Font = new Font(fontName_, currentFont.Size, currentFont.Style);
      }
    }

    /// <summary>
    /// The dialog starts from the first target column's current colour when it has one, and the
    /// chosen colour goes to every target. Reading that sample creates the first column's own style
    /// even when the dialog is cancelled.
    /// </summary>
    private void ChooseColorFontEffect(bool isHeader_, bool isColorBack_) {
      List<C1.Win.FlexGrid.Column> columns = GetTargetColumns(isHeader_);
      if (columns.Count == 0) {
        return;
      }

      using (ColorDialog colorDialog = new ColorDialog()) {
        CellStyle sampleStyle = GetTargetStyle(isHeader_, columns[0]);
        Color current = isColorBack_ ? sampleStyle.BackColor : sampleStyle.ForeColor;
        if (!current.IsEmpty) {
          colorDialog.Color = current;
        }
        if (colorDialog.ShowDialog() != DialogResult.OK) {
          return;
        }
        foreach (C1.Win.FlexGrid.Column column in columns) {
          CellStyle cellStyle = GetTargetStyle(isHeader_, column);
          if (isColorBack_) {
            cellStyle.BackColor = colorDialog.Color;
          }
          else {
            cellStyle.ForeColor = colorDialog.Color;
          }
        }
      }
    }

    /// <summary>
    /// Shows the format dialog seeded with the first target's format and stores the result in
    /// UserData of every target; OwnerDrawCell uses it on the next repaint. A cancelled or blank
    /// entry returns null and leaves the formats unchanged.
    /// </summary>
    private void EventHandlerApplyFormat(object sender, EventArgs e) {
      List<C1.Win.FlexGrid.Column> columns = GetContextMenuColumns().ToList();
      if (columns.Count == 0) {
        return;
      }
      string currentFormat = columns[0].UserData as string ?? string.Empty;
      string format = ShowFormatDialog(currentFormat, this);
      if (format != null) {
        columns.ForEach(column => column.UserData = format);
        this.c1FlexGrid.Invalidate();
      }
    }

    /// <summary>
    /// Builds a modal dialog in code: a format text box, a live preview line, and a list of preset
    /// formats with descriptions and sample outputs for a fixed date-time and for 1234.56. Picking
    /// a preset copies it into the text box, whose TextChanged event refreshes the preview. OK
    /// returns the trimmed text, or null when it is blank; cancel returns null.
    /// </summary>
    private static string ShowFormatDialog(string currentFormat, IWin32Window owner) {
      DateTime sampleDate = new DateTime(2026, 2, 13, 15, 45, 0);
      (string Format, string Description)[] formats = {
        (StringResources.ReadString(17676), StringResources.ReadString(17697)),
        (StringResources.ReadString(17722), StringResources.ReadString(17755)),
        (StringResources.ReadString(17778), StringResources.ReadString(17817)),
        (StringResources.ReadString(17862), StringResources.ReadString(17883)),
        (StringResources.ReadString(17914), StringResources.ReadString(17929)),
        (StringResources.ReadString(17948), StringResources.ReadString(17953)),
        (StringResources.ReadString(17982), StringResources.ReadString(17987)),
        (StringResources.ReadString(18016), StringResources.ReadString(18019)),
        (StringResources.ReadString(18050), StringResources.ReadString(18055)),
        (StringResources.ReadString(18092), StringResources.ReadString(18113)),
        (StringResources.ReadString(18122), StringResources.ReadString(18127)),
        (StringResources.ReadString(18150), StringResources.ReadString(18153)),
        (StringResources.ReadString(18184), StringResources.ReadString(18193))
      };
      string result = null;

      using (Form dialog = new Form {
        Text = StringResources.ReadString(18224),
        FormBorderStyle = FormBorderStyle.FixedDialog,
        MaximizeBox = false,
        MinimizeBox = false,
        ShowInTaskbar = false,
        StartPosition = FormStartPosition.CenterParent,
        ClientSize = new Size(540, 420)
      }) {
        Label labelFormat = new Label {
          Text = StringResources.ReadString(18239),
          Location = new Point(12, 14),
          Size = new Size(68, 22),
          TextAlign = ContentAlignment.MiddleLeft
        };
        TextBox textBoxFormat = new TextBox {
          Text = currentFormat ?? string.Empty,
          Location = new Point(84, 12),
          Size = new Size(444, 23),
          Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
        };
        Label labelPreview = new Label {
          Text = string.Empty,
          Location = new Point(12, 42),
          Size = new Size(516, 20),
          ForeColor = Color.DarkBlue,
          AutoSize = false
        };
        ListView listViewFormats = new ListView {
          Location = new Point(12, 70),
          Size = new Size(516, 300),
          View = View.Details,
          FullRowSelect = true,
          GridLines = true,
          MultiSelect = false,
          HideSelection = false,
          Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
        };
        listViewFormats.Columns.Add(StringResources.ReadString(18224), 130);
        listViewFormats.Columns.Add(StringResources.ReadString(18256), 175);
        listViewFormats.Columns.Add(StringResources.ReadString(18275), 105);
        listViewFormats.Columns.Add(StringResources.ReadString(18292), 100);

        foreach (var (format, description) in formats) {
          ListViewItem item = new ListViewItem(format);
          item.SubItems.Add(description);
          item.SubItems.Add(FormatPreviewValue(format, sampleDate));
          item.SubItems.Add(FormatPreviewValue(format, 1234.56));
          listViewFormats.Items.Add(item);
        }

        Button buttonDialogOk = new Button {
          Text = StringResources.ReadString(18305),
          DialogResult = DialogResult.OK,
          Location = new Point(348, 382),
          Size = new Size(90, 28),
          BackColor = Color.FromArgb(41, 85, 172),
          FlatStyle = FlatStyle.Flat,
          ForeColor = Color.White,
          Anchor = AnchorStyles.Bottom | AnchorStyles.Right
        };
        Button buttonDialogCancel = new Button {
          Text = StringResources.ReadString(15842),
          DialogResult = DialogResult.Cancel,
          Location = new Point(444, 382),
          Size = new Size(84, 28),
          Anchor = AnchorStyles.Bottom | AnchorStyles.Right
        };

        // Previews the typed format against the sample date and number. Each part is shown only
        // when formatting changed the text, and a blank format clears the preview.
        Action updatePreview = () => {
          string text = textBoxFormat.Text.Trim();
          if (string.IsNullOrEmpty(text)) {
            labelPreview.Text = string.Empty;
            return;
          }
          string datePreview = FormatPreviewValue(text, sampleDate);
          string numberPreview = FormatPreviewValue(text, 1234.56);
          List<string> parts = new List<string>();
          if (!string.IsNullOrEmpty(datePreview)) {
            parts.Add(StringResources.ReadString(54548) + datePreview);
          }
          if (!string.IsNullOrEmpty(numberPreview)) {
            parts.Add(StringResources.ReadString(54561) + numberPreview);
          }
          labelPreview.Text = parts.Count <= 0
            ? string.Empty
            : StringResources.ReadString(54570) + string.Join(StringResources.ReadString(54609), parts);
        };

        listViewFormats.SelectedIndexChanged += (s, e) => {
          if (listViewFormats.SelectedItems.Count > 0) {
            textBoxFormat.Text = listViewFormats.SelectedItems[0].Text;
          }
        };
        textBoxFormat.TextChanged += (s, e) => updatePreview();
        // Called once so that an existing format shows its preview when the dialog opens.
        updatePreview();

        dialog.Controls.AddRange(new Control[] { labelFormat, textBoxFormat, labelPreview, listViewFormats, buttonDialogOk, buttonDialogCancel });
        dialog.AcceptButton = buttonDialogOk;
        dialog.CancelButton = buttonDialogCancel;

        if (dialog.ShowDialog(owner) == DialogResult.OK) {
          result = string.IsNullOrWhiteSpace(textBoxFormat.Text) ? null : textBoxFormat.Text.Trim();
        }
      }
      return result;
    }

    /// <summary>
    /// Builds a composite format string by placing the format between two resource strings, then
    /// formats the value with the current culture. If the result equals the bare format text, the
    /// format had no effect on this value and an empty string is returned. A format that throws
    /// also returns an empty string.
    /// </summary>
    internal static string FormatPreviewValue(string format, object value) {
      try {
        string formatted = string.Format(CultureInfo.CurrentCulture, StringResources.ReadString(19236) + format + StringResources.ReadString(19243), value);
        return formatted == format ? string.Empty : formatted;
      }
      catch {
        return string.Empty;
      }
    }
    #endregion

    #region FlexGrid cell rendering
    /// <summary>
    /// Takes over drawing only in two cases: data cells of a column with a format and a non-null
    /// value, whose text is replaced by the formatted value, and multi-selected columns, which get
    /// a translucent highlight. Every other cell keeps the grid's default drawing. The tint is
    /// skipped on data cells already inside the grid selection, so they are not highlighted twice,
    /// and while the grid is only measuring.
    /// </summary>
    private void FlexGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs serProp) {
      if (serProp.Row < 0 || serProp.Col < this.c1FlexGrid.Cols.Fixed || serProp.Col >= this.c1FlexGrid.Cols.Count) {
        return;
      }

      C1.Win.FlexGrid.Column column = this.c1FlexGrid.Cols[serProp.Col];
      bool isMultiSelected =
        !serProp.Measuring &&
        multiSelectedColumns_.Contains(column) &&
        (serProp.Row < this.c1FlexGrid.Rows.Fixed || !this.c1FlexGrid.Selection.ContainsCol(serProp.Col));

      string formattedValue = null;

      if (serProp.Row >= this.c1FlexGrid.Rows.Fixed) {
        string userData = column.UserData as string;
        object rawValue = this.c1FlexGrid[serProp.Row, serProp.Col];

        if (!string.IsNullOrWhiteSpace(userData) &&
            rawValue != null &&
            rawValue != DBNull.Value) {
          // An empty string, not null, is used when the helper returns null, so the cell is still
          // owner-drawn and shows blank text.
          formattedValue = HtmlStyleHelper.FormatCellValue(rawValue, userData)?.ToString() ?? string.Empty;
        }
      }

      if (formattedValue == null && !isMultiSelected) {
        return;
      }

      // Step 1: draw text (formatted or standard)
      if (formattedValue != null) {
        serProp.Text = formattedValue;
        // Selected cells keep the grid's selection style; others get the column style so formatted
        // text keeps the column's font and colours.
        if (!this.c1FlexGrid.Selection.Contains(serProp.Row, serProp.Col)) {
          serProp.Style = column.Style ?? this.c1FlexGrid.Styles.Normal;
        }
      }
      serProp.DrawCell();

      // Step 2: overlay multi-select tint
      if (isMultiSelected) {
        // Alpha 80 out of 255 blends the system highlight colour over the cell just drawn.
        using (SolidBrush highlightBrush = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight))) {
          serProp.Graphics.FillRectangle(highlightBrush, serProp.Bounds);
        }
      }
      serProp.Handled = true;
    }
    #endregion

    #region Designer
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelTop;
    private System.Windows.Forms.Panel panelButtons;
    private System.Windows.Forms.Panel panelBottom;
    private System.Windows.Forms.TextBox textBoxCommon;
    private System.Windows.Forms.Button buttonExecute;
    private System.Windows.Forms.Panel panelMain;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonOk;
    private C1.Win.FlexGrid.C1FlexGrid c1FlexGrid;
    private System.Windows.Forms.Label labelCommon;
    private System.Windows.Forms.GroupBox groupBoxData;
    private System.Windows.Forms.GroupBox groupBoxMapping;
    private C1.Win.FlexGrid.C1FlexGrid c1FlexGridCommon;
    private System.Windows.Forms.Button buttonDefault;
    private System.Windows.Forms.Button buttonTableColors;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem alignmentToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem hideColumnToolStripMenuItem;
    private System.Windows.Forms.Button buttonReset;
    private System.Windows.Forms.ToolStripMenuItem alignLeftToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem alignRightToolStripMenuItem;

    /// <summary>
    /// Disposing the components container also frees both context menus, which were created on it.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out the form: the query editor and action buttons on top, OK and Close at the bottom,
    /// and the mapping grid docked left beside the result grid in the middle. It wires the Reset,
    /// Default, colours, Execute, OK and Close buttons, the designer menu items and the Load
    /// handler.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormQueryBuilder));
      this.panelTop = new System.Windows.Forms.Panel();
      this.textBoxCommon = new System.Windows.Forms.TextBox();
      this.panelButtons = new System.Windows.Forms.Panel();
      this.buttonReset = new System.Windows.Forms.Button();
      this.buttonDefault = new System.Windows.Forms.Button();
      this.buttonTableColors = new System.Windows.Forms.Button();
      this.labelCommon = new System.Windows.Forms.Label();
      this.buttonExecute = new System.Windows.Forms.Button();
      this.panelBottom = new System.Windows.Forms.Panel();
      this.buttonClose = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.panelMain = new System.Windows.Forms.Panel();
      this.groupBoxData = new System.Windows.Forms.GroupBox();
      this.c1FlexGrid = new C1.Win.FlexGrid.C1FlexGrid();
      this.groupBoxMapping = new System.Windows.Forms.GroupBox();
      this.c1FlexGridCommon = new C1.Win.FlexGrid.C1FlexGrid();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.alignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hideColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.alignLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.alignRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panelTop.SuspendLayout();
      this.panelButtons.SuspendLayout();
      this.panelBottom.SuspendLayout();
      this.panelMain.SuspendLayout();
      this.groupBoxData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).BeginInit();
      this.groupBoxMapping.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridCommon)).BeginInit();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // panelTop
      //
      this.panelTop.Controls.Add(this.textBoxCommon);
      this.panelTop.Controls.Add(this.panelButtons);
      this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelTop.Location = new System.Drawing.Point(0, 0);
      this.panelTop.Margin = new System.Windows.Forms.Padding(2);
      this.panelTop.Name = StringResources.ReadString(13364);
      this.panelTop.Size = new System.Drawing.Size(896, 358);
      this.panelTop.TabIndex = 114;
      //
      // textBoxCommon
      //
      this.textBoxCommon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.textBoxCommon.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textBoxCommon.Font = new System.Drawing.Font(StringResources.ReadString(18310), 8.25F);
      this.textBoxCommon.Location = new System.Drawing.Point(0, 0);
      this.textBoxCommon.Multiline = true;
      this.textBoxCommon.Name = StringResources.ReadString(18351);
      this.textBoxCommon.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxCommon.Size = new System.Drawing.Size(896, 308);
      this.textBoxCommon.TabIndex = 120;
      //
      // panelButtons
      //
      this.panelButtons.Controls.Add(this.buttonTableColors);
      this.panelButtons.Controls.Add(this.buttonReset);
      this.panelButtons.Controls.Add(this.buttonDefault);
      this.panelButtons.Controls.Add(this.labelCommon);
      this.panelButtons.Controls.Add(this.buttonExecute);
      this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelButtons.Location = new System.Drawing.Point(0, 308);
      this.panelButtons.Margin = new System.Windows.Forms.Padding(2);
      this.panelButtons.Name = StringResources.ReadString(18362);
      this.panelButtons.Size = new System.Drawing.Size(896, 50);
      this.panelButtons.TabIndex = 115;
      //
      // buttonReset
      //
      this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonReset.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonReset.Location = new System.Drawing.Point(506, 10);
      this.buttonReset.Name = StringResources.ReadString(18383);
      this.buttonReset.Size = new System.Drawing.Size(122, 30);
      this.buttonReset.TabIndex = 140;
      this.buttonReset.Text = StringResources.ReadString(18414);
      this.buttonReset.UseVisualStyleBackColor = true;
      this.buttonReset.Click += new System.EventHandler(this.EventHandlerResetColoumns);
      //
      // buttonDefault
      //
      this.buttonDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonDefault.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonDefault.Location = new System.Drawing.Point(634, 10);
      this.buttonDefault.Name = StringResources.ReadString(18441);
      this.buttonDefault.Size = new System.Drawing.Size(122, 30);
      this.buttonDefault.TabIndex = 139;
      this.buttonDefault.Text = StringResources.ReadString(18468);
      this.buttonDefault.UseVisualStyleBackColor = true;
      this.buttonDefault.Click += new System.EventHandler(this.DefaultToolStripButton_Click);
      //
      // labelCommon
      //
      this.labelCommon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.labelCommon.Font = new System.Drawing.Font(StringResources.ReadString(13373), 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelCommon.Location = new System.Drawing.Point(12, 14);
      this.labelCommon.Name = StringResources.ReadString(18501);
      this.labelCommon.Size = new System.Drawing.Size(342, 20);
      this.labelCommon.TabIndex = 138;
      this.labelCommon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      //
      // buttonTableColors
      //
      this.buttonTableColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonTableColors.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonTableColors.Location = new System.Drawing.Point(360, 10);
      this.buttonTableColors.Name = StringResources.ReadString(18518);
      this.buttonTableColors.Size = new System.Drawing.Size(140, 30);
      this.buttonTableColors.TabIndex = 141;
      this.buttonTableColors.Text = StringResources.ReadString(18543);
      this.buttonTableColors.UseVisualStyleBackColor = true;
      this.buttonTableColors.Click += new System.EventHandler(this.ButtonGetExcelOptions_Click);
      //
      // buttonExecute
      //
      this.buttonExecute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonExecute.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonExecute.Location = new System.Drawing.Point(761, 10);
      this.buttonExecute.Name = StringResources.ReadString(18576);
      this.buttonExecute.Size = new System.Drawing.Size(123, 30);
      this.buttonExecute.TabIndex = 130;
      this.buttonExecute.Text = StringResources.ReadString(18587);
      this.buttonExecute.UseVisualStyleBackColor = true;
      this.buttonExecute.Click += new System.EventHandler(this.ButtonCreateQuery_Click);
      //
      // panelBottom
      //
      this.panelBottom.BackColor = System.Drawing.SystemColors.Control;
      this.panelBottom.Controls.Add(this.buttonClose);
      this.panelBottom.Controls.Add(this.buttonOk);
      this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelBottom.Location = new System.Drawing.Point(0, 572);
      this.panelBottom.Margin = new System.Windows.Forms.Padding(2);
      this.panelBottom.Name = StringResources.ReadString(18602);
      this.panelBottom.Size = new System.Drawing.Size(896, 42);
      this.panelBottom.TabIndex = 116;
      //
      // buttonClose
      //
      this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonClose.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonClose.Location = new System.Drawing.Point(634, 3);
      this.buttonClose.Name = StringResources.ReadString(18617);
      this.buttonClose.Size = new System.Drawing.Size(122, 31);
      this.buttonClose.TabIndex = 135;
      this.buttonClose.Text = StringResources.ReadString(18632);
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.CloseToolStripButton_Click);
      //
      // buttonOk
      //
      this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(85)))), ((int)(((byte)(172)))));
      this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.buttonOk.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.buttonOk.ForeColor = System.Drawing.Color.White;
      this.buttonOk.Location = new System.Drawing.Point(762, 3);
      this.buttonOk.Name = StringResources.ReadString(18651);
      this.buttonOk.Size = new System.Drawing.Size(122, 31);
      this.buttonOk.TabIndex = 134;
      this.buttonOk.Text = StringResources.ReadString(18662);
      this.buttonOk.UseVisualStyleBackColor = false;
      this.buttonOk.Click += new System.EventHandler(this.ButtonOk_Click);
      //
      // panelMain
      //
      this.panelMain.Controls.Add(this.groupBoxData);
      this.panelMain.Controls.Add(this.groupBoxMapping);
      this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelMain.Location = new System.Drawing.Point(0, 358);
      this.panelMain.Margin = new System.Windows.Forms.Padding(2);
      this.panelMain.Name = StringResources.ReadString(13652);
      this.panelMain.Size = new System.Drawing.Size(896, 214);
      this.panelMain.TabIndex = 117;
      //
      // groupBoxData
      //
      this.groupBoxData.Controls.Add(this.c1FlexGrid);
      this.groupBoxData.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBoxData.Location = new System.Drawing.Point(275, 0);
      this.groupBoxData.Name = StringResources.ReadString(18679);
      this.groupBoxData.Size = new System.Drawing.Size(621, 214);
      this.groupBoxData.TabIndex = 136;
      this.groupBoxData.TabStop = false;
      this.groupBoxData.Text = StringResources.ReadString(18696);
      //
      // c1FlexGrid
      //
      this.c1FlexGrid.BackColor = System.Drawing.Color.White;
      this.c1FlexGrid.ColumnInfo = StringResources.ReadString(15411);
      this.c1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.c1FlexGrid.Location = new System.Drawing.Point(3, 16);
      this.c1FlexGrid.Name = StringResources.ReadString(18715);
      this.c1FlexGrid.Size = new System.Drawing.Size(615, 195);
      this.c1FlexGrid.StyleInfo = resources.GetString(StringResources.ReadString(18734));
      this.c1FlexGrid.TabIndex = 134;
      //
      // groupBoxMapping
      //
      this.groupBoxMapping.Controls.Add(this.c1FlexGridCommon);
      this.groupBoxMapping.Dock = System.Windows.Forms.DockStyle.Left;
      this.groupBoxMapping.Location = new System.Drawing.Point(0, 0);
      this.groupBoxMapping.Name = StringResources.ReadString(18773);
      this.groupBoxMapping.Size = new System.Drawing.Size(275, 214);
      this.groupBoxMapping.TabIndex = 135;
      this.groupBoxMapping.TabStop = false;
      this.groupBoxMapping.Text = StringResources.ReadString(18804);
      //
      // c1FlexGridCommon
      //
      this.c1FlexGridCommon.BackColor = System.Drawing.Color.White;
      this.c1FlexGridCommon.ColumnInfo = StringResources.ReadString(15411);
      this.c1FlexGridCommon.Dock = System.Windows.Forms.DockStyle.Fill;
      this.c1FlexGridCommon.Location = new System.Drawing.Point(3, 16);
      this.c1FlexGridCommon.Name = StringResources.ReadString(18845);
      this.c1FlexGridCommon.Size = new System.Drawing.Size(269, 195);
      this.c1FlexGridCommon.StyleInfo = resources.GetString(StringResources.ReadString(18878));
      this.c1FlexGridCommon.TabIndex = 135;
      //
      // contextMenuStrip
      //
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
      this.alignmentToolStripMenuItem,
      this.hideColumnToolStripMenuItem});
      this.contextMenuStrip.Name = StringResources.ReadString(18931);
      this.contextMenuStrip.Size = new System.Drawing.Size(181, 70);
      //
      // alignmentToolStripMenuItem
      //
      this.alignmentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
      this.alignLeftToolStripMenuItem,
      this.alignRightToolStripMenuItem});
      this.alignmentToolStripMenuItem.Name = StringResources.ReadString(18966);
      this.alignmentToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.alignmentToolStripMenuItem.Text = StringResources.ReadString(17485);
      //
      // hideColumnToolStripMenuItem
      //
      this.hideColumnToolStripMenuItem.Name = StringResources.ReadString(19021);
      this.hideColumnToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.hideColumnToolStripMenuItem.Text = StringResources.ReadString(17532);
      this.hideColumnToolStripMenuItem.Click += new System.EventHandler(this.EventHandlerHideColumns);
      //
      // alignLeftToolStripMenuItem
      //
      this.alignLeftToolStripMenuItem.Name = StringResources.ReadString(19076);
      this.alignLeftToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.alignLeftToolStripMenuItem.Text = StringResources.ReadString(17500);
      this.alignLeftToolStripMenuItem.Click += new System.EventHandler(this.EventHandlerAlignLeft);
      //
      // alignRightToolStripMenuItem
      //
      this.alignRightToolStripMenuItem.Name = StringResources.ReadString(19127);
      this.alignRightToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.alignRightToolStripMenuItem.Text = StringResources.ReadString(17517);
      this.alignRightToolStripMenuItem.Click += new System.EventHandler(this.EventHandlerAlignRight);
      //
      // FormQueryBuilder
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(896, 614);
      this.Controls.Add(this.panelMain);
      this.Controls.Add(this.panelBottom);
      this.Controls.Add(this.panelTop);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = StringResources.ReadString(19176);
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = StringResources.ReadString(19209);
      this.Load += new System.EventHandler(this.EventHandlerLoadDataGrid);
      this.panelTop.ResumeLayout(false);
      this.panelTop.PerformLayout();
      this.panelButtons.ResumeLayout(false);
      this.panelBottom.ResumeLayout(false);
      this.panelMain.ResumeLayout(false);
      this.groupBoxData.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).EndInit();
      this.groupBoxMapping.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridCommon)).EndInit();
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
