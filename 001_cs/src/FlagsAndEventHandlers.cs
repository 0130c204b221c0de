/*
 * Declares the Flags enums that combine options for aggregation, autosizing, clearing, cell
 * drawing and editing, along with the grid's event delegate types. Each delegate takes the sender
 * and its own event-args type.
 */
namespace C1.Win.FlexGrid
{
    using System;
    using System.ComponentModel.Design;
    using System.Windows.Forms;

    using C1.Framework;
    using C1.Win.FlexGrid.ColumnPicker;
    using C1.Win.FlexGrid.MultiRow;
    using System.Drawing.Design;

    /// <summary>
    /// Has no All member. Combine options with | and test each one with &amp;.
    /// </summary>
    [Flags]
    public enum AggregateFlags
    {
        None = 0,
        ExcludeNodes = 1,
        AggregateDates = 2,
        AggregateBooleans = 4,
        ExcludeHiddenCells = 8,
        ExcludeCollapsedCells = 16,
        ExcludeHiddenRows = 32
    }
    
    [Flags]
    public enum AutoSizeFlags
    {
        None = 0,
        SameSize = 1,
        IgnoreHidden = 2,
        IgnoreMerged = 4
    }
    
    public delegate void BeforeMouseDownEventHandler(object sender, BeforeMouseDownEventArgs e);

    /// <summary>
    /// All is 65535, which sets the four named bits (together 15) and twelve more bits. So Content
    /// | Style | UserData | Filter equals 15, not All.
    /// </summary>
    [Flags]
    public enum ClearFlags
    {
        Content = 1,
        Style = 2,
        UserData = 4,
        Filter = 8,
        All = 65535
    }
    
    public delegate void CustomizeFilterEditorEventHandler(object sender, CustomizeFilterEditorEventArgs e);
    
    /// <summary>
    /// All is 255, while the three named bits add up to only 7.
    /// </summary>
    [Flags]
    public enum DrawCellFlags
    {
        Background = 1,
        Border = 2,
        Content = 4,
        All = 255
    }

    /// <summary>
    /// All is 127, which is exactly the seven named bits, 1 through 64, combined.
    /// </summary>
    [Flags]
    public enum EditFlags
    {
        None = 0,
        AutoSearch = 1,
        CycleOnDoubleClick = 2,
        MultiCheck = 4,
        UseNumericEditor = 8,
        DelayedCommit = 16,
        ExitOnLeftRightKeys = 32,
        EditOnRequest = 64,
        All = 127
    }

    public delegate void GetErrorInfoEventHandler(object sender, GetErrorInfoEventArgs e);

    public delegate void GetLocalizedStringEventHandler(object sender, GetLocalizedStringEventArgs e);
        
    public delegate void GridChangedEventHandler(object sender, GridChangedEventArgs e);
    
    public delegate void GridErrorEventHandler(object sender, GridErrorEventArgs e);
    
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);
    
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);
    
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);
}
