/// <summary>
/// Declares the grid's extension contracts. These are an internal multi-row layout query interface
/// and public interfaces for pluggable column filters and their editors, embedded cell editors, row
/// detail providers, multi-column dictionaries, data grids, condition value editors and column
/// picker event arguments. The multi-row interface answers layout questions by position and can
/// refresh the layout, reset the selection and batch updates. The public interfaces are the only
/// members the grid sees of an implementer.
/// </summary>
internal interface IMultiRowGrid : C1.Win.FlexGrid.MultiRow.IFlexGridMultiRow
{
    bool HasHeaders { get; }
    bool IsEditable { get; }
    bool IsSorted { get; }
    int RowCount { get; }
    int ColumnCount { get; }
    int GetRowLevel(int colRow, int binding);
    bool IsCellMerged(int colRow, int binding);
    bool IsCellVisible(int rowCol, int binding);
    void RefreshLayout();
    void ResetSelection();
    string GetFieldNameByPos(int pos, int index);
    int GetCellIndex(int row, int col);
    string GetFieldCaption(string field);
    C1.Win.FlexGrid.CellRange GetCellRange(int rowCol, int colorRow);
    void BeginUpdate();
    void EndUpdate();
}

namespace C1.Win.FlexGrid
{
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Xml;

    using C1.Framework;
    using C1.Win.FlexGrid.ColumnPicker;

    /// <summary>
    /// GetEditor returns the IC1ColumnFilterEditor used to edit this filter. Apply takes a single
    /// value and returns a bool.
    /// </summary>
    public interface IC1ColumnFilter
    {
        bool IsActive { get; }
        void Reset();
        bool Apply(object value);
        IC1ColumnFilterEditor GetEditor();
    }

    /// <summary>
    /// Adds XML persistence to a column filter, writing its definition through an XmlWriter and
    /// reading it back through an XmlReader.
    /// </summary>
    public interface IC1ColumnFilter2 : IC1ColumnFilter
    {
        void WriteXmlDefinition(XmlWriter xw);
        void ReadXmlDefinition(XmlReader xr);
    }
    
    /// <summary>
    /// Initialize hands the editor the grid, the column index and the filter. KeepFormOpen is a
    /// read-only flag that the editor reports.
    /// </summary>
    public interface IC1ColumnFilterEditor
    {
        void Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter);
        void ApplyChanges();
        bool KeepFormOpen { get; }
    }
    
    public interface IC1EmbeddedEditor
    {
        /// <summary>
        /// Receives the starting value and an IDictionary of editor attributes.
        /// </summary>
        void C1EditorInitialize(object value, IDictionary editorAttributes);
        
        object C1EditorGetValue();
        
        bool C1EditorValueIsValid();
        
        void C1EditorUpdateBounds(Rectangle rc);
        
        bool C1EditorKeyDownFinishEdit(KeyEventArgs e);
        
        string C1EditorFormat(object value, string mask);
        
        /// <summary>
        /// UITypeEditorEditStyle comes from System.Drawing.Design, whose members are None, Modal
        /// and DropDown.
        /// </summary>
        UITypeEditorEditStyle C1EditorGetStyle();
    }

    /// <summary>
    /// Every member receives the parent grid and the row index it concerns. UpdateSize also
    /// receives a proposed Size.
    /// </summary>
    public interface IC1FlexGridRowDetail
    {
        void Setup(C1FlexGrid parentGrid, int rowIndex);
        void UpdateSize(C1FlexGrid parentGrid, int rowIndex, Size proposedSize);
        void Removing(C1FlexGrid parentGrid, int rowIndex);
    }
    
    /// <summary>
    /// Extends IDictionary with a lookup that returns a display string for a key.
    /// </summary>
    public interface IC1MultiColumnDictionary : IDictionary
    {
        string GetDisplayValue(object key);
    }

    /// <summary>
    /// Restating IDictionary in the base list is allowed and adds nothing, since
    /// IC1MultiColumnDictionary already inherits it. The interface adds a per-column value lookup.
    /// </summary>
    public interface IC1MultiColumnDictionary2 : IC1MultiColumnDictionary, IDictionary
    {
        string GetColumnValue(object key, int columnIndex);
    }

    public interface IFlexDataGrid
    {
        string GetFieldNameByPos(int row, int col);
        string GetFieldCaption(string name);
    }

    public interface IConditionValueEditor
    {
        void SetValue(object value);
        object GetValue();
        bool IsDroppedDown { get; }
    }

    public interface IColumnPickerShownArgs
    {
        /// <summary>
        /// ReadOnlyCollection lets callers read the items but not add, remove or replace them
        /// through this property.
        /// </summary>
        ReadOnlyCollection<ColumnPickerItemBase> ColumnItems { get; }
    }
}
