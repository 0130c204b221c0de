/*
 * Declares internal enums for item lifecycle states, view and change bit flags, sorting, page,
 * theme, field and data kinds, and view, scroll, link, zoom and selection modes. Further enums
 * cover option flags, alignment, layout, error codes, search results, icon sizes and row states.
 * The three enums marked Flags give one bit to each member so they can be combined with |, while
 * the rest hold one member at a time.
 */
using System;

/// <summary>
/// Numeric order does not follow the lifecycle: Queued (8) and Paused (9) sit after Failed (6) and
/// Cancelled (7). Test states with ==, not with &lt; or &gt;.
/// </summary>
internal enum ItemState
{
    Idle = 0,
    Loading = 1,
    Loaded = 2,
    Editing = 3,
    Saving = 4,
    Saved = 5,
    Failed = 6,
    Cancelled = 7,
    Queued = 8,
    Paused = 9,
    Completed = 10
}

/// <summary>
/// Backed by short. All is 255, exactly the eight named bits 1 through 128 combined.
/// </summary>
[Flags]
internal enum ViewFlags : short
{
    None = 0,
    Header = 1,
    Footer = 2,
    Border = 4,
    Gridlines = 8,
    Selection = 16,
    Focus = 32,
    Tooltip = 64,
    Scrollbars = 128,
    All = 255
}

/// <summary>
/// Backed by short, whose largest value is 32767. ORing all fourteen named bits gives 16383, with
/// Scrolling at 8192 as the highest bit.
/// </summary>
[Flags]
internal enum ChangeFlags : short
{
    None = 0,
    Layout = 1,
    Data = 2,
    Style = 4,
    Size = 8,
    Position = 16,
    Visibility = 32,
    Selection = 64,
    Sorting = 128,
    Filtering = 256,
    Grouping = 512,
    Merging = 1024,
    Formatting = 2048,
    Focus = 4096,
    Scrolling = 8192
}

internal enum SortMode
{
    Ascending = 0,
    Descending = 1,
    Unsorted = 2
}

internal enum PageKind
{
    Blank = 0,
    Cover = 1,
    Title = 2,
    Body = 3,
    Table = 4,
    Chart = 5,
    Appendix = 6,
    Index = 7
}

internal enum ThemeKind
{
    Light = 0,
    Dark = 1,
    HighContrast = 2
}

internal enum FieldKind
{
    Text = 0,
    Number = 1,
    Integer = 2,
    Decimal = 3,
    Currency = 4,
    Percent = 5,
    Date = 6,
    Time = 7,
    DateTime = 8,
    Boolean = 9,
    Enumeration = 10,
    Binary = 11,
    Reference = 12
}

/// <summary>
/// Null is zero, so an unset field of this type reads as Null.
/// </summary>
internal enum DataKind
{
    Null = 0,
    Empty = 1,
    Text = 2,
    Integer = 3,
    Double = 4,
    Decimal = 5,
    Date = 6,
    Boolean = 7,
    Bytes = 8,
    Guid = 9,
    Object = 10,
    Array = 11,
    Dictionary = 12,
    Custom = 13
}

internal enum ViewMode
{
    Grid = 0,
    Tree = 1,
    Outline = 2,
    Preview = 3,
    Print = 4
}

internal enum ScrollMode
{
    Pixel = 0,
    Line = 1,
    Page = 2
}

internal enum LinkMode
{
    Off = 0,
    OnClick = 1,
    OnHover = 2
}

/// <summary>
/// Members are indices 0 to 4, not the percentages in their names, so (int)Percent150 is 3.
/// </summary>
internal enum ZoomLevel
{
    Percent50 = 0,
    Percent75 = 1,
    Percent100 = 2,
    Percent150 = 3,
    Percent200 = 4
}

internal enum SelectMode
{
    Single = 0,
    Multiple = 1,
    Extended = 2
}

/// <summary>
/// All is 255, although Visible, Enabled and Locked add up to only 7, so combining those three does
/// not equal All.
/// </summary>
[Flags]
internal enum OptionFlags
{
    None = 0,
    Visible = 1,
    Enabled = 2,
    Locked = 4,
    All = 255
}

internal enum TextAlignment
{
    Left = 0,
    Center = 1,
    Right = 2
}

internal enum LayoutMode
{
    Flow = 0,
    Grid = 1,
    Stack = 2
}

/// <summary>
/// Codes fall into blocks by thousands, with related names in each block. None is 0, and Maximum
/// equals ushort.MaxValue, 65535.
/// </summary>
internal enum ErrorCode
{
    None = 0,
    Unknown = 1000,
    InvalidArgument = 1001,
    InvalidState = 1002,
    NotFound = 1003,
    AccessDenied = 1004,
    Timeout = 1005,
    Cancelled = 1006,
    Overflow = 1007,
    NotSupported = 1008,
    Corrupt = 1009,
    RangeError = 2000,
    FormatError = 2001,
    LengthError = 2002,
    TypeMismatch = 2003,
    NullValue = 2004,
    ReadError = 3000,
    WriteError = 3001,
    OpenError = 3002,
    CloseError = 3003,
    LockError = 3004,
    NetworkError = 4000,
    ServerError = 4001,
    ClientError = 4002,
    AuthError = 4003,
    QuotaError = 4004,
    ConfigError = 5000,
    PluginError = 5001,
    ScriptError = 5002,
    DataError = 6000,
    SchemaError = 6001,
    ValidationError = 6002,
    ConversionError = 6003,
    MappingError = 6004,
    RenderError = 7000,
    LayoutError = 7001,
    PrintError = 7002,
    ExportError = 7003,
    ImportError = 7004,
    ResourceError = 7005,
    IoError = 7006,
    Maximum = 65535
}

/// <summary>
/// Invalid is -1, the only negative member, so it sorts below NotFound.
/// </summary>
internal enum SearchResult
{
    NotFound = 0,
    Found = 1,
    Partial = 2,
    Invalid = -1
}

/// <summary>
/// The values are 16 and 100, so casting to int yields those numbers directly. default(IconSize) is
/// 0, which matches neither member.
/// </summary>
internal enum IconSize
{
    Small = 16,
    Large = 100
}

internal enum RowState
{
    Normal = 0,
    Selected = 1,
    Focused = 2,
    Disabled = 3
}
