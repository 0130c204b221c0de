/*
 * Defines the public option enums that configure grid behavior: aggregation, dragging, filtering,
 * freezing, merging, pinning, resizing, sorting, borders, cell styles, check states, clipboard
 * copying, editing, hit testing, images, keys, cursor movement and outline nodes. Each member
 * carries an explicit integer value, so stored settings keep their meaning only while those
 * numbers stay unchanged. In every enum here the first member listed has the value zero, which is
 * what an unset field of that type reads as.
 */
namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Sum through VarPop name aggregate functions, while None (0) and Clear (1) name no function.
    /// </summary>
    public enum AggregateEnum
    {
        None = 0,
        Clear = 1,
        Sum = 2,
        Percent = 3,
        Count = 4,
        CountDistinct = 5,
        Average = 6,
        Max = 7,
        Min = 8,
        Std = 9,
        Var = 10,
        StdPop = 11,
        VarPop = 12
    }

    /// <summary>
    /// Both equals 3, the bitwise OR of Columns (1) and Rows (2), although the enum carries no
    /// Flags attribute.
    /// </summary>
    public enum AllowDraggingEnum
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3
    }

    /// <summary>
    /// Default is zero and None is 4, so an unset field means Default, not None.
    /// </summary>
    public enum AllowFiltering
    {
        Default = 0,
        ByValue = 1,
        ByCondition = 2,
        Custom = 3,
        None = 4
    }

    public enum AllowFreezingEnum
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3
    }

    /// <summary>
    /// Default has the highest value, 9, while None is zero, so an unset field means None rather
    /// than Default.
    /// </summary>
    public enum AllowMergingEnum
    {
        None = 0,
        Free = 1,
        RestrictRows = 2,
        RestrictCols = 3,
        RestrictAll = 4,
        FixedOnly = 5,
        Spill = 6,
        Nodes = 7,
        Custom = 8,
        Default = 9
    }

    public enum AllowPinning
    {
        None = 0,
        SingleColumn = 1,
        ColumnRange = 2
    }

    /// <summary>
    /// Both (3) is Columns | Rows, but the uniform members do not follow that bit pattern:
    /// ColumnsUniform | RowsUniform is 4 | 5 = 5, not BothUniform (6).
    /// </summary>
    public enum AllowResizingEnum
    {
        None = 0,
        Columns = 1,
        Rows = 2,
        Both = 3,
        ColumnsUniform = 4,
        RowsUniform = 5,
        BothUniform = 6
    }

    public enum AllowSortingEnum
    {
        None = 0,
        SingleColumn = 1,
        MultiColumn = 2,
        ColumnRange = 3,
        Auto = 4
    }

    public enum AutoSearchEnum
    {
        None = 0,
        FromTop = 1,
        FromCursor = 2
    }

    public enum BorderAlign
    {
        Inside = 0,
        Center = 1,
        Outside = 2
    }

    public enum BorderDirEnum
    {
        Both = 0,
        Horizontal = 1,
        Vertical = 2,
        BothDifferent = 3
    }

    public enum BorderStyleEnum
    {
        None = 0,
        Flat = 1,
        Double = 2,
        Raised = 3,
        Inset = 4,
        Groove = 5,
        Fillet = 6,
        Dotted = 7
    }
    
    /// <summary>
    /// Subtotal0 to Subtotal5 run consecutively from 15, so level n maps to 15 + n; for example,
    /// level 3 is Subtotal3 at 18. FirstCustomStyle, 23, is one past Footer at 22, the last
    /// built-in style.
    /// </summary>
    public enum CellStyleEnum
    {
        Normal = 0,
        Alternate = 1,
        Hover = 2,
        Fixed = 3,
        Highlight = 4,
        Focus = 5,
        Editor = 6,
        Search = 7,
        Frozen = 8,
        FrozenAlternate = 9,
        NewRow = 10,
        EmptyArea = 11,
        SelectedColumnHeader = 12,
        SelectedRowHeader = 13,
        GrandTotal = 14,
        Subtotal0 = 15,
        Subtotal1 = 16,
        Subtotal2 = 17,
        Subtotal3 = 18,
        Subtotal4 = 19,
        Subtotal5 = 20,
        FilterEditor = 21,
        Footer = 22,
        FirstCustomStyle = 23
    }
    
    /// <summary>
    /// The TS members repeat Checked, Unchecked and Grayed in the same order, so each lies exactly
    /// 3 above its plain counterpart; for example, Grayed is 3 and TSGrayed is 6.
    /// </summary>
    public enum CheckEnum
    {
        None = 0,
        Checked = 1,
        Unchecked = 2,
        Grayed = 3,
        TSChecked = 4,
        TSUnchecked = 5,
        TSGrayed = 6
    }
    
    public enum ClipboardCopyModeEnum
    {
        DataOnly = 0,
        DataAndColumnHeaders = 1,
        DataAndRowHeaders = 2,
        DataAndAllHeaders = 3,
        Disabled = 4
    }
    
    public enum ColumnPickerSearchMode
    {
        None = 0,
        Highlight = 1
    }
    
    public enum ConditionOperator
    {
        None = 0,
        Equals = 1,
        NotEquals = 2,
        GreaterThan = 3,
        LessThan = 4,
        GreaterThanOrEqualTo = 5,
        LessThanOrEqualTo = 6,
        Contains = 7,
        DoesNotContain = 8,
        BeginsWith = 9,
        EndsWith = 10,
        IsBlank = 11,
        IsDistinct = 12,
        IsDuplicate = 13,
        IsUnique = 14,
        Today = 15
    }
    
    public enum DisplayEnum
    {
        TextOnly = 0,
        ImageOnly = 1,
        Overlay = 2,
        Stack = 3,
        None = 4,
        /// <summary>
        /// ImageAndText is an alias of Stack with the value 3. The two names compare equal and
        /// cannot be told apart at run time.
        /// </summary>
        ImageAndText = Stack
    }
    
    public enum DragModeEnum
    {
        Manual = 0,
        Automatic = 1,
        AutomaticCopy = 2,
        AutomaticMove = 3
    }
    
    public enum DrawColorMode
    {
        Color = 0,
        Grayscale = 1
    }
    
    public enum DrawModeEnum
    {
        Normal = 0,
        OwnerDraw = 1
    }
    
    public enum DropModeEnum
    {
        None = 0,
        Manual = 1,
        Automatic = 2
    }
    
    public enum EditorValidationFailedReason
    {
        None = 0,
        Required = 1,
        StringLength = 2,
        Range = 3,
        Compare = 4,
        Custom = 5
    }
    
    public enum FilterIconVisibility
    {
        Default = 0,
        Always = 1,
        WhenNeeded = 2
    }
    
    public enum FocusRectEnum
    {
        None = 0,
        Light = 1,
        Heavy = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5,
        Background = 6
    }
    
    public enum GlyphEnum
    {
        Ascending = 0,
        Descending = 1,
        Checked = 2,
        Unchecked = 3,
        Grayed = 4,
        Collapsed = 5,
        Expanded = 6,
        DBCursor = 7,
        DBAdd = 8,
        ErrorInfo = 9,
        FilterEditor = 10,
        FilteredColumn = 11,
        ExpressionEditor = 12,
        DetailExpanded = 13,
        DetailCollapsed = 14,
        Pin = 15,
        Unpin = 16
    }
    
    public enum GridChangedTypeEnum
    {
        None = 0,
        GridChanged = 1,
        LayoutChanged = 2,
        StyleChanged = 3,
        StyleApplied = 4,
        RepaintGrid = 5,
        CellChanged = 6,
        RepaintRange = 7,
        Update = 8,
        BeforeCollapse = 9,
        AfterCollapse = 10,
        EnsureVisible = 11,
        Select = 12,
        RowMoved = 13,
        RowAdded = 14,
        RowRemoved = 15,
        RowSelected = 16,
        ColMoved = 17,
        ColAdded = 18,
        ColRemoved = 19,
        ColSelected = 20,
        BeforeSelChange = 21,
        AfterSelChange = 22,
        ExpressionsAllowed = 23,
        ExpressionChanged = 24,
        GroupExpressionChanged = 25
    }
    
    public enum HighLightEnum
    {
        Never = 0,
        Always = 1,
        WithFocus = 2
    }
    
    public enum HitTestTypeEnum
    {
        None = 0,
        Cell = 1,
        ColumnHeader = 2,
        ColumnResize = 3,
        ColumnFreeze = 4,
        RowHeader = 5,
        RowResize = 6,
        RowFreeze = 7,
        Checkbox = 8,
        EditButton = 9,
        OutlineBar = 10,
        OutlineTree = 11,
        FilterIcon = 12,
        ExpressionIcon = 13,
        PinIcon = 14,
        ColumnPickerIcon = 15
    }
    
    public enum HoverMode
    {
        None = 0,
        Cell = 1,
        Row = 2,
        Column = 3,
        Selection = 4
    }
    
    public enum IconsStyle
    {
        Default = 0,
        Office365 = 1,
        None = 2
    }
    
    public enum ImageAlignEnum
    {
        LeftTop = 0,
        LeftCenter = 1,
        LeftBottom = 2,
        CenterTop = 3,
        CenterCenter = 4,
        CenterBottom = 5,
        RightTop = 6,
        RightCenter = 7,
        RightBottom = 8,
        Scale = 9,
        Stretch = 10,
        Tile = 11,
        Hide = 12,
        TileStretch = 13
    }
    
    public enum KeyActionEnum
    {
        None = 0,
        MoveDown = 1,
        MoveAcross = 2,
        MoveAcrossOut = 3
    }
    
    public enum MarqueeBorderMode
    {
        None = 0,
        CellRange = 1
    }
    
    /// <summary>
    /// EditorBrowsableState.Never hides this enum from IntelliSense in referencing projects. It
    /// stays public and usable in code.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum MoveCursorEnum
    {
        None = 0,
        CellPrev = 1,
        CellNext = 2,
        CellUp = 3,
        CellDown = 4,
        CellLeft = 5,
        CellRight = 6,
        PageUp = 7,
        PageDown = 8,
        PageLeft = 9,
        PageRight = 10,
        HomeUp = 11,
        EndDown = 12,
        HomeLeft = 13,
        EndRight = 14,
        CellHome = 15,
        CellEnd = 16,
        CellTop = 17,
        CellBottom = 18
    }
    
    /// <summary>
    /// ChildOf is the only member here that names a target node rather than a direction or an end
    /// position.
    /// </summary>
    public enum NodeMoveEnum
    {
        In = 0,
        Out = 1,
        Up = 2,
        Down = 3,
        First = 4,
        Last = 5,
        ChildOf = 6
    }
    
    /// <summary>
    /// Root is zero, so an unset field of this type reads as Root.
    /// </summary>
    public enum NodeTypeEnum
    {
        Root = 0,
        Parent = 1,
        FirstChild = 2,
        LastChild = 3,
        FirstSibling = 4,
        LastSibling = 5,
        NextSibling = 6,
        PreviousSibling = 7,
        FirstVisibleSibling = 8,
        LastVisibleSibling = 9,
        NextVisibleSibling = 10,
        PreviousVisibleSibling = 11,
        FirstVisibleChild = 12
    }
}
