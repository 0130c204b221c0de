using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.ColumnContextMenuOpening"/> event.
    /// </summary>
    public class ColumnContextMenuOpeningEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnContextMenuOpeningEventArgs"/> class with the specified <paramref name="columnContextMenu"/>, <paramref name="columnIndex"/>.
        /// </summary>
        /// <param name="columnContextMenu">The <see cref="ContextMenuStrip"/> for the column header.</param>
        /// <param name="columnIndex">The index of the column.</param>
        public ColumnContextMenuOpeningEventArgs(ContextMenuStrip columnContextMenu, int columnIndex)
        {
            ContextMenuStrip = columnContextMenu;
            Col = columnIndex;
        }

        /// <summary>
        /// Gets the <see cref="ContextMenuStrip"/> for the column header.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip { get; }

        /// <summary>
        /// Gets the index of the column.
        /// </summary>
        public int Col { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.ColumnContextMenuOpened"/> event.
    /// </summary>
    public class ColumnContextMenuOpenedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnContextMenuOpenedEventArgs"/> class with the specified <paramref name="columnContextMenu"/>, <paramref name="columnIndex"/>.
        /// </summary>
        /// <param name="columnContextMenu">The <see cref="ContextMenuStrip"/> for the column header.</param>
        /// <param name="columnIndex">The index of the column.</param>
        public ColumnContextMenuOpenedEventArgs(ContextMenuStrip columnContextMenu, int columnIndex)
        {
            ContextMenuStrip = columnContextMenu;
            Col = columnIndex;
        }

        /// <summary>
        /// Gets the <see cref="ContextMenuStrip"/> for the column header.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip { get; }

        /// <summary>
        /// Gets the index of the column.
        /// </summary>
        public int Col { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.ApplyingRowDetails"/> event.
    /// </summary>
    public class RowDetailsApplyingEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RowDetailsApplyingEventArgs"/> class with the specified <paramref name="dataObject"/>.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public RowDetailsApplyingEventArgs(object dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        public object DataObject { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.OwnerDrawOutlineButton"/> event.
    /// </summary>
    public class OwnerDrawOutlineButtonEventArgs : EventArgs
    {
        private C1FlexGridBase _view;

        /// <summary>
        /// Initializes a new instance of the <see cref="OwnerDrawOutlineButtonEventArgs"/> class.
        /// </summary>
        public OwnerDrawOutlineButtonEventArgs(C1FlexGridBase view, Graphics graphics, int row, int col,
            int level, CellStyle style, Rectangle bounds, string text, Image img)
        {
            _view = view;
            Graphics = graphics;
            Row = row;
            Col = col;
            Level = level;
            Style = style;
            Bounds = bounds;
            Text = text;
            Image = img;
        }

        /// <summary>
        /// Gets the graphic object used to paint.
        /// </summary>
        public Graphics Graphics { get; }

        /// <summary>
        /// Gets the owner-draw outline button's row index.
        /// </summary>
        public int Row { get; }

        /// <summary>
        /// Gets the owner-draw outline button's column index.
        /// </summary>
        public int Col { get; }

        /// <summary>
        /// Gets the outline button bounds including Text and Image,
        /// without paddings.
        /// </summary>
        public Rectangle Bounds { get; }

        /// <summary>
        /// Gets or sets the outline level.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the style with properties causing the grid
        /// to draw the outline button.
        /// </summary>
        public CellStyle Style { get; set; }

        /// <summary>
        /// Gets or sets the text rendered inside the outline button.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the image painted on the outline cell.
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the event was handled.
        /// </summary>
        /// <value><c>true</c> if the event was handled; otherwise, <c>false</c>.</value>
        public bool Handled { get; set; }

        /// <summary>
        /// Draws outline button.
        /// </summary>
        /// <param name="flags">Flags to instruct how to paint the button.</param>
        public void DrawOutlineButton(DrawCellFlags flags)
        {
            if (Bounds.Width == 0 || Bounds.Height == 0) return;

            _view.DrawCellPart(Graphics, Row, Col, EffectiveStyle, Bounds, Text, Image, flags, DrawColorMode.Color);
            Handled = true;
        }

        /// <summary>
        /// Draws outline button.
        /// </summary>
        public void DrawOutlineButton()
        {
            DrawOutlineButton(DrawCellFlags.All);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal C1.Win.FlexGrid.Util.Styles.Style EffectiveStyle
        {
            get
            {
                if (Style == null)
                {
                    throw new NullReferenceException(Localization.Strings.Errors.NullStyleInOwnerDraw);
                }
                C1.Win.FlexGrid.Util.Styles.Style pic = Style.InnerStyle;
                C1.Win.FlexGrid.Util.Styles.Style pa = pic.GetParent();
                C1.Win.FlexGrid.Util.Styles.Style sty = _view.GetCellStyle(Row, Col);
                if (sty.Equals(pic) || sty.Equals(pa))
                {
                    return pic;
                }
                return pic.SetParent(sty, false);
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.AfterApplySearch"/> event.
    /// </summary>
    public class SearchAppliedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAppliedEventArgs"/> class.
        /// </summary>
        /// <param name="text">The search text.</param>
        /// <param name="highlight">If true, the cells that match search text have highlight on.</param>
        /// <param name="filter">If true, only rows that match search text are visible in the grid.</param>
        /// <param name="onlyVisibleColumns">If true, only columns visible on the screen are searched.</param>
        /// <param name="onlyVisibleRows">If true, only rows visible on the screen are searched.</param>
        [Obsolete("Call constructor with HighlightMode argument instead.")]
        public SearchAppliedEventArgs(string text, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
            : this(text, highlight ? SearchHighlightMode.HighlightMatching : SearchHighlightMode.NoHighlighting, filter, onlyVisibleColumns, onlyVisibleRows) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAppliedEventArgs"/> class.
        /// </summary>
        /// <param name="text">The search text.</param>
        /// <param name="highlightMode">The highlighting mode.</param>
        /// <param name="filter">If true, only rows that match search text are visible in the grid.</param>
        /// <param name="onlyVisibleColumns">If true, only columns visible on the screen are searched.</param>
        /// <param name="onlyVisibleRows">If true, only rows visible on the screen are searched.</param>
        public SearchAppliedEventArgs(string text, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            Text = text;
            HighlightMode = highlightMode;
            Filter = filter;
            OnlyVisibleColumns = onlyVisibleColumns;
            OnlyVisibleRows = onlyVisibleRows;
        }

        /// <summary>
        /// Gets the search text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets a value indicating whether the cells matching search text have highlight on. Use HighlightMode instead.
        /// </summary>
        [Obsolete("Use HighlightMode instead.")]
        public bool Highlight => HighlightMode != SearchHighlightMode.None && HighlightMode != SearchHighlightMode.Off && HighlightMode != SearchHighlightMode.NoHighlighting;

        /// <summary>
        /// Gets the highlighting mode.
        /// </summary>
        public SearchHighlightMode HighlightMode { get; }

        /// <summary>
        /// Gets a value indicating whether only rows that match search text are visible in the grid.
        /// </summary>
        public bool Filter { get; }

        /// <summary>
        /// Gets a value indicating whether only columns visible on the screen are searched.
        /// </summary>
        public bool OnlyVisibleColumns { get; }

        /// <summary>
        /// Gets a value indicating whether only rows visible on the screen are searched.
        /// </summary>
        public bool OnlyVisibleRows { get; }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.ApplyingSearch"/> event.
    /// </summary>
    public class SearchApplyingEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchApplyingEventArgs"/> class.
        /// </summary>
        /// <param name="text">The search text.</param>
        /// <param name="highlight">If true, the cells that match search text have highlight on.</param>
        /// <param name="filter">If true, only rows that match search text are visible in the grid.</param>
        /// <param name="onlyVisibleColumns">If true, only columns visible on the screen are searched.</param>
        /// <param name="onlyVisibleRows">If true, only rows visible on the screen are searched.</param>
        [Obsolete("Call constructor with HighlightMode argument instead.")]
        public SearchApplyingEventArgs(string text, bool highlight, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
            : this(text, highlight ? SearchHighlightMode.HighlightMatching : SearchHighlightMode.NoHighlighting, filter, onlyVisibleColumns, onlyVisibleRows) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchApplyingEventArgs"/> class.
        /// </summary>
        /// <param name="text">The search text.</param>
        /// <param name="highlightMode">The highlighting mode.</param>
        /// <param name="filter">If true, only rows that match search text are visible in the grid.</param>
        /// <param name="onlyVisibleColumns">If true, only columns visible on the screen are searched.</param>
        /// <param name="onlyVisibleRows">If true, only rows visible on the screen are searched.</param>
        public SearchApplyingEventArgs(string text, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            Text = text;
            HighlightMode = highlightMode;
            Filter = filter;
            OnlyVisibleColumns = onlyVisibleColumns;
            OnlyVisibleRows = onlyVisibleRows;
        }

        /// <summary>
        /// Gets the search text.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets a value indicating whether the cells matching search text have highlight on. Use HighlightMode instead.
        /// </summary>
        [Obsolete("Use HighlightMode instead.")]
        public bool Highlight => HighlightMode != SearchHighlightMode.None && HighlightMode != SearchHighlightMode.Off && HighlightMode != SearchHighlightMode.NoHighlighting;

        /// <summary>
        /// Gets the highlighting mode.
        /// </summary>
        public SearchHighlightMode HighlightMode { get; }

        /// <summary>
        /// Gets a value indicating whether only rows that match search text are visible in the grid.
        /// </summary>
        public bool Filter { get; }

        /// <summary>
        /// Gets a value indicating whether only columns visible on the screen are searched.
        /// </summary>
        public bool OnlyVisibleColumns { get; }

        /// <summary>
        /// Gets a value indicating whether only rows visible on the screen are searched.
        /// </summary>
        public bool OnlyVisibleRows { get; }
    }
}
