/*
 * Manages a grid's column filters: it decides which filter glyph a cell shows, opens the drop-down
 * filter editor for a column, and saves and restores every active column filter as XML. Two flags
 * each call Grid.ApplyFilters when they change, and GetColumnFilter returns a column's filter only
 * while the first flag is set, so glyphs and the editor depend on it. SaveFilters and WriteFilters
 * emit one element per column whose active filter implements IC1ColumnFilter2. LoadFilters first
 * resets the existing filters, then ReadFiltersDefinitions resolves each saved filter type by
 * reflection, rebuilds the filter from its XML and attaches it to the grid column picked by
 * GetColumnBasedOnQuery.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using C1.Framework;
using System.Runtime.ExceptionServices;
using C1.Win.FlexGrid;
using C1.Win.Xml;

/// <summary>
/// Holds filter state for a single grid, passed in through the constructor; every method reads
/// columns and rows from Grid.
/// </summary>
internal class ColumnFilterManager
{
    internal C1FlexGridBase Grid;

    bool _filterApplied;
    bool _allFiltersAvailable;
    /// <summary>
    /// Form shown by the most recent successful open in ShowFilterEditor; compared with the
    /// drop-down owner's current form on the next call.
    /// </summary>
    FilterEditorForm _lastFilterEditorForm;

    /// <summary>
    /// Measured in DateTime ticks of 100 ns, so 1,500,000 ticks is 150 ms; ShowFilterEditor does
    /// not reopen the editor within this time after it last closed.
    /// </summary>
    const long _animationThreshold = 1500000;

    internal ColumnFilterManager(C1FlexGridBase grid)
    {
        Grid = grid;
    }

    /// <summary>
    /// Gates GetColumnFilter, so while this is false no column reports a filter, no filter glyph is
    /// drawn and ShowFilterEditor does nothing.
    /// </summary>
    internal bool FiltersEnabled
    {
        get
        {
            return _filterApplied;
        }
        set
        {
            if (value != _filterApplied)
            {
                _filterApplied = value;
                // Runs only on an actual change, so assigning the current value does not refilter
                // the rows.
                Grid.ApplyFilters();
            }
        }
    }

    /// <summary>
    /// Only stored and compared here; changing it reapplies the filters like FiltersEnabled does.
    /// </summary>
    internal bool FilterEditorEnabled
    {
        get
        {
            return _allFiltersAvailable;
        }
        set
        {
            if (value != _allFiltersAvailable)
            {
                _allFiltersAvailable = value;
                Grid.ApplyFilters();
            }
        }
    }

    /// <summary>
    /// An active filter always yields FilteredColumn. An inactive one yields FilterEditor under
    /// WhenNeeded only while the hovered cell and the last visible row both fall in the merged
    /// range of this cell and row glyphs are visible, and under Always for any scrollable column.
    /// </summary>
    internal GlyphEnum GetGlyph(int row, int col)
    {
        var filter = GetColumnFilter(col);
        if (filter != null)
        {
            if (filter.IsActive)
            {
                return GlyphEnum.FilteredColumn;
            }
            else if (Grid.ShowFilterIcon == FilterIconVisibility.WhenNeeded)
            {
                var rng = (Grid as C1FlexGrid).GetMergedRange(row, col);
                if (rng.Contains(Grid.HoverCell.Y, Grid.HoverCell.X) && rng.Contains(Grid.Rows.GetLastVisible(), col) && Grid.Rows.GlyphVisible)
                {
                    return GlyphEnum.FilterEditor;
                }
            }
            else if (Grid.ShowFilterIcon == FilterIconVisibility.Always && col >= Grid.Cols.Fixed && col < Grid.Cols.Count)
            {
                return GlyphEnum.FilterEditor;
            }
        }

        // Returned when no filter glyph applies, including when filtering is off or the column is
        // fixed.
        return GlyphEnum.Ascending;
    }

    /// <summary>
    /// Null unless filtering is enabled and col lies between the fixed columns and the last column;
    /// with 1 fixed column, col 0 gives null and col 1 returns Cols[1].Filter.
    /// </summary>
    internal IC1ColumnFilter GetColumnFilter(int col)
    {
        if (_filterApplied && col >= Grid.Cols.Fixed && col < Grid.Cols.Count)
        {
            return Grid.Cols[col].Filter;
        }
        return null;
    }

    #region ** new filter API

    /// <summary>
    /// Acts as a toggle: a call while the editor is showing closes it, otherwise it opens for the
    /// hit column unless it closed less than _animationThreshold ticks ago.
    /// </summary>
    internal void ShowFilterEditor(HitTestInfo hti)
    {
        var filter = GetColumnFilter(hti.Column);
        if (filter != null)
        {
            C1FlexGrid flex = Grid as C1FlexGrid;
            // Created on first use and then kept for the life of this manager.
            if (_filterEditorFormDropDown == null)
                _filterEditorFormDropDown = new FilterDropDownOwner(flex);

            if (_lastFilterEditorForm != ((IDropDownOwner)_filterEditorFormDropDown).DropDownForm as FilterEditorForm)
            {
                ((IDropDownOwner)_filterEditorFormDropDown).CloseForm();
            }

            // The hit-test and the filter are stored before DroppedDown is set, because the setter
            // reads them to place the form over the cell and to pass the filter to it.
            _filterEditorFormDropDown.HitTest = hti;
            _filterEditorFormDropDown.ColumnFilterValue = filter;

            // If the form had closed 100 ms ago, the tick difference is 1,000,000, below
            // 1,500,000, so neither branch runs and the editor stays closed.
            if (_filterEditorFormDropDown.DroppedDown)
            {
                _filterEditorFormDropDown.DroppedDown = false;
            }
            else if (Math.Abs(DateTime.UtcNow.Ticks - _filterEditorFormDropDown.LastClosedTicks) > _animationThreshold)
            {
                _filterEditorFormDropDown.DroppedDown = true;
                _lastFilterEditorForm = _filterEditorFormDropDown.DropDownForm;
            }
        }
    }

    /// <summary>
    /// Created lazily by ShowFilterEditor.
    /// </summary>
    private FilterDropDownOwner _filterEditorFormDropDown;

    /// <summary>
    /// Adapts the grid to IDropDownOwner for the filter editor form: it tracks the form, the filter
    /// and hit-test being edited, and the time the drop-down last closed.
    /// </summary>
    private class FilterDropDownOwner : C1.Framework.IDropDownOwner
    {
        private readonly C1FlexGrid _grid;
        private FilterEditorForm _dropDownForm;
        private long _closedTime;
        private IC1ColumnFilter _filter;
        private HitTestInfo _hitTestInfo;

        public FilterDropDownOwner(C1FlexGrid flex)
        {
            _grid = flex;
            // The form built here is replaced by the DroppedDown setter whenever the editor opens
            // while it is not visible.
            DropDownForm = new FilterEditorForm(this, flex);
        }

        public FilterEditorForm DropDownForm
        {
            get { return _dropDownForm; }
            private set { _dropDownForm = value; }
        }

        /// <summary>
        /// Set by HandleDropDownClosed from DateTime.UtcNow.Ticks; starts at 0, so the first open
        /// is never held back by the time check.
        /// </summary>
        public long LastClosedTicks
        {
            get { return _closedTime; }
            set { _closedTime = value; }
        }

        public IC1ColumnFilter ColumnFilterValue
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public HitTestInfo HitTest
        {
            get { return _hitTestInfo; }
            set { _hitTestInfo = value; }
        }

        /// <summary>
        /// Reads as the form's visibility, false when there is no form. Setting true shows the
        /// editor at the hit cell; setting false closes it unless a close is already under way.
        /// </summary>
        public bool DroppedDown
        {
            get
            {
                return _dropDownForm != null ? _dropDownForm.Visible : false;
            }
            set
            {
                IDropDownOwner droppedOwner = this;
                if (value)
                {
                    // A form that is missing, disposed or hidden is replaced with a new one bound
                    // to this owner and grid.
                    if (_dropDownForm == null || _dropDownForm.IsDisposed || !_dropDownForm.Visible)
                        _dropDownForm = new FilterEditorForm(this, _grid);

                    if (_dropDownForm.IsClosed)
                    {
                        // Rectangle of the hit cell in display coordinates, used by
                        // FilterEditorForm.Show to position the form.
                        System.Drawing.Rectangle rc = _grid.GetCellRectDisplay(_hitTestInfo.Row, _hitTestInfo.Column);
                        if (_grid.CustomPaintState != null)
                        {
                            // Applies the grid's custom paint state to the form and its child
                            // controls when one is set, before the form is shown.
                            ReflectiveThemeReader ptc = new ReflectiveThemeReader(_grid.CustomPaintState);
                            ptc.ApplyThemeToControlTree(_dropDownForm);
                        }
                        _dropDownForm.Show(_hitTestInfo.Column, rc, _filter);
                    }
                }
                else if (!droppedOwner.IsClosing)
                {
                    // Runs only when IsClosing is false, so a close already in progress does not
                    // call CloseForm again.
                    if (_dropDownForm != null && !_dropDownForm.IsClosed)
                    {
                        _dropDownForm.CloseForm();
                    }
                }
            }
        }

        #region IDropDownOwner Members

        DropDownAlignment IDropDownOwner.DropDownAlign
        {
            get { return DropDownAlignment.Auto; }
        }

        int IDropDownOwner.GapHeight
        {
            get { return 0; }
        }

        System.Windows.Forms.Control IDropDownOwner.HostControl
        {
            get { return _grid; }
        }

        /// <summary>
        /// Auto-property flag read by the DroppedDown setter before closing the form.
        /// </summary>
        bool IDropDownOwner.IsClosing
        {
            get;
            set;
        }

        bool IDropDownOwner.IsRightToLeft
        {
            get { return _grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        IDropDownForm IDropDownOwner.DropDownForm
        {
            get { return _dropDownForm; }
        }

        bool IDropDownOwner.StickDropDownToSideBorder
        {
            get { return false; }
        }

        void IDropDownOwner.CloseForm()
        {
        }

        System.Windows.Forms.Control IDropDownOwner.GetFocusableControl()
        {
            return null;
        }

        /// <summary>
        /// Records the close time that ShowFilterEditor compares against _animationThreshold.
        /// </summary>
        void IDropDownOwner.HandleDropDownClosed()
        {
            LastClosedTicks = DateTime.UtcNow.Ticks;
        }

        void IDropDownOwner.HandleDropDownOpened()
        {
        }

        void IDropDownOwner.OnPostChanges(C1.Framework.Element element)
        {
        }

        #endregion
    }

    /// <summary>
    /// Returns the data type for the specified column.
    /// </summary>
    internal static Type GetColumnDataType(Column column)
    {
        Type typ = column.DataType;
        var dataMap = column.DataMap;

        // With a DataMap, the type of its first value replaces the column's DataType; an empty map
        // leaves DataType as it is.
        if (dataMap != null)
        {
            foreach (object key in dataMap.Values)
            {
                typ = key.GetType();
                break;
            }
        }

        return typ;
    }

    /// <summary>
    /// Returns the XML produced by WriteFilters as a string; it holds only the ColumnFilters
    /// element, since the declaration is omitted.
    /// </summary>
    internal string SaveFilters()
    {
        StringBuilder xmlBuilder = new StringBuilder();
        XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
        xmlWriterSettings.Encoding = Encoding.UTF8;
        // Entitize writes line breaks inside values as character references, so they survive the
        // round trip through LoadFilters.
        xmlWriterSettings.NewLineHandling = NewLineHandling.Entitize;
        xmlWriterSettings.OmitXmlDeclaration = true;

        using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder, xmlWriterSettings))
        {
            WriteFilters(xmlWriter);
        }
        return xmlBuilder.ToString();
    }

    /// <summary>
    /// Writes a ColumnFilters element with one child per column whose ActiveFilter implements
    /// IC1ColumnFilter2; the child is named after the filter class and carries the attributes
    /// ReadFiltersDefinitions uses to find the type and the column.
    /// </summary>
    internal void WriteFilters(XmlWriter xmlWriter)
    {
        xmlWriter.WriteStartElement("ColumnFilters");

        foreach (Column column in Grid.Cols)
        {
            var filter = column.ActiveFilter as IC1ColumnFilter2;
            if (filter != null)
            {
                Type filterType = filter.GetType();
                xmlWriter.WriteStartElement(filterType.Name);

                xmlWriter.WriteAttributeString("TypeNamespace", filterType.Namespace);
                // Stored relative to the fixed columns: column Index 3 in a grid with 1 fixed
                // column is written as 2, and ReadFiltersDefinitions adds Fixed back.
                xmlWriter.WriteAttributeString("ColumnIndex", (column.Index - Grid.Cols.Fixed).ToString());
                if (!string.IsNullOrEmpty(column.Name))
                {
                    xmlWriter.WriteAttributeString("ColumnName", column.Name);
                }
                if (column.DataType != null)
                {
                    xmlWriter.WriteAttributeString("DataType", column.DataType.ToString());
                }
                if (column.AllowFiltering != AllowFiltering.Default)
                {
                    xmlWriter.WriteAttributeString("AllowFiltering", column.AllowFiltering.ToString());
                }

                // These three types write their own content straight into the element opened
                // above; any other filter type goes through WriteCustomFilterXml.
                if (filter is ColumnFilter || filter is ValueFilter || filter is ConditionFilter)
                {
                    filter.WriteXmlDefinition(xmlWriter);
                }
                else
                {
                    WriteCustomFilterXml(xmlWriter, xmlWriter.Settings, filter);
                }

                xmlWriter.WriteEndElement();
            }
        }
        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Lets a filter written with its own wrapper element be merged into the element already opened
    /// by WriteFilters: the filter writes into a temporary element named after its class, which is
    /// then read back.
    /// </summary>
    private static void WriteCustomFilterXml(XmlWriter xmlWriter, XmlWriterSettings xmlWriterSettings, IC1ColumnFilter2 filter)
    {
        string filterClassName = filter.GetType().Name;

        StringBuilder raw = new StringBuilder();
        using (XmlWriter w = XmlWriter.Create(raw, xmlWriterSettings))
        {
            w.WriteStartElement(filterClassName);
            filter.WriteXmlDefinition(w);
            w.WriteEndElement();
        }

        using (StringReader sr = new StringReader(raw.ToString()))
        using (XmlReader xmlReader = XmlReader.Create(sr))
        {
            while (xmlReader.Read())
            {
                // On the wrapper element, its attributes are copied onto the open element of the
                // outer writer and its inner XML is written as raw text, so the wrapper itself
                // does not appear in the output.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == filterClassName)
                {
                    xmlWriter.WriteAttributes(xmlReader, false);
                    xmlWriter.WriteRaw(xmlReader.ReadInnerXml());
                } 
            }
        }
    }

    /// <summary>
    /// Reads a single saved filter element from a subtree reader supplied by LoadFilters, rebuilds
    /// the filter and assigns it to the matching column. When no type can be found, the matched
    /// column's current filter is reused and refilled from the XML; an element that yields no
    /// filter is skipped.
    /// </summary>
    private void ReadFiltersDefinitions(XmlReader xmlReader)
    {
        while (xmlReader.Read())
        {
            string filterClassName = xmlReader.Name;
            string columnName = xmlReader.GetAttribute("ColumnName");
            int columnIndex = -1;
            // A missing or non-numeric ColumnIndex leaves columnIndex at -1, which
            // ValidateColumnIndex treats as absent.
            if (int.TryParse(xmlReader.GetAttribute("ColumnIndex"), out columnIndex))
            {
                columnIndex += Grid.Cols.Fixed;                    
            }
            
            string dataType = xmlReader.GetAttribute("DataType");
            // Becomes null when no grid column currently has the saved data type.
            Type colDataType =  GetColumnFromDataType(dataType);
            AllowFiltering allowFiltering;
            if (!Enum.TryParse<AllowFiltering>(xmlReader.GetAttribute("AllowFiltering"), true, out allowFiltering))
            {
                allowFiltering = AllowFiltering.Default;
            }
            IC1ColumnFilter2 newFilter = null;
            string filterNamespace = xmlReader.GetAttribute("TypeNamespace");

            // Without a TypeNamespace attribute the bare class name is looked up.
            string filterTypeName = filterNamespace == null ? filterClassName : filterNamespace + Type.Delimiter + filterClassName;
            Type filterType = Type.GetType(filterTypeName);

            // try to load an instance of the filter using the current library namespace
            if (filterType == null)
            {
                // Second attempt: the class name under the namespace of this manager's own type.
                var fallBackFilterNamespace = this.GetType().Namespace + Type.Delimiter + filterClassName;
                filterType = Type.GetType(fallBackFilterNamespace);

                // look for the custom filter in the calling assembly
                if (filterType == null)
                {
                    // Then the entry assembly is searched, first by the full name and then by
                    // simple class name.
                    var asm = Assembly.GetEntryAssembly();
                    if (asm != null)
                    {
                        filterType = asm.GetType(filterTypeName);

                        if (filterType == null)
                        {
                            filterType = asm.GetTypes().FirstOrDefault(x => x.Name == filterClassName);
                        }                           
                    }

                    // if type still null look in all loaded assemblies
                    if (filterType == null)
                    {
                        // Then every assembly loaded in the domain, again full name before simple
                        // name, stopping at the first match.
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            filterType = assembly.GetType(filterTypeName);
                            if (filterType != null)
                            {
                                break;
                            }
                            else
                            {
                                filterType = assembly.GetTypes().FirstOrDefault(x => x.Name == filterClassName);
                            }

                            if (filterType != null)
                            {
                                break;
                            }
                        }
                    }

                    // With no type found, the filter already on the column matched by name, index
                    // and data type is reused, and filterType stays null.
                    if (filterType == null)
                    {
                        var col = GetColumnBasedOnQuery(columnName, columnIndex, colDataType, null);
                        if (col != null)
                        {
                            newFilter = col.Filter as IC1ColumnFilter2; 
                        }
                    }
                }
            }

            // A resolved type is instantiated through its parameterless constructor; if it does
            // not implement IC1ColumnFilter2 the cast gives null and the element is skipped.
            if (filterType != null)
            {
                newFilter = filterType.Assembly.CreateInstance(filterType.FullName) as IC1ColumnFilter2;
            }

            if (newFilter != null)
            {
                using (XmlReader subtreeReader = xmlReader.ReadSubtree())
                {
                    // When the saved data type matches no grid column, BaseFilter and ColumnFilter
                    // definitions are loaded into a document and their DataType attribute is
                    // removed before the filter reads them.
                    if (colDataType == null && (newFilter is BaseFilter || newFilter is ColumnFilter ))
                    {
                        subtreeReader.MoveToContent();
                        string fxbContents = subtreeReader.ReadOuterXml();
                        // Setting XmlResolver to null keeps the document from resolving external
                        // resources while loading.
                        XmlDocument filterXmlDoc = new XmlDocument(){XmlResolver = null};
                        using (var sr = new StringReader(fxbContents))
                        {
                            filterXmlDoc.LoadTextReader(sr, null);
                        }
                        filterXmlDoc.DocumentElement.RemoveAttribute("DataType");
                        using (var reader = new XmlNodeReader(filterXmlDoc))
                        {
                            newFilter.ReadXmlDefinition(reader);
                        }
                    }
                    else
                    {
                        newFilter.ReadXmlDefinition(subtreeReader);
                    }
                    
                    // The filter's show values, from a ValueFilter or the ValueFilter inside a
                    // ColumnFilter, help GetColumnBasedOnQuery prefer a column whose data contains
                    // them.
                    object[] showValues = null;
                    var valueFilter = newFilter as ValueFilter;
                    if (valueFilter != null)
                    {
                        showValues = valueFilter.ShowValues;
                    }
                    else
                    {
                        var colFilter = newFilter as ColumnFilter;
                        if (colFilter != null)
                        {
                            showValues = colFilter.ValueFilter.ShowValues;
                        }
                    }

                    // This lookup also uses the show values, so it can pick a different column
                    // from the one matched before the filter was read.
                    var newColFilter = GetColumnBasedOnQuery(columnName, columnIndex, colDataType, showValues);

                    if (newColFilter != null)
                    {
                        newColFilter.AllowFiltering = allowFiltering;

                        // A ConditionFilter is bound to the column's grid and index before being
                        // assigned as the column's filter.
                        var colFilter = newFilter as ConditionFilter;
                        if (colFilter != null)
                        {
                            colFilter.SetColumn(newColFilter.Grid, newColFilter.Index);
                        }
                        
                        newColFilter.Filter = newFilter;

                        // When an existing filter was reused, the grid is refiltered here if the
                        // loaded definition is active.
                        if (filterType == null && newFilter.IsActive)
                        {
                            Grid.ApplyFilters();
                        }
                    }
                    
                }
            }
            else
            {
                // Moves past the whole element so its children are not read as further filter
                // definitions.
                xmlReader.Skip();
            }
        }
    }

    /// <summary>
    /// Returns the DataType of the first grid column whose type name equals dataType, or null for
    /// an empty string or no match.
    /// </summary>
    private Type GetColumnFromDataType(string dataType)
    {
        if (!string.IsNullOrEmpty(dataType))
        {
            foreach (Column col in Grid.Cols)
            {
                Type colDataType = col.DataType;
                if (colDataType != null && colDataType.ToString() == dataType)
                {
                    return colDataType;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// True when the column filter has show values and every one of them is found in the column's
    /// data or its DataMap.
    /// </summary>
    private bool ShowValuesFilter(Column filterCol, ColumnFilter filter)
    {
        return IsValueFilterActive(filter) && FilterDataExists(filterCol, filter.ValueFilter.ShowValues);
    }

    private bool IsValueFilterActive(ColumnFilter filter)
    {
        return filter.ValueFilter.ShowValues != null && filter.ValueFilter.ShowValues.Length > 0;
    }

    /// <summary>
    /// Returns false as soon as one value is found neither in any non-fixed row of the column nor
    /// among its DataMap values; an empty array returns true.
    /// </summary>
    private bool FilterDataExists(Column filterCol, object[] filterData)
    {
        int cOffset = filterCol.Index;

        for (int i = 0; i < filterData.Length; i++)
        {
            int rOffset = Grid.Rows.Fixed;
            bool showValuesFound = false;
            for (; rOffset < Grid.Rows.Count; rOffset++)
            {
                // A value matches by reference, by DBNull against null in either direction, or by
                // equal ToString text, so the int 5 matches a cell holding the string "5".
                if (filterData[i] == Grid[rOffset, cOffset] ||
                    ((filterData[i] is DBNull) && (Grid[rOffset, cOffset] == null)) ||
                    ((filterData[i] == null) && (Grid[rOffset, cOffset] is DBNull)) ||
                    (filterData[i] != null && Grid[rOffset, cOffset] != null &&
                    filterData[i].ToString() == Grid[rOffset, cOffset].ToString()))
                {
                    break;
                }
            }

            // The DataMap is searched even when a row matched; the row result is carried by
            // rOffset.
            if (filterCol.DataMap != null)
            {
                foreach (object key in filterCol.DataMap.Values)
                {
                    if ((filterData[i] == key) ||
                        ((filterData[i] is DBNull) && (key == null)) ||
                        ((filterData[i] == null) && (key is DBNull)) ||
                        (filterData[i] != null && key != null &&
                        filterData[i].ToString() == key.ToString()))
                    {
                        showValuesFound = true;
                        break;
                    }
                }
            }

            // rOffset equals Rows.Count only when the row scan ended without a break.
            if (rOffset == Grid.Rows.Count && !showValuesFound)
            {
                return false;
            }
        }

        return true;
    }
    
    /// <summary>
    /// Returns a list of columns which have the given name.
    /// </summary>
    /// <param name="colName"></param>
    private List<Column> GetColumns(string colName)
    {
        List<Column> columns = new List<Column>();
        if (Grid.Cols.Contains(colName))
        {
            columns.Add(Grid.Cols[colName]);
            // Each search starts just after the last column found, so all columns with this name
            // are collected in index order; the list is empty when none has the name.
            while (Grid.Cols.IndexOf(colName, columns[columns.Count - 1].Index + 1) > -1)
            {
                columns.Add(Grid.Cols[Grid.Cols.IndexOf(colName, columns[columns.Count - 1].Index + 1)]);
            }
        }
        return columns;
    }

    /// <summary>
    /// Null or empty XML only clears the current filters. Otherwise each element directly under the
    /// root is handed to ReadFiltersDefinitions as its own subtree.
    /// </summary>
    internal void LoadFilters(string xmlQuery)
    {
        bool hasFilters = false;
        //clear all previous filters
        foreach (Column col in Grid.Cols)
        {
            // Each active filter is reset before anything is loaded, so columns missing from the
            // XML end up unfiltered.
            if (col.ActiveFilter != null)
            {
                col.ActiveFilter.Reset();
            }
            // Set for every column, so ApplyFilters runs whenever the grid has any columns at all.
            hasFilters = true;
        }
        if (hasFilters)
        {
            Grid.ApplyFilters();
        }

        //create the new filters
        if (string.IsNullOrEmpty(xmlQuery))
        {
            return;
        }

        using (StringReader sr = new StringReader(xmlQuery))
        using (XmlReader csvWriter = XmlReader.Create(sr))
        {
            while (csvWriter.Read())
            {
                // read the contents of the owner node
                if (csvWriter.NodeType == XmlNodeType.Element && csvWriter.Depth == 1)
                {
                    // The subtree reader is limited to this filter element, so
                    // ReadFiltersDefinitions cannot read into the next sibling.
                    using (XmlReader subTree = csvWriter.ReadSubtree())
                        ReadFiltersDefinitions(subTree);
                }
            }
        }
    }

    /// <summary>
    /// True when the condition part is active, or the value part is active and its values exist in
    /// the column, since &amp;&amp; binds tighter than ||.
    /// </summary>
    private bool IsColBasedFilter(ColumnFilter filter, Column col)
    {
        return filter.ConditionFilter.IsActive || filter.ValueFilter.IsActive && ShowValuesFilter(col, filter);
    }

    /// <summary>
    /// Picks the column a loaded filter belongs to. The first case whose clues are all present
    /// decides, and within it the strongest combination of index, data type and show values is
    /// tried first; a named case falls back to the first column of that name. Example: name
    /// "Price", index 3 and type Decimal with Price columns at 3 (String) and 5 (Decimal) reaches
    /// case 2 and returns column 5. With no name and no valid index it returns null.
    /// </summary>
    private Column GetColumnBasedOnQuery(string colName, int colIndex, Type colDatatype, object[] showValues)
    {
        bool colNameExists = !string.IsNullOrEmpty(colName);
        bool colIndexExists = ValidateColumnIndex(colIndex);
        bool colDataTypeExists = colDatatype != null;
        bool showValsExists = showValues != null && showValues.Length > 0;

        //1. Get the column name and index and dataType and showvalues
        if (colNameExists && colIndexExists && colDataTypeExists && showValsExists)
        {
            //Try to find a column name which matches everything
            List<Column> columns = GetColumns(colName);
            //First check for an exact match

            // test index
            for (int i = 0; i < columns.Count; i++)
            {
                // Order for this case: index, type and data; type and data; data alone; index and
                // type; type; index; then the first column of that name.
                if (columns[i].Index == colIndex && columns[i].DataType == colDatatype && FilterDataExists(columns[i], showValues))
                {
                    return columns[i];
                }
            }

            // test no index
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].DataType == colDatatype && FilterDataExists(columns[i], showValues))
                {
                    return columns[i];
                }
            }

            // test neither index nor type
            for (int i = 0; i < columns.Count; i++)
            {
                if (FilterDataExists(columns[i], showValues))
                {
                    return columns[i];
                }
            }

            // test index only
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex && columns[i].DataType == colDatatype)
                {
                    return columns[i];
                }
            }

            // test type 
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].DataType == colDatatype)
                {
                    return columns[i];
                }
            }

            // test index
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex)
                {
                    return columns[i];
                }
            }

            // Grid.Cols[colName] gives the first column with the name, the same as columns[0].
            return Grid.Cols[colName];
        }

        //2. Get the column name and index and dataType
        if (colNameExists && colIndexExists && colDataTypeExists)
        {
            List<Column> columns = GetColumns(colName);

            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex && columns[i].DataType == colDatatype)
                {
                    return columns[i];
                }
            }

            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].DataType == colDatatype)
                {
                    return columns[i];
                }
            }

            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex)
                {
                    return columns[i];
                }
            }
            // Reached when no column of this name matches the index or the data type.
            return Grid.Cols[colName];
        }

        //3. Get the column name and index and showvalues
        if (colNameExists && colIndexExists && showValsExists)
        {
            List<Column> columns = GetColumns(colName);
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex && FilterDataExists(columns[i], showValues))
                {
                    return columns[i];
                }
            }

            for (int i = 0; i < columns.Count; i++)
            {
                if (FilterDataExists(columns[i], showValues))
                {
                    return columns[i];
                }
            }

            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex)
                {
                    return columns[i];
                }
            }

            return Grid.Cols[colName];
        }

        //4. Get the column name and index
        if (colNameExists && colIndexExists)
        {
            List<Column> columns = GetColumns(colName);
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Index == colIndex)
                {
                    return columns[i];
                }
            }
            return Grid.Cols[colName];
        }

        //5. Get the column name and showvalues
        if (colNameExists && showValsExists)
        {
            List<Column> columns = GetColumns(colName);
            for (int i = 0; i < columns.Count; i++)
            {
                if (FilterDataExists(columns[i], showValues))
                {
                    return columns[i];
                }
            }
            return Grid.Cols[colName];
        }

        //6. Get the column with the given index showvalues
        if (colIndexExists && showValsExists)
        {
            // The saved index is tried first; then every column from 0, fixed ones included, is
            // scanned for one holding all the values.
            if (FilterDataExists(Grid.Cols[colIndex], showValues))
            {
                return Grid.Cols[colIndex];
            }

            // Falls back to the saved index when no column holds all the values.
            for (int i = 0; i < Grid.Cols.Count; i++)
            {
                if (FilterDataExists(Grid.Cols[i], showValues))
                {
                    return Grid.Cols[i];
                }
            }
            return Grid.Cols[colIndex];
        }

        //7. Just the column name
        if (colNameExists)
        {
            // Only a name was usable, so the first column with that name is returned.
            return Grid.Cols[colName];
        }

        //8. Just the column index
        if (colIndexExists)
        {
            return Grid.Cols[colIndex];
        }

        return null;
    }

    /// <summary>
    /// Any index from 0 to Cols.Count - 1 passes, fixed columns included; the -1 used for a missing
    /// index fails.
    /// </summary>
    private bool ValidateColumnIndex(int colIndex)
    {
        return (colIndex > -1 && colIndex < Grid.Cols.Count) ? true : false;
    }
    #endregion
}
