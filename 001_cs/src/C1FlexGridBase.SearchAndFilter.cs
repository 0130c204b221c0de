using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ILocalizationProvider, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        internal class ColumnSortState : IReadOnlyList<Column>
        {
            private C1FlexGridBase owner;
            public ColumnSortState(C1FlexGridBase owner)
            {
                this.owner = owner;
            }

            private List<Column> items = new List<Column>();

            public Column FindByIndex(int index)
            {
                return items.FirstOrDefault(x => x.Index == index);
            }

            public void Update(IEnumerable<int> indexes, SortFlags? order = null)
            {
                RemoveAll();
                if (order == SortFlags.None)
                {
                    return;
                }

                AddIndexes(indexes);

                if (order == SortFlags.UseColSort)
                {
                    Remove(indexes.Where(col => owner.Cols[col].Sort == SortFlags.None));
                }
            }

            public void AddColumn(Column col)
            {
                if (items.IndexOf(col) < 0)
                {
                    items.Add(col);
                }
            }

            public void AddIndexes(IEnumerable<int> indexes)
            {
                if (indexes == null)
                {
                    return;
                }

                foreach (var index in indexes)
                {
                    AddColumn(owner.Cols[index]);
                }
            }

            public void RemoveUnindexed()
            {
              items.Where(x => x.Index == -1).ToList().ForEach(x => Remove(x));
            }

            public void Remove(int colIndex)
            {
                Remove(FindByIndex(colIndex));
            }

            public void Remove(Column col)
            {
                if (col == null)
                {
                    return;
                }

                var d = owner.FindGroupDescription(col.Name);
                if (d != null)
                {
                    // only column group descriptions are removed
                    if (!(d is ColumnGroupDescription))
                    {
                        return;
                    }

                    if (!owner.ColorConverter)
                    {
                        owner.GroupDescriptions.Remove(d);
                    }
                }

                items.Remove(col);
            }

            public void Remove(IEnumerable<int> indexes)
            {
                if (indexes == null)
                {
                    return;
                }

                foreach (var index in indexes)
                {
                    Remove(index);
                }
            }

            public void RemoveAll()
            {
                if (owner.ColorConverter)
                {
                    items.Clear();
                    return;
                }

                foreach (var col in items.ToArray())
                {
                    Remove(col.Index);
                }
            }

            public int IndexOfColumn(Column col)
            {
                return items.IndexOf(col);
            }

            #region IReadOnlyList

            public Column this[int index] => items[index];

            public int Count => items.Count;

            public IEnumerator<Column> GetEnumerator()
            {
                return items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return items.GetEnumerator();
            }

            #endregion IReadOnlyList
        }
        #region Search and Filter

        [C1Description("NewRowWatermark", "Gets or sets a string that is displayed over the new row template.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        public string NewRowWatermark
        {
            get
            {
                return clipboardFormatText;
            }
            set
            {
                if (value != NewRowWatermark)
                {
                    clipboardFormatText = value;
                    Invalidate();
                }
            }
        }

        [C1Description("ClipboardCopyMode", "Gets or sets what parts of the grid are copied to the clipboard.")]
        [C1Category("Behavior")]
        [DefaultValue(ClipboardCopyModeEnum.DataOnly)]
        public ClipboardCopyModeEnum ClipboardCopyMode
        {
            get
            {
                return clipboardCopyMode;
            }
            set
            {
                clipboardCopyMode = value;
            }
        }

        /// <summary>
        /// Copies the selection to the clipboard.
        /// </summary>
        public void Copy()
        {
            var str = Rows != null && Rows.Selected.Count > 0 ? styleSet.GetClipText(ClipboardCopyMode, true) : styleSet.GetRangesClipText(GetSelectedCellRanges(), ClipboardCopyMode, true, false);
            Clipboard.SetDataObject(str + "\r\n");
        }

        /// <summary>
        /// Copies the selection to the clipboard and clears the selected cells.
        /// </summary>
        public void Cut()
        {
            if (GetSelectedCellRanges().Count > 1)
            {
                return;
            }

            Copy();
            Selection.Clear();
        }

        /// <summary>
        /// Pastes the clipboard contents starting at the current cell position.
        /// </summary>
        public void Paste()
        {
            var data = Clipboard.GetDataObject();
            if (data == null || !data.GetDataPresent(typeof(string)))
            {
                return;
            }

            var pastestr = (string)data.GetData(typeof(string));
            if (pastestr.EndsWith("\r\n"))
            {
                pastestr = pastestr.Substring(0, pastestr.Length - 2);
            }

            var range = GetCellRange(this.Row, this.Col, Rows.Count - 1, Cols.Count - 1);
            var size = PasteClipData(range, pastestr, true, false, false, false);

            int newRow = Math.Min(Rows.Count - 1, this.Row + ((size.Height > 0) ? size.Height - 1 : 0));
            int newCol = Math.Min(Cols.Count - 1, this.Col + ((size.Width > 0) ? size.Width - 1 : 0));
            Select(Row, Col, newRow, newCol, false);
        }


        [C1Description("AllowFiltering", "Gets or sets whether the user is allowed to filter the data.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AllowFiltering
        {
            get
            {
                return filters.FiltersEnabled;
            }
            set
            {
                filters.FiltersEnabled = value;
            }
        }

        [C1Description("IgnoreDiacritics", "Gets or sets whether the filter should ignore diacritics (accents).")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool IgnoreDiacritics
        {
            get
            {
                return filters.FilterEditorEnabled;
            }
            set
            {
                filters.FilterEditorEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the current search state.
        /// </summary>
        /// <remarks>You can use this property to save the contents of the search string so you can restore the search later.
        /// </remarks>
        [C1Description("SearchDefinition", "Represents an XML string containing the current search state.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string SearchDefinition
        {
            get
            {
                return searchDefinition;
            }
            set
            {
                if (value != searchDefinition)
                {
                    ParseSearchDefinition(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets an XML string containing the current filter state.
        /// </summary>
        /// <remarks>You can use this property to save the filters set by the user so you can
        /// apply them to the grid later.</remarks>
        [C1Description("FilterDefinition", "Gets or sets an XML string containing the current filter state.")]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        public string FilterDefinition
        {
            get
            {
                return filters.SaveFilters();
            }
            set
            {
                filters.LoadFilters(value);
            }
        }

        /// <summary>
        /// Applies the current filters to the grid.
        /// </summary>
        public void ApplyFilters()
        {
            CancelEventArgs cea = new CancelEventArgs();
            OnBeforeFilter(cea);
            if (!cea.Cancel)
            {
                styleSet.ApplyFilters(AllowFiltering, IgnoreDiacritics);
                OnAfterFilter(EventArgs.Empty);
            }
            Invalidate();
            UpdateFooters();
        }

        /// <summary>
        /// Begins editing the filter for the specified column.
        /// </summary>
        /// <param name="col">Column to edit.</param>
        public void EditFilter(int col)
        {
            ShowCell(-1, col);
            HitTestInfo ht = new HitTestInfo(0, 0, 0, col, HitTestTypeEnum.FilterIcon, false);
            filters.ShowFilterEditor(ht);
        }

        /// <summary>
        /// Begins editing the filter for the specified column.
        /// </summary>
        /// <param name="col">Column to edit.</param>
        public void EditFilter(Column col)
        {
            EditFilter(col.Index);
        }

        /// <summary>
        /// Clear the filter for the specified column.
        /// </summary>
        /// <param name="col">Column to edit.</param>
        public void ClearFilter(int col)
        {
            ClearFilter(Cols[col]);
        }

        /// <summary>
        /// Clear the filter for the specified column.
        /// </summary>
        /// <param name="col"></param>
        public void ClearFilter(Column col)
        {
            col.Filter.Reset();
            ApplyFilters();
        }

        /// <summary>
        /// Clear the filter for all columns of the grid.
        /// </summary>
        public void ClearFilter()
        {
            foreach (Column col in Cols)
            {
                col.Filter.Reset();
            }
            ApplyFilters();
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells, filters rows that don't match the search.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlight">Highlight cells that contain the search string.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        /// <param name="onlyVisibleColumns">Gets or sets a value indicating whether the grid will search only in visible columns.</param>
        /// <param name="onlyVisibleRows">Gets or sets a value indicating whether the grid will search only in visible rows.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, filter, onlyVisibleColumns, onlyVisibleRows);
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells, filters rows that don't match the search.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlightMode">Specifies whether matching cells are highlighted and how the results are highlighted.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        /// <param name="onlyVisibleColumns">Gets or sets a value indicating whether the grid will search only in visible columns.</param>
        /// <param name="onlyVisibleRows">Gets or sets a value indicating whether the grid will search only in visible rows.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            ApplySearchCore(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows, false, out var _);
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells, filters rows that don't match the search.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlightMode">Specifies whether matching cells are highlighted and how the results are highlighted.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        /// <param name="onlyVisibleColumns">Gets or sets a value indicating whether the grid will search only in visible columns.</param>
        /// <param name="onlyVisibleRows">Gets or sets a value indicating whether the grid will search only in visible rows.</param>
        /// <param name="matchesCount">Returns the number of matching cells.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows, out int matchesCount)
        {
            ApplySearchCore(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows, true, out matchesCount);
        }

        private void ApplySearchCore(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows, bool providingMatchesCount, out int matchesCount)
        {
            matchesCount = 0;

            SearchApplyingEventArgs e = new SearchApplyingEventArgs(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
            OnSearchApplying(e);
            if (!e.Cancel)
            {
                searchDefinition = BuildSearchDefinitionXml(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
                searchState = styleSet.ApplySearchHighlight(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows, providingMatchesCount);
                if (providingMatchesCount && searchState != null)
                {
                    matchesCount = searchState.RowsCount;
                }
                SearchAppliedEventArgs e0 = new SearchAppliedEventArgs(search, highlightMode, filter, onlyVisibleColumns, onlyVisibleRows);
                OnSearchApplied(e0);
                UpdateHighlightedRowAnnotations(true, true);
                Invalidate();
            }
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells, filters out the rows that don't match the search and searches only visible columns.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlight">Highlight cells that contain the search string.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        /// <param name="onlyVisibleColumns">Gets or sets a value indicating whether the grid will search only in visible columns.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns)
        {
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, filter, onlyVisibleColumns, false);
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells, filters out the rows that don't match the search and searches only visible columns.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlightMode">Specifies whether matching cells are highlighted and how the results are highlighted.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        /// <param name="onlyVisibleColumns">Gets or sets a value indicating whether the grid will search only in visible columns.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns)
        {
            ApplySearch(search, highlightMode, filter, onlyVisibleColumns, false);
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells and filters out the rows that don't match the search.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlight">Highlight cells that contain the search string.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        [Obsolete("Call method with HighlightMode argument instead.")]
        public void ApplySearch(string search, bool highlight, bool filter)
        {
            ApplySearch(search, highlight ? SearchHighlightMode.OnlyFirst : SearchHighlightMode.None, filter, false);
        }

        /// <summary>
        /// Applies a search string to the grid, and (optionally) highlights matching cells and filters out the rows that don't match the search.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlightMode">Specifies whether matching cells are highlighted and how the results are highlighted.</param>
        /// <param name="filter">Filter out rows that don't match the search.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode, bool filter)
        {
            ApplySearch(search, highlightMode, filter, false);
        }

        /// <summary>
        /// Applies a search string to the grid, highlights matching cells and filters out the rows that don't match the search.
        /// </summary>
        /// <param name="search">Text to search for.</param>
        /// <param name="highlightMode">Specifies whether matching cells are highlighted and how the results are highlighted.</param>
        public void ApplySearch(string search, SearchHighlightMode highlightMode = SearchHighlightMode.OnlyFirst)
        {
            ApplySearch(search, highlightMode, true);
        }

        internal SearchHighlighter CurrentSearch => searchState;
        #endregion Search and Filter

        #region PIN

        /// <summary>
        /// Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how the pin buttons behave.
        /// </summary>
        [C1Description("AllowPinning", "Gets or sets a value that determines whether the grid should add pin buttons to the column headers and how the pin buttons behave.")]
        [DefaultValue(C1.Win.FlexGrid.AllowPinning.None)]
        [C1Category("Behavior")]
        public AllowPinning AllowPinning
        {
            get { return pinning; }
            set
            {
                if (pinning == value)
                {
                    return;
                }
                if ((value != AllowPinning.None) && (Transposed)) { Transposed = false; }
                pinning = value;
                Invalidate();
            }
        }

        #endregion // PIN

        /// <summary>
        /// Gets or sets the language to use when localizing the filter for FlexGrid control.
        /// </summary>
        [DefaultValue(Language.Default)]
        [C1Description("Language", "Gets or sets the language to use when localizing the column filters.")]
        [C1Category("Behavior")]
        public Language Language
        {
            get
            {
                return language;
            }
            set
            {
                if (language == value)
                {
                    return;
                }
                language = value;
                ConditionFilters.ApplyCulture(Strings.GetCultureForLanguage(this));
            }
        }

        #region Design-time support (not for public use, not documented)

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public bool DesignerActive
        {
            get { return styleSet.VirtualMode; }
            set { styleSet.VirtualMode = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShowHiddenColumns
        {
            get { return styleSet.OutlineMode; }
            set { styleSet.OutlineMode = value; }
        }
        #endregion

        // -- UITypeEditor support - not public
        /// <summary>
        /// Provides access to elements of the UITypeEditor interface.
        /// </summary>
        /// <remarks>
        /// This member is not part of the public interface of <see cref="C1.Win.FlexGrid.FlexGridEditorAccess" />, and should not be used in program code. It is necessary for the <see cref="C1.Win.FlexGrid.FlexGridEditorAccess" /> class or types derived from it to provide correct behavior in the Properties Window.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Control GetControl(C1FlexGridBase flex, string ctlName)
        {
            // use the real grid...
            flex = flex.styleSet.Grid;

            // handle (default) 
            if (ctlName == "(default)")
            {
                return null;
            }

            // look in all grid controls
            var gridCtls = GetControls(flex);
            foreach (Control c in gridCtls)
            {
                if (c.Name == ctlName)
                {
                    return c;
                }
            }

            // nothing found, try referencing services
            if (flex.Site != null)
            {
                var refService = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
                if (refService != null)
                {
                    return refService.GetReference(ctlName) as Control;
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IList GetControls(C1FlexGridBase flex)
        {
            // the list of controls to return
            var list = new ArrayList();

            // use the real grid...
            flex = flex.styleSet.Grid;

            // check if the grid has a site with a reference service
            if (flex.Site != null)
            {
                // get reference service
                var refService = (IReferenceService)flex.Site.GetService(typeof(IReferenceService));
                if (refService != null)
                {
                    var refs = refService.GetReferences();
                    foreach (var obj in refs)
                    {
                        if (IsCandidateControl(obj, list))
                        {
                            list.Add((Control)obj);
                        }
                    }
                    return list;
                }
            }

            // get the top-level form and the outermost container
            Control p = flex.Parent;
            IContainer c = flex.Container;
            while (p != null && !(p is System.Windows.Forms.Form))
            {
                if (p.Container != null)
                {
                    c = p.Container;
                }
                p = p.Parent;
            }

            // search the form's controls collection,
            // or the container's components if there is no form
            if (p != null)
            {
                CollectNamedControls(p, list);
            }
            else if (c != null)
            {
                CollectContainerControls(c, list);
            }

            return list;
        }
        static bool CollectNamedControls(Control parent, ArrayList list)
        {
            // search all controls inside, collecting state
            var added = false;
            if (parent.Controls != null && parent.Controls.Count > 0)
            {
                foreach (Control c in parent.Controls)
                {
                    added |= CollectNamedControls(c, list);
                }
            }

            // if no child was added and this control qualifies, add it
            if (!added && IsCandidateControl(parent, list))
            {
                list.Add(parent);
                added = true;
            }
            return added;
        }
        static void CollectContainerControls(IContainer c, ArrayList list)
        {
            var al = new ArrayList();
            CollectComponentControls(c, list, al);
        }
        static void CollectComponentControls(IContainer c, ArrayList list, ArrayList col)
        {
            if (col.Contains(c))
            {
                return;
            }
            col.Add(c);
            foreach (var o in c.Components)
            {
                var ctl = o as Control;
                if (ctl != null)
                {
                    if (ctl.Name != null && ctl.Name.Length > 0 && !(ctl is System.Windows.Forms.Form))
                    {
                        if (!list.Contains(ctl))
                        {
                            list.Add(ctl);
                        }
                    }

                    if (ctl.Container != null)
                    {
                        CollectComponentControls(ctl.Container, list, col);
                    }
                }
            }
        }
        static bool IsCandidateControl(object obj, IList list)
        {
            var c = obj as Control;
            if (c == null)
            {
                return false;
            }

            if (c is System.Windows.Forms.Form || c is C1FlexGridBase)
            {
                return false;
            }

            if (c is System.Windows.Forms.Panel || c is System.Windows.Forms.TabControl || c is System.Windows.Forms.TabPage || c is System.Windows.Forms.GroupBox)
            {
                return false;
            }

            if (list.Contains(c))
            {
                return false;
            }

            if (c.Name == null || c.Name.Length == 0)
            {
                return false;
            }

            foreach (Control cc in c.Controls)
            {
                if (IsCandidateControl(cc, list))
                {
                    return false;
                }
            }
            return true;
        }

        internal object CustomPaintState
        {
            get
            {
                return expressionCollection;
            }
            set
            {
                expressionCollection = value;
            }
        }

        internal void OnExpressionEditorCollectionChanged(object collection)
        {
            styleSet.Highlight.SetCollectionItems(collection);
            styleSet.EditController.SetCollectionItems(collection);
            styleSet.Subtotals.FlexGridProperties.Clear();

            if (collection != null)
            {
                styleSet.Subtotals.FlexGridProperties.Add(styleSet.Highlight.Name);
                styleSet.Subtotals.FlexGridProperties.Add(styleSet.EditController.Name);
            }

            styleSet.Subtotals.SetCollectionItems(collection);
        }

        internal bool HasItemFormatting
        {
            get
            {
                return itemFormattingHandler != null;
            }
        }

        internal void RaiseOwnerDrawItemFormatting(OwnerDrawCellEventArgs e)
        {
            if (HasItemFormatting && styleSet.MouseHandler.ShouldFormat(e.Row, e.Col))
            {
                var args = new ItemFormattingEventArgs(e.Row, Cols[e.Col].Name);
                itemFormattingHandler(this, args);
                if (!args.Cancel)
                {
                    styleSet.MouseHandler.ApplyFormatting(e, args);
                }
            }
        }

        internal int MeasureFormattedCell(int row, int col, Rectangle rc)
        {
            if (HasItemFormatting && styleSet.MouseHandler.ShouldFormat(row, col))
            {
                var args = new ItemFormattingEventArgs(row, Cols[col].Name);
                itemFormattingHandler(this, args);
                return styleSet.MouseHandler.MeasureFormatting(args, GetCellStyle(row, col), rc);
            }
            return 0;
        }

        internal void RaiseDataChanged(ListChangedEventArgs e)
        {
            dataChangedHandler?.Invoke(this, e);
        }

        event EventHandler<ItemFormattingEventArgs> IFormattableView.ItemFormatting
        {
            add
            {
                itemFormattingHandler += value;
            }
            remove
            {
                itemFormattingHandler -= value;
            }
        }

        event ListChangedEventHandler IFormattableView.DataChanged
        {
            add
            {
                dataChangedHandler += value;
            }
            remove
            {
                dataChangedHandler -= value;
            }
        }

        object IFormattableView.GetValue(int row, string fieldName)
        {
            return styleSet.MouseHandler.GetValue(row, fieldName);
        }

        IEnumerable<string> IFormattableView.GetFieldNames()
        {
            return styleSet.MouseHandler.GetFieldNames();
        }

        void IFormattableView.UpdateView()
        {
            Invalidate();
        }

        int IFormattableView.GetItemCount()
        {
            return Rows.Count;
        }

        internal IMultiRowGrid DataRefresh
        {
            get
            {
                return styleSet.Binder;
            }
        }

        string IFlexDataGrid.GetFieldNameByPos(int row, int col)
        {
            return DataRefresh.GetFieldNameByPos(row, col);
        }

        string IFlexDataGrid.GetFieldCaption(string fieldName)
        {
            return DataRefresh.GetFieldCaption(fieldName);
        }

        IEnumerable<IMultiRowFieldInfo> IFlexGridMultiRow.Headers
        {
            get
            {
                return DataRefresh.Headers;
            }
            set
            {
                DataRefresh.Headers = value;
            }
        }

        IEnumerable<IMultiRowFieldInfo> IFlexGridMultiRow.DataFields
        {
            get
            {
                return DataRefresh.DataFields;
            }
            set
            {
                DataRefresh.DataFields = value;
            }
        }

        private static int[,] NeighborOffsets = new int[,] { { -1, 0 }, { -1, 1 }, { 0, 1 }, { 1, 1 }, { 1, 0 }, { -1, -1 }, { 0, -1 }, { 1, -1 } };
        private static ViewFlags[] ForwardDirections = new ViewFlags[] { ViewFlags.Header, ViewFlags.Footer, ViewFlags.Border, ViewFlags.Gridlines, ViewFlags.Selection, ViewFlags.Focus, ViewFlags.Tooltip, ViewFlags.Scrollbars };
        private static ViewFlags[] ReverseDirections = new ViewFlags[] { ViewFlags.Tooltip, ViewFlags.Scrollbars, ViewFlags.Selection, ViewFlags.Gridlines, ViewFlags.Border, ViewFlags.Focus, ViewFlags.Header, ViewFlags.Footer };
        private static Point[] ScratchPoints = new Point[3];
    }
}
