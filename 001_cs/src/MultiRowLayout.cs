using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.MultiRow;

/// <summary>
/// Implements multiple rows FlexGrid functionality.
/// </summary>
internal class MultiRowLayout : IMultiRowGrid, IFlexGridMultiRow
{
    private const string FOUND_COLUMN_NAME_PREFIX = "MultiRowColumn{0}";
    private bool                                                _isPostponedUpdate;
    private int                                                 _updateLock;
    private GridEngine                                          _grid;
    private bool                                                _skipGridEvents;
    private Dictionary<int, Column>                             _immediateColumns;
    private Dictionary<string, IMultiRowFieldInfo>              _dataFields;
    private IList<IList<IMultiRowFieldInfo>>                    _headers;
    private IMultiRowFieldInfo[]                                _headerItems = null;
    private IList<IList<IMultiRowFieldInfo>>                    _layout;
    private int                                                 _headersCount = 1;
    private int                                                 _dataFieldsCount = 0;
    private bool                                                _haveMultiRowFields;

    public MultiRowLayout(GridEngine grid)
    {
        this._grid = grid;
        Clear();
    }

    /// <summary>
    /// Gets a value indicating whether an application is currently updating.
    /// </summary>
    public bool HasHeaders
    {
        get { return _skipGridEvents; }
        private set { _skipGridEvents = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the FlexGrid in multiple rows mode.
    /// </summary>
    public bool IsEditable
    {
        get { return _headersCount > 1 || _dataFieldsCount > 0; }
    }

    /// <summary>
    /// Gets whether header rows should be rendered as a regular and movable columns.
    /// </summary>
    public bool IsSorted
    {
        get { return this._headersCount > 1 || this._haveMultiRowFields; }
    }

    /// <summary>
    /// Gets number of rows occupied by column headers.
    /// </summary>
    public int RowCount
    {
        get { return _headersCount; }
        private set { _headersCount = value; }
    }

    /// <summary>
    /// Gets number of rows occupied by data fields.
    /// </summary>
    public int ColumnCount
    {
        get { return _dataFieldsCount; }
        private set { _dataFieldsCount = value; }
    }

    /// <summary>
    /// Gets or sets fields layout for columns group description headers.
    /// </summary>
    public IEnumerable<IMultiRowFieldInfo> Headers
    {
        get { return _headerItems; }
        set
        {
            if (_headerItems != value)
            {
                if (!_isPostponedUpdate)
                {
                    _initHeaders();
                }
                _headerItems = value == null ? null : value.ToArray();
                Update();
            }
        }
    }

    /// <summary>
    /// Gets or sets data fields layout.
    /// </summary>
    public IEnumerable<IMultiRowFieldInfo> DataFields
    {
        get
        {
            if(_dataFields != null && _dataFields.Count() > 0)
            {
                return _dataFields.Values.ToArray();
            }
            return null;
        }
        set
        {
            if (!_isPostponedUpdate)
            {
                _initHeaders();
            }

            _dataFields.Clear();
            if (value != null && value.Count() > 0)
            {
                foreach (var dataFieldInfo in value)
                {
                    if (!string.IsNullOrEmpty(dataFieldInfo.Name))
                    {
                        _dataFields.Add(dataFieldInfo.Name, dataFieldInfo);
                    }
                }
            }

            _removeColumns();
            Clear();
            Update();
        }
    }

    /// <summary>
    /// Disable applying updates to the multiple rows.
    /// </summary>
    public void BeginUpdate()
    {
        _updateLock++;
    }

    /// <summary>
    /// Enable applying updates to the multiple rows.
    /// </summary>
    public void EndUpdate()
    {
        if (--_updateLock == 0)
        {
            Update();
        }
        else if (_updateLock < 0)
        {
            _updateLock = 0;
        }
    }

    /// <summary>
    /// Returns whether the specific cell belongs to a merged multiple rows area.
    /// </summary>
    /// <param name="row">A row index.</param>
    /// <param name="col">A column index.</param>
    public bool IsCellMerged(int row, int col)
    {
        if (!IsEditable)
        {
            return false;
        }
        if (col == 0 && row < _grid.Rows.Fixed)
        {
            return true;
        }
        if (row < _grid.Rows.Fixed)
        {
            return true;
        }
        return _immediateColumns.ContainsKey(col);
    }

    /// <summary>
    /// Returns whether the specific cell is occupied by a multiple rows field.
    /// </summary>
    /// <param name="row">A row index.</param>
    /// <param name="col">A column index.</param>
    public bool IsCellVisible(int row, int col)
    {
        if (!IsEditable || col < _grid.Columns.Fixed || row >= ColumnCount + RowCount)
        {
            return false;
        }
        if (row < ColumnCount || RowCount <= 1 && _layout.Count > 0)
        {
            var line = _layout[row < ColumnCount ? row : 0];
            return line.Count > col && line[col] != null;
        }
        return _immediateColumns.ContainsKey(col);
    }

    /// <summary>
    /// Places the columns of the multiple rows fields and updates their captions.
    /// </summary>
    public void RefreshLayout()
    {
        if (IsEditable)
        {
            if (IsSorted)
            {
                _removeColumns();
                foreach (var pair in _dataFields)
                {
                    var dataField = pair.Value;
                    for (int col = dataField.FirstCol; col <= dataField.LastCol; col++)
                    {
                        if (!_immediateColumns.ContainsKey(col))
                        {
                            Column column = _grid.Columns.Insert(col);
                            column.Name = string.Format(FOUND_COLUMN_NAME_PREFIX, col);
                            _immediateColumns.Add(col, column);
                        }
                    }
                }
            }
            else
            {
                foreach (var pair in _dataFields)
                {
                    Column column = _grid.Columns[pair.Key];
                    if (column != null)
                    {
                        int firstCol = pair.Value.FirstCol;
                        if (firstCol < _grid.Columns.Count && column.Index != firstCol)
                        {
                            column.Move(firstCol);
                        }
                    }
                }
            }
            ResetSelection();
        }
    }

    /// <summary>
    /// Gets the name of the grid field placed at a specific cell.
    /// </summary>
    /// <param name="row">A row index.</param>
    /// <param name="col">A column index.</param>
    /// <returns>Returns the name of the field at the cell, or null if there is none.</returns>
    public string GetFieldNameByPos(int row, int col)
    {
        var cols = _grid.Columns;
        if(col < this._grid.Columns.Fixed)
        {
            return null;
        }

        if (this.IsEditable)
        {
            if (row < ColumnCount)
            {
                if (IsSorted)
                {
                    return null;
                }

                var range = GetCellRange(row, col);
                if (range.r2 < ColumnCount)
                {
                    return null;
                }

                row = range.r2;
            }

            if (IsSorted)
            {
                var headerItem = _getItemFromLayout(_headers, mapRowIndex(row), col) as MultiRowFieldInfo;
                if (headerItem != null)
                {
                    return headerItem.Name;
                }
            }
        }

        return cols[col].Name;
    }

    /// <summary>
    /// Returns column index for the specific field of the specific row. Returns default column index if multiple rows are not present at the specific row or column.
    /// </summary>
    /// <param name="row">Row index for which a column index should be returned.</param>
    /// <param name="col">Column index of field of multiple rows.</param>
    /// <returns>Returns column index for the specific field of the specific row. Returns default column index if multiple rows are not present at the specific row or column.</returns>
    public int GetCellIndex(int row, int col)
    {
        if (!IsSorted)
        {
            return col;
        }

        var name = GetFieldNameByPos(row, col);
        if(name != null)
        {
            col = _grid.Columns[name].Index;
        }
        return col;
    }

    /// <summary>
    /// Gets a caption of the field.
    /// </summary>
    /// <param name="dataMember">Name of the field.</param>
    /// <returns>The caption of the field.</returns>
    public string GetFieldCaption(string dataMember)
    {
        var col = _grid.Columns[dataMember];
        if (col == null)
        {
            return null;
        }

        if (ColumnCount > 0 && ColumnCount < _grid.Rows.Fixed)
        {
            var caption = _grid.GetCellValue(ColumnCount, col.Index) as string;
            if (caption != null)
            {
                return caption;
            }
        }
        return col.Caption;
    }

    /// <summary>
    /// Returns a rectangle that binds cells with the same value grouped by multi rows column starting from topmost based on linked cells.
    /// </summary>
    /// <param name="row">Row index which determines a cell and starting row of a group.</param>
    /// <param name="col">Column index which determines a cell and column group.</param>
    /// <returns>A rectangle that binds cells with the same value grouped by multi rows column.</returns>
    public CellRange GetCellRange(int row, int col)
    {
        if (this.IsEditable)
        {
            int headerIndex = -1,
                rowIndexInDataSource = row;

            IList<IList<IMultiRowFieldInfo>> iterateCollection;
            bool useFirstHeader = false;
            int repeat;
            if (row < this.ColumnCount)
            {
                iterateCollection = this._layout;
                headerIndex = row;
                rowIndexInDataSource = 0;
                repeat = this.ColumnCount;
                // if only data fields are present, at the same time one row is hidden - no following fields
                if (this.RowCount <= 1)
                {
                    useFirstHeader = true;
                    repeat++;
                }
            }
            else
            {
                iterateCollection = this._headers;
                repeat = RowCount;
                if (row < _grid.Rows.Fixed)
                {
                    headerIndex = row - this.ColumnCount;
                    rowIndexInDataSource = row - headerIndex;
                    useFirstHeader = RowCount <= 1;
                }
                else
                {
                    var cells = _grid.Rows[row];
                    int subgroupRow = cells.DataOrdinal;
                    if(subgroupRow >= 0)
                    {
                        rowIndexInDataSource = getPreviousRowFromSameGroup(row, subgroupRow);
                        headerIndex = row - rowIndexInDataSource;
                    }
                }
            }

            if (headerIndex >= 0)
            {
                if (col == 0 || (iterateCollection.Count > 0 && (col >= iterateCollection[0].Count)))
                {
                    // IndexOutOfRange special case for top-left empty cell,
                    // which exists even when no multiple rows are present (default headers)
                    return new CellRange(_grid, useFirstHeader ? 0 : rowIndexInDataSource, col, rowIndexInDataSource + repeat - 1, col);
                }
                else
                {
                    return _getBoundRange(iterateCollection, row, col, headerIndex, useFirstHeader);
                }
            }
        }
        return new CellRange(_grid, row, col, row, col);
    }

    /// <summary>
    /// Gets the position of a row inside its group of multiple rows.
    /// </summary>
    /// <param name="row">A row index.</param>
    /// <param name="level">Group value of the row.</param>
    public int GetRowLevel(int row, int level)
    {
        if (!IsSorted)
        {
            return level;
        }

        int first = row;
        for (int i = row; i >= 0; i--)
        {
            if (_grid.Rows[i].DataOrdinal != level)
            {
                break;
            }
            first = i;
        }
        return row - first;
    }

    /// <summary>
    /// Updates displayed headers info according to the item specification.
    /// </summary>
    public void ResetSelection()
    {
        if (_updateLock != 0)
        {
            return;
        }

        if (_dataFields.Count > 0)
        {
            foreach (var pair in _dataFields)
            {
                var dataField = pair.Value;
                for (int lastLine = dataField.LastRow + this.ColumnCount, iLine = dataField.FirstRow + this.ColumnCount; iLine <= lastLine; iLine++)
                {
                    if (iLine >= _grid.Rows.Count)
                    {
                        break;
                    }

                    var line = _grid.Rows[iLine];
                    for (int col = dataField.FirstCol; col <= dataField.LastCol; col++)
                    {
                        if (col >= _grid.Columns.Count)
                        {
                            break;
                        }

                        line[col] = dataField.Caption;
                    }
                }
            }
        }

        if (this.Headers != null)
        {
            foreach (var headerInfo in this.Headers)
            {
                for (int iLine = headerInfo.FirstRow; iLine <= headerInfo.LastRow; iLine++)
                {
                    if (iLine >= _grid.Rows.Count)
                    {
                        break;
                    }
                    var line = _grid.Rows[iLine];
                    for (int col = headerInfo.FirstCol; col <= headerInfo.LastCol; col++)
                    {
                        if (col >= _grid.Columns.Count)
                        {
                            break;
                        }
                        line[col] = headerInfo.Caption;
                    }
                }
            }
        }
    }

    #region Private methods

    private void _initHeaders()
    {
        _immediateColumns = new Dictionary<int, Column>();
        _dataFields = new Dictionary<string, IMultiRowFieldInfo>();
        _headers = new List<IList<IMultiRowFieldInfo>>();
        _layout = new List<IList<IMultiRowFieldInfo>>();
        _isPostponedUpdate = true;
    }

    private void Clear()
    {
        RowCount = 1;
    }

    private void Update()
    {
        if (_updateLock != 0 || !_isPostponedUpdate || HasHeaders)
        {
            return;
        }

        bool renderHeaderAsColumns = IsSorted;
        _updateFooters();
        _updateHeaders();
        _renderColumns();
        if (!_rebindGrid(renderHeaderAsColumns != IsSorted))
        {
            RefreshLayout();
        }
    }

    private bool _rebindGrid(bool layoutModeChanged)
    {
        if (!layoutModeChanged)
        {
            if (!_grid.IsBound() || !IsSorted)
            {
                return false;
            }
        }

        C1FlexGridBase grid = _grid.Grid;
        HasHeaders = true;
        _grid.SetBoundFlag(grid, true);
        HasHeaders = false;

        IList<GroupDescription> groupDescriptions = grid.GroupDescriptions;
        if (groupDescriptions != null && groupDescriptions.Count > 0)
        {
            grid.UpdateGrouping();
        }
        return true;
    }

    private void _removeColumns()
    {
        foreach (var pair in _immediateColumns)
        {
            var column = pair.Value;
            if (_grid.Columns.Contains(column))
            {
                _grid.Columns.Remove(column);
            }
        }
        _immediateColumns.Clear();
    }

    private bool _areColumnsMergeable(IMultiRowFieldInfo item1, IMultiRowFieldInfo item2)
    {
        return item1.Name == item2.Name && item1.Caption == item2.Caption
                                        && item1.LastCol == item2.LastCol && item1.FirstCol == item2.FirstCol;
    }

    #region Bounds

    private int getPreviousRowFromSameGroup(int row, int subgroupRow)
    {
        var cells = _grid.Rows;
        int i = row;
        for (int j = row - 1; j >= 0; j--)
        {
            if (cells[j].DataOrdinal != subgroupRow)
                break;
            i = j;
        }

        return i;
    }

    private CellRange _getBoundRange(IList<IList<IMultiRowFieldInfo>> iterateCollection, int row, int col, int headerIndex, bool useFirstHeader)
    {
        var header = _getItemFromLayout(iterateCollection, headerIndex, col);
        if (header != null)
        {
            int top = row + header.FirstRow - headerIndex;
            int bottom = top + header.LastRow - header.FirstRow;

            // Bottom-bound check - last record exception
            if (useFirstHeader)
            {
                if (iterateCollection == this._layout)
                {
                    // last record exception
                    if (bottom == ColumnCount - 1)
                    {
                        // extend over hidden following fields  
                        var following = _getItemFromLayout(this._headers, 0, col);
                        if (following != null && _areColumnsMergeable(header, following))
                        {
                            bottom += following.LastRow - following.FirstRow + 1;
                        }
                    }
                }
                else
                {
                    // group header with single header row mode -> don't hide previous data
                    if (headerIndex == 0)
                    {
                        var previous = _getItemFromLayout(this._layout, ColumnCount - 1, col);
                        if (previous != null && _areColumnsMergeable(header, previous))
                        {
                            top = previous.FirstRow;
                        }
                    }
                }
            }

            return new CellRange(_grid, top, header.FirstCol, bottom, header.LastCol);
        }

        if (row < _grid.Rows.Fixed)
        {
            return new CellRange(_grid, 0, col, _grid.Rows.Fixed - 1, col);
        }

        return new CellRange(_grid, row, col, row, col);
    }

    private IMultiRowFieldInfo _getItemFromLayout(IList<IList<IMultiRowFieldInfo>> layout, int subHeaderPos, int col)
    {
        if (subHeaderPos >= 0 && layout.Count > subHeaderPos)
        {
            var layoutLine = layout[subHeaderPos];
            if (layoutLine.Count > col)
            {
                var lastColSubHeader = layoutLine[col];
                if (lastColSubHeader != null)
                {
                    return lastColSubHeader;
                }
            }
        }
        return null;
    }
    #endregion Bounds
    /// <summary>
    /// Update header rows.
    /// </summary>
    private void _updateHeaders()
    {
        _haveMultiRowFields = false;
        if (_dataFields.Count == 0)
        {
            Clear();
            return;
        }

        _headers.Clear();
        int lastRow = 0;
        foreach (var dataField in _dataFields)
        {
            var item = dataField.Value;
            _haveMultiRowFields |= !(item.FirstCol == item.LastCol);
            lastRow = Math.Max(lastRow, getHeaderLines(_headers, dataField.Value));
        }

        RowCount = _headers.Count();

        foreach (var line in _headers)
        {
            addItemsToCollection(line, lastRow);
        }
    }

    /// <summary>
    /// Update footer rows.
    /// </summary>
    private void _updateFooters()
    {
        if (_updateLock != 0)
            return;

        _layout.Clear();
        ColumnCount = 0;

        if (Headers == null || Headers.Count() == 0)
        {
            return;
        }

        int lastCol = 0;
        foreach (var header in this.Headers)
        {
            lastCol = Math.Max(lastCol, getHeaderLines(_layout, header));
        }
        ColumnCount = _layout.Count();

        foreach (var line in _layout)
        {
            addItemsToCollection(line, lastCol);
        }
    }

    /// <summary>
    /// Fills <paramref name="outputCollection"/> with <paramref name="fieldInfo"/>
    /// to render its name and caption later.
    /// </summary>
    /// <param name="outputCollection">Multirow headers or data field collection</param>
    /// <param name="fieldInfo">Binding and layout information.</param>
    /// <returns>The last physical column index, the same definition as Grid.Cols.Count</returns>
    private int getHeaderLines(IList<IList<IMultiRowFieldInfo>> outputCollection, IMultiRowFieldInfo fieldInfo)
    {
        if (fieldInfo == null)
        {
            return 0;
        }

        IMultiRowFieldInfo item = fieldInfo;

        // resize collection to fit all header rows
        while (outputCollection.Count <= item.LastRow)
        {
            outputCollection.Add(new List<IMultiRowFieldInfo>());
        }

        int maxCol = item.LastCol + 1;
        // put same complex header item object to its corresponding range of lines.
        for (int i = item.FirstRow; i <= item.LastRow; i++)
        {
            var line = outputCollection[i];
            addItemsToCollection(line, item.FirstCol);
            for (int j = item.FirstCol; j < maxCol; j++)
            {
                if (line.Count > j)
                {
                    line[j] = fieldInfo;
                }
                else
                {
                    line.Add(fieldInfo);
                }
            }
        }
        return maxCol;
    }

    /// <summary>
    /// Fills given collection with nulls until it sizes becomes the <paramref name="sizeToHave"/> value.
    /// </summary>
    /// <param name="collection">Collection to fill.</param>
    /// <param name="sizeToHave">Size which collection should possess.</param>
    private void addItemsToCollection(IList<IMultiRowFieldInfo> collection, int sizeToHave)
    {
        while (collection.Count < sizeToHave)
        {
            collection.Add(null);
        }
    }

    private void _renderColumns()
    {
        if (!this._grid.IsBound())
        {
            int start = this._grid.Rows.Fixed,
                delta = this.ColumnCount + this.RowCount - start;

            if (delta > 0)
            {
                this._grid.Rows.InsertRange(start, delta);
            }
            else if (delta < 0)
            {
                this._grid.Rows.RemoveRange(this.ColumnCount + this.RowCount, -1 * delta);
            }
        }
        this._grid.Rows.Fixed = this.ColumnCount + this.RowCount;
    }

    /// <summary>
    /// Gets the position of a row inside its group of merged row lines.
    /// </summary>
    /// <param name="row">A row index.</param>
    /// <returns>The position of the row inside its group.</returns>
    private int mapRowIndex(int row)
    {
        var cells = _grid.Rows;
        if (row >= cells.Fixed)
        {
            return row - getPreviousRowFromSameGroup(row, cells[row].DataOrdinal);
        }
        return row - ColumnCount;
    }

    #endregion Private methods

    /// <summary>
    /// Walks over cells taking the multiple rows of a record into account.
    /// </summary>
    internal class MultiRowCursor
    {
        private MultiRowLayout _multiRow;
        private int _subRow;
        private bool _isMultiRow;
        private int _position;

        public MultiRowCursor(MultiRowLayout multiRow, int row, int index)
        {
            _multiRow = multiRow;
            _isMultiRow = _multiRow._grid.IsBound() && _multiRow.IsEditable;
            if (_isMultiRow)
            {
                if (index < 0)
                {
                    _subRow = -1;
                    index = 0;
                }
                else
                {
                    _subRow = _multiRow.GetRowLevel(row, index);
                }
            }
            Position = index;
        }

        public int Position
        {
            get { return _position; }
            private set { _position = value; }
        }

        public void Advance()
        {
            if (_isMultiRow)
            {
                _subRow++;
                if (_subRow >= _multiRow.RowCount)
                {
                    Position++;
                    _subRow = 0;
                    return;
                }
            }
            else
            {
                Position++;
            }
        }
    }
}
