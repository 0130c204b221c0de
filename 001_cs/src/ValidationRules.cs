/*
 * Defines validation rules that a grid column runs on an edited value, the collection that holds
 * them, a converter for a column data-type list, and a base renderer that paints themed cell
 * backgrounds and borders. ValidationRuleCollection is built for one Column and gives each rule it
 * adds or inserts a back-reference. CompareRule follows that chain (rule, collection, column,
 * parent ColumnCollection, grid, edit row) to read the other field's value in the row being
 * edited. The renderer's two-argument OnDrawCell sorts a cell into a CellType and passes it to the
 * three-argument overload. That overload asks GetBackgroundBrush and GetBorderPen for drawing
 * tools, and the base versions of both return null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid;

/// <summary>
/// Offers the fixed list in _types through the base TypeListConverter and converts between those
/// types and short text names.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class GridDataTypeConverter : TypeListConverter
{
    public GridDataTypeConverter()
        : base(_types)
    {
    }

    public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
    {
        if (type == typeof(string))
        {
            return true;
        }
        return base.CanConvertTo(ctx, type);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
    {
        if (type == typeof(string))
        {
            return true;
        }
        return base.CanConvertFrom(ctx, type);
    }

    /// <summary>
    /// Trims text up to the first dot, so typeof(int), whose text is "System.Int32", becomes
    /// "Int32". A null value is treated as typeof(object), which gives "Object".
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
    {
        if (type == typeof(string))
        {
            if (obj == null)
            {
                obj = typeof(object);
            }
            var typeName = obj.ToString();
            var index = typeName.IndexOf('.');
            if (index > -1)
            {
                typeName = typeName.Substring(index + 1);
            }
            return typeName;
        }
        return base.ConvertTo(ctx, ci, obj, type);
    }

    /// <summary>
    /// A name with no dot gets "System." added, so "Decimal" becomes "System.Decimal" before
    /// lookup. Type.GetType returns null for a name it cannot resolve.
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
    {
        if (obj is string)
        {
            var typeName = (string)obj;
            if (typeName.IndexOf('.') < 0)
            {
                typeName = "System." + typeName;
            }
            return Type.GetType(typeName);
        }
        return base.ConvertFrom(ctx, ci, obj);
    }

    /// <summary>
    /// This field is static, so it is filled before the constructor passes it to the base class.
    /// </summary>
    static Type[] _types = new Type[]
    {
        typeof(object),
        typeof(string),
        typeof(DateTime),
        typeof(decimal),
        typeof(int),
        typeof(double),
        typeof(bool),
        typeof(byte),
        typeof(char),
        typeof(short),
        typeof(long),
        typeof(float),
        typeof(ushort),
        typeof(uint),
        typeof(ulong)
    };
}

/// <summary>
/// Validates that the field value matches the value of another field.
/// </summary>
public class CompareRule : ValidationRule
{
    /// <summary>
    /// Gets or sets the name of a field that contains a value to compare with.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue((string)null)]
    [C1Description("RCC.OtherProperty", "A property to compare with the current property.")]
    public string OtherProperty { get; set; }

    /// <summary>
    /// Each missing link in the chain to the edit row ends in a Compare failure. For example, if
    /// the other column holds the int 5 and the editor gives "5", the value is coerced to the other
    /// value's type and compared, and a result of 0 returns None.
    /// </summary>
    public override EditorValidationFailedReason Validate(object value)
    {
        // Comes out null if the rule is in no collection, the collection has no column, or the
        // column's parent is not a ColumnCollection.
        var columnCollection = RuleCollection?.OwnerColumn?.parent as ColumnCollection;
        if (columnCollection == null)
        {
            return EditorValidationFailedReason.Compare;
        }
        // OtherProperty must name a column in the same collection, or the rule fails.
        var comparableFieldName = OtherProperty;
        if (!columnCollection.Contains(comparableFieldName))
        {
            return EditorValidationFailedReason.Compare;
        }
        var grid = columnCollection?.Grid;
        if (grid == null)
        {
            return EditorValidationFailedReason.Compare;
        }
        var handler = grid.CellEditorHelper;
        if (handler == null)
        {
            return EditorValidationFailedReason.Compare;
        }
        // An edit row of -1 leaves no row to read the other field from, so the rule fails.
        var row = handler.EditRow;
        if (row == -1)
        {
            return EditorValidationFailedReason.Compare;
        }
        var comparableValue = grid.GetData(row, comparableFieldName);
        // A null other value matches only an edited value that is null or whose text is empty.
        if (comparableValue != null)
        {
            var coercedValue = Util.Types.Coerce(value, comparableValue.GetType(), true);
            if (Util.Types.Compare(coercedValue, comparableValue) == 0)
            {
                return EditorValidationFailedReason.None;
            }
        }
        else if (string.IsNullOrEmpty(value?.ToString()))
        {
            return EditorValidationFailedReason.None;
        }
        return EditorValidationFailedReason.Compare;
    }
}

/// <summary>
/// Validates that a field value is in a specified range.
/// </summary>
public class RangeRule : ValidationRule
{
    /// <summary>
    /// Gets or sets the minimum allowed field value.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue((string)null)]
    [C1Description("RCC.Minimum", "The minimum allowed field value.")]
    public object Minimum { get; set; }

    /// <summary>
    /// Gets or sets the maximum allowed field value.
    /// </summary>
    [C1Category("Behavior")]
    [DefaultValue((string)null)]
    [C1Description("RCC.Maximum", "The maximum allowed field value.")]
    public object Maximum { get; set; }

    /// <summary>
    /// Both bounds are inclusive. If either bound is null, every value passes. For example, with
    /// int bounds 1 and 10, "10" passes, while "11" is coerced to 11 and Compare(10, 11) is below
    /// 0, so the result is Range.
    /// </summary>
    public override EditorValidationFailedReason Validate(object value)
    {
        var minimum = Minimum;
        if (minimum == null)
        {
            return EditorValidationFailedReason.None;
        }
        var maximum = Maximum;
        if (maximum == null)
        {
            return EditorValidationFailedReason.None;
        }
        // The value is coerced to the minimum's type, so Maximum should be comparable with that
        // type as well.
        value = Util.Types.Coerce(value, minimum.GetType(), true);
        // A value that coerces to null, including a null input, fails the range check.
        if (value == null)
        {
            return EditorValidationFailedReason.Range;
        }
        if (Util.Types.Compare(minimum, value) <= 0 && 0 <= Util.Types.Compare(maximum, value))
        {
            return EditorValidationFailedReason.None;
        }
        return EditorValidationFailedReason.Range;
    }
}

/// <summary>
/// Specifies a required field.
/// </summary>
public class RequiredRule : ValidationRule
{
    /// <summary>
    /// Gets or sets a value that indicates whether an empty string is allowed.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("RCC.AllowEmptyStrings", "An value that indicates whether an empty string is allowed.")]
    [DefaultValue(false)]
    public bool AllowEmptyStrings { get; set; }

    /// <summary>
    /// When AllowEmptyStrings is true, every value passes, null included. Otherwise null or empty
    /// text fails, but whitespace such as " " passes because only emptiness is checked.
    /// </summary>
    public override EditorValidationFailedReason Validate(object value)
    {
        if (AllowEmptyStrings)
        {
            return EditorValidationFailedReason.None;
        }
        if (!string.IsNullOrEmpty(value?.ToString()))
        {
            return EditorValidationFailedReason.None;
        }
        return EditorValidationFailedReason.Required;
    }
}

/// <summary>
/// Specifies the minimum and maximum length of characters that are allowed in a field.
/// </summary>
public class StringLengthRule : ValidationRule
{
    /// <summary>
    /// Gets or sets the minimum length of a string in the editor.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("RCC.MinimumLength", "The minimum length of a string in the editor.")]
    [DefaultValue(0)]
    public int MinimumLength { get; set; }

    /// <summary>
    /// Gets or sets the maximum length of the string in the editor.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("RCC.MaximumLength", "The maximum length of a string in the editor.")]
    [DefaultValue(int.MaxValue)]
    public int MaximumLength { get; set; } = int.MaxValue;

    /// <summary>
    /// A null value counts as length 0, and both bounds are inclusive. With the defaults of 0 and
    /// int.MaxValue, every value passes. With bounds 2 and 5, "abcdef" (length 6) fails.
    /// </summary>
    public override EditorValidationFailedReason Validate(object value)
    {
        var length = value?.ToString().Length ?? 0;
        if (MinimumLength <= length && length <= MaximumLength)
        {
            return EditorValidationFailedReason.None;
        }
        return EditorValidationFailedReason.StringLength;
    }
}

/// <summary>
/// Specifies a validation rule for a <see cref="T:C1.Win.FlexGrid.C1FlexGridBase" />.
/// </summary>
public abstract class ValidationRule
{
    /// <summary>
    /// Gets or sets the error message to associate with a validation control if validation fails.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("RCC.ErrorMessage", "An error message to associate with a validation control if validation fails.")]
    [DefaultValue((string)null)]
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Validates that a field value is valid.
    /// </summary>
    /// <param name="value">The value to validate.</param>
    /// <returns>Returns <see cref="F:C1.Win.FlexGrid.EditorValidationFailedReason.None" /> if validation succeeds or one of failed reasons otherwise.</returns>
    public abstract EditorValidationFailedReason Validate(object value);

    /// <summary>
    /// The internal constructor means rule types deriving from this class must be in the same
    /// assembly.
    /// </summary>
    internal ValidationRule()
    {
    }

    /// <summary>
    /// Back-reference set by ValidationRuleCollection.Add and Insert and cleared by Remove and
    /// RemoveAt. CompareRule uses it to reach the grid.
    /// </summary>
    private ValidationRuleCollection _owner;

    internal ValidationRuleCollection RuleCollection
    {
        get
        {
            return _owner;
        }
        set
        {
            _owner = value;
        }
    }
}

/// <summary>
/// Wraps a List of rules for one column and keeps each rule's RuleCollection pointing at this
/// collection as rules enter and leave through the IList methods.
/// </summary>
public class ValidationRuleCollection : IList<ValidationRule>, ICollection<ValidationRule>, IEnumerable<ValidationRule>, IEnumerable
{
    private readonly Column _column;
    private List<ValidationRule> _rules = new List<ValidationRule>();

    /// <summary>
    /// Gets or sets a <see cref="T:ValidationRule" /> at the specified index.
    /// </summary>
    /// <param name="index">Index of the rule.</param>
    public ValidationRule this[int index]
    {
        get
        {
            return _rules[index];
        }
        set
        {
            _rules[index] = value;
        }
    }

    /// <summary>
    /// Gets the number of rules in this collection.
    /// </summary>
    public int Count
    {
        get
        {
            return _rules.Count;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// A null item is still stored in the list but gets no back-reference.
    /// </summary>
    public void Add(ValidationRule item)
    {
        if (item != null)
        {
            item.RuleCollection = this;
        }
        _rules.Add(item);
    }

    /// <summary>
    /// Goes through Add so that every added rule gets its back-reference.
    /// </summary>
    public void AddRange(IEnumerable<ValidationRule> collection)
    {
        foreach (var item in collection)
        {
            Add(item);
        }
    }

    public void Clear()
    {
        _rules.Clear();
    }

    public bool Contains(ValidationRule item)
    {
        return _rules.Contains(item);
    }

    public void CopyTo(ValidationRule[] array, int arrayIndex)
    {
        _rules.CopyTo(array, arrayIndex);
    }

    public int IndexOf(ValidationRule item)
    {
        return _rules.IndexOf(item);
    }

    public void Insert(int index, ValidationRule item)
    {
        if (item != null)
        {
            item.RuleCollection = this;
        }
        _rules.Insert(index, item);
    }

    public IEnumerator<ValidationRule> GetEnumerator()
    {
        return _rules.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Clears the back-reference and then returns whether the list held the item.
    /// </summary>
    public bool Remove(ValidationRule item)
    {
        if (item != null)
        {
            item.RuleCollection = null;
        }
        return _rules.Remove(item);
    }

    /// <summary>
    /// Reading through the indexer first means an out-of-range index throws before any state
    /// changes.
    /// </summary>
    public void RemoveAt(int index)
    {
        var item = this[index];
        if (item != null)
        {
            item.RuleCollection = null;
        }
        _rules.RemoveAt(index);
    }

    /// <summary>
    /// Created with the Column whose rules it holds. OwnerColumn exposes that column to the rules.
    /// </summary>
    internal ValidationRuleCollection(Column column)
    {
        _column = column;
    }

    internal Column OwnerColumn
    {
        get
        {
            return _column;
        }
    }
}

/// <summary>
/// Base for grid renderers. Subclasses supply brushes, pens and a header fore color, and this class
/// decides which cells receive them.
/// </summary>
public abstract class C1FlexGridRenderer
{
    /// <summary>
    /// Renderer supports selection tracking.
    /// </summary>
    public virtual bool TracksSelection
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Renderer supports mouse highlighting.
    /// </summary>
    public virtual bool TracksMouse
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets the preferred foreground color for header cells.
    /// </summary>
    public virtual Color HeaderForeColor
    {
        get
        {
            return Color.Empty;
        }
    }

    /// <summary>
    /// Checks run in order: top-left corner, row header in a fixed column, column header in a fixed
    /// row, highlighted cell, locked row as Footer, otherwise Normal. For example, a fixed-column
    /// cell in a selected row under the mouse becomes RowHeaderSelectedHot.
    /// </summary>
    public virtual void OnDrawCell(C1FlexGridBase flex, OwnerDrawCellEventArgs e)
    {
        var cellType = CellType.Normal;
        // The corner applies only at cell (0,0), and only when both fixed rows and fixed columns
        // exist.
        if (e.Row == 0 && e.Col == 0 && flex.Rows.Fixed > 0 && flex.Cols.Fixed > 0)
        {
            cellType = CellType.TopLeft;
        }
        else if (e.Col < flex.Cols.Fixed)
        {
            var rowHeaderSelected = flex.Rows[e.Row].Selected ||
                flex.Selection.ContainsRow(e.Row) || flex.IsCellSelectedRowHeader(e.Row, e.Col);
            var selectedOnly = flex.ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly;
            // Unless ShowThemedHeaders is SelectedOnly, the column selection modes mark every row
            // header as selected.
            var flag = rowHeaderSelected || (!selectedOnly &&
                (flex.SelectionMode == SelectionModeEnum.Column ||
                flex.SelectionMode == SelectionModeEnum.ColumnRange));

            // HoverCell holds the column in X and the row in Y.
            var hot = (flex.HoverCell.X == e.Col) && (flex.HoverCell.Y == e.Row);

            cellType = hot ? (flag ? CellType.RowHeaderSelectedHot : CellType.RowHeaderHot) :
                (flag ? CellType.RowHeaderSelected : CellType.RowHeader);
        }
        else if (e.Row < flex.Rows.Fixed)
        {
            var colHeaderSelected = flex.Cols[e.Col].Selected ||
                flex.Selection.ContainsCol(e.Col) || flex.IsCellSelectedColumnHeader(e.Row, e.Col);
            var selectedOnly = flex.ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly;
            // Unless ShowThemedHeaders is SelectedOnly, the ListBox, Row and RowRange modes mark
            // every column header as selected.
            var flag = colHeaderSelected || (!selectedOnly &&
                (flex.SelectionMode == SelectionModeEnum.ListBox ||
                flex.SelectionMode == SelectionModeEnum.Row ||
                flex.SelectionMode == SelectionModeEnum.RowRange));

            var hot = (flex.HoverCell.X == e.Col) && (flex.HoverCell.Y == e.Row);

            cellType = hot ? (flag ? CellType.ColumnHeaderSelectedHot : CellType.ColumnHeaderHot) :
                (flag ? CellType.ColumnHeaderSelected : CellType.ColumnHeader);
        }
        else if (flex.IsCellHighlighted(e.Row, e.Col))
        {
            // A highlighted cell becomes Cursor only if a focus rectangle is shown, it is the
            // cursor cell and the grid contains focus. Otherwise it is Highlight.
            cellType = (flex.FocusRect != FocusRectEnum.None &&
                flex.IsCellCursor(e.Row, e.Col) && flex.ContainsFocus) ? CellType.Cursor : CellType.Highlight;
        }
        else if (((RowCol)flex.Rows[e.Row]).IsLocked)
        {
            // Cells in locked rows are drawn as footers.
            cellType = CellType.Footer;
        }
        OnDrawCell(flex, e, cellType);
    }

    /// <summary>
    /// Style created lazily with flex.Styles.Add and reused for every plain header cell, so only
    /// one extra style is added to the grid.
    /// </summary>
    private CellStyle _eeHeaderStyle;

    /// <summary>
    /// Skips empty bounds. Fills the background from the renderer's brush unless the cell is
    /// Highlight or its own style sets a back color or image. The cell is drawn next, and renderer
    /// border lines are added only when the style defines no border.
    /// </summary>
    public virtual void OnDrawCell(C1FlexGridBase flex, OwnerDrawCellEventArgs e, CellType cellType)
    {
        var rc = e.Bounds;
        if (rc.Width < 1 || rc.Height < 1)
        {
            return;
        }
        var g = e.Graphics;
        var drawFlags = DrawCellFlags.All;
        var cellStyle = flex.DataStore.GetCellStyle(null, e.Row, e.Col);
        // Copy of the cell's own style, or null when it has none. For the cursor cell it becomes
        // e.Style.
        var tempStyle = cellStyle != null ? new CellStyle(cellStyle) : null;
        if (cellType == CellType.Cursor)
        {
            e.Style = tempStyle ?? new CellStyle(flex.DataStore.GetStyleFromFlags(e.Row, e.Col));
        }
        if (cellType != CellType.Highlight && !HasBackColorOrBackImage(tempStyle))
        {
            var brush = GetBackgroundBrush(flex, cellType, rc);
            if (brush != null)
            {
                g.FillRectangle(brush, rc);
                // Removing the Background flag stops DrawCell from painting over the brush fill.
                drawFlags &= ~DrawCellFlags.Background;
                e.Style.IsDirty = true;
            }
        }
        var isBorderDefined = HasBorder(tempStyle);
        if (cellType == CellType.ColumnHeader || cellType == CellType.RowHeader)
        {
            // The override applies only to plain ColumnHeader and RowHeader cells, only when
            // HeaderForeColor is not empty, and only when the cell style does not define ForeColor
            // itself.
            if (!HeaderForeColor.Equals(Color.Empty))
            {
                if (!((tempStyle != null) && (tempStyle.DefinedElements & StyleElementFlags.ForeColor) != 0))
                {
                    if (_eeHeaderStyle == null)
                    {
                        _eeHeaderStyle = flex.Styles.Add(null);
                    }
                    // Assigns only on change, since the same style is reused for every header
                    // cell.
                    if (_eeHeaderStyle.ForeColor != HeaderForeColor)
                    {
                        _eeHeaderStyle.ForeColor = HeaderForeColor;
                    }
                    e.Style = _eeHeaderStyle;
                }
            }
        }
        e.DrawCell(drawFlags);
        // A border defined in the cell style wins, so the renderer pen is not used.
        if (isBorderDefined == true)
        {
            return;
        }
        var borderPen = GetBorderPen(cellType);
        if (borderPen != null)
        {
            // Shrinking by one keeps the Right and Bottom lines inside the cell. With X=0 and
            // Width=50, the right line falls at x=49, the last pixel of the cell.
            rc.Width--;
            rc.Height--;
            g.DrawLine(borderPen, rc.X, rc.Bottom, rc.Right, rc.Bottom);
            g.DrawLine(borderPen, rc.Right, rc.Y, rc.Right, rc.Bottom);
            if (cellType == CellType.ColumnHeaderHot ||
                cellType == CellType.ColumnHeaderSelected ||
                cellType == CellType.ColumnHeaderSelectedHot)
            {
                // The left edge is drawn only when the previous column's cell in the current row
                // is not selected and not hovered, so adjacent highlighted headers do not get a
                // doubled line.
                if (e.Col > 0 && !flex.IsCellSelected(flex.Row, e.Col - 1))
                {
                    if (flex.HoverCell.X != e.Col - 1)
                    {
                        g.DrawLine(borderPen, rc.X, rc.Y, rc.X, rc.Bottom);
                    }
                }
            }
            if (cellType == CellType.RowHeaderHot ||
                cellType == CellType.RowHeaderSelected ||
                cellType == CellType.RowHeaderSelectedHot)
            {
                // Same rule as the left edge, applied to the top edge of row headers, using the
                // row above in the current column.
                if (e.Row > 0 && !flex.IsCellSelected(e.Row - 1, flex.Col))
                {
                    if (flex.HoverCell.Y != e.Row - 1)
                    {
                        g.DrawLine(borderPen, rc.X, rc.Y, rc.Right, rc.Y);
                    }
                }
            }
            // The first footer row gets a top line to separate it from the rows above.
            if (flex.Footers._rows.IndexOf(flex.Rows[e.Row]) == 0)
            {
                g.DrawLine(borderPen, rc.X, rc.Y, rc.Right, rc.Y);
            }
        }
    }

    /// <summary>
    /// Returning null, as here, leaves the background to DrawCell's normal painting.
    /// </summary>
    public virtual Brush GetBackgroundBrush(C1FlexGridBase flex, CellType cellType, Rectangle bounds)
    {
        return null;
    }

    /// <summary>
    /// Returning null, as here, draws no extra border lines.
    /// </summary>
    public virtual Pen GetBorderPen(CellType cellType)
    {
        return null;
    }

    protected C1FlexGridRenderer()
    {
    }

    /// <summary>
    /// A null style counts as having neither a back color nor a back image, so the renderer's brush
    /// is used.
    /// </summary>
    private bool HasBackColorOrBackImage(CellStyle style)
    {
        return style != null && (style.InnerStyle.HasInheritedAttribute("BackColor", true) || style.InnerStyle.HasInheritedAttribute("BackImage", true));
    }

    private bool HasBorder(CellStyle cellStyle)
    {
        return cellStyle != null && cellStyle.InnerStyle.HasInheritedAttribute("Border", true);
    }

    /// <summary>
    /// Categories OnDrawCell assigns. Subclasses choose brushes and pens by these values.
    /// </summary>
    public enum CellType
    {
        Normal,
        TopLeft,
        ColumnHeader,
        ColumnHeaderSelected,
        ColumnHeaderHot,
        ColumnHeaderSelectedHot,
        RowHeader,
        RowHeaderSelected,
        RowHeaderHot,
        RowHeaderSelectedHot,
        Highlight,
        Cursor,
        Footer,
    }
}
