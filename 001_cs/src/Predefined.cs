using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;
using System;
using System.Collections.Generic;
using System.Reflection;

internal partial class ExpressionEditorBridge : GridExpressionBinding
{
    private GridEngine _grid;
    private bool _allowExpressionEditing;
    private List<string> _aliases;

    public ExpressionEditorBridge(GridEngine grid)
    {
        _grid = grid;
        ExpressionNames = new List<string>();
        base.Target = new RowCountProvider(grid);
    }

    private List<string> Aliases
    {
        get
        {
            if (_aliases == null)
            {
                _aliases = new List<string>();
            }
            return _aliases;
        }
    }

    /// <summary>
    /// Gets or sets if a user may call expression editor.
    /// </summary>
    public new bool HasTarget
    {
        get
        {
            return _allowExpressionEditing;
        }
        set
        {
            if (_allowExpressionEditing != value)
            {
                _allowExpressionEditing = value;
                AddAllAliases();
            }
        }
    }

    /// <summary>
    /// Returns whether expression editing is allowed for the specific column.
    /// </summary>
    /// <param name="col">Index of a column.</param>
    /// <returns>Whether expression editing is allowed for the specific column.</returns>
    public bool AllowsExpressionEditing(int col)
    {
        return base.HasTarget && _grid.Columns[col].AllowExpressionEditing && IsUnboundColumnAt(col);
    }

    /// <summary>
    /// Returns whether it is possible to edit expression for the specific field.
    /// </summary>
    /// <param name="col">Field index.</param>
    /// <returns>Whether expression for the specific field can be edit.</returns>
    public bool IsUnboundColumnAt(int col)
    {
        if (col < _grid.Columns.Fixed)
        {
            return false;
        }
        return IsUnboundColumn(_grid.Columns[col]);
    }

    /// <summary>
    /// Returns whether it is possible to edit expression for the specific field.
    /// </summary>
    /// <param name="column">A field/column.</param>
    /// <returns>Whether expression for the specific field can be edit.</returns>
    public bool IsUnboundColumn(Column column)
    {
        return _grid.DataSource.ItemProperties?[column.Name] == null;
    }

    /// <summary> Opens expression editor form. </summary>
    public void OpenExpressionEditorForm(int col)
    {
        if (base.HasTarget)
        {
            MethodInfo mi = ((ExpressionBinding)this).Target.GetType().GetMethod("OpenExpressionEditorForm");
            if (mi != null)
            {
                var column = _grid.Columns[col];
                var colName = column.Name;
                if (HasColumnName(colName))
                {
                    if (base.Target == null || !base.Target.HasColumn(colName))
                    {
                        ResetAlias(column);
                    }

                    string title = string.Format("Edit Expression of the {0} column", colName);

                    Point p = new Point(Cursor.Position.X, Cursor.Position.Y);
                    var editResult = (string)mi.Invoke(((ExpressionBinding)this).Target, new object[] { colName, title, false, p });
                    _grid.Columns[col].Expression = editResult != null ? editResult : "";
                    return;
                }

                throw new ExpressionException(Strings.Errors.InvalidExpressionColumnName);
            }
        }
    }

    /// <summary> Queries aliases of all columns. </summary>
    public void AddAllAliases()
    {
        if (HasTarget)
        {
            foreach (Column col in _grid.Columns)
            {
                AddAlias(col);
            }
        }
    }

    /// <summary>
    /// Updates the expression state of a column.
    /// </summary>
    /// <param name="column">A column to update.</param>
    public void ResetAlias(Column column)
    {
        UpdateColumn(column.Name);
    }

    /// <summary>
    /// Adds a new alias with column caption to alias collection.
    /// </summary>
    /// <param name="column"></param>
    public void AddAlias(Column column)
    {
        if (HasTarget && !Aliases.Contains(column.Caption))
        {
            Aliases.Add(column.Caption);
            AddAlias(column.Name, column.Caption);
        }
    }

    /// <summary>
    /// Renames column binded to specific oldName.
    /// </summary>
    /// <param name="oldName">Old name of a column</param>
    /// <param name="newColumn">New column which will be binded.</param>
    /// <returns></returns>
    public bool Rename(string oldName, Column newColumn)
    {
        if (!Rename(oldName, newColumn.Name))
        {
            return false;
        }
        AddAlias(newColumn);
        return true;
    }

    /// <summary>
    /// Gets the data source of the grid.
    /// </summary>
    protected override object DataSource
    {
        get { return _grid.GetDataSource(); }
    }

    /// <summary>
    /// Gets the data member of the grid.
    /// </summary>
    protected override string DataMember
    {
        get { return this._grid.GetBindingMember(); }
    }

    /// <summary>
    /// Sets value of grid cell
    /// </summary>
    /// <param name="row"></param>
    /// <param name="column"></param>
    /// <param name="value"></param>
    protected override void SetCellValue(int row, string column, object value)
    {
        this._grid.SetCellValue(row, this._grid.Columns.IndexOf(column, true), value);
    }

    /// <summary>
    /// Gets the data item of a grid row
    /// </summary>
    /// <param name="row">grid row index to recieve data</param>
    /// <param name="data">out parameter</param>
    /// <returns>true if data was retrieved</returns>
    protected override bool TryGetRowItem(int row, out object data)
    {
        Row r = this._grid.Rows[row];
        if (r.DataIndex > -1)
        {
            data = r.DataSource;
            return true;
        }
        data = null;
        return false;
    }

    /// <summary>
    /// Returns the expression for the column
    /// </summary>
    /// <param name="column">column name</param>
    /// <returns>the expression for the column</returns>
    protected override string InvokeEvaluate(string column)
    {
        return this._grid.Columns[column].Expression;
    }

    /// <summary>
    /// Returns the read-only state of the column
    /// </summary>
    /// <param name="column">column to check</param>
    /// <returns>the read-only state of the column</returns>
    protected override bool CanBind(string column)
    {
        return this._grid.Columns[column].IsReadOnly;
    }

    /// <summary>
    /// Returns whether the column is not provided by the data source.
    /// </summary>
    /// <param name="column">A column to check.</param>
    /// <returns>Whether the column is not provided by the data source.</returns>
    protected override bool GetPropertyValue(string column)
    {
        return IsUnboundColumn(this._grid.Columns[column]);
    }

    /// <summary>
    /// Updates the expression state of all read-only columns.
    /// </summary>
    public override void RefreshBinding()
    {
        foreach (Column col in _grid.Columns)
        {
            if (col.IsReadOnly)
            {
                ResetAlias(col);
            }
        }
    }

    /// <summary>
    /// Updates display of grid
    /// </summary>
    protected override void OnCellEvaluated(int row, string column)
    {
        this._grid.NotifyChanged(GridChangedTypeEnum.RepaintRange, row, this._grid.Columns[column].Index);
    }

    /// <summary>
    /// Updates display of grid
    /// </summary>
    protected override void OnColumnUpdated(string source)
    {
        this._grid.NotifyChanged(GridChangedTypeEnum.RepaintGrid);
    }
    
    /// <summary>
    /// Checks that col is not equal to zero.
    /// </summary>
    /// <param name="col">Column index.</param>
    protected override void OnRowsChanged(int col)
    {
        if (col == 0)
        {
            throw new ExpressionException(Strings.Errors.InvalidExpressionColumnName);
        }
    }

    /// <summary>
    /// Sets the editor target.
    /// </summary>
    /// <param name="target"></param>
    public override void SetTarget(object target)
    {
        if (((ExpressionBinding)this).Target != target)
        {
            base.SetTarget(target);
            if(this._aliases != null)
            {
                this._aliases.Clear();
            }
            AddAllAliases();
            RefreshBinding();
        }
    }

    /// <summary>
    /// Queries column aliases after the data source is changed.
    /// </summary>
    protected override void OnDataSourceChanged()
    {
        base.OnDataSourceChanged();
        AddAllAliases();
    }

    /// <summary>
    /// Queries column aliases after the data member is changed.
    /// </summary>
    protected override void OnDataMemberChanged()
    {
        base.OnDataMemberChanged();
        AddAllAliases();
    }
}

internal class RowCountProvider : UnboundCalcSource
{
    private GridEngine _grid;

    public RowCountProvider(GridEngine grid)
    {
        _grid = grid;
    }
    public override int ExpectedRowCount
    {
        get
        {
            if(_grid == null)
            {
                return 0;
            }
            return this._grid.Rows.Count;
        }
    }
}
