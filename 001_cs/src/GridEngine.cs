/*
 * Holds the data and state behind one grid control: row and column collections, per-cell caches,
 * styles, selection, tree, data binding and filters, and offers cell-level get and set operations
 * over them. A cell value comes from the bound data source, from the row's own Cells list indexed
 * by the column's DataOrdinal, or in virtual mode from a value chosen by column type. Style
 * lookups layer row, column and cell styles over a fixed, frozen, footer or banded base style.
 * Changes are reported through NotifyChanged, which clamps the selection and raises GridChanged2;
 * batch operations raise UpdateLevel and get a full GridChanged when it returns to zero. Clipboard
 * copy and paste, sorting, filtering, search highlighting, aggregates, subtotal group rows and
 * footer rows are built on these primitives, and the instance is reference counted through AddRef
 * and Release.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util.Styles;

using WF = System.Windows.Forms;

/// <summary>
/// The protected members of this class are available only to grid's objects,
/// but are not part of the public API.
/// </summary>
internal partial class GridEngine : IDisposable
{
    // values:
    private const string CR_LF = "\r\n";    // CR+LF (default row separator)
    /// <summary>
    /// Row separator returned by GetClipSeparator in text mode, and one of the characters that
    /// makes GetQuotedText wrap a cell in quotes.
    /// </summary>
    private const char CR = '\r';           // CR symbol
    private const char LF = '\n';           // LF symbol
    /// <summary>
    /// Column separator returned by GetClipSeparator in text mode; a cell containing it is quoted
    /// on copy and rebuilt by the regular expressions in PasteClipText.
    /// </summary>
    private const char TAB = '\t';          // tab (default column separator)

    #region ** fields

    // default Style objects:
    internal static StyleContext DefaultStyles;
    /// <summary>
    /// Built once by the static constructor from DefaultStyles and shared by every GridEngine
    /// instance.
    /// </summary>
    internal static Style ButtonStyle;

    internal static bool StylesReady;

    #region ** private fields

    /// <summary>
    /// Set by Dispose(bool); makes a second Dispose return at once and turns AddRef and Release
    /// into no-ops.
    /// </summary>
    private bool _disposed;

    // grid's data
    internal RowCollection Rows;
    internal ColumnCollection Columns;
    internal CellStyleCollection CellStyles;
    internal SelectionManager Selection;      // grid's selected cells

    // tree structure:
    private GridTree _tree;
    /// <summary>
    /// Decides whether InsertOutlineRow puts group rows above or below their data; change it
    /// through SubtotalPlacement so that existing group rows are removed first.
    /// </summary>
    internal SubtotalPositionEnum SubtotalPosition;
    /// <summary>
    /// When set, CompareValues uses it instead of the default type-aware comparison, which changes
    /// FindRow(object) matches and where CalculateSubtotals breaks groups.
    /// </summary>
    internal IComparer Comparer;

    // cell drawing:
    internal Size LayoutSize;
    /// <summary>
    /// Backing field for Watermark; a write through the property triggers a repaint, a direct write
    /// does not.
    /// </summary>
    internal Image WatermarkImage;
    /// <summary>
    /// Created in InitializeDefaults and read through the DataSource property, whose getter first
    /// deals with an active edit on the owner.
    /// </summary>
    private GridDataBinder _dv;
    private List<Column> _lastSortedColumns;   // Columns that were last sorted
    internal AddNewRowManager Painter;
    internal GridGlyphs Glyphs;                // glyphs used in tree hierarchy

    // commonly used properties:
    internal string ClipSeparators;
    /// <summary>
    /// Returned by GetComboList when the resolved cell style has no non-empty ComboList.
    /// </summary>
    internal string DefaultComboList;
    /// <summary>
    /// Returned by GetEditMask when the resolved cell style has no non-empty EditMask.
    /// </summary>
    internal string DefaultEditMask;

    // flags:
    internal bool VirtualMode;
    /// <summary>
    /// Backing field for OutlineMode; setting it through the property also clamps fixed and frozen
    /// columns and notifies.
    /// </summary>
    internal bool OutlineEnabled;
    /// <summary>
    /// Nesting depth of batched updates, maintained through UpdateLevel; it is held at zero or
    /// above there.
    /// </summary>
    internal int UpdateCount;

    /// <summary>
    /// The owning control; supplies edit state, font, selection and hover modes, and receives
    /// BeforeEdit, AfterEdit and subtotal events.
    /// </summary>
    private C1FlexGridBase _owner;
    /// <summary>
    /// Used by InsertOutlineRow when a group value prints as empty: entry 0 for a null or DBNull
    /// value, entry 1 otherwise, each index taken modulo the array length.
    /// </summary>
    internal string[] FallbackTexts;
    private ExpressionEditorBridge _subtotals;
    private FooterRowSource _footerSource;
    private GroupRowSource _groupSource;
    internal FilterManager Filter;
    private CellContentPainter _mouseHandler;
    private MultiRowLayout _binder;
    /// <summary>
    /// When true, GetCellRectangle swaps row and column geometry; CalculateSubtotals turns it off
    /// before building groups.
    /// </summary>
    private bool _forcedLayout;
    #endregion

    #endregion

    #region ** events

    /// <summary>
    /// Raised at the end of NotifyChanged, after selection clamping and any data position sync,
    /// with the change kind and the cell coordinates (-1 where not given).
    /// </summary>
    internal event GridChangedEventHandler GridChanged2;

    #endregion

    #region ** constructor/destructor

    /// <summary>
    /// Runs once, before the first use of the class, and creates the shared StyleContext and the
    /// "Button" style in it.
    /// </summary>
    static GridEngine()
    {
        // create cell styles attached to this grid:
        DefaultStyles = new StyleContext();

        // create Button style
        Style b = DefaultStyles.m_j("Button");
        // Each attribute is set with the third argument true; the finished style is then published
        // through ButtonStyle.
        b.SetAttribute("AlignHorz", ViewMode.Outline, true);
        b.SetAttribute("AlignVert", ScrollMode.Line, true);
        b.SetAttribute("Wrap", false, true);
        b.SetAttribute("Trimming", StringTrimming.None, true);
        b.SetAttribute("AlignImage", DataKind.Double, true);
        b.SetAttribute("Opaque", false, true);
        ButtonStyle = b;

        StylesReady = false;
    }

    // reference counter
    private object _refLock = new object();
    /// <summary>
    /// Starts at 1 so the creator holds the first reference; AddRef and Release change it under
    /// _refLock.
    /// </summary>
    private int _ref = 1;

    /// <summary>
    /// InitializeDefaults runs first because it creates Selection and sets LayoutSize, both used
    /// below: LayoutSize's width and height are handed to the column and row collections, and
    /// NotifyChanged reads Selection.
    /// </summary>
    internal GridEngine(C1FlexGridBase gridParent, int r, int c, int rsz, int csz)
    {
        // initialize default values
        this.InitializeDefaults();
        _lastSortedColumns = new List<Column>();
        _owner = gridParent;

        // create row and column collections
        Columns = new ColumnCollection(this, c, csz, LayoutSize.Width);
        Rows = new RowCollection(this, r, rsz, LayoutSize.Height);
        // Both collections must exist here: with r1 and c1 at -1 the LayoutChanged branch clears
        // any current selection to (-2,-2) and then clamps the selection against the new rows and
        // columns.
        this.NotifyChanged(GridChangedTypeEnum.LayoutChanged);

        MouseHandler = new CellContentPainter(this);
        Binder = new MultiRowLayout(this);

        _subtotals = new ExpressionEditorBridge(this);
        _footerSource = new FooterRowSource(this);
        _groupSource = new GroupRowSource(this);
        // Receives the owning control, not this engine.
        Filter = new FilterManager(gridParent);
    }

    /// <summary>
    /// Finalizer path: Dispose(false) skips the managed cleanup and only marks the instance
    /// disposed.
    /// </summary>
    ~GridEngine()
    {
        this.Dispose(false);
    }

    /// <summary>
    /// Explicit disposal; suppressing finalization stops the finalizer from calling Dispose(false)
    /// later.
    /// </summary>
    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns early once _disposed is set, so repeated calls are harmless. Helpers are unbound and
    /// disposed only when disposing is true, that is from Dispose() or from Release dropping the
    /// count to zero.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            // The data binder is unbound before the tree, cell styles and group helpers are
            // disposed.
            if (_dv != null)
                _dv.Unbind();
            if (_tree != null)
                _tree.Dispose();
            if (CellStyles != null)
                CellStyles.Dispose();
            if (_subtotals != null)
                _subtotals.Dispose();
            if (_footerSource != null)
                _footerSource.Dispose();
            if (_groupSource != null)
                _groupSource.Dispose();
        }

        _disposed = true;
    }
    #endregion

    #region ** data source
    /// <summary>
    /// Gets grid's associated data binder object.
    /// </summary>
    internal GridDataBinder DataSource
    {
        // When the owner reports an active edit, the owner's m_u is called before the binder is
        // returned; IsBound and all data-binding helpers below go through this getter, so even a
        // read can have that effect.
        get
        {
            if (_owner.IsEditActive)
                _owner.m_u();
            return _dv;
        }
        private set
        {
            _dv = value;
        }
    }
    #endregion

    #region ** other properties

    /// <summary>
    /// Gets or sets a reference to grid tree object.
    /// </summary>
    internal GridTree Tree
    {
        get { return _tree; }
        set { _tree = value; }
    }

    /// <summary>
    /// Gets or sets a reference to <see cref="C1FlexGridBase"/> object associated with this grid object.
    /// </summary>
    internal C1FlexGridBase Grid
    {
        get { return _owner; }
        set { _owner = value; }
    }

    internal ExpressionEditorBridge Subtotals
    {
        get { return _subtotals; }
        set { _subtotals = value; }
    }

    internal CellContentPainter MouseHandler { get { return _mouseHandler; } private set { _mouseHandler = value; } }

    internal MultiRowLayout Binder { get { return _binder; } private set { _binder = value; } }

    internal FooterRowSource EditController
    {
        get { return _footerSource; }
        set { _footerSource = value; }
    }

    internal GroupRowSource Highlight
    {
        get { return _groupSource; }
        set { _groupSource = value; }
    }

    /// <summary>
    /// Exposes the same list that SetColumnSorts rebuilds; replacing it swaps the list object
    /// rather than editing it.
    /// </summary>
    internal List<Column> ColumnSorts { get { return _lastSortedColumns; } set { _lastSortedColumns = value; } }

    /// <summary>
    /// Read under the same lock that AddRef and Release use, so it sees a settled count.
    /// </summary>
    internal int RefCount
    {
        get
        {
            lock (_refLock)
            {
                return _ref;
            }
        }
    }

    #endregion

    #region ** initialization

    /// <summary>
    /// Does nothing after disposal, so a disposed engine cannot be given new references.
    /// </summary>
    internal void AddRef()
    {
        lock (_refLock)
        {
            if (!_disposed)
            {
                _ref++;
            }
        }
    }

    /// <summary>
    /// Decrements under the lock and disposes when the count reaches zero or less. Example: created
    /// (1), AddRef (2), Release (1), Release (0) disposes; a further Release is ignored because
    /// _disposed is then set.
    /// </summary>
    internal void Release()
    {
        lock (_refLock)
        {
            if (!_disposed)
            {
                _ref--;
                if (_ref <= 0)
                {
                    this.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Initializes the default values of this grid.
    /// </summary>
    protected virtual void InitializeDefaults()
    {
        // Locks _refLock although it is only called from the constructor; it sets up the members
        // the constructor and NotifyChanged need before the row and column collections exist.
        lock (_refLock)
        {
            // Index 0 is the column separator (tab) and index 1 the row separator (CR), as
            // GetClipSeparator reads them, so this string needs at least two characters.
            ClipSeparators = "\t\r";
            // -1 width and height are passed on as the default sizes of the column and row
            // collections.
            LayoutSize = new Size(-1, -1);
            SubtotalPosition = SubtotalPositionEnum.AboveData;
            Glyphs = new GridGlyphs(this);
            // A binder object exists from here on, so IsBound depends on its ItemManager rather
            // than on a null binder.
            _dv = new GridDataBinder();
            Selection = new SelectionManager(this);
            _tree = new GridTree(this);
            CellStyles = new CellStyleCollection(this);
            Painter = new AddNewRowManager(this);
        }
    }
    #endregion

    #region ** protected utilities

    /// <summary>
    /// Gets a stream for a resource embedded in the executing assembly.
    /// </summary>
    /// <param name="name">Name of the resource to open.</param>
    /// <returns>Stream for the required resource, or null if the resource is not available.</returns>
    internal static Stream OpenResourceStream(string name)
    {
        // Matches by suffix and returns the first resource name, in manifest order, that ends with
        // name; e.g. "x.png" matches "Ns.Images.x.png" but also "Ns.Images.box.png". Returns null
        // when nothing matches.
        Assembly asm = Assembly.GetExecutingAssembly();
        foreach (string resName in asm.GetManifestResourceNames())
        {
            if (resName.EndsWith(name))
                return asm.GetManifestResourceStream(resName);
        }
        return null;
    }

    #region ** range test routines

    /// <summary>
    /// A valid index runs from 0 to Count-1; fixed rows count as in range.
    /// </summary>
    internal bool IsRowOutOfRange(int r)
    {
        return r < 0 || r >= Rows.Count;
    }
    internal bool IsColumnOutOfRange(int c)
    {
        return c < 0 || c >= Columns.Count;
    }
    /// <summary>
    /// True if either index is outside its collection.
    /// </summary>
    internal bool IsCellOutOfRange(int r, int c)
    {
        return IsRowOutOfRange(r) || IsColumnOutOfRange(c);
    }
    #endregion

    #endregion

    #region ** Cell and Row functions

    /// <summary>
    /// Acts only on a real change: stores the flag, clamps fixed and frozen columns, then sends
    /// GridChanged.
    /// </summary>
    internal bool OutlineMode
    {
        get { return OutlineEnabled; }
        set
        {
            if (OutlineMode != value)
            {
                OutlineEnabled = value;
                Columns.ClampFixedAndFrozen();
                this.NotifyChanged(GridChangedTypeEnum.GridChanged);
            }
        }
    }

    internal bool ForcedLayout
    {
        get { return _forcedLayout; }
        set { _forcedLayout = value; }
    }

    /// <summary>
    /// Normally X and Width come from the column and Y and Height from the row; ForcedLayout swaps
    /// them. Example: row Top 40, HeightDisplay 20, column Left 100, WidthDisplay 80 gives
    /// (100,40,80,20) normally and (40,100,20,80) when forced.
    /// </summary>
    internal virtual Rectangle GetCellRectangle(int r, int c)
    {
        Rectangle rcResult = new Rectangle();
        rcResult.X = ForcedLayout ? Rows[r].Top : Columns[c].Left;
        rcResult.Y = ForcedLayout ? Columns[c].Left : Rows[r].Top;
        rcResult.Width = ForcedLayout ? Rows[r].HeightDisplay : Columns[c].WidthDisplay;
        rcResult.Height = ForcedLayout ? Columns[c].WidthDisplay : Rows[r].HeightDisplay;
        return rcResult;
    }

    /// <summary>
    /// Only a change to the style named "Normal" affects the owner: a new non-null font that
    /// differs from the owner's font is applied and default sizes recomputed, and a Margins padding
    /// also recomputes sizes. Every path ends in one StyleChanged notification.
    /// </summary>
    internal void OnStyleChanged(object sender, StyleChangedArgs e)
    {
        Style newStyle = e.a;
        if (newStyle != null && _owner != null && newStyle.GetName() == "Normal")
        {
            if (newStyle.HasAttribute("Font"))
            {
                Font font = newStyle.GetAttribute("Font") as Font;
                // allow setting font to null
                if (font != null && !Style.AreFontsEqual(font, _owner.Font))
                {
                    _owner.Font = font;
                    _owner.UpdateDefaultSizes();
                    this.NotifyChanged(GridChangedTypeEnum.StyleChanged);
                    // Returns here because StyleChanged has just been sent; falling through would
                    // send it a second time.
                    return;
                }
            }
            if (newStyle.HasAttribute("Padding") && newStyle.GetAttribute("Padding") as Margins != null)
            {
                _owner.UpdateDefaultSizes();
            }
        }

        this.NotifyChanged(GridChangedTypeEnum.StyleChanged);
    }

    /// <summary>
    /// Structural changes (rows moved, added or removed, columns moved, added or removed, layout)
    /// clamp the selection; ColRemoved also clears the owner's sorted columns. LayoutChanged with a
    /// negative r1 or c1, as the one-argument overload sends, first clears any current selection to
    /// (-2,-2).
    /// </summary>
    internal virtual void NotifyChanged(GridChangedTypeEnum change, int r1, int c1, int r2, int c2)
    {
        bool clampSelection = false;

        switch (change)
        {
            case GridChangedTypeEnum.RowMoved:
            case GridChangedTypeEnum.RowAdded:
            case GridChangedTypeEnum.RowRemoved:
            case GridChangedTypeEnum.ColMoved:
            case GridChangedTypeEnum.ColAdded:
                clampSelection = true;
                break;

            case GridChangedTypeEnum.ColRemoved:
                _owner.ClearSortedColumns();
                clampSelection = true;
                break;

            case GridChangedTypeEnum.LayoutChanged:
                if (r1 < 0 || c1 < 0)
                {
                    if (Selection.CurrentRange.r1 >= 0)
                    {
                        // clear selection
                        Selection.CurrentRange = new CellRange(this, -2, -2);
                    }
                }
                clampSelection = true;
                break;
        }

        if (clampSelection)
        {
            // Clamping happens before GridChanged2 is raised, so handlers see a selection that
            // fits the new layout.
            Selection.ClampSelection(change);
        }

        // After a selection change on a bound grid the data source position is synced to the new
        // current row.
        if (change == GridChangedTypeEnum.AfterSelChange && IsBound())
        {
            // allow data connection to update
            DataSource.SyncPosition();
        }

        if (GridChanged2 != null)
        {
            GridChanged2(this, new GridChangedEventArgs(change, r1, c1, r2, c2));
        }
    }

    /// <summary>
    /// Forwards the range's corners; the range is not normalized here.
    /// </summary>
    internal virtual void NotifyChanged(GridChangedTypeEnum change, CellRange cr)
    {
        this.NotifyChanged(change, cr.r1, cr.c1, cr.r2, cr.c2);
    }

    /// <summary>
    /// Passes -1 for the second corner.
    /// </summary>
    internal virtual void NotifyChanged(GridChangedTypeEnum change, int r1, int c1)
    {
        this.NotifyChanged(change, r1, c1, -1, -1);
    }

    /// <summary>
    /// All coordinates -1; for LayoutChanged this means the current selection is cleared.
    /// </summary>
    internal virtual void NotifyChanged(GridChangedTypeEnum change)
    {
        this.NotifyChanged(change, -1, -1, -1, -1);
    }

    /// <summary>
    /// Batch counter: callers raise it before bulk work and lower it afterwards. Only a change that
    /// brings it to zero or below resets it to 0, clamps fixed and frozen rows and sends
    /// GridChanged. Example: ClearRange 0→1, a nested batch 1→2→1 sends nothing, ClearRange's
    /// finally 1→0 sends GridChanged. NotifyChanged does not read this counter, so other
    /// notifications still go out during a batch.
    /// </summary>
    internal int UpdateLevel
    {
        get { return UpdateCount; }
        set
        {
            if (UpdateCount != value)
            {
                UpdateCount = value;
                if (UpdateCount <= 0)
                {
                    UpdateCount = 0;
                    Rows.ClampFixedAndFrozen();
                    this.NotifyChanged(GridChangedTypeEnum.GridChanged);
                }
            }
        }
    }

    /// <summary>
    /// A null value returns from unchanged. Rows from..Count-1 are scanned, then with wrap
    /// Rows.Fixed..from-1, so the start row is not visited twice and the wrap pass skips fixed
    /// rows. Hidden rows are skipped only when onlyVisible is set; -1 means no match.
    /// </summary>
    internal virtual int FindRow(string value, int from, int col,
        bool caseSensitive, bool fullMatch, bool wrap, bool onlyVisible = false)
    {
        if (value == null)
        {
            return from;
        }

        string cellText;
        int i;
        int valueLen = value.Length;
        bool ignoreCase = !caseSensitive;

        // start search
        for (i = from; i < Rows.Count; i++)
        {
            if (onlyVisible && !Rows[i].IsVisible)
                continue;
            cellText = GetCellText(i, col);
            if (cellText != null)
            {
                if (!fullMatch || cellText.Length == valueLen)
                {
                    // Compares the first valueLen characters, a prefix test. Example with value
                    // "ab": cell "abc" matches unless fullMatch, which also requires equal length;
                    // cell "a" does not match because it is shorter than the compared length.
                    if (string.Compare(value, 0, cellText, 0, valueLen, ignoreCase, CultureInfo.CurrentCulture) == 0)
                    {
                        return i;
                    }
                }
            }
        }
        if (wrap)
        {
            // The wrap pass repeats the tests of the first pass over the rows above the start row.
            for (i = Rows.Fixed; i < from; i++)
            {
                if (onlyVisible && !Rows[i].IsVisible)
                    continue;
                cellText = GetCellText(i, col);
                if (cellText != null)
                {
                    if (!fullMatch || cellText.Length == valueLen)
                    {
                        if (string.Compare(value, 0, cellText, 0, valueLen, ignoreCase, CultureInfo.CurrentCulture) == 0)
                        {
                            return i;
                        }
                    }
                }
            }
        }
        return -1;  // not found
    }

    /// <summary>
    /// Uses CompareValues, so the custom Comparer applies when set; there is no null-value shortcut
    /// and no visibility filter, and the wrap order is the same as the text overload.
    /// </summary>
    internal virtual int FindRow(object value, int from, int col, bool wrap)
    {
        for (int i = from; i < Rows.Count; i++)
        {
            if (CompareValues(value, GetCellValue(i, col)) == 0)
            {
                return i;
            }
        }
        if (wrap)
        {
            for (int i = Rows.Fixed; i < from; i++)
            {
                if (CompareValues(value, GetCellValue(i, col)) == 0)
                {
                    return i;
                }
            }
        }
        return -1;  // not found
    }

    /// <summary>
    /// Regex.IsMatch finds a match anywhere in the text unless the pattern is anchored; cells with
    /// null text are skipped. A malformed pattern makes Regex throw ArgumentException.
    /// </summary>
    public int FindRowByRegex(string regex, int from, int col, bool wrap)
    {
        if (regex == null)
            return from;

        for (int i = from; i < Rows.Count; i++)
        {
            string str = GetCellText(i, col);
            if (str != null && Regex.IsMatch(str, regex))
            {
                return i;
            }
        }
        if (wrap)
        {
            for (int i = Rows.Fixed; i < from; i++)
            {
                string str = GetCellText(i, col);
                if (str != null && Regex.IsMatch(str, regex))
                {
                    return i;
                }
            }
        }
        return -1;  // not found
    }

    /// <summary>
    /// Sorts count rows starting at index; if the last row of that span is the new-row placeholder
    /// it is left out by shrinking count by one.
    /// </summary>
    internal virtual void SortRowsRange(int index, int count, IComparer comparer)
    {
        // sorting must not include the new row
        if (((Row)Rows.ItemList[index + count - 1]).IsNew)
        {
            count--;
        }

        // Sorts a copy and assigns it back, so ItemList is replaced in one step rather than
        // reordered in place.
        ArrayList tmp = (ArrayList)Rows.ItemList.Clone();
        tmp.Sort(index, count, comparer);
        Rows.ItemList = tmp;
        // After the reorder fixed and frozen rows are clamped, then RowMoved also clamps the
        // selection.
        Rows.ClampFixedAndFrozen();

        // notify other controls about the change
        this.NotifyChanged(GridChangedTypeEnum.RowMoved);
    }

    /// <summary>
    /// Bound grids hand the sort to the data source and return. Unbound grids sort rows from..to by
    /// the listed columns, sorting only runs of data rows between node rows so group headers keep
    /// their places, and the selection is restored if it matched the sort range.
    /// </summary>
    internal virtual void SortRowsWithFlags(SortFlags flags, int from, int to, IEnumerable<int> cols)
    {
        if (IsBound())
        {
            DataSource.TrySort(flags, cols);
            return;
        }

        CellRange range = new CellRange(this, -1, -1);
        // The range spans from the first to the last column listed in cols; with no columns it
        // stays at (-1,-1).
        if (cols.Count() > 0)
            range = new CellRange(this, from, cols.First(), to, cols.Last());
        // Current selection, and whether it equals the sort range, are recorded before Normalize
        // changes the range.
        CellRange sel = Selection.CurrentRange;
        bool updateSel = range.Equals(Selection.CurrentRange);

        range.Normalize();

        // Clamps the left column to 0.
        if (range.c1 < 0) range.c1 = 0;
        if (range.c2 > Columns.Count) range.c2 = Columns.Count - 1;

        if (!range.IsValid)
            return;

        // create comparer:
        RowComparer comparer = new RowComparer(this, flags, cols);

        // sorting must not include the new row
        if (((Row)Rows.ItemList[range.r2]).IsNew)
        {
            // The new-row placeholder at the bottom of the range stays last.
            range.r2--;
        }

        for (int i = range.r1; i <= range.r2; i++)
        {
            // Each row in the range is stamped with its position from before the sort.
            Rows[i].SetCachedIndex(i);
        }

        ArrayList tmp = (ArrayList)Rows.ItemList.Clone();

        // if grouped, sort within each group without changing node positions
        int start = range.r1;
        // Splits the range into runs between node rows. Example r1=1, r2=7, nodes at 1 and 4:
        // start skips to 2, end stops at 3 (row 4 is a node), rows 2–3 are sorted; start 4 skips
        // to 5, end reaches 7, rows 5–7 are sorted; start 8 exits.
        while (true)
        {
            while (start <= range.r2 && Rows[start].IsNode)
            {
                start++;
            }

            int end = start;
            for (; end <= range.r2 - 1; end++)
            {
                if (Rows[end + 1].IsNode)
                    break;
            }
            // Exits once the node-skipping has passed the end of the range.
            if (start > range.r2)
                break;

            // found sub-group to sort
            if (end > start)
            {
                // Runs of a single row are not sorted. Node tests above read Rows, not tmp; node
                // positions are the same in both because only data rows move.
                tmp.Sort(start, end - start + 1, comparer);
            }
            start = end + 1;
        }

        Rows.ItemList = tmp;

        // Restores the saved selection object when it was the sorted range.
        if (updateSel)
        {
            Selection.SetCurrentRange(sel);
        }
        Rows.ClampFixedAndFrozen();

        // notify other controls about the change
        this.NotifyChanged(GridChangedTypeEnum.RowMoved);
    }

    /// <summary>
    /// Rebuilds the sort list, pairing flags[c] with the c-th entry of colsIndex. Leading None
    /// entries are skipped until a column has been added; after that None columns are added too, so
    /// their sort is reset. Out-of-range indexes are dropped, so ClearRange's single -1 leaves the
    /// list empty. UseColSort keeps a column's own Sort setting.
    /// </summary>
    internal virtual void SetColumnSorts(List<SortFlags> flags, IEnumerable<int> colsIndex)
    {
        _lastSortedColumns = new List<Column>();
        for (int c = 0; c < colsIndex.Count(); c++)
        {
            if (flags[c] == SortFlags.None && _lastSortedColumns.Count == 0)
                continue;

            if (this.IsColumnOutOfRange(colsIndex.ElementAt(c)))
                continue;
            Column column = Columns[colsIndex.ElementAt(c)];
            _lastSortedColumns.Add(column);
            if (flags[c] != SortFlags.UseColSort)
                column.Sort = flags[c];
        }

        // update display to reflect changes:
        if (Rows.Fixed > 0)
        {
            // Repaints all fixed rows (0..Fixed-1) across all columns so header sort marks update.
            int top = 0;
            int bottom = Rows.Fixed - 1;
            this.NotifyChanged(GridChangedTypeEnum.RepaintRange, top, -1, bottom, -1);
        }
    }
    #endregion

    #region ** cells and rows (part III)

    /// <summary>
    /// A cell is fixed when its row or its column is fixed.
    /// </summary>
    internal bool IsFixedCell(int r, int c)
    {
        return Rows.IsFixedIndex(r) || Columns.IsFixedIndex(c);
    }
    /// <summary>
    /// Frozen when either the row or the column is frozen; the column test goes through the
    /// RowColCollection view.
    /// </summary>
    internal bool IsFrozenCell(int r, int c)
    {
        return Rows.IsFrozenIndex(r) || ((RowColCollection)Columns).IsFrozenIndex(c);
    }
    /// <summary>
    /// Footer rows are those whose RowCol-level IsLocked is true; such rows get the Footer style
    /// and are left out by filtering, subtotals and the ExcludeNodes aggregate flag.
    /// </summary>
    internal bool IsFooterRow(int r)
    {
        return ((RowCol)Rows[r]).IsLocked;
    }
    /// <summary>
    /// Together with footer rows, these rows skip the column style in ComposeStyle.
    /// </summary>
    internal bool IsSectionRow(int r)
    {
        return ((RowCol)Rows[r]).IsReadOnly;
    }
    internal bool IsFixedOrFrozen(int r, int c)
    {
        return IsFixedCell(r, c) || IsFrozenCell(r, c);
    }
    /// <summary>
    /// Delegates to the selection manager, which covers multi-range selections.
    /// </summary>
    internal bool IsSelectedCell(int r, int c)
    {
        return Selection.ContainsCell(r, c);
    }

    /// <summary>
    /// Check whether the cell should be painted as hovered
    /// </summary>
    internal bool IsHoveredCell(int r, int c, int rowHovered, int colHovered)
    {
        // ignore if in-place editor is shown inside the cell
        if (Grid.Editor != null && r == Grid.CellEditorHelper.p_b && c == Grid.CellEditorHelper.p_c ||
            (Grid.CellData.p_a != FieldKind.Text && Grid.CellData.p_a != FieldKind.DateTime && Grid.CellData.p_a != FieldKind.Integer ||
            Grid.CellData.p_c))
            return false;

        // Reached only when the editor-position test and the owner's CellData tests above did not
        // return false. Cell mode needs the exact cell; Row mode any cell of the hovered row while
        // a column is hovered (colHovered >= 0); Column mode the mirror case; other modes give
        // false.
        switch (CurrentHoverMode)
        {
            case HoverMode.Cell:
                if (r == rowHovered && c == colHovered)
                {
                    return true;
                }
                break;
            case HoverMode.Row:
                if (r == rowHovered && colHovered >= 0)
                {
                    return true;
                }
                break;
            case HoverMode.Column:
                if (c == colHovered && rowHovered >= 0)
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// An explicit HoverMode on the owner is used as is; Selection maps the selection mode to a
    /// hover mode, e.g. ListBox or RowRange gives Row and unlisted modes give None.
    /// </summary>
    internal HoverMode CurrentHoverMode
    {
        get
        {
            if (Grid.HoverMode != HoverMode.Selection)
                return Grid.HoverMode;

            switch (Grid.SelectionMode)
            {
                case SelectionModeEnum.Default:
                case SelectionModeEnum.Cell:
                case SelectionModeEnum.CellRange:
                case SelectionModeEnum.MultiRange:
                    return HoverMode.Cell;
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                case SelectionModeEnum.ListBox:
                    return HoverMode.Row;
                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    return HoverMode.Column;
                default:
                    return HoverMode.None;
            }
        }
    }

    /// <summary>
    /// Delegates to Selection.IsAnchorCell.
    /// </summary>
    internal bool IsCellSelectable(int r, int c)
    {
        return Selection.IsAnchorCell(r, c);
    }
    /// <summary>
    /// Looks up the grid-level style by enum slot and returns its inner Style.
    /// </summary>
    internal Style GetCellStyle(CellStyleEnum index)
    {
        return this.CellStyles[index].InnerStyle;
    }
    /// <summary>
    /// Looks up the style to use for a particular cell.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>
    /// A style object combining the grid, row, column and cell level styles.
    /// </returns>
    internal virtual Style ResolveCellStyle(int r, int c)
    {
        // Precedence: fixed cells, then frozen, then footer, then grids with a RowDetailProvider,
        // then plain banding. dataIndex counts from the first data row, so with one fixed row, row
        // 1 is index 0 and gets Alternate and row 2 gets Normal.
        Style baseStyle = null;
        int dataIndex = r - Rows.Fixed;

        if (this.IsFixedCell(r, c))
        {
            baseStyle = this.GetCellStyle(CellStyleEnum.Fixed);
        }
        else if (this.IsFrozenCell(r, c))
        {
            // Frozen cells band too, with FrozenAlternate on even data indexes.
            baseStyle = dataIndex % 2 == 0 ? this.GetCellStyle(CellStyleEnum.FrozenAlternate) : this.GetCellStyle(CellStyleEnum.Frozen);
        }
        else if (this.IsFooterRow(r))
        {
            baseStyle = this.GetCellStyle(CellStyleEnum.Footer);
        }
        else if (this._owner != null && this._owner.RowDetailProvider != null)
        {
            // With a detail provider bands come in pairs: indexes 0 and 1 Alternate, 2 and 3
            // Normal, repeating every four rows, so a data row and the row after it share a band.
            int level = dataIndex % 4;
            baseStyle = level == 0 || level == 1 ? this.GetCellStyle(CellStyleEnum.Alternate) : this.GetCellStyle(CellStyleEnum.Normal);
        }
        else
            baseStyle = dataIndex % 2 == 0 ? this.GetCellStyle(CellStyleEnum.Alternate) : this.GetCellStyle(CellStyleEnum.Normal);

        // The base style is then layered with row, column and cell styles.
        return ComposeStyle(baseStyle, r, c);
    }
    /// <summary>
    /// Layers styles as grid base, then row, then column, then cell, with each new Style(child,
    /// parent) taking the previous result as parent, and returns the most specific layer that
    /// exists.
    /// </summary>
    internal virtual Style ComposeStyle(Style gridStyle, int r, int c)
    {
        // automatically incorporate specific cell styles as well:
        Style cellStyle = GetCellStyleOverride(r, c);
        Column logicalColumn = Columns[c];

        // When the multi-row layout is sorted, a data cell takes the style of the column named by
        // the field shown at that position, not of the physical column.
        if (Binder.IsSorted && r >= Rows.Fixed)
        {
            string fieldName = Binder.GetFieldNameByPos(r, c);
            if (fieldName != null)
            {
                logicalColumn = Columns[fieldName];
            }
        }

        // Fixed rows use the column's fixedStyle and fixed columns use the row's fixedStyle.
        Style colStyle = r >= Rows.Fixed ? logicalColumn.style : logicalColumn.fixedStyle;
        Style rowStyle = c >= Columns.Fixed ? Rows[r].style : Rows[r].fixedStyle;

        // Footer and section rows leave out the column style, so column formatting does not reach
        // them.
        bool special = IsFooterRow(r) || IsSectionRow(r);

        if (rowStyle != null)
            gridStyle = rowStyle = new Style(rowStyle, gridStyle);

        if (colStyle != null && !special)
            gridStyle = colStyle = new Style(colStyle, gridStyle);

        // The cell's own style is re-parented onto the chain built so far, so its unset attributes
        // come from the row, column and base styles.
        if (cellStyle != null)
            gridStyle = cellStyle.SetParent(gridStyle, false);

        if (cellStyle == null)
        {
            if (colStyle == null || special)
            {
                if (rowStyle == null)
                    return gridStyle;
                else
                    return rowStyle;
            }
            else
            {
                return colStyle;
            }
        }
        else
        {
            return cellStyle;
        }
    }
    /// <summary>
    /// Gets a cell's data object holding style, check state, image and user data (if one exists).
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="create">A flag to create the object if one does not already exist.</param>
    /// <returns>The cell-level data object.</returns>
    internal virtual CellData GetCellData(int r, int c, bool create)
    {
        // Cell data lives in a per-row list indexed by the column's DataOrdinal, not its display
        // index, so it stays with the column when columns move. Returns null when there is none
        // and create is false; otherwise the list is created and padded with nulls as needed.
        // Example: DataOrdinal 3 with a one-item list adds nulls at 1, 2 and 3 and stores the new
        // object at 3.
        int colindex = Columns[c].DataOrdinal;

        // get the cell data list for the row
        ArrayList rowData = Rows[r].CellCache;

        if (rowData != null && colindex < rowData.Count && rowData[colindex] != null)
        {
            return (CellData)rowData[colindex];
        }

        // do they want one anyway?
        if (!create)
        {
            return null;
        }

        if (rowData == null)
        {
            // create a new list
            rowData = new ArrayList();
            Rows[r].CellCache = rowData;
        }

        // size of index could vary:
        while (rowData.Count <= colindex) rowData.Add(null);

        // create the new object and return that
        CellData data = new CellData();
        // The new object is stored before it is returned, so the next call finds it.
        rowData[colindex] = data;
        return data;
    }
    /// <summary>
    /// Gets a cell's own <see cref="Style"/> object (if one exists).
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    internal virtual Style GetCellStyleOverride(int r, int c)
    {
        // Reading never creates cell data; a cell without it has no own style.
        CellData data = GetCellData(r, c, false);
        if (data == null)
        {
            return null;
        }

        return data.a;
    }
    /// <summary>
    /// Sets a cell's own <see cref="Style"/> object.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="s"><see cref="Style"/> object to set.</param>
    internal virtual void SetCellStyle(int r, int c, Style s)
    {
        // Cell data is created only for a non-null style, so clearing a cell that has none does
        // nothing; StyleApplied is sent only when the stored reference changes.
        CellData data = GetCellData(r, c, s != null);
        if (data != null && !object.ReferenceEquals(data.a, s))
        {
            data.a = s;
            this.NotifyChanged(GridChangedTypeEnum.StyleApplied, r, c);
        }
    }

    /// <summary>
    /// Gets a specified cell's check state.
    /// </summary>
    /// <param name="r">Cell row index.</param>
    /// <param name="c">Cell column index.</param>
    /// <returns>One of the check states</returns>
    internal virtual CheckEnum GetCheckState(int r, int c)
    {
        // In CheckBox selection mode column 0 mirrors row selection: partly selected gives Grayed,
        // otherwise Checked or Unchecked by selection. Boolean cells derive the state from their
        // value; other cells return the state kept in cell data, or None.
        bool isCheckbox = (_owner.SelectionMode == SelectionModeEnum.CheckBox && c == 0);

        if (isCheckbox && Selection.IsPartiallySelected(r, c))
        {
            return CheckEnum.Grayed;
        }

        if (isCheckbox)
        {
            // we are managing selections
            return Selection.IsCellSelected(r, c) ? CheckEnum.Checked : CheckEnum.Unchecked;
        }

        if (IsCheckBoxCell(r, c))
        {
            object cellValue = GetCellValue(r, c);
            Type colType = GetCellDataType(r, c);

            // For a bool column DBNull is kept so it can map to Grayed; other values are coerced
            // to the cell's data type, and anything that is neither true, false nor DBNull reads
            // as Unchecked.
            cellValue = colType == typeof(bool) && Object.Equals(cellValue, DBNull.Value) ? DBNull.Value : C1.Win.FlexGrid.Util.Types.Coerce(cellValue, colType, true);

            if (Object.Equals(cellValue, true))
            {
                return CheckEnum.Checked;
            }
            else if (Object.Equals(cellValue, false))
            {
                return CheckEnum.Unchecked;
            }
            else if (Object.Equals(cellValue, DBNull.Value))
            {
                return CheckEnum.Grayed;
            }

            return CheckEnum.Unchecked;
        }
        else
        {
            // not boolean - get associated cell data:
            CellData data = GetCellData(r, c, false);
            if (data == null)
            {
                return CheckEnum.None;
            }
            return data.b;
        }
    }

    /// <summary>
    /// Sets a specified cell's check state.
    /// </summary>
    /// <param name="r">Cell row index.</param>
    /// <param name="c">Cell column index.</param>
    /// <param name="check">New state.</param>
    internal virtual void SetCheckState(int r, int c, CheckEnum check)
    {
        // oldCheckbox marks a boolean cell, whose value carries the check; newCheckbox marks
        // column 0 in CheckBox selection mode on a non-boolean cell, where row selection carries
        // it. Grayed can only be written to a boolean cell, as DBNull.
        bool oldCheckbox = IsCheckBoxCell(r, c);
        bool newCheckbox = (_owner.SelectionMode == SelectionModeEnum.CheckBox && c == 0 && !oldCheckbox);

        switch (check)
        {
            case CheckEnum.Checked:
            case CheckEnum.TSChecked:
                if (newCheckbox)
                    Selection.SetRowSelected(_owner, r, c, true);
                else if (oldCheckbox)
                    this.SetCellValue(r, c, true);
                break;

            case CheckEnum.Unchecked:
            case CheckEnum.TSUnchecked:
                if (newCheckbox)
                    Selection.SetRowSelected(_owner, r, c, false);
                else if (oldCheckbox)
                    this.SetCellValue(r, c, false);
                break;

            case CheckEnum.Grayed:
            case CheckEnum.TSGrayed:
                // Written without conversion so DBNull is stored as is.
                if (oldCheckbox)
                    this.SetCellValue(r, c, DBNull.Value, false, true);
                break;
        }

        // was it an actual change ?
        if (GetCheckState(r, c) == check)
            return;

        // get cell data (create if needed):
        CellData data = GetCellData(r, c, check != CheckEnum.None);

        // nothing to do if no cell data:
        if (data == null)
            return;

        // Reached when the state read back differs from the one requested. Example: Checked on a
        // plain text cell writes no value, reads back None, so cell data is created with Checked.
        // TSChecked on a boolean cell writes true, reads back Checked, so TSChecked is also stored
        // in cell data although the read still comes from the value.
        data.b = check;

        // notify grid that change has occurred:
        this.NotifyChanged(GridChangedTypeEnum.RepaintRange, r, c);
    }
    /// <summary>
    /// A cell shows a check box only if its type is bool or bool?, it has no data map, its format
    /// does not hold ';' separated display strings, and on node rows its value is an actual bool.
    /// Each test resolves the full cell style again.
    /// </summary>
    internal bool IsCheckBoxCell(int r, int c)
    {
        Type dataType = this.GetCellDataType(r, c);
        if (dataType != typeof(bool) && dataType != typeof(bool?))
        {
            return false;
        }

        // ...not if we have a data map
        if (this.GetDataMap(r, c) != null)
        {
            return false;
        }

        // ...not if the format specifies display strings:
        string format = this.GetCellFormat(r, c);
        if (format.Length > 0 && format.IndexOf(';') > -1)
        {
            return false;
        }

        // ...only node rows with actual boolean values:
        if (Rows[r].IsNode)
        {
            object cellValue = GetCellValue(r, c);
            if (cellValue == null || cellValue.GetType() != typeof(bool))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Gets cell <see cref="Image"/> object.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns><see cref="Image"/> object representing cell image.</returns>
    internal virtual Image GetCellImage(int r, int c)
    {
        // Returns only an image set directly on the cell; image maps and Image-typed values are
        // handled by the GetCellText overload.
        CellData data = GetCellData(r, c, false);
        if (data == null)
            return null;

        return data.c;
    }

    /// <summary>
    /// Sets cell <see cref="Image"/> object.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="img"><see cref="Image"/> object to use.</param>
    internal virtual void SetCellImage(int r, int c, Image img)
    {
        // get cell data (create if needed):
        CellData data = GetCellData(r, c, img != null);

        if (data != null && !object.ReferenceEquals(data.c, img))
        {
            data.c = img;

            // notify grid that change has occurred:
            this.NotifyChanged(GridChangedTypeEnum.RepaintRange, r, c);
        }
    }

    /// <summary>
    /// Gets cell's UserData.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>A cell's custom UserData object</returns>
    internal virtual object GetUserData(int r, int c)
    {
        // Returns null without creating cell data.
        CellData data = GetCellData(r, c, false);
        if (data == null)
        {
            return null;
        }

        return data.d;
    }

    /// <summary>
    /// Sets cell's UserData.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="userData">UserData object.</param>
    internal virtual void SetUserData(int r, int c, object userData)
    {
        // get cell data (create if needed):
        CellData data = GetCellData(r, c, userData != null);
        if (data == null)
            return;

        data.d = userData;
    }

    /// <summary>
    /// Compared with object.Equals; the repaint is held back while the owner is inside BeforeEdit.
    /// </summary>
    internal Image Watermark
    {
        get { return WatermarkImage; }
        set
        {
            if (!object.Equals(WatermarkImage, value))
            {
                WatermarkImage = value;
                if (!_owner.inBeforeEdit)
                    this.NotifyChanged(GridChangedTypeEnum.RepaintGrid);
            }
        }
    }

    /// <summary>
    /// Gets a grid's cell data.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Cell's data.</returns>
    internal virtual object GetCellValue(int r, int c)
    {
        // Three sources in order: virtual mode data cells get a value chosen by column type; bound
        // non-fixed columns of rows that have a data index read from the data source; otherwise
        // the row's Cells list at the column's DataOrdinal, or null when missing or out of range.
        if (VirtualMode && r >= Rows.FixedCount && c >= Columns.FixedCount)
        {
            Type t = Columns[c].DataType;
            if (t == typeof(string) || t == null)
                return "abc";
            else if (C1.Win.FlexGrid.Util.Types.IsNumeric(t))
                return 123.0;
            else if (t == typeof(DateTime))
                return System.DateTime.Today;
            else if (t == typeof(bool))
                return true;
            else
            {
                // Keeps the text after the first dot, e.g. "System.Drawing.Color" becomes
                // "Drawing.Color".
                string typeName = t.ToString();
                int lastIndex = typeName.IndexOf('.');
                if (lastIndex > -1)
                    typeName = typeName.Substring(lastIndex + 1);
                return typeName;
            }
        }
        else if (IsBound() && c >= Columns.Fixed && Rows[r].DataIndex > -1)
        {
            // Fixed columns and rows without a data index, such as group rows, fall through to
            // local storage even on a bound grid.
            return DataSource.GetCellValue(r, c);
        }
        else if (!this.IsCellOutOfRange(r, c))
        {
            int dataIndex = Columns[c].DataOrdinal;
            ArrayList items = Rows[r].Cells;

            // return if there
            if (items != null && dataIndex < items.Count)
            {
                return items[dataIndex];
            }
        }

        // return null (i.e. empty)
        return null;
    }

    /// <summary>
    /// Gets a grid's cell data.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="checkedDisplay">TRUE to support checkbox columns</param>
    /// <returns>Cell's data.</returns>
    internal virtual object GetCellValue(int r, int c, bool checkedDisplay)
    {
        // A null value on a cell that carries a check state is reported as true or false; Grayed
        // and None stay null. ApplyFilters reads values this way so check-only cells filter as
        // booleans.
        object val = GetCellValue(r, c);
        if (val == null && checkedDisplay)
        {
            switch (GetCheckState(r, c))
            {
                case CheckEnum.Checked:
                case CheckEnum.TSChecked:
                    val = true;
                    break;
                case CheckEnum.Unchecked:
                case CheckEnum.TSUnchecked:
                    val = false;
                    break;
            }
        }
        return val;
    }

    /// <summary>
    /// Sets a grid's cell data.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="data">Data to set.</param>
    /// <param name="convert">If TRUE, then converts data to column datatype.</param>
    /// <returns>TRUE if the operation is successful, otherwise FALSE.</returns>
    internal virtual bool SetCellValue(int r, int c, object data, bool convert, bool coerceException = true)
    {
        // Bound data cells (not fixed, not node, not locked) are written to the data source;
        // everything else is stored locally in the row, with optional conversion to the cell's
        // data type. Returns false only when the source rejects the value or conversion yields
        // null.
        bool isFixedCell = IsFixedCell(r, c);
        Row row = Rows[r];

        if (IsBound() && !isFixedCell && !row.IsNode && !((RowCol)row).IsLocked)
        {
            // On the bound path the convert flag has no effect; an equal value returns true
            // without touching the source.
            object oldValue = GetCellValue(r, c);
            if ((data == oldValue) || (data != null && data.Equals(oldValue)))
            {
                return true;
            }

            if (!DataSource.SetCellValue(r, c, data))
                return false; // failed at source

            // tick off change event
            if (!IsRowOutOfRange(r) && !object.Equals(data, oldValue))
            {
                // CellChanged is sent only when the new value, coerced to the old value's type,
                // still differs. Example: old 5 (int), data "5": the source is written, "5"
                // coerces to 5, so no notification.
                if (oldValue != null && !(oldValue is DBNull))
                    data = C1.Win.FlexGrid.Util.Types.Coerce(data, oldValue.GetType(), true);
                if (!object.Equals(data, oldValue))
                    this.NotifyChanged(GridChangedTypeEnum.CellChanged, r, c);
            }
            return true;
        }

        // convert?
        Column col = Columns[c];
        if (convert)
        {
            Type colType = this.GetCellDataType(r, c);
            if (colType != null && colType != typeof(object))
            {
                // null check
                if (data == null || data.ToString().Length == 0)
                {
                    // string type defaults to empty
                    if (colType == typeof(string))
                    {
                        // Empty input in a string column becomes String.Empty unless the column
                        // allows null, in which case null is stored.
                        if (!col.AllowNull)
                        {
                            data = String.Empty;
                        }
                    }
                    // others accept/enforce null if they can
                    else if (col.AllowNull || !col.HasValueDataType())
                    {
                        // Other types take null when the column allows it or its type is not a
                        // value type.
                        data = null;
                    }
                    // otherwise make a default object
                    else
                    {
                        // Otherwise the type's default instance is stored, e.g. 0 for an int
                        // column.
                        data = Activator.CreateInstance(colType);
                    }
                }
                // now convert normal data..
                else
                {
                    // A null result makes the call fail; coerceException is passed straight to
                    // Coerce.
                    data = C1.Win.FlexGrid.Util.Types.Coerce(data, colType, coerceException);
                    if (data == null)
                        return false;
                }
            }
        }

        // get data index value:
        int dataIndex = col.DataOrdinal;

        ArrayList items = row.Cells;

        // create cell array if not existing and new value not null
        if (items == null && data == null)
        {
            // Storing null into a row that has no value list needs no list.
            return true; // nothing to do...
        }
        if (items == null)
        {
            // create new row array and store in row cells
            items = new ArrayList(Columns.Count);
            // The list is sized to the column count up front and padded with nulls up to the
            // target DataOrdinal below.
            row.Cells = items;
        }

        // expand if capacity too small
        if (items.Capacity < Columns.Count) items.Capacity = Columns.Count;
        // add items until one more than cell index
        while (items.Count <= dataIndex) items.Add(null);

        // No change and no notification when both old and new are null or they are equal.
        if (data == null && items[dataIndex] == null)
            // nothing to do
            return true;

        if (data != null && items[dataIndex] != null && data.Equals(items[dataIndex]))
            return true;

        // store at the index we want
        items[dataIndex] = data;
        // CellChanged goes out only for real local changes.
        this.NotifyChanged(GridChangedTypeEnum.CellChanged, r, c);
        return true;
    }

    /// <summary>
    /// Converts to the column type and lets conversion errors surface.
    /// </summary>
    internal virtual bool SetCellValue(int r, int c, object data)
    {
        return SetCellValue(r, c, data, true, true);
    }

    /// <summary>
    /// Also reports check state and image. Image precedence: an image set on the cell (text still
    /// shown), then an Image-typed value (empty text), then the image map (empty text when the
    /// style's Display is ImageOnly).
    /// </summary>
    internal virtual string GetCellText(int r, int c, out Image img, out CheckEnum check)
    {
        check = GetCheckState(r, c);
        img = GetCellImage(r, c);
        if (img == null && typeof(Image).IsAssignableFrom(this.GetCellDataType(r, c)))// for bound grid
        {
            img = GetCellValue(r, c) as Image;
            if (img != null)
                return string.Empty;
        }
        if (img == null)
        {
            img = GetCellImageFromMap(r, c);
            if (img != null && !ShowsText(r, c))
                return string.Empty;
        }
        return GetCellText(r, c);
    }

    /// <summary>
    /// Gets the Type object which controls cell's data type.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Type object</returns>
    internal Type GetCellDataType(int r, int c)
    {
        // A DataType of object is reported as null, so callers treat untyped cells as having no
        // type.
        Type dataType = (Type)this.ResolveCellStyle(r, c).GetAttribute("DataType");
        return dataType == typeof(object) ? null : dataType;
    }

    /// <summary>
    /// Gets a format pattern for a cell.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>The Format specifier as a string.</returns>
    internal string GetCellFormat(int r, int c)
    {
        // Resolves the full cell style; null when no Format is set.
        return this.ResolveCellStyle(r, c).GetAttribute("Format") as string;
    }

    /// <summary>
    /// Gets a combo list for a cell.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Combo list items as a delimited string.</returns>
    internal string GetComboList(int r, int c)
    {
        // An empty combo list counts as unset and falls back to DefaultComboList.
        string s = this.ResolveCellStyle(r, c).GetAttribute("ComboList") as string;
        if (s != null && s.Length > 0)
        {
            return s;
        }

        return this.DefaultComboList;
    }
    /// <summary>
    /// Gets a mask for a cell.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Mask specifier as a <see cref="string"/> value.</returns>
    internal string GetEditMask(int r, int c)
    {
        // An empty mask counts as unset and falls back to DefaultEditMask.
        string mask = this.ResolveCellStyle(r, c).GetAttribute("EditMask") as string;
        if (mask != null && mask.Length > 0)
        {
            return mask;
        }

        return this.DefaultEditMask;
    }

    /// <summary>
    /// Gets a cell's data map (used to translate data before display and after user input).
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Data map as a dictionary object.</returns>
    internal IDictionary GetDataMap(int r, int c)
    {
        // Resolved from the layered cell style, so a cell, row or column style can supply the map.
        return this.ResolveCellStyle(r, c).GetAttribute("DataMap") as IDictionary;
    }

    /// <summary>
    /// Gets a cell image map (used to display bitmaps based on cell values).
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Cell image map as a dictionary object.</returns>
    internal IDictionary GetImageMap(int r, int c)
    {
        return this.ResolveCellStyle(r, c).GetAttribute("ImageMap") as IDictionary;
    }

    /// <summary>
    /// Gets a cell bitmap (based on image maps).
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <returns>Image object.</returns>
    internal Image GetCellImageFromMap(int r, int c)
    {
        // Looks the image up by the raw cell value; a null, DBNull or missing key falls back to
        // the map's entry for String.Empty, which is null for a Hashtable without such an entry.
        IDictionary imageMap = GetImageMap(r, c);
        if (imageMap == null)
            return null;

        object key = this.GetCellValue(r, c);
        if (key != null && !(key is DBNull) && imageMap.Contains(key))
        {
            return (Image)imageMap[key];
        }

        return (Image)imageMap[String.Empty];
    }

    internal bool ShowsText(int r, int c)
    {
        // Any Display setting other than ImageOnly shows text.
        return (DisplayEnum)this.ResolveCellStyle(r, c).GetAttribute("Display") != DisplayEnum.ImageOnly;
    }

    internal WF.Control GetCellEditor(int r, int c)
    {
        // Null when the resolved style's Editor is not a Control.
        return ResolveCellStyle(r, c).GetAttribute("Editor") as WF.Control;
    }

    /// <summary>
    /// Clears specific parts of cell data at a given cell.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index.</param>
    /// <param name="flags">One or several items of <see cref="ClearFlags"/> enumeration.</param>
    internal void ClearCell(int r, int c, ClearFlags flags)
    {
        // Out-of-range cells are ignored. Content clears the local value (bound values are left
        // alone), the image and the check state; UserData and Style clear those parts separately.
        if (!IsCellOutOfRange(r, c))
        {
            if ((flags & ClearFlags.Content) != 0)
            {
                if (!IsBound() && GetCellValue(r, c) != null)
                {
                    SetCellValue(r, c, null, false, true);
                }
                SetCellImage(r, c, null);
                SetCheckState(r, c, CheckEnum.None);
            }

            if ((flags & ClearFlags.UserData) != 0)
            {
                SetUserData(r, c, null);
            }
            if ((flags & ClearFlags.Style) != 0)
            {
                SetCellStyle(r, c, null);
            }
        }
    }

    /// <summary>
    /// Clears specific parts of cell data from given cell range.
    /// </summary>
    /// <param name="flags">Specification of which items to clear.</param>
    /// <param name="cr">CellRange object specifying a range of cells to clear.</param>
    internal void ClearRange(ClearFlags flags, CellRange cr)
    {
        // Flags of zero do nothing. The work runs inside an update batch, first resetting the sort
        // tracking with column -1, which leaves it empty.
        if (flags == 0)
            return;

        try
        {
            UpdateLevel++;
            this.SetColumnSorts(new List<SortFlags> { SortFlags.None }, new List<int> { -1 });

            cr.Normalize();

            //1. clear rows and cols
            ClearFlags doFlags = flags & (~ClearFlags.Content);
            // Row and column objects are cleared with every flag except Content, which has no row
            // or column meaning.
            if (doFlags != 0)
            {
                if (cr.r1 < Rows.Count)
                {
                    for (int r = cr.r1; r <= cr.r2; r++)
                    {
                        Rows[r].Clear(doFlags);
                    }
                }
                if (cr.c1 < Columns.Count)
                {
                    for (int c = cr.c1; c <= cr.c2; c++)
                    {
                        // When Content is cleared the columns' filtering and sort settings are
                        // reset too.
                        if ((flags & ClearFlags.Content) != 0)
                        {
                            Columns[c].AllowFiltering = AllowFiltering.Default;
                            Columns[c].Sort = SortFlags.None;
                        }
                        Columns[c].Clear(doFlags);
                    }
                }
            }

            //2. clear cells
            if (cr.r1 < Rows.Count && cr.c1 < Columns.Count)
            {
                for (int r = cr.r1; r <= cr.r2; r++)
                {
                    for (int c = cr.c1; c <= cr.c2; c++)
                    {
                        ClearCell(r, c, flags);
                    }
                }
            }

            if ((flags & ClearFlags.Style) != 0)
            {
                // Cell styles no longer used after the clear are dropped.
                CellStyles.ClearUnused();
            }
        }
        finally
        {
            // Lowering the counter to zero sends GridChanged; one more GridChanged follows after
            // the batch.
            UpdateLevel--;
        }
        this.NotifyChanged(GridChangedTypeEnum.GridChanged);
    }

    /// <summary>
    /// Gets the character separating rows or columns.
    /// </summary>
    /// <param name="row">If TRUE - the method returns separator between rows, otherwise, separator between columns.</param>
    /// <param name="asText">If TRUE - the method returns the standard text separators, otherwise, the configured ones.</param>
    /// <returns>Separator between rows (or columns).</returns>
    internal char GetClipSeparator(bool row, bool asText)
    {
        // Configured mode reads ClipSeparators (index 1 for rows, 0 for columns); text mode uses
        // CR and tab. With the default "\t\r" both give the same characters.
        if (!asText)
        {
            return this.ClipSeparators[row ? 1 : 0];
        }
        else
        {
            return row ? CR : TAB;
        }
    }

    /// <summary>
    /// Returns a string with the selected rows.
    /// </summary>
    /// <param name="mode">Specifies a mode of copying to clipboard/string.</param>
    /// <param name="asText">If TRUE, then method uses CR+LF and tab as delimiters. Useful when you need to pass result to <see cref="WF.Clipboard"/></param>
    /// <returns>String containing text from one or more selected rows.</returns>
    internal string GetClipText(ClipboardCopyModeEnum mode, bool asText)
    {
        // Copies whole rows whose Selected flag is set, across all non-fixed columns, hidden
        // columns included. Text mode separates rows with CR+LF instead of a bare CR, and a
        // separator is added only once text exists, so there is none at the start.
        if (mode == ClipboardCopyModeEnum.Disabled)
        {
            return string.Empty;
        }

        string rowSep = asText ? CR_LF : this.GetClipSeparator(true, asText).ToString(CultureInfo.CurrentCulture);
        char colSep = this.GetClipSeparator(false, asText);

        StringBuilder sb = new StringBuilder();

        // Modes with column headers first emit the fixed rows.
        if (mode == ClipboardCopyModeEnum.DataAndAllHeaders || mode == ClipboardCopyModeEnum.DataAndColumnHeaders)
        {
            for (int r = 0; r < Rows.Fixed; r++)
            {
                if (sb.Length > 0)
                    sb.Append(rowSep);
                GetStringofRow(sb, r, Columns.Fixed, Columns.Count - 1, mode, colSep, true, null);
            }
        }

        for (int r = 0; r < Rows.Count; r++)
        {
            if (Rows[r].Selected)
            {
                if (sb.Length > 0)
                    sb.Append(rowSep);
                GetStringofRow(sb, r, Columns.Fixed, Columns.Count - 1, mode, colSep, true, null);
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns a string with the cells of the specified cell range.
    /// </summary>
    /// <param name="cr">CellRange object specifying a range from which to construct text.</param>
    /// <param name="mode">Specifies a mode of copying to clipboard/string.</param>
    /// <param name="asText">If TRUE, then method uses CR+LF and tab as delimiters. Useful when you need to pass result to <see cref="WF.Clipboard"/></param>
    /// <returns>String with one or more rows.</returns>
    internal string GetRangeClipText(CellRange cr, ClipboardCopyModeEnum mode, bool asText, bool includeHidden = true)
    {
        return GetRangesClipText(new List<CellRange> { cr }, mode, asText, includeHidden);
    }

    /// <summary>
    /// Returns a string with the cells of the specified cell ranges.
    /// </summary>
    /// <param name="cr">Cell ranges from which to construct text.</param>
    /// <param name="mode">Specifies a mode of copying to clipboard/string.</param>
    /// <param name="asText">If TRUE, then method uses CR+LF and tab as delimiters. Useful when you need to pass result to <see cref="WF.Clipboard"/></param>
    /// <returns>String with one or more rows.</returns>
    internal string GetRangesClipText(IList<CellRange> cr, ClipboardCopyModeEnum mode, bool asText, bool includeHidden = true)
    {
        // Empty list or Disabled gives an empty string. Side-by-side ranges (the second covers the
        // same rows as the first) are written as column blocks per row; otherwise ranges stacked
        // with equal columns are written row by row; any other shape falls back to the full
        // selection range.
        if (cr.Count == 0 || mode == ClipboardCopyModeEnum.Disabled)
        {
            return string.Empty;
        }

        string sRow = asText ? CR_LF : this.GetClipSeparator(true, asText).ToString(CultureInfo.CurrentCulture);
        char sCol = this.GetClipSeparator(false, asText);
        StringBuilder sb = new StringBuilder();

        bool multipleCR = false;
        var cr1 = cr[0];
        var cr0 = cr1.m_i();
        if (cr.Count > 1)
        {
            cr1 = cr[1];
            var cr11 = cr1.m_i();
            // Only the second range is compared with the first.
            multipleCR = cr11.r1 == cr0.r1 && cr11.r2 == cr0.r2;
        }
        //add headers
        if (mode == ClipboardCopyModeEnum.DataAndAllHeaders || mode == ClipboardCopyModeEnum.DataAndColumnHeaders)
        {
            for (int r = 0; r < Rows.Fixed; r++)
            {
                if (sb.Length > 0)
                    sb.Append(sRow);

                if (multipleCR)
                {
                    // Blocks go left to right; only the first gets the full mode, the rest
                    // DataOnly, so row headers appear once, and the shared added list stops an
                    // overlapping column from being written twice.
                    var ordered = cr.OrderBy(x => x.LeftCol).ToList();
                    var added = new List<int>();
                    foreach (var item in ordered)
                    {
                        if (item == ordered.First())
                            GetStringofRow(sb, r, item.LeftCol, item.RightCol, mode, sCol, includeHidden, added);
                        else
                            GetStringofRow(sb, r, item.LeftCol, item.RightCol, ClipboardCopyModeEnum.DataOnly, sCol, includeHidden, added);
                        if (item != ordered.Last())
                            sb.Append(sCol);
                    }
                }
                else
                    GetStringofRow(sb, r, cr0.LeftCol, cr0.RightCol, mode, sCol, includeHidden, null);
            }
        }

        // Walks the first range's rows, skipping rows that are out of range or hidden in the
        // owner.
        if (cr.Count == 1 || multipleCR)
        {
            for (int r = cr0.r1; r <= cr0.r2; r++)
            {
                if (!IsRowOutOfRange(r) && _owner.Rows[r].Visible)
                {
                    // A separator goes in before every row except a first row with nothing before
                    // it.
                    if (sb.Length > 0 || r > cr0.r1)
                        sb.Append(sRow);

                    var ordered = cr.OrderBy(x => x.LeftCol).ToList();
                    var added = new List<int>();
                    foreach (var item in ordered)
                    {
                        // Any invalid range makes the whole result empty.
                        if (!item.IsValid)
                            return string.Empty;

                        item.Normalize();

                        // Ranges with different rows fall back to copying the full selection
                        // range.
                        if (item.r1 != cr0.r1 || item.r2 != cr0.r2)
                            return GetRangeClipText(Selection.GetFullSelectionRange(), mode, asText, includeHidden);
                        // Modes with row headers emit them only with the first block; other modes
                        // use the given mode for every block.
                        if (item == ordered.First().m_i() ||
                            (mode != ClipboardCopyModeEnum.DataAndAllHeaders && mode != ClipboardCopyModeEnum.DataAndRowHeaders))
                            GetStringofRow(sb, r, item.LeftCol, item.RightCol, mode, sCol, includeHidden, added);
                        else
                            GetStringofRow(sb, r, item.LeftCol, item.RightCol, ClipboardCopyModeEnum.DataOnly, sCol, includeHidden, added);
                        if (item != ordered.Last().m_i())
                            sb.Append(sCol);
                    }
                }
            }
        }
        else
        {
            // Stacked ranges are ordered top to bottom; the added list here holds row indexes so a
            // row in two ranges is copied once.
            var ordered = cr.OrderBy(x => x.TopRow).ToList();
            var added = new List<int>();
            foreach (var item in ordered)
            {
                if (!item.IsValid)
                    return string.Empty;

                item.Normalize();

                // Ranges with different columns fall back to copying the full selection range.
                if (item.c1 != cr0.c1 || item.c2 != cr0.c2)
                    return GetRangeClipText(Selection.GetFullSelectionRange(), mode, asText, includeHidden);
                for (int r = item.r1; r <= item.r2; r++)
                {
                    if (_owner.Rows[r].Visible && !added.Any(x => x == r))
                    {
                        if (sb.Length > 0 || r > cr0.r1)
                            sb.Append(sRow);
                        GetStringofRow(sb, r, item.LeftCol, item.RightCol, mode, sCol, includeHidden, null);
                        added.Add(r);
                    }
                }
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Appends one row without a row separator: first the row-header columns (0..Fixed-1) when the
    /// mode has row headers, then columns leftCol..rightCol. Hidden columns are skipped unless
    /// includeHidden is set, and columns already in added are skipped so blocks sharing a list
    /// write each column once.
    /// </summary>
    private void GetStringofRow(StringBuilder sb, int r, int leftCol, int rightCol, ClipboardCopyModeEnum mode, char sCol, bool includeHidden = true, IList<int> added = null)
    {
        if (mode == ClipboardCopyModeEnum.DataAndAllHeaders || mode == ClipboardCopyModeEnum.DataAndRowHeaders)
        {
            // row header cols
            for (int c = 0; c < Columns.Fixed; c++)
            {
                if (Columns[c].IsVisible || includeHidden)
                {
                    if (added == null || !added.Any(x => x == c))
                    {
                        if (c > 0)
                            sb.Append(sCol);
                        sb.Append(this.GetQuotedText(r, c));
                    }
                }
            }
            if (Columns.Fixed > 0)
                sb.Append(sCol);
        }
        for (int c = leftCol; c <= rightCol; c++)
        {
            if (Columns[c].IsVisible || includeHidden)
            {
                if (added == null || !added.Any(x => x == c))
                {
                    if (c > leftCol)
                        sb.Append(sCol);
                    // text
                    sb.Append(GetQuotedText(r, c));
                    // Only data columns are recorded; header columns are checked against the list
                    // but never added.
                    added?.Add(c);
                }
            }
        }
    }

    /// <summary>
    /// Wraps text containing CR, LF or tab in double quotes, e.g. a\tb becomes "a\tb";
    /// PasteClipText's regular expressions undo this on paste.
    /// </summary>
    private string GetQuotedText(int r, int c)
    {
        string sCell = this.GetCellText(r, c);
        if ((sCell.IndexOf(CR) >= 0 || sCell.IndexOf(LF) >= 0) || (sCell.IndexOf(TAB) >= 0))
        {
            // quote it! "like this!"
            sCell = "\"" + sCell + "\"";
        }

        return sCell;
    }

    /// <summary>
    /// Pastes a string to a given cell range.
    /// </summary>
    /// <param name="owner">Instance of grid, responsible for this copy/paste operation.
    /// If specified (not null), events OnBeforeEdit, OnAfterEdit are fired.</param>
    /// <param name="sz">Cell range to paste to.</param>
    /// <param name="str">A string to paste.</param>
    /// <param name="asText">Specifies whether the standard text separators are used.</param>
    /// <param name="suppressAddAndDelete">If set to true the values are stored directly without raising edit events.</param>
    /// <param name="skipTrailingEmptyRow">If set to true the last empty row of text is ignored.</param>
    /// <param name="coerceException">Passed to the value conversion of cells without a data map.</param>
    /// <returns>Size of the pasted block.</returns>
    internal Size PasteClipText(C1FlexGridBase owner, CellRange sz, string str, bool asText, bool suppressAddAndDelete,
        bool skipTrailingEmptyRow, bool coerceException = true)
    {
        // Splits the text into rows and cells and writes them into the range from its top-left,
        // clipped to its size; text beyond the range is ignored. Returns the pasted block's size:
        // rows processed and the widest row's cell count.
        sz.Normalize();
        char sRow = this.GetClipSeparator(true, asText);
        char sCol = this.GetClipSeparator(false, asText);

        Size retSz = new Size(0, 0);
        // Matches a quoted field holding one separator, followed by CR+LF, tab or the end. The
        // replacement drops the quotes and swaps that separator for a control character so the
        // splits below leave the field whole.
        string pattern = "(\")([^\"]*)({0})([^\"]*)(\")(\r\n|\t|$)";
        // CR+LF is handled before bare CR and LF so the pair is not split. Example: "x\ty"\tz
        // becomes x(U+001E)y\tz, splits into x(U+001E)y and z, and the first cell is restored to
        // x\ty.
        string[] a = Regex.Replace(
                         Regex.Replace(
                             Regex.Replace(
                                Regex.Replace(str, String.Format(pattern, CR_LF), "$2\u001F$4$6"),          //join quoted row seps
                                String.Format(pattern, CR), String.Format("$2{0}$4$6", '\u001D')),          //join quoted row seps
                             String.Format(pattern, LF), String.Format("$2{0}$4$6", '\u001C')),             //join quoted row seps
                         String.Format(pattern, TAB), String.Format("$2{0}$4$6", '\u001E')                  //join quoted col seps
                         ).Split(new char[] { sRow }); //split into rows

        // Row objects are captured before any edit, and each row's current Index is read when it
        // is written, so values reach the captured rows even if earlier edits move rows.
        List<RowCol> selection = new List<RowCol>();
        for (int k = 0; k < a.Length && sz.r1 + k <= sz.r2; k++)
        {
            selection.Add((RowCol)Rows[sz.r1 + k]);
        }

        for (int ir = 0; ir < a.Length && sz.r1 + ir <= sz.r2; ir++)
        {
            int r = selection[ir].Index;
            string s = a[ir];

            // Splitting CR+LF text on CR leaves each following row starting with LF, which is
            // removed.
            if (sRow == CR && s.Length > 0 && s[0] == LF)
                s = s.Substring(1); //paste from excel: remove the LF

            // Text ending in a row separator yields a last empty row, skipped here. Example:
            // "a\tb\r\n" splits into "a\tb" and "\n"; the second becomes empty after the LF
            // removal and is skipped, giving height 1.
            if (skipTrailingEmptyRow && asText && s.Length == 0 && ir == a.Length - 1 && str.IndexOf(sRow) > -1) //last empty row when pasted from text (e.g. editor)
                break;
            // Rows count toward the height even when every cell in them is rejected.
            retSz.Height++;
            String[] b = s.Split(new char[] { sCol });
            for (int ic = 0; ic < b.Length && sz.c1 + ic <= sz.c2; ic++)
            {
                // add term at row r, col sz.c1 + ic
                string cell = b[ic].Length == 0 ? null : b[ic];
                // Empty fields become null; control characters are turned back into the separators
                // they masked.
                cell = cell?.Replace("\u001F", CR_LF).
                                Replace('\u001D', CR).
                                Replace('\u001C', LF).
                                Replace('\u001E', TAB);

                // The direct path skips CanBeginEdit and the edit events and converts with
                // exceptions.
                if (suppressAddAndDelete || owner == null)
                {
                    SetCellValue(r, sz.c1 + ic, cell, true, true);
                }
                else if (owner.CanBeginEdit(r, sz.c1 + ic))
                {
                    // OnBeforeEdit from owner
                    RowColEventArgs ee = new RowColEventArgs(r, sz.c1 + ic);
                    // The cell is skipped when BeforeEdit cancels or the owner's m_al returns
                    // false.
                    owner.OnBeforeEdit(ee);
                    if (!ee.Cancel && owner.m_al(ee))
                    {
                        // actually change (remember we had a new row situation):
                        bool newRow = false;
                        // For the new row the owner's AddNewRowManager is called (m_e, then m_j)
                        // before writing, and m_e again after a successful write.
                        if (owner.Rows[ee.Row].IsNew)
                        {
                            newRow = true;
                            owner.AddNewRowManager.m_e(ee.Row, ee.Col);
                            owner.AddNewRowManager.m_j();
                        }
                        bool dataChangedSuccessfully = false;
                        // Pasted text is looked up in the data map by display value
                        // (GetDisplayValue for multi-column maps) or by the key's text, and the
                        // first matching key is stored. Example: map {1:"Red"} stores 1 for "Red"
                        // or "1". Empty text with no match is written as is; other unmatched text
                        // writes nothing.
                        var dataMap = GetDataMap(ee.Row, ee.Col);
                        if (dataMap != null)
                        {
                            IC1MultiColumnDictionary multiColumnMap = dataMap as IC1MultiColumnDictionary;
                            foreach (var key in dataMap.Keys)
                            {
                                object value = multiColumnMap != null ? multiColumnMap.GetDisplayValue(key) : dataMap[key];
                                if (object.Equals(cell, value) || object.Equals(cell, key.ToString()))
                                {
                                    dataChangedSuccessfully = SetCellValue(ee.Row, ee.Col, key, true, true);
                                    break;
                                }
                            }
                            if (!dataChangedSuccessfully && string.IsNullOrEmpty(cell))
                            {
                                dataChangedSuccessfully = SetCellValue(ee.Row, ee.Col, cell, true, true);
                            }
                        }
                        // Without a map the text is converted to the column type, with the
                        // caller's coerceException.
                        if (dataMap == null)
                            dataChangedSuccessfully = SetCellValue(ee.Row, ee.Col, cell, true, coerceException);

                        // and commit another change if user had pasted a new row
                        if (dataChangedSuccessfully && newRow)
                        {
                            owner.AddNewRowManager.m_e(ee.Row, ee.Col);
                        }

                        // OnAfterEdit from owner
                        owner.OnAfterEdit(ee);
                    }
                }

                // Width grows with the widest row seen, e.g. rows of 3 and 2 fields within range
                // give width 3.
                if (ic + 1 > retSz.Width)
                    retSz.Width = ic + 1;
            }
        }
        return retSz;
    }
    /// <summary>
    /// Recomputes filter visibility for every data row. A row is hidden when any column's active
    /// filter rejects its value; rows that are new, nodes or locked are not filtered, and with
    /// applyFilters false every row counts as passing. Row.Position2 records filter hiding and
    /// EndPosition search hiding, and the layout flag is changed only when the other mechanism is
    /// not hiding the row.
    /// </summary>
    internal void ApplyFilters(bool applyFilters, bool ignoreAccents)
    {
        bool doLayout = false;

        // tricky: use indexer method each time, since
        // applying filter changes visibility (and hence, layout)
        List<bool> firstFilterInColumn = new List<bool>();
        // One flag per column so each column's cached filter value set is cleared once per call,
        // at the first row that reaches it.
        for (int c = 0; c < Columns.Count; c++)
        {
            firstFilterInColumn.Add(true);
        }
        for (int r = Rows.Fixed; r < Rows.Count; r++)
        {
            Row row = Rows[r];
            bool rowVisible = true;

            // Detail rows with a parent are skipped here and updated with their owning row below.
            DetailRow dr = row as DetailRow;
            // skips detail rows hosted by other rows
            if (dr != null && dr.Parent != null)
                continue;

            // only for data rows
            if (applyFilters && !row.IsNew && !row.IsNode && !((RowCol)row).IsLocked)
            {
                for (int c = 0; c < Columns.Count; c++)
                {
                    IC1ColumnFilter activeFilter = Columns[c].ActiveFilter;
                    if (activeFilter != null)
                    {
                        // Clear the cached values when this is the first filter for this column.
                        if (firstFilterInColumn[c])
                        {
                            ConditionFilter columnFilter = activeFilter as ConditionFilter;
                            if (columnFilter != null)
                                columnFilter.ValueSet?.Clear();
                            else
                            {
                                ColumnFilter columnFilter2 = activeFilter as ColumnFilter;
                                if (columnFilter2 != null)
                                    columnFilter2.ConditionFilter.ValueSet?.Clear();
                            }
                            firstFilterInColumn[c] = false;
                        }

                        // The checked display value is used, then mapped through the column's
                        // DataMap so the filter sees the shown value.
                        var dataToFilter = GetCellValue(r, c, true);
                        var dataMap = Columns[c].DataMap;

                        if (dataMap != null && dataToFilter != null)
                            dataToFilter = dataMap[dataToFilter];

                        // Accent folding applies only to string values.
                        if (ignoreAccents && dataToFilter is string)
                            dataToFilter = RemoveDiacritics((string)dataToFilter);

                        if (!activeFilter.Apply(dataToFilter))
                        {
                            rowVisible = false;
                            break;
                        }
                    }
                }
            }

            // Visibility flips only for rows not hidden by search; Position2 is still recorded so
            // search can test it.
            if (row.Visible != rowVisible && !row.EndPosition)
            {
                doLayout = true;
                row.SetFlag(ChangeFlags.Layout, !rowVisible);
            }
            // A detail row takes its owning row's filter state.
            row.Position2 = !rowVisible;
            var dataRow = row as RowWithDetails;
            if (dataRow != null)
            {
                var detailRow = dataRow.DetailRow;
                if (detailRow != null)
                {
                    detailRow.Position2 = !rowVisible;
                    if (detailRow.Visible != rowVisible && !detailRow.EndPosition)
                    {
                        doLayout = true;
                        detailRow.SetFlag(ChangeFlags.Layout, !rowVisible);
                    }
                }
            }
        }

        // update display
        if (doLayout)
        {
            // Fixed and frozen rows are clamped and GridChanged is sent only when some row's
            // visibility changed.
            Rows.ClampFixedAndFrozen();
            this.NotifyChanged(GridChangedTypeEnum.GridChanged);
        }
    }
    /// <summary>
    /// Decomposes to FormD, drops non-spacing marks and recomposes, e.g. "é" becomes "e"; letters
    /// with no decomposition, such as "ø", stay as they are.
    /// </summary>
    private static string RemoveDiacritics(string text)
    {
        text = text.Normalize(NormalizationForm.FormD);
        StringBuilder stringBuilder = new StringBuilder();

        for (int i = 0; i < text.Length; i++)
        {
            if (CharUnicodeInfo.GetUnicodeCategory(text[i]) != UnicodeCategory.NonSpacingMark)
                stringBuilder.Append(text[i]);
        }
        return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }

    /// <summary>
    /// Applies a search phrase to the rows, hiding or showing them,
    /// and optionally counts the matches.
    /// </summary>
    internal SearchHighlighter ApplySearchHighlight(string searchPhrase,
        SearchHighlightMode searchHighlightMode,
        bool ignoreCase, bool ignoreAccents,
        bool collapseUnmatched,
        bool countMatches = false)
    {
        // An empty phrase undoes search hiding and returns null. Otherwise the phrase is parsed
        // into a SearchHighlighter, which is returned, with p_i holding match counts when
        // countMatches is set. Matching is case-insensitive substring search with the invariant
        // culture.
        bool doLayout = false;
        SearchHighlighter p = null;
        if (!string.IsNullOrEmpty(searchPhrase))
        {
            // Parse
            p = new SearchHighlighter(searchPhrase, searchHighlightMode, ignoreCase, ignoreAccents);

            // When p_g is set rows are hidden or shown here; otherwise search hiding is reset and
            // only counting happens.
            if (p.p_g)
            {
                // Replace all col names with colIndexes
                List<KeyValuePair<int, string>> searchWithValues = new List<KeyValuePair<int, string>>();
                List<KeyValuePair<int, string>> notSearchWithValues = new List<KeyValuePair<int, string>>();
                for (int i = 0; i < p.p_d.Count; i++)
                {
                    // Column names in p_d and p_e are turned into indexes; names not found are
                    // dropped.
                    int searchWith = Columns.FindColumnIndex(p.p_d[i].Key, false, 0, false);
                    if (searchWith != -1)
                    {
                        searchWithValues.Add(new KeyValuePair<int, string>(searchWith, p.p_d[i].Value));
                    }
                }
                for (int i = 0; i < p.p_e.Count; i++)
                {
                    int searchWith = Columns.FindColumnIndex(p.p_e[i].Key, false, 0, false);
                    if (searchWith != -1)
                    {
                        notSearchWithValues.Add(new KeyValuePair<int, string>(searchWith, p.p_e[i].Value));
                    }
                }

                // Perform Search
                for (int i = Rows.Fixed; i < Rows.Count; i++)
                {
                    Row row = Rows[i];
                    // With collapseUnmatched only visible rows and rows this search already hid
                    // are tested, so filter-hidden rows stay out of the search.
                    if (!collapseUnmatched || row.Visible || row.EndPosition)
                    {
                        bool matched = true;

                        for (int k = 0; k < searchWithValues.Count; k++)
                        {
                            // A row fails when the text paired with a p_d column is missing from
                            // that cell.
                            if (GetCellText(i, searchWithValues[k].Key).IndexOf(searchWithValues[k].Value, StringComparison.InvariantCultureIgnoreCase) == -1)
                            {
                                matched = false;
                                break;
                            }
                        }
                        if (matched)
                        {
                            for (int k = 0; k < notSearchWithValues.Count; k++)
                            {
                                // A row fails when the text paired with a p_e column is found in
                                // that cell.
                                if (GetCellText(i, notSearchWithValues[k].Key).IndexOf(notSearchWithValues[k].Value, StringComparison.InvariantCultureIgnoreCase) != -1)
                                {
                                    matched = false;
                                    break;
                                }
                            }
                        }

                        // Check for each item in searchWith
                        List<string> searchLeft = new List<string>(p.p_b);
                        // Starts true when p_a is empty, so that check passes.
                        bool atLeastOneAllowed = p.p_a.Count == 0;

                        if (matched)
                        {
                            int lastCol = Columns.Count - 1;
                            if (p.p_h)
                            {
                                // With p_h only visible columns are scanned, so lastCol moves left
                                // to the last visible column, stopping at 0.
                                while (!Columns[lastCol].Visible && lastCol > 0)
                                    lastCol--;
                            }

                            int matchCount = 0;
                            for (int j = Columns.Fixed; j < Columns.Count; j++)
                            {
                                if (!p.p_h || Columns[j].Visible)
                                {
                                    string cellText = GetCellText(i, j); // Get the text

                                    // Check the excluded terms against the cell
                                    for (int k = 0; k < p.p_c.Count; k++)
                                    {
                                        // Any p_c text found in any scanned cell fails the row.
                                        if (cellText.IndexOf(p.p_c[k], StringComparison.InvariantCultureIgnoreCase) != -1)
                                        {
                                            matched = false;
                                            break;
                                        }
                                    }
                                    if (!matched)
                                        break;

                                    // Remove the terms found in this cell
                                    int m = 0;
                                    // Each p_b term found in this cell is removed, so a term can
                                    // be met by any column. Example: terms red and car with cells
                                    // "Red" and "Car 5": after the first cell car is left, after
                                    // the second nothing.
                                    while (m < searchLeft.Count)
                                    {
                                        if (cellText.IndexOf(searchLeft[m], StringComparison.InvariantCultureIgnoreCase) != -1)
                                            searchLeft.RemoveAt(m);
                                        else
                                            m++;
                                    }
                                    // At the last scanned column any term still left means the row
                                    // fails.
                                    if (j == lastCol && searchLeft.Count != 0)
                                    {
                                        // There are still leftover match strings - this is not a complete match!
                                        matched = false;
                                    }
                                    if (!matched)
                                        break;

                                    // Until a p_a term has been seen, every cell is checked for
                                    // one.
                                    if (!atLeastOneAllowed)
                                    {
                                        for (int k = 0; k < p.p_a.Count; k++)
                                        {
                                            if (cellText.IndexOf(p.p_a[k], StringComparison.InvariantCultureIgnoreCase) != -1)
                                            {
                                                atLeastOneAllowed = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (countMatches)
                                    {
                                        // Counts are gathered per cell but kept only if the row
                                        // matches.
                                        matchCount += _HighlightSearch(p, cellText, searchHighlightMode);
                                    }
                                    // With p_a terms present, the row fails if none appeared by
                                    // the last column.
                                    if (j == lastCol && !atLeastOneAllowed)
                                    {
                                        matched = false;
                                    }
                                }
                            }

                            // Only matched rows add to the total.
                            if (matched)
                                p.p_i += matchCount;
                        }

                        // Show/Hide the Row
                        if (row.Visible != matched && !row.Position2)
                        {
                            // A row already hidden by the filter is not toggled; its search state
                            // is still recorded below.
                            doLayout = true;
                            row.SetFlag(ChangeFlags.Layout, !matched);
                        }

                        // Marks rows this search hid so a later search or reset can tell them from
                        // filter-hidden rows.
                        row.EndPosition = !matched;
                    }
                }
            }
            else
            {
                // Resets search hiding before counting.
                doLayout = _AfterSimpleSearch(collapseUnmatched);

                if (countMatches)
                {
                    // Counting here covers every data row and column, hidden ones included.
                    for (int i = Rows.Fixed; i < Rows.Count; i++)
                    {
                        for (int j = Columns.Fixed; j < Columns.Count; j++)
                        {
                            string cellText = GetCellText(i, j); // Get the text
                            p.p_i += _HighlightSearch(p, cellText, searchHighlightMode);
                        }
                    }
                }
            }
        }
        else
        {
            // An empty phrase just undoes search hiding.
            doLayout = _AfterSimpleSearch(collapseUnmatched);
        }

        // update display
        if (doLayout)
        {
            Rows.ClampFixedAndFrozen();
            this.NotifyChanged(GridChangedTypeEnum.GridChanged);
        }

        return p;
    }

    /// <summary>
    /// OnlyFirst gives at most 1: 1 when any p_b term occurs, else 1 when any p_a term occurs. All
    /// counts every occurrence of every term in both lists, overlapping ones too because the next
    /// search starts one character after a hit: "aaa" with "aa" counts 2.
    /// </summary>
    private int _HighlightSearch(SearchHighlighter p, string c, SearchHighlightMode searchHighlightMode)
    {
        int result = 0;
        for (int k = 0; k < p.p_b.Count; k++)
        {
            if (searchHighlightMode == SearchHighlightMode.OnlyFirst)
            {
                if (c.IndexOf(p.p_b[k], StringComparison.InvariantCultureIgnoreCase) == -1)
                    continue;
                else
                {
                    result++;
                    break;
                }
            }
            else if (searchHighlightMode == SearchHighlightMode.All)
            {
                int first = c.IndexOf(p.p_b[k], StringComparison.InvariantCultureIgnoreCase);
                // Go for all
                while (first != -1)
                {
                    result++;
                    first++;
                    first = c.IndexOf(p.p_b[k], first, StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }
        // In OnlyFirst mode a p_b hit already fills the count of 1.
        if (result > 0 && searchHighlightMode == SearchHighlightMode.OnlyFirst)
            return result;

        for (int k = 0; k < p.p_a.Count; k++)
        {
            if (searchHighlightMode == SearchHighlightMode.OnlyFirst)
            {
                if (c.IndexOf(p.p_a[k], StringComparison.InvariantCultureIgnoreCase) == -1)
                    continue;
                else
                {
                    result++;
                    break;
                }
            }
            else if (searchHighlightMode == SearchHighlightMode.All)
            {
                int first = c.IndexOf(p.p_a[k], StringComparison.InvariantCultureIgnoreCase);
                // Go for all
                while (first != -1)
                {
                    result++;
                    first++;
                    first = c.IndexOf(p.p_a[k], first, StringComparison.InvariantCultureIgnoreCase);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Clears the search mark on every data row and shows hidden rows that are not filter-hidden;
    /// with collapseUnmatched only rows the search had hidden are shown. Returns whether any row's
    /// layout flag changed.
    /// </summary>
    private bool _AfterSimpleSearch(bool collapseUnmatched)
    {
        bool doLayout_ = false;
        for (int i = Rows.Fixed; i < Rows.Count; i++)
        {
            Row row = Rows[i];
            if (!row.Visible)
            {
                if (collapseUnmatched)
                {
                    if (row.EndPosition && !row.Position2)
                    {
                        doLayout_ = true;
                        row.SetFlag(ChangeFlags.Layout, false);
                    }
                }
                else
                {
                    if (!row.Position2)
                    {
                        doLayout_ = true;
                        row.SetFlag(ChangeFlags.Layout, false);
                    }
                }
            }
            row.EndPosition = false;
        }
        return doLayout_;
    }

    #endregion

    #region ** data binding

    /// <summary>
    /// The data-binding helpers go through the DataSource getter, so an active edit on the owner is
    /// handled first; ?. covers a null binder.
    /// </summary>
    internal void AttachDataSource(C1FlexGridBase grid, object dataSource, string dataMember)
    {
        DataSource?.SetDataSourceAndMember(grid, dataSource, dataMember);
    }

    internal object GetDataSource()
    {
        return DataSource?.GetDataSource();
    }

    internal void SetDataSource(C1FlexGridBase grid, object dataSource)
    {
        DataSource?.BindDataSource(grid, dataSource);
    }

    internal string GetBindingMember()
    {
        GridDataBinder binder = DataSource;
        // An empty string stands for no binding member.
        string member = binder == null ? null : binder.GetBindingMember().BindingMember;
        return member ?? string.Empty;
    }

    internal void SetDataMember(C1FlexGridBase grid, string dataMember)
    {
        DataSource?.SetBindingMember(grid, dataMember);
    }

    internal void SetBoundFlag(C1FlexGridBase grid, bool value)
    {
        DataSource?.Rebind(grid, value);
    }

    /// <summary>
    /// Bound means the binder has an ItemManager; the binder object itself exists from
    /// InitializeDefaults on.
    /// </summary>
    internal bool IsBound()
    {
        return DataSource?.ItemManager != null;
    }

    /// <summary>
    /// Bound grids outside virtual mode hand off to the binder's ThrowNotSupported; other grids do
    /// nothing.
    /// </summary>
    internal void RefreshDataSource()
    {
        if (!VirtualMode && IsBound())
        {
            DataSource.ThrowNotSupported();
        }
    }

    #endregion

    #region ** aggregate functions

    /// <summary>
    /// Gets or sets subtotal positions.
    /// </summary>
    internal SubtotalPositionEnum SubtotalPlacement
    {
        get
        {
            return SubtotalPosition;
        }
        // Changing the position first removes all existing node and footer rows through the Clear
        // path, so no group rows stay in the old place; groups must be built again.
        set
        {
            if (SubtotalPosition != value)
            {
                this.CalculateSubtotals(AggregateEnum.Clear, 0, 0, 0, 0, null, AggregateFlags.None, ChangeFlags.Sorting | ChangeFlags.Scrolling);
                SubtotalPosition = value;
            }
        }
    }

    /// <summary>
    /// Ranges share one tally. With more than one range, visited cells are recorded so a cell in
    /// overlapping ranges counts once; a range with a negative column returns 0 at once, even after
    /// others were tallied.
    /// </summary>
    internal decimal GetAggregate(AggregateEnum type, IList<CellRange> rngs, AggregateFlags flags)
    {
        GridTally tally = default(GridTally);
        List<Point> calculatedCells = null;
        if (rngs.Count > 1)
            calculatedCells = new List<Point>();

        foreach (CellRange rng in rngs)
        {
            if (rng.LeftCol < 0 || rng.RightCol < 0)
                return 0;
            tally = TallyCell(type, rng, flags, tally, calculatedCells);
        }
        return tally.Value(type);
    }

    /// <summary>
    /// Single-range form without overlap tracking; a negative column gives 0.
    /// </summary>
    internal decimal GetRangeAggregate(AggregateEnum type, CellRange rng, AggregateFlags aggFlags)
    {
        if (rng.LeftCol < 0 || rng.RightCol < 0)
        {
            return 0;
        }
        GridTally tally = TallyCell(type, rng, aggFlags, default(GridTally), null);
        return tally.Value(type);
    }

    /// <summary>
    /// A negative row bound means all data rows, counting only selected ones. ExcludeNodes skips
    /// node, locked and detail rows; both hidden flags skip invisible rows and ExcludeHiddenCells
    /// also invisible columns; ExcludeCollapsedCells skips collapsed rows.
    /// </summary>
    private GridTally TallyCell(AggregateEnum type, CellRange rng, AggregateFlags flags, GridTally tally, List<Point> calculatedCells)
    {
        int fromRow = rng.TopRow;
        int toRow = rng.BottomRow;
        int fromCol = rng.LeftCol;
        int toCol = rng.RightCol;
        bool selected = false;

        if (fromRow < 0 || toRow < 0)
        {
            fromRow = Rows.Fixed;
            toRow = Rows.Count - 1;
            selected = true;
        }

        bool aggregateDates = (flags & AggregateFlags.AggregateDates) != 0;
        bool aggregateBooleans = (flags & AggregateFlags.AggregateBooleans) != 0;
        bool excludeNodes = (flags & AggregateFlags.ExcludeNodes) != 0;
        bool hideRows = (flags & AggregateFlags.ExcludeHiddenRows) != 0;
        bool hideCells = (flags & AggregateFlags.ExcludeHiddenCells) != 0;
        bool hideSubs = (flags & AggregateFlags.ExcludeCollapsedCells) != 0;

        for (int r = fromRow; r <= toRow; r++)
        {
            var row = Rows[r];
            if (selected && !row.Selected)
                continue;
            if (excludeNodes && (row.IsNode || ((RowCol)row).IsLocked || row is DetailRow))
                continue;
            if ((hideCells || hideRows) && !row.Visible)
                continue;
            if (hideSubs && row.IsCollapsed)
                continue;

            for (int c = fromCol; c <= toCol; c++)
            {
                if (hideCells && !Columns[c].Visible)
                    continue;

                // Point holds the row in X and the column in Y; the lookup scans the whole list
                // for each cell.
                if (calculatedCells != null && calculatedCells.Any(cell => cell.X == r && cell.Y == c))
                    continue;

                // get cell value:
                object cc = GetCellValue(r, c);

                // look for special cases (only affects these types if a flag is set):
                if (aggregateDates)
                {
                    // With AggregateDates only DateTime and TimeSpan values count, as ticks; this
                    // flag wins over AggregateBooleans.
                    if (cc is DateTime)
                    {
                        tally.Tally(type, (double)((DateTime)cc).Ticks);
                    }
                    else if (cc is TimeSpan)
                    {
                        tally.Tally(type, (double)((TimeSpan)cc).Ticks);
                    }
                }
                else if (aggregateBooleans)
                {
                    // With AggregateBooleans only bools count, as 1 or 0, so Sum over three true
                    // and one false gives 3.
                    if (cc is bool)
                        tally.Tally(type, ((bool)cc) ? 1 : 0);
                }
                else
                {
                    // Without either flag the raw value goes to the tally.
                    tally.Tally(type, cc);
                }

                if (calculatedCells != null)
                    calculatedCells.Add(new Point(r, c));
            }
        }

        return tally;
    }

    /// <summary>
    /// Creates group rows based on the content of a range of columns,
    /// and optionally adds a subtotal to each group row.
    /// </summary>
    /// <param name="type"><see cref="AggregateEnum"/> of aggregate function to perform.</param>
    /// <param name="groupLevel">Outline level of this set of groups.</param>
    /// <param name="groupFrom">First column used to detect groups.</param>
    /// <param name="groupTo">Last column used to detect groups.</param>
    /// <param name="totalOn">Column used to compute aggregates.</param>
    internal void CalculateSubtotals(AggregateEnum type, int groupLevel, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags flags = AggregateFlags.None, ChangeFlags rowFlags = ChangeFlags.Sorting | ChangeFlags.Scrolling)
    {
        // Builds group rows at groupLevel: consecutive data rows with equal values in
        // groupFrom..groupTo form a group, and InsertOutlineRow adds or reuses its header. Clear
        // removes all node and footer rows instead. All work runs in an update batch, and the
        // finally block clamps frozen rows and ends it, also after the early return.
        try
        {
            // block updates until finished
            UpdateLevel++;

            if (type == AggregateEnum.Clear)
            {
                for (int r = Rows.Fixed; r < Rows.Count; r++)
                {
                    if (Rows[r].IsNode || ((RowCol)Rows[r]).IsLocked)
                    {
                        Rows.RemoveRowAt(r, false);
                        // Steps back so the row that moved into this index is checked too.
                        r--;
                    }
                }
                return;
            }

            if (ForcedLayout)
                ForcedLayout = false;

            // if group spec'd is bad, throw exception
            if (IsColumnOutOfRange(groupFrom) || IsColumnOutOfRange(groupTo) || groupFrom > groupTo)
            {
                // Both -1 is allowed and means one group over all data rows; any other bad column
                // spec throws.
                if (!(groupFrom == -1 && groupTo == -1))
                {
                    throw new ArgumentException(Strings.Errors.InvalidParamInSubtotalCall, "groupFrom, groupTo");
                }
            }

            // bad total
            if (type != AggregateEnum.None && IsColumnOutOfRange(totalOn))
            {
                throw new ArgumentException(Strings.Errors.InvalidParamInSubtotalCall, "totalOn");
            }

            int lastSubtotalRow = -1;

            decimal sum = 0;
            // Percent needs the grand total first: sum of totalOn over visible non-node data rows,
            // with date and TimeSpan columns summed as ticks.
            if (type == AggregateEnum.Percent && totalOn >= 0 && totalOn < Columns.Count)
            {
                AggregateFlags f = AggregateFlags.ExcludeNodes | flags;
                Type colType = Columns[totalOn].DataType;
                if (colType == typeof(DateTime) || colType == typeof(TimeSpan))
                    f |= AggregateFlags.AggregateDates;
                f |= AggregateFlags.ExcludeHiddenRows;

                CellRange rng = new CellRange(this, Rows.Fixed, totalOn, Rows.Count - 1, totalOn);
                sum = GetRangeAggregate(AggregateEnum.Sum, rng, f);
            }

            int firstRow = -1, lastRow = -1, rowsInGroup = 0;

            for (int r = Rows.Fixed; r < Rows.Count; r++)
            {
                // Node, new, footer and detail rows do not join groups, nor do hidden rows under
                // ExcludeHiddenRows.
                Row rowToSubtotal = Rows[r];

                // Exclude node rows, new row, footer rows and detail rows
                if (rowToSubtotal.IsNode || rowToSubtotal.IsNew ||
                    ((RowCol)rowToSubtotal).IsLocked ||
                    rowToSubtotal is DetailRow)
                    continue;

                // Check ExcludeHiddenRows
                if ((flags & AggregateFlags.ExcludeHiddenRows) != 0
                    && !rowToSubtotal.Visible)
                    continue;

                // The current row is counted here and taken back off below if it starts a new
                // group, so the count covers only the closing group.
                rowsInGroup++;

                bool newGroup = false;

                if (groupFrom == -1 && groupTo == -1)
                {
                    // insert one group row around all the rows
                    if (r == Rows.Fixed)
                    {
                        // The single group is opened only when the first data row is not skipped;
                        // otherwise no group is made.
                        firstRow = Rows.Fixed;
                        lastRow = Rows.Count - 1;
                        newGroup = true;
                    }
                }
                else if (lastRow > -1 && lastRow != r)
                {
                    for (int col = groupFrom; col <= groupTo && !newGroup; col++)
                    {
                        // get current value, and value from the last row of the group
                        var valCur = GetCellValue(r, col);
                        var valLst = GetCellValue(lastRow, col);

                        if (((RowCol)Rows[r]).IsLocked)
                        {
                            firstRow = r - 1;
                        }
                        newGroup = !((RowCol)Rows[r]).IsLocked && CompareValues(valCur, valLst) != 0 ||
                                   (r - 1 >= 0 && Rows[r - 1].IsNode && Rows[r - 1].Node.Level <= groupLevel);
                        if (newGroup)
                            rowsInGroup--;
                    }
                }

                // found a new group - close the previous one
                if (newGroup)
                {
                    Rows.RefreshRowIndexes(lastSubtotalRow + 1, lastRow);
                    // Continues after the inserted row. Example, groups above: rows 1–3 form a
                    // group and row 4 differs; the header goes in at 1, old row 4 moves to 5, and
                    // the return of 4 plus the loop's r++ gives 5, which opens the next group. A
                    // reused header returns 3, so the loop looks at row 4 again.
                    lastSubtotalRow = r = InsertOutlineRow(type, groupLevel, groupFrom, groupTo, totalOn, caption, firstRow, lastRow,
                        sum, rowsInGroup, rowFlags);
                    rowsInGroup = 0;
                    firstRow = lastRow = -1;
                }
                else
                {
                    // extend this group to include this row
                    if (firstRow < 0)
                    {
                        firstRow = r;
                    }
                    lastRow = r;
                }
            }

            // Closes the last open group.
            if (lastRow >= 0)
            {
                Rows.RefreshRowIndexes(lastSubtotalRow + 1, lastRow);
                InsertOutlineRow(type, groupLevel, groupFrom, groupTo, totalOn, caption, firstRow, lastRow, sum, rowsInGroup, rowFlags);
            }
        }
        finally
        {
            Rows.ClampFixedAndFrozen();
            UpdateLevel--;
        }
    }

    /// <summary>
    /// Inserts a new subtotal row into the grid data and fills its cells with aggregate data.
    /// </summary>
    /// <returns>Index of the row where the search for the next group continues.</returns>
    private int InsertOutlineRow(AggregateEnum type, int groupLevel,
        int groupFrom, int groupTo, int totalOn, string caption, int firstRow, int lastRow, decimal sum, int rowsInGroup,
        ChangeFlags rowFlags = ChangeFlags.Sorting | ChangeFlags.Scrolling)
    {
        // Above: the header goes in at firstRow, moved up past node rows of this level or deeper.
        // Below: after lastRow, moved up past new rows and such node rows, then down past deeper
        // node rows. An existing node of exactly this level at that spot is reused rather than
        // added.
        bool subtotRowOnTop = SubtotalPosition == SubtotalPositionEnum.AboveData;
        int subtotalRow = subtotRowOnTop ? firstRow : lastRow + 1;

        if (subtotRowOnTop)
        {
            // move above the node rows of the same or deeper level
            while (subtotalRow > 0 && Rows[subtotalRow - 1].IsNode && Rows[subtotalRow - 1].NodeLevel >= groupLevel)
            {
                subtotalRow--;
            }
        }
        else
        {
            // move above the new rows
            while (subtotalRow > 0 && Rows[subtotalRow - 1].IsNew)
            {
                subtotalRow--;
            }
            // move above the node rows of the same or deeper level
            while (subtotalRow > 0 && Rows[subtotalRow - 1].IsNode && Rows[subtotalRow - 1].NodeLevel >= groupLevel)
            {
                subtotalRow--;
            }
            // skip the node rows of deeper levels
            while (subtotalRow < Rows.Count && Rows[subtotalRow].IsNode && Rows[subtotalRow].NodeLevel > groupLevel)
            {
                subtotalRow++;
            }
        }

        bool rowExists = subtotalRow < Rows.Count && Rows[subtotalRow].IsNode && Rows[subtotalRow].NodeLevel == groupLevel;

        int styleLevel = groupLevel;
        if (styleLevel < -1) styleLevel = -1;
        // Style level is clamped to -1..5, e.g. level 8 uses Subtotal0+5.
        if (styleLevel > 5) styleLevel = 5;
        CellStyle outlineStyle = CellStyles[CellStyleEnum.Subtotal0 + styleLevel];

        // Calculate aggregates
        var aggregates = new Dictionary<int, object>();
        // totalOn gets the requested aggregate (null for None). Other columns get their own
        // Aggregate, or else their GroupExpression result, over firstRow..lastRow.
        aggregates[totalOn] = ComputeAggregateDefault(type, totalOn, firstRow, lastRow, sum);
        for (int i = 0; i < Columns.Count; i++)
        {
            var aggregate = Columns[i].Aggregate;
            if (!aggregates.ContainsKey(i) && aggregate != AggregateEnum.None)
            {
                aggregates[i] = ComputeAggregateDefault(aggregate, i, firstRow, lastRow, sum);
            }
            else if (!string.IsNullOrEmpty(Columns[i].GroupExpression))
            {
                aggregates[i] = Highlight.CreateGroupData(new Dictionary<string, object>(), Columns[i].GroupExpression, firstRow, lastRow);
            }
        }

        // Subtotal event
        SubtotalEventArgs ee = new SubtotalEventArgs(type, groupLevel, groupFrom, groupTo, totalOn, caption,
            subtotalRow, !rowExists, firstRow,
            lastRow,
            aggregates[totalOn], outlineStyle);
        // Handlers may cancel, in which case nothing is changed and lastRow is returned; they can
        // also replace the style, caption and totalOn value.
        _owner.OnBeforeSubtotal(ee);
        if (ee.Cancel)
            return lastRow; // Don't do anything

        // Update
        Subtotals.m_a(firstRow, lastRow);
        outlineStyle = ee.Style;
        caption = ee.Caption;
        aggregates[totalOn] = ee.AggregateValue;

        // Insert the row
        if (!rowExists)
        {
            // The new row is read-only; rows are refreshed, it is linked to its parent node when
            // nested, and it takes the data and node rows under it as children.
            Row newRow = Rows.InsertRowWithOptions(subtotalRow, false, rowFlags, groupLevel);
            newRow.AllowEditing = false;

            if (subtotRowOnTop)
                Rows.Update(subtotalRow, lastRow + 1);
            else
                Rows.Update(firstRow, subtotalRow);

            if (groupLevel > 0)
            {
                newRow.Node.UpdateParentAt(newRow.ResolveIndex(true));
            }

            foreach (Node child in newRow.Node.GetChildNodes(newRow.ResolveIndex(true)))
            {
                newRow.AddChild(child.Row);
            }
            Rows.IsDirty = false;
            newRow.Style = outlineStyle;
        }
        else
        {
            // Just set its style
            Rows[subtotalRow].Style = outlineStyle;
        }

        // Put aggregates
        foreach (int i in aggregates.Keys)
        {
            // Null aggregates are not written; values are stored without conversion.
            if (aggregates[i] != null)
                SetCellValue(subtotalRow, i, aggregates[i], false, true);
        }

        // Add the group caption
        if (!rowExists)
        {
            // Caption data comes from the nearest data row: below the header for groups above,
            // above it for groups below.
            int prevRow = subtotalRow;
            if (subtotRowOnTop)
            {
                // Go down until we find a row that is not a node row
                while (prevRow < Rows.Count - 1 && Rows[prevRow].IsNode)
                {
                    prevRow++;
                }
            }
            else
            {
                // Go up until we find a row that is not a node row
                while (prevRow > Rows.Fixed && Rows[prevRow].IsNode)
                {
                    prevRow--;
                }
            }

            if (caption == null)
            {
                // Without a caption the group columns' values are copied into the header.
                if (groupFrom > -1)
                {
                    // copy the group values from the data row
                    for (int col = groupFrom; col <= groupTo; col++)
                    {
                        SetCellValue(subtotalRow, col, GetCellValue(prevRow, col), false, true);
                    }
                }
            }
            else if (!IsColumnOutOfRange(_tree.Column))
            {
                if (groupFrom > -1)
                {
                    // {0} takes the group column's text, {0: with a format takes its raw value.
                    if (caption.IndexOf("{0}") > -1)
                    {
                        caption = string.Format(CultureInfo.CurrentCulture, caption, GetCellText(prevRow, groupTo));
                    }
                    else if (caption.IndexOf("{0:") > -1)
                    {
                        caption = string.Format(CultureInfo.CurrentCulture, caption, GetCellValue(prevRow, groupTo));
                    }
                    if (caption.IndexOf('{') > -1)
                    {
                        string groupValue = GetCellText(prevRow, groupTo);
                        Column outlineColumn;
                        string columnName;

                        // use the fallback texts when the group value is empty
                        if (string.IsNullOrEmpty(groupValue) && FallbackTexts != null && FallbackTexts.Length != 0)
                        {
                            object value = GetCellValue(prevRow, groupTo);
                            int index = value == null || value is DBNull ? 0 : 1;
                            groupValue = FallbackTexts[index % FallbackTexts.Length];
                        }
                        outlineColumn = Columns[groupTo];
                        columnName = outlineColumn.Caption;
                        if (Binder.IsEditable)
                        {
                            if (!string.IsNullOrEmpty(outlineColumn.Name))
                            {
                                columnName = Binder.GetFieldCaption(outlineColumn.Name);
                            }
                            // In an editable multi-row layout the count is divided by the layout's
                            // rows per record, e.g. 12 rows with RowCount 3 gives 4.
                            if (Binder.RowCount > 1)
                            {
                                rowsInGroup /= Binder.RowCount;
                            }
                        }
                        // E.g. "{name}: {value} ({count})" with column caption City, text Paris
                        // and 1234 rows gives "City: Paris (1,234)" in an en-US culture. With
                        // groupFrom -1 the caption is stored unformatted.
                        caption =
                            caption.Replace("{name}", columnName).
                                Replace("{value}", groupValue).
                                Replace("{count}", rowsInGroup.ToString("N0"));
                    }
                }
                SetCellValue(subtotalRow, _tree.Column, caption, false, true);
            }
        }

        _owner.OnAfterSubtotal(ee);
        // Returns where the caller resumes, see CalculateSubtotals.
        if (!rowExists)
            return lastRow + 1;
        return lastRow;
    }

    /// <summary>
    /// Checks whether a row is inside a collapsed node, and marks it if so.
    /// </summary>
    /// <param name="row">Row to check.</param>
    internal bool IsInCollapsedNode(Row row)
    {
        // Footer rows and a false Tree.p_a give false. Otherwise the row's node ancestors are
        // walked upward; at the first collapsed one the Grouping flag is set on the row and true
        // is returned. The flag is not cleared when nothing is collapsed.
        if (((RowCol)row).IsLocked || !Tree.p_a)
            return false;

        bool groupCollapsed = false;
        Node node = row.IsNode ? (row.IsReadOnly != null ? row.IsReadOnly.Node : row.Node.GetNode(NodeTypeEnum.Parent)) : row.Node;
        Node parentNode;

        while (node != null)
        {
            groupCollapsed = node.Row.IsCollapsed || node.Collapsed;
            if (groupCollapsed)
            {
                row.flags |= ChangeFlags.Grouping;
                break;
            }

            // Keep looking higher for the parent
            parentNode = node.Row.IsReadOnly != null ? node.Row.IsReadOnly.Node : node.GetNode(NodeTypeEnum.Parent);
            node = parentNode;
        }
        return groupCollapsed;
    }

    /// <summary>
    /// Appends a footer row. For each aggregate definition mapped to a column it computes an
    /// aggregate over all data rows, or evaluates an expression given the values of the definitions
    /// before it by column name, formats it with the caption and stores it. Returns the row's
    /// index, or -1 if it cannot be found.
    /// </summary>
    internal int AddFooterRow(FooterDescription footerDescription, string caption, int footerRows)
    {
        int lnFooterRow = Rows.Count;

        Dictionary<int, object> values = new Dictionary<int, object>();
        Dictionary<string, object> variables = new Dictionary<string, object>();
        if (Rows.Count > 0)
        {
            foreach (AggregateDefinition aggDef in footerDescription.Aggregates)
            {
                Column column = _owner.Footers.m_b(aggDef);
                if (column == null)
                    continue;

                object aggregateObject = "";
                if (aggDef.Aggregate == AggregateEnum.None)
                {
                    // Evaluate the expression
                    if (!_owner.IsInDesignMode() && !string.IsNullOrEmpty(aggDef.Expression))
                        aggregateObject = EditController.CreateFooterData(variables, aggDef.Expression);
                }
                else if (Rows.Fixed < Rows.Count)
                    aggregateObject = ComputeAggregate(aggDef.Aggregate, aggDef.AggregateFlags, column.Index, Rows.Fixed, Rows.Count - 1, 0);
                else if (aggDef.Aggregate == AggregateEnum.Count || aggDef.Aggregate == AggregateEnum.CountDistinct)
                    aggregateObject = 0;

                // Format caption
                var captionWithoutFormat = aggDef.Caption.Contains("{") ? aggDef.Caption : aggDef.Caption + "{0}";
                // Try to format the aggregate object
                try
                {
                    // A bad format string is ignored and the unformatted value kept.
                    aggregateObject = string.Format(captionWithoutFormat, aggregateObject);
                }
                catch
                {
                }
                // Store
                values[column.Index] = aggregateObject;
                variables[column.Name] = aggregateObject;
            }
        }

        // Insert the footer row
        Rows.IsDirty = true;
        Row row = Rows.InsertRowWithOptions(lnFooterRow, false, ChangeFlags.Formatting, -1);
        // The row's real index is looked up because insertion may put it somewhere other than the
        // requested position.
        lnFooterRow = Rows.ItemList.IndexOf(row);

        row.AllowEditing = false;

        // Put aggregates or expressions
        if (lnFooterRow > -1)
        {
            foreach (int c in values.Keys)
            {
                if (values[c] != null)
                    SetCellValue(lnFooterRow, c, values[c], false, true);
            }
        }

        // Put the caption into the first cell
        if (lnFooterRow > -1 && !string.IsNullOrEmpty(caption) && Columns.Count > 0)
            SetCellValue(lnFooterRow, 0, caption, false, true);
        return lnFooterRow;
    }

    /// <summary>
    /// Returns null for None. Date and TimeSpan columns aggregate as ticks. Percent is this range's
    /// sum over totalSum times 100, e.g. 25 of 200 gives 12.5, or 0 when totalSum is 0.
    /// </summary>
    internal object ComputeAggregate(AggregateEnum aggr, AggregateFlags flags,
        int totalOn, int fromRow, int toRow, decimal totalSum)
    {
        object aggregateObject = null;

        if (aggr != AggregateEnum.None)
        {
            var cr = new CellRange(this, fromRow, totalOn, toRow, totalOn);

            bool isDate = Columns[totalOn].DataType == typeof(DateTime);
            bool isTimeSpan = Columns[totalOn].DataType == typeof(TimeSpan);
            if (isDate || isTimeSpan)
                flags |= AggregateFlags.AggregateDates;

            if (aggr == AggregateEnum.Percent)
            {
                aggregateObject = totalSum != 0 ? GetRangeAggregate(AggregateEnum.Sum, cr, flags) / totalSum * 100 : 0m;
            }
            else
            {
                aggregateObject = GetRangeAggregate(aggr, cr, flags);
                if (isDate)
                {
                    if (aggr == AggregateEnum.Max || aggr == AggregateEnum.Min || aggr == AggregateEnum.Std)
                    {
                        // Max, Min and Std on date columns become DateTime again; Convert rounds
                        // the decimal to whole ticks.
                        aggregateObject = new DateTime((long)Convert.ChangeType(aggregateObject, typeof(long)));
                    }
                }

                if (isTimeSpan)
                {
                    if (aggr == AggregateEnum.Sum || aggr == AggregateEnum.Max || aggr == AggregateEnum.Min || aggr == AggregateEnum.Std)
                    {
                        // Sum, Max, Min and Std on TimeSpan columns become TimeSpan again; other
                        // results stay decimal.
                        aggregateObject = new TimeSpan((long)Convert.ChangeType(aggregateObject, typeof(long)));
                    }
                }
            }
        }

        return aggregateObject;
    }

    internal object ComputeAggregateDefault(AggregateEnum aggr,
        int totalOn, int fromRow, int toRow, decimal totalSum)
    {
        // Default flags leave out node and footer rows and hidden rows.
        AggregateFlags aggFlags = AggregateFlags.ExcludeNodes | AggregateFlags.ExcludeHiddenRows;
        return ComputeAggregate(aggr, aggFlags, totalOn, fromRow, toRow, totalSum);
    }

    internal int GetSubtotalFlags(int r, int c)
    {
        // Bit 1 is set when the adjacent row on the data side is a plain data row, bit 2 when this
        // row is a node with a first child. Example, groups above: a node row whose next row is
        // data and which has children gives 3.
        int flags = 0;
        if (SubtotalPosition == SubtotalPositionEnum.AboveData)
        {
            // The last row gets 0.
            if (r >= Rows.Count - 1)
                return 0;
            if (!Rows[r + 1].IsNode && !((RowCol)Rows[r + 1]).IsLocked)
                flags |= 1;
        }
        else
        {
            // Groups below: the last row and rows at or above Rows.Fixed get 0; the check reads
            // row r-1's IsNode and row r+1's IsLocked.
            if (r >= Rows.Count - 1 || r <= Rows.Fixed)
                return 0;
            if (!Rows[r - 1].IsNode && !((RowCol)Rows[r + 1]).IsLocked)
                flags |= 1;
        }
        if (Rows[r].IsNode && Rows[r].Node.GetNode(NodeTypeEnum.FirstChild) != null)
            flags |= 2;
        return flags;
    }
    #endregion

    #region ** misc

    /// <summary>
    /// The custom Comparer, when set, replaces the default comparison for FindRow(object) and for
    /// group breaks in CalculateSubtotals.
    /// </summary>
    internal int CompareValues(object value1, object value2)
    {
        if (Comparer == null)
            return C1.Win.FlexGrid.Util.Types.Compare(value1, value2);
        return Comparer.Compare(value1, value2);
    }

    #endregion
}
