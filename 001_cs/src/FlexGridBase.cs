using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.CoditionalFormatting;
using C1.Win.Themes.Shared;
using C1.Win.Xml;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// The <see cref="C1FlexGridBase"/> class represents a base class for <see cref="C1FlexGrid"/> and
    /// <see cref="C1FlexGridClassic"/> control.
    /// </summary>
	public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ILocalizationProvider, IFormattableView, IFlexDataGrid, ISupportInitialize
	{
        #region Grouping support.

        /// <summary>
        /// Groups a range of the grid data and inserts subtotal rows.
        /// </summary>
        /// <overload>Groups range of the grid data.</overload>
        public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn, string caption)
        {
            BeginUpdate();
            int firstGroupCol = (groupOn >= Cols.Fixed) ? Cols.Fixed : 0;
            if (groupOn == -1)
            {
                firstGroupCol = -1;
            }
            this.styleSet.Subtotal(aggType, level, firstGroupCol, groupOn, totalOn, caption, AggregateFlags.None, ChangeFlags.Sorting | ChangeFlags.Scrolling);
            EndUpdate();
        }
		
        /// <summary>
        /// Groups a range of the grid data and inserts subtotal rows.
        /// </summary>
        public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn)
        {
            Subtotal(aggType, level, groupOn, totalOn, (string)null);
        }
		
        /// <summary>
        /// Groups entire grid data.
        /// </summary>
        public void Subtotal(AggregateEnum aggType)
        {
            Subtotal(aggType, -1, -1, -1, -1, null);
        }
		
		/// <summary>
		/// Groups a range of the grid data and inserts subtotal rows.
		/// </summary>
		public void Subtotal(AggregateEnum aggType, int level, string groupFrom, string groupTo, string totalOn, string caption)
		{
			int firstGroupCol = Cols.IndexOf(groupFrom, true);
			int lastGroupCol = Cols.IndexOf(groupTo, true);
			int totalCol = Cols.IndexOf(totalOn, true);
			
			Subtotal(aggType, level, firstGroupCol, lastGroupCol, totalCol, caption);
		}

		/// <summary>
        /// Groups a range of the grid data and inserts subtotal rows.
        /// </summary>
        public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn, string caption)
        {
			int groupCol = ((groupOn != null) && (groupOn.Length > 0)) ? Cols.IndexOf(groupOn, true) : -1;
			int totalCol = Cols.IndexOf(totalOn, true);
			
			Subtotal(aggType, level, groupCol, totalCol, caption);
        }
		
        /// <summary>
        /// Groups a range of the grid data and inserts subtotal rows.
        /// </summary>
        public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn)
        {
            Subtotal(aggType, level, groupOn, totalOn, (string)null);
        }
		
		/// <summary>
		/// Gets or sets whether node rows appear above or below the data.
		/// </summary>
		[
		C1Description("SubtotalPosition", "Gets or sets whether node rows appear above or below the data."), 
		C1Category("Behavior"),
		DefaultValue(SubtotalPositionEnum.AboveData)
		]
		public SubtotalPositionEnum SubtotalPosition
		{
			get { return styleSet.SubtotalPosition; }
			set
			{
                BeginUpdate();
				styleSet.SubtotalPosition = value;
				UpdateGrouping();
                EndUpdate();
			}
		}
		
		#endregion
		
		/// <summary>
		/// Appends a row to the end of the grid, displaying a string in it.
		/// </summary>
		/// <param name="item">String to add, using ClipSeparator to separate elements.</param>
		/// <returns>The newly created row.</returns>
		public Row AddItem(string item)
		{
			return AddItem(item, Rows.Count);
		}
		
		/// <summary>
		/// Appends a row to the end of the grid, displaying an array of items in it.
		/// </summary>
		/// <param name="items">Array of items to add.</param>
		/// <returns>The newly created row.</returns>
		public Row AddItem(object[] items)
		{
			return AddItem(items, Rows.Count, 0);
		}
		
		/// <summary>
		/// Inserts a row in the middle of the grid, showing a string in it.
		/// </summary>
		/// <param name="item">String to add, using ClipSeparator to separate elements.</param>
		/// <param name="index">The index at which to place the new row.</param>
		/// <returns>The newly created row.</returns>
		public Row AddItem(string item, int index)
		{
			Row r = Rows.Insert(index);
			if (item == null)
				return r;
			string[] strs = item.Split(ClipSeparators[0]);
			int ci, i, cnt = Math.Min(strs.Length, Cols.Count);
			for (i = 0; i < cnt; i++)
			{
				ci = i;
				SetData(index, ci, strs[i], true);
			}
			return r;
		}

		/// <summary>
		/// Inserts a row in the middle of the grid, showing an array of items in it.
		/// </summary>
		/// <param name="items">Array of items to add.</param>
		/// <param name="rowIndex">The index at which to place the new row.</param>
		/// <param name="colIndex">The ordinal of the cell that should receive the first item in the array.
		/// Leftwards items are ignored.</param>
		/// <returns>The newly created row.</returns>
		public Row AddItem(object[] items, int rowIndex, int colIndex)
		{
			Row r = Rows.Insert(rowIndex);
			for (int i = 0; i < items.Length; i++)
			{
				int ci = colIndex + i;
				if (ci >= Cols.Count) break;
				SetData(rowIndex, ci, items[i], true);
			}
			return r;
		}

		/// <summary>
		/// Removes the last row in the grid.
		/// </summary>
		public void RemoveItem()
		{
			RemoveItem(Rows.Count - 1);
		}

		/// <summary>
		/// Removes a row from the grid.
		/// </summary>
		/// <param name="index">Index of the row to remove.</param>
		public void RemoveItem(int index)
		{
			Rows.Remove(index);
		}

		#region Printing support
		
		/// <summary>
		/// Prints grid using the settings specified in the PrintParameters property.
		/// </summary>
		/// <param name="docName">Name of the document to be print.</param>
		/// <param name="flags">The page size and orientation.</param>
		/// <returns>Returns true if the print document successfully printed. Returns false otherwise.</returns>
		public bool PrintGrid(string docName, PrintGridFlags flags)
		{
			try
			{
				return printer.PrintGrid(docName, flags);
			}
			catch (Exception ex)
			{
				GridErrorEventArgs e = new GridErrorEventArgs(-1, -1, ex, false);
				OnGridError(e);
				if (!e.Handled && Environment.UserInteractive)
				{
					MessageBox.Show(ex.Message, Strings.Errors.CannotPrint, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}
		}
		
		/// <summary>
		/// Prints the grid using the specified settings.
		/// </summary>
		/// <param name="docName">Name of the document to be print.</param>
		/// <param name="flags">The page size and orientation.</param>
		/// <param name="header">Text to be rendered in the header.</param>
		/// <param name="footer">Text to be rendered in the footer.</param>
		/// <returns>Returns true if the print document successfully printed. Returns false otherwise.</returns>
		public bool PrintGrid(string docName, PrintGridFlags flags, string header, string footer)
		{
			this.printer.Header = header;
			this.printer.Footer = footer;
			return this.PrintGrid(docName, flags);
		}
		
		/// <summary>
		/// Prints the grid using the specified name.
		/// </summary>
		/// <param name="docName">Name of the document to be print.</param>
		/// <returns>Returns true if the print document successfully printed. Returns false otherwise.</returns>
		public bool PrintGrid(string docName)
		{
			return this.PrintGrid(docName, PrintGridFlags.ActualSize);
		}
		
		/// <summary>
		/// Gets the <see cref="GridPrinter"/> object that contains full information about 
		/// how to print a <see cref="C1FlexGrid"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridPrinter PrintParameters
		{
			get
			{
				return this.printer;
			}
		}

        #endregion Printing support.

        #region ** Display options.

        /// <summary>
        /// Gets or sets an indication of whether and when to display column filter icon.
        /// </summary>
        [C1Description("ShowFilterIcon", "Represents a value indicating whether the column filter icon is displayed.")]
        [C1Category("Behavior")]
        [DefaultValue(FilterIconVisibility.Default)]
        public FilterIconVisibility ShowFilterIcon
        {
            get { return filterIconVisibility; }
            set
            {
                if (value != filterIconVisibility)
                {
                    filterIconVisibility = value;
                    Invalidate();
                }
            }
        }


        #region ** Drag and Drop
        /// <summary>
		/// Gets or sets a value that determines if the control can accept data that the user drags onto it.
		/// </summary>
        [DefaultValue(DropModeEnum.None)]
		[C1Description("DropMode", "Gets or sets a value that determines if the control can accept data that the user drags onto it.")]
        [C1Category("Behavior")]
        public DropModeEnum DropMode
        {
            get { return Layout2.DropMode; }
            set { Layout2.DropMode = value; }
        }

		/// <summary>
		/// Gets or sets a value that determines if the user can drag data from the control.
		/// </summary>
		[C1Description("DragMode", "Gets or sets a value that determines if the user can drag data from the control.")]
		[DefaultValue(DragModeEnum.Manual)]
		[C1Category("Behavior")]
		public DragModeEnum DragMode
		{
			get { return this.Scrolling.DragMode; }
			set { this.Scrolling.DragMode = value; }
		}
        #endregion ** Drag and Drop

        #region ** Add/Delete rows
		/// <summary>
		/// Hides the inherited property from the designer and from IntelliSense.
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }
            set
            {
                base.AllowDrop = value;
            }
        }


		/// <summary>
		/// Get or sets the value indicating whether the 'AddNew' row functionality is enabled on the <see cref="C1FlexGrid"/> control.
		/// </summary>
        [C1Description("AllowAddNew", "Allow user to add rows by typing into the last row.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AllowAddNew
        {
            get
            {
                return AddNewRowManager.AllowAddNew;
            }
            set
            {
                if (value && Transposed)
                {
                    Transposed = false;
                }
                AddNewRowManager.AllowAddNew = value;
            }
        }


		/// <summary>
		/// Gets or sets a value indicating whether a row can be deleted by selecting it and pressing DEL key.
		/// </summary>
        [C1Description("AllowDelete", "Allow user to delete rows by selecting them and pressing the DEL key.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AllowDelete
        {
            get
            {
                return AddNewRowManager.AllowDelete;
            }
            set
            {
                if (value && Transposed)
                {
                    Transposed = false;
                }
                AddNewRowManager.AllowDelete = value;
            }
        }
        #endregion ** Add/Delete rows

		/// <summary>
		/// Gets the collection of images used by the control.
		/// </summary>
		[C1Description("Glyphs", "Gets the collection of control glyphs (images used to show sorting, CheckBoxes, etc).")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridGlyphs Glyphs
		{
			get 
			{ 
				return styleSet.Glyphs; 
			}
		}
		
        #region ** Clipboard
		/// <summary>
		/// Automatically handle the clipboard keys (cut/copy/paste).
		/// </summary>
        [C1Description("AutoClipboard", "Automatically handle the clipboard keys (cut/copy/paste).")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool AutoClipboard
        {
            get { return showColumnHeaders; }
            set { showColumnHeaders = value; }
        }
        #endregion ** Clipboard


		/// <summary>
		/// Gets or sets the comparer used to compare cell content when sorting rows. This property is read/write.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComparer CustomComparer
		{
			get 
			{
				return styleSet.CustomComparer;
			}
			set 
			{ 
				styleSet.CustomComparer = value; 
			}
		}

        #region ** Editing

		/// <summary>
		/// Gets or sets flags that affect the grid's editing behavior.
		/// </summary>
        [C1Description("EditOptions", "Gets or sets flags that affect the grid's editing behavior.")]
        [C1Category("Behavior")]
        [DefaultValue(EditFlags.All)]
        [Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
        public EditFlags EditOptions
        {
            get { return cellEditor.EditOptions; }
            set { cellEditor.EditOptions = value; }
        }

        internal bool HasEditFlag(EditFlags flag)
        {
            return ((EditOptions & flag) != 0);
        }

        #endregion

        ///<summary>
        ///Returns whether the specified cell is the cursor cell.
        ///</summary>
        public virtual bool IsCellCursor(int row, int col)
        {
            return styleSet.IsCellCursor(row, col);
        }

        ///<summary>
        ///Returns whether the specified cell is in a fixed column or row.
        ///</summary>
        public virtual bool IsCellFixed(int row, int col)
        {
            return styleSet.IsCellFixed(row, col);
        }

        ///<summary>
        ///Returns whether the specified cell is in the selected cells range.
        ///</summary>
        public virtual bool IsCellSelected(int row, int col)
        {
            return styleSet.IsCellSelected(row, col);
        }


        internal void UpdateCellEdgeFlags(int row, int col, ref ViewFlags state, ref ViewFlags highlight)
        {
            if (!this.Transposed)
            {
                for (int i = 0; i < 8; ++i)
                {
                    if (styleSet.IsCellSelected(row + NeighborOffsets[i, 0], col + NeighborOffsets[i, 1]))
                    {
                        state = state | ForwardDirections[i];
                    }
                }
            }
            if (this.Transposed)//transposed grid
            {
                for (int i = 0; i < 8; ++i)
                {
                    if (styleSet.IsCellSelected(row + NeighborOffsets[i, 0], col + NeighborOffsets[i, 1]))
                    {
                        state = state | ReverseDirections[i];
                    }
                }
            }

            if (IsRightToLeft)//mirror
            {
                ViewFlags oldLeft = state & ViewFlags.Tooltip | state & ViewFlags.Focus | state & ViewFlags.Scrollbars;
                ViewFlags oldRight = state & ViewFlags.Border | state & ViewFlags.Footer | state & ViewFlags.Gridlines;
                ViewFlags newLeft = unchecked((ViewFlags)(short)(((short)oldRight) << 4));
                ViewFlags newRight = unchecked((ViewFlags)(short)(((short)oldLeft) >> 4));
                state = (state ^ oldLeft) ^ oldRight | newLeft | newRight;
            }

            highlight = ViewFlags.All ^ state;
        }

        /// <summary>
        /// Returns whether the specified cell contains valid data.
        /// </summary>
        public virtual bool IsCellValid(int row, int col)
        {
            return (!styleSet.IsCellInError(row, col));
        }

        /// <summary>
        /// Returns whether the specified cell is highlighted.
        /// A cell is highlighted when HighLight is set to HighlightEnum.Always and the cell is selected, or
        /// HighLight is set to HighlightEnum.WithFocus, the cell is selected and the control has the focus.
        /// </summary>
        /// <remarks>
        /// This method is useful in Paint handlers to emulate what the grid renders.
        /// </remarks>
        /// <param name="row">The 0-based row index of the cell.</param>
        /// <param name="col">The 0-based column index of the cell.</param>
        public virtual bool IsCellHighlighted(int row, int col)
        {
            if (this.HighLight == HighLightEnum.Never)
                return false;
            bool hasFocus = this.ContainsFocus;
            if (!hasFocus && this.HighLight == HighLightEnum.WithFocus)
                return false;
            if (this.IsCellFixed(row, col)) return false;

            if (!this.IsCellSelected(row, col))
                return false;
            if (styleSet.IsCellCursor(row, col))
            {
                if (focusRectStyle != FocusRectEnum.None && Focused)
                    return false;
                if (Editor != null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whether the specified cell is highlighted because the cursor is over the cell.
        /// </summary>
        /// 
        /// <remarks>
        /// This method is useful in Paint handlers to emulate what the grid renders.
        /// </remarks>
        /// <param name="row">The 0-based row index of the cell.</param>
        /// <param name="col">The 0-based column index of the cell.</param>
        public virtual bool IsCellHovered(int row, int col)
        {
            return DataStore.IsHover(row, col, HoverCell.Y, HoverCell.X);
        }

        /// <summary>
        /// Returns whether the specified cell is a column header highlighted because the column is selected.
        /// </summary>
        /// <remarks>
        /// This method is useful in Paint handlers to emulate what the grid renders.
        /// </remarks>
        /// <param name="row">The 0-based row index of the cell.</param>
        /// <param name="col">The 0-based column index of the cell.</param>
        public virtual bool IsCellSelectedColumnHeader(int row, int col)
        {
            if (row >= Rows.Fixed || col < Cols.Fixed || Col < 0) return false;
            if (ShowThemedHeaders == ShowThemedHeadersEnum.None || ShowThemedHeaders == ShowThemedHeadersEnum.Rows)
                return false;
            if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
            {
                Point cell = RequestedScrollPosition.GetAnchor();
                return (cell.X == col && cell.Y == this.Row);
            }
            return this.IsCellSelected(this.Row, col);
        }

        /// <summary>
        /// Returns whether the specified cell is a row header highlighted because the row is selected.
        /// </summary>
        /// <remarks>
        /// This method is useful in Paint handlers to emulate what the grid renders.
        /// </remarks>
        /// <param name="row">The 0-based row index of the cell.</param>
        /// <param name="col">The 0-based column index of the cell.</param>
        public virtual bool IsCellSelectedRowHeader(int row, int col)
        {
            if (row < Rows.Fixed || col >= Cols.Fixed || this.Row < 0) return false;
            if (ShowThemedHeaders == ShowThemedHeadersEnum.None || ShowThemedHeaders == ShowThemedHeadersEnum.Columns)
                return false;
            if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
            {
                Point cell = RequestedScrollPosition.GetAnchor();
                return (cell.X == this.Col && cell.Y == row);
            }
            return this.IsCellSelected(row, this.Col);
        }

        /// <summary>
        /// Returns whether the specified cell is a checkbox cell.
        /// </summary>
        /// <remarks>
        /// This method is useful in Paint handlers to emulate what the grid renders.
        /// </remarks>
        /// <param name="row">The 0-based row index of the cell.</param>
        /// <param name="col">The 0-based column index of the cell.</param>
        public virtual bool IsCellCheckBox(int row, int col)
        {
            return styleSet.IsCellCheckBox(row, col);
        }

        /// <summary>
        /// Gets or sets whether text in cells should be rendered the same way it was in previous releases of WinForms (False) or using a more improved approach (True).
        /// </summary>
        /// <remarks>
        /// Setting this property to "True" makes text rendering compatible with the appearance of pre-Visual Studio 2005 applications if they were migrated 'as-is' to Visual Studio 2005.
        /// </remarks>
        [C1Description("UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
        [C1Category("Appearance")]
        public bool UseCompatibleTextRendering
        {
            get { return !this.Styles.CellStyle.StringFormatUseModule; }
            set { this.Styles.CellStyle.StringFormatUseModule = !value; }
        }


        static private bool DefaultUseCompatibleTextRendering
        {
            get
            {
                FieldInfo compatDefault = typeof(Control).GetField("UseCompatibleTextRenderingDefault"
                    , BindingFlags.Static | BindingFlags.NonPublic);

                if (compatDefault != null)
                {
                    return (bool)compatDefault.GetValue(null);
                }
                else
                {
                    PropertyInfo alt = typeof(Control).GetProperty("UseCompatibleTextRenderingDefault"
                            , BindingFlags.Static | BindingFlags.NonPublic);

                    return alt != null && (bool)alt.GetValue(null, null);
                }
            }
        }

        private bool ShouldSerializeUseCompatibleTextRendering()
        {
            return DefaultUseCompatibleTextRendering != UseCompatibleTextRendering;
        }

        private void ResetUseCompatibleTextRendering()
        {
            UseCompatibleTextRendering = DefaultUseCompatibleTextRendering;
        }


        /// <summary>
        /// Gets an instance of an editor category that encapsulates access to
        /// a drop down item editor, that exposes methods to initialize, change and read the drop down items.
        /// </summary>
        [Browsable(false)]
        [C1Category("Behavior")]
        public ComboBoxEditor ComboBoxEditor
        {
            get { return new ComboBoxEditor(this); }
        }


        #region ** Scroll Options

		/// <summary>
		/// Gets or sets flags that specify the grid's scrolling behavior.
		/// </summary>
        [C1Description("ScrollOptions", "Gets or sets flags that specify the grid's scrolling behavior.")]
        [C1Category("Behavior")]
        [DefaultValue(ScrollFlags.None)]
        [Editor(typeof(FlagsEditor), typeof(UITypeEditor))]
        public ScrollFlags ScrollOptions
        {
            get { return scrollBehavior; }
            set
            {
                if (value != scrollBehavior)
                {
                    scrollBehavior = value;
                    ForceScrollBars = (value & ScrollFlags.AlwaysVisible) != 0;
                    base.ScrollTrackEnabled = (value & ScrollFlags.DelayedScroll) == 0;
                    base.ScrollTipsEnabled = (value & ScrollFlags.ShowScrollTips) != 0;
                }
            }
        }
        #endregion ** Scroll Options


        #region ** edit mode on cell change
		/// <summary>
		/// Gets or sets value indicating if the edit mode of the cell should be entered automatically.
		/// </summary>
        [C1Description("PreserveEditMode", "Gets or sets flag that specify entering edit mode of cell after exiting from previous cell with arrow keys or tab key.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool PreserveEditMode
        {
            get { return isContextMenuOpen; }
            set { isContextMenuOpen = value; }
        }
        #endregion ** edit mode on cell change

        #region ** error provider
        /// <summary>
        /// Specifies a C1SuperErrorProvider object that realizes C1SuperErrorProvider. This property is read/write.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
        [DefaultValue(null)]
        public System.ComponentModel.Component C1SuperErrorProvider
        {
            get { return cellData.Provider; }
            set { cellData.Provider = value; }
        }
        #endregion ** error provider


        #region ** Row Detail
        
        /// <summary>
        /// Fires for each data object in the C1FlexGrid’s data source during the
        /// row detail creation.
        /// This event allows you to modify the content of the created row detail.
        /// </summary>
        [C1Description("RowDetailsApplying", "Fires for each data object in the C1FlexGrid’s data source during of assigning the RowDetailProvider property.")]
        public event EventHandler<RowDetailsApplyingEventArgs> RowDetailsApplying;

        protected internal virtual void OnRowDetailsApplying(RowDetailsApplyingEventArgs e)
        {
            if (RowDetailsApplying != null)
                RowDetailsApplying(this, e);
        }

        /// <summary>
        /// Specifies the function used to provide expanded row details. This property is read/write.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowDetailProvider RowDetailProvider
        {
            get { return detailProvider; }

            set {
                if (detailProvider == value)
                    return;

                if (value != null && this.Transposed)
                    this.Transposed = false;

                detailProvider = value;
                CollapseDetailRows();
            }
        }

        /// <summary>
        /// Specifies when the detail control is displayed.
        /// </summary>
        [DefaultValue(RowDetailsVisibilityMode.Collapsed)]
        [C1Category("Behavior")]
        [C1Description("RowDetailsVisibilityMode", "Specifies when the detail control is displayed.")]
        public RowDetailsVisibilityMode RowDetailsVisibilityMode
        {
            get { return rowDetailsVisibility; }
            set {
                if (rowDetailsVisibility == value)
                    return;

                rowDetailsVisibility = value;
                CollapseDetailRows();
            }
        }

        /// <summary>
        /// Specifies whether row details should be horizontally scrolled along with
        /// the C1FlexGrid control content. 
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("AreRowDetailsFrozen", "Specifies whether row details should be horizontally scrolled along with the C1FlexGrid control content.")]
        public bool AreRowDetailsFrozen
        {
            get { return allowRowDetailsCollapse; }
            set {
                if (allowRowDetailsCollapse == value)
                    return;

                allowRowDetailsCollapse = value;
                RefreshDetailRowsForRange(SelectionRange);
            }
        }

        #endregion
        
        #region ** filter popup
		/// <summary>
		/// Gets or sets a value indicating whether the column context menu should be opened when the user performs 
		/// right mouse click on the column header.
		/// </summary>
        [C1Description("ColumnContextMenuEnabled", "Specifies whether column context menu should be opened when the user performs right mouse click on the column header.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool ColumnContextMenuEnabled
        {
            get;
            set;
        }
        #endregion ** filter popup

        /// <summary>
        /// Gets or sets a value indicating whether column caption should be used as an alias in expression.
        /// </summary>
        [C1Description("ColumnCaptionAsAlias", "Specifies whether the column caption will be used as an alias in expressions.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool ColumnCaptionAsAlias
        {
            get
            {
                return DataStore.GridFunctions.ColumnCaptionAsAlias;
            }
            set
            {
                DataStore.GridFunctions.ColumnCaptionAsAlias = value;
            }
        }

        /// <summary>
        /// Gets an enumeration of the ScrollBarAnnotations.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<ScrollBarAnnotation> ScrollBarAnnotations
        {
            get
            {
                return ThemeScrollBars.Annotations;
            }
        }

        private double GetRowScrollPercent(int row)
        {
            double center = Rows[row].Top + Rows[row].HeightDisplay / 2.0;
            int lastBottom = Rows[Rows.Count - 1].Bottom;
            return center / lastBottom * 100;
        }

        #region ** XML serialization
		/// <summary>
		/// Writes the definition of this instance of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> to the specified XML file.
		/// </summary>
		/// <param name="fileName"> The full name of the XML file to which you want to write. </param>
        /// <param name="options">Specifies which information should be written to the file. Default value is XmlOptions.All.</param>
        public void WriteXml(string fileName, XmlOptions options = XmlOptions.All)
        {
            XmlTextWriter w = new XmlTextWriter(fileName, new UTF8Encoding(false));
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
            this.WriteXml(w, options);
            w.WriteEndDocument();
            w.Close();
        }

        /// <summary>
        /// Writes the definition of this instance of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> to the specified <see cref="T:System.IO.TextWriter"/>.
        /// </summary>
        /// <param name="tw"> An implementation of the <see cref="T:System.IO.TextWriter"/>, such as <see cref="T:System.IO.StreamWriter"/>, that you can use to write to a file or other I/O stream.</param>
        /// <param name="options">Specifies which information should be written to the file. Default value is XmlOptions.All.</param>
        public void WriteXml(TextWriter tw, XmlOptions options = XmlOptions.All)
        {
            XmlTextWriter w = new XmlTextWriter(tw);
            w.Formatting = Formatting.Indented;
            this.WriteXml(w, options);
            w.Flush();
        }

        /// <summary>
        /// Writes the definition of this instance of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> to the specified <see cref="T:System.IO.Stream"/>.
        /// </summary>
        /// <param name="stream">The Stream that you want the XML data to be written to.</param>
        /// <param name="options">Specifies which information should be written to the file. Default value is XmlOptions.All.</param>
        public void WriteXml(Stream stream, XmlOptions options = XmlOptions.All)
        {
            XmlTextWriter w = new XmlTextWriter(stream, new UTF8Encoding(false));
            w.Formatting = Formatting.Indented;
            this.WriteXml(w, options);
            w.Flush();
        }

        ///<summary>
        ///Writes the definition of this instance of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> to the <see cref="System.Xml.XmlTextWriter"/> 
        ///that is passed in the argument.
        ///</summary>
        ///<param name="w">
        ///The <see cref="System.Xml.XmlTextWriter"/> that is used to write to the XML stream.
        ///</param>
        public virtual void WriteXml(XmlTextWriter w)
        {
            WriteXml(w, XmlOptions.All);
        }

        /// <summary>
        /// Writes the definition of this instance of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> to the <see cref="System.Xml.XmlTextWriter"/> 
        /// that is passed in the argument.
        /// </summary>
        /// <param name="w">
        /// The <see cref="System.Xml.XmlTextWriter"/> that is used to write to the XML stream.
        /// </param>
        /// <param name="options">
        /// Specifies which information should be written to the file. Default value is XmlOptions.All.
        /// </param>
        public virtual void WriteXml(XmlTextWriter w, XmlOptions options)
        {
            xmlManager.WriteXml(w, options);
        }

		/// <summary>
		/// Reads the definition of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> in an XML file into this instance.
		/// </summary>
		/// <param name="fileName"> The full name of the XML file from which you want to read.</param>
        /// <param name="options">Specifies which information should be loaded from the file. Default value is XmlOptions.All.</param>
        public void ReadXml(string fileName, XmlOptions options = XmlOptions.All)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            XmlDocumentExt.LoadFile(doc, fileName, null);
            ReadXml(doc, options);
        }

		/// <summary>
		/// Reads the definition of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> in a <see cref="T:System.IO.TextReader"/> into this instance.
		/// </summary>
		/// <param name="tr"> An implementation of the <see cref="T:System.IO.TextReader"/>, such as <see cref="T:System.IO.StreamReader"/>, 
		/// that you can use to read from a file or other I/O stream. </param>
        /// <param name="options">Specifies which information should be loaded from the file. Default value is XmlOptions.All.</param>
        public void ReadXml(TextReader tr, XmlOptions options = XmlOptions.All)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            XmlDocumentExt.LoadTextReader(doc, tr, null);
            ReadXml(doc, options);
        }

		/// <summary>
		/// Reads the definition of <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> in a <see cref="T:System.IO.Stream"/> into this instance.
		/// </summary>
		/// <param name="stream">The Stream that you want the XML data to be read from.</param>
        /// <param name="options">Specifies which information should be loaded from the file. Default value is XmlOptions.All.</param>
        public void ReadXml(Stream stream, XmlOptions options = XmlOptions.All)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = true;
            XmlDocumentExt.LoadStream(doc, stream, null);
            ReadXml(doc, options);
        }

        ///<summary>
        ///Reads the definition of a <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> instance and 
        ///initializes the instance properties with the values from the <see cref="System.Xml.XmlReader"/>.
        ///</summary>
        ///<param name="xr"><see cref="System.Xml.XmlReader"/> class providing read access to the underlying XML data.</param>
        /// <param name="options">Specifies which information should be loaded from the file. Default value is XmlOptions.All.</param>
        public void ReadXml(XmlReader xr, XmlOptions options = XmlOptions.All)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(xr);
            ReadXml(doc, options);
        }

        ///<summary>
        ///Reads the definition of a <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> instance and 
        ///initializes the instance properties with the values from the <see cref="System.Xml.XmlDocument"/>.
        ///</summary>
        ///<param name="doc"><see cref="System.Xml.XmlDocument"/> class providing read access to the underlying XML data.</param>
		public virtual void ReadXml(XmlDocument doc)
		{
            ReadXml(doc, XmlOptions.All);
		}

        ///<summary>
        ///Reads the definition of a <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> instance and 
        ///initializes the instance properties with the values from the <see cref="System.Xml.XmlDocument"/>.
        ///</summary>
        ///<param name="doc"><see cref="System.Xml.XmlDocument"/> class providing read access to the underlying XML data.</param>
        /// <param name="options">Specifies which information should be loaded from the file. Default value is XmlOptions.All.</param>
        public void ReadXml(XmlDocument doc, XmlOptions options)
        {
            bool state = doc.PreserveWhitespace;
            doc.PreserveWhitespace = true;
            xmlManager.ReadXml(doc, options);
            doc.PreserveWhitespace = state;
        }

        ///<summary>
        ///Reads the definition of a <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> instance and 
        ///initializes the instance properties with the values from the <see cref="System.Xml.XmlNode"/>.
        ///</summary>
        ///<param name="node"><see cref="System.Xml.XmlNode"/> class providing read access to the underlying XML data.</param>
		public virtual void ReadXml(XmlNode node)
		{
            ReadXml(node, XmlOptions.All);
		}

        ///<summary>
        ///Reads the definition of a <see cref="T:C1.Win.FlexGrid.C1FlexGrid"/> instance and 
        ///initializes the instance properties with the values from the <see cref="System.Xml.XmlNode"/>.
        ///</summary>
        ///<param name="node"><see cref="System.Xml.XmlNode"/> class providing read access to the underlying XML data.</param>
        /// <param name="options">Specifies which information should be loaded from the file. Default value is XmlOptions.All.</param>
        public void ReadXml(XmlNode node, XmlOptions options)
        {
            xmlManager.ReadXml(node, options);
        }
        #endregion ** XML serialization

        /// <summary>
        /// Fires after a notification is received that grid content or format has changed.
        /// </summary>
        protected internal virtual void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            if (HitTestOptions) return;
            switch (e.GridChangedType)
            {
                case GridChangedTypeEnum.RepaintGrid:
                case GridChangedTypeEnum.ExpressionChanged:
                    Invalidate();
                    break;
                case GridChangedTypeEnum.StyleChanged:
                    Color back = Styles.Normal.BackColor;
                    if (!BackColor.Equals(back))
                    {
                    	BackColor = back;
                    }
                    back = Styles.Normal.ForeColor;
                    if (!ForeColor.Equals(back))
                    {
                    	ForeColor = back;
                    }
                    hasSelectedColumnHeaderStyle = Styles.SelectedColumnHeader.DefinedElements != StyleElements.None;
                    IsAutoSized = Styles.SelectedRowHeader.DefinedElements != StyleElements.None;
                    
                    if (this.IsRaisingOwnerDraw || UpdateDepth > 0)
                        break;
                    Invalidate();
                    break;
                case GridChangedTypeEnum.ColSelected:
                    Invalidate(Rows.Fixed, e.StartColumn, BottomRow, e.EndColumn);
                    break;
                case GridChangedTypeEnum.RowSelected:
                    Invalidate(e.StartRow, Cols.Fixed, e.EndRow, RightCol);
                    break;
                case GridChangedTypeEnum.BeforeSelChange:
                    HoldSelectionEditor();
                    break;
                case GridChangedTypeEnum.AfterSelChange:
                    RestoreSelectionEditor();
                    UpdateSelectedRowAnnotations(true, true);
                    UpdateFocusedRowAnnotation(true, true);
                    break;
                case GridChangedTypeEnum.BeforeCollapse:
                    {
                        RowColEventArgs ee = new RowColEventArgs(e.StartRow, styleSet.OutlineNodes.Column);
                        OnBeforeCollapse(ee);
                        styleSet.OutlineNodes.Collapsed = ee.Cancel;
                    }
                    break;
                case GridChangedTypeEnum.AfterCollapse:
                    UpdateScrollSize(false);
                    Invalidate();
                    {
                        RowColEventArgs ee = new RowColEventArgs(e.StartRow, styleSet.OutlineNodes.Column);
                        OnAfterCollapse(ee);
                    }
                    break;
                case GridChangedTypeEnum.Update:
                    if (UpdateDepth > 0)
                        break;
                    Update();
                    break;
                case GridChangedTypeEnum.RowRemoved:
                case GridChangedTypeEnum.ColMoved:
                case GridChangedTypeEnum.ColAdded:
                case GridChangedTypeEnum.ColRemoved:
                    if (UpdateDepth > 0)
                    {
                        isRedrawPending = true;
                    }
                    else
                    {
                        UpdateGrouping();
                        goto default;
                    }

                    break;

                case GridChangedTypeEnum.RowMoved:
                    if (styleSet.IsGroupByMode())
                    {
                        styleSet.DataSource.ReloadRows();
                    }
                    else
                    {
                        ShowSortAt(SortFlags.None, -1);
                    }
                    UpdateGrouping();
                    goto default;

                case GridChangedTypeEnum.RowAdded:
                    if (styleSet.IsGroupByMode())
                    {
                        styleSet.DataSource.ReloadRows();
                    }
                    else
                    {
                        ShowSortAt(SortFlags.None, -1);
                    }
                    UpdateGrouping();
                    goto default;

                case GridChangedTypeEnum.CellChanged:
                    OnCellChanged(new RowColEventArgs(e.StartRow, e.StartColumn));
                    if (ShowErrors && Visible && Cols.Fixed > 0)
                        Invalidate(e.StartRow, 0);
                    UpdateGroupingForRange(e.StartColumn, e.EndColumn);
                    goto case GridChangedTypeEnum.StyleApplied;

                case GridChangedTypeEnum.StyleApplied:
                case GridChangedTypeEnum.RepaintRange:
                    if (Visible && UpdateDepth <= 0)
                    {
                        Invalidate(e.StartRow, e.StartColumn, e.EndRow, e.EndColumn);
                        if (this.dbCursorEnabled && Cols.Fixed > 0)
                        {
                            Invalidate(e.StartRow, 0, e.EndRow, 0);
                        }
                    }

                    break;

                case GridChangedTypeEnum.ExpressionsAllowed:
                    break;

                case GridChangedTypeEnum.Select:
                    Select(e.StartRow, e.StartColumn);
                    break;

                case GridChangedTypeEnum.EnsureVisible:
                    ShowCell(e.StartRow, e.StartColumn);
                    break;

                default:
                    if (UpdateDepth <= 0 && !ThemeInfo)
                    {
                        RefreshTreeColumn();
                        if (IsHandleCreated && Visible)
                        {
                            AddNewRowManager.ResizeEditor();
                            UpdateScrollSize(false);
                            Invalidate();
                        }
                    }

                    break;
            }
            if (e.GridChangedType == GridChangedTypeEnum.ColAdded
                || e.GridChangedType == GridChangedTypeEnum.ColRemoved
                || e.GridChangedType == GridChangedTypeEnum.ColMoved)
            {
                UpdateErrorAnnotations(true, true);
            }
            else if (e.GridChangedType == GridChangedTypeEnum.RowAdded
                || e.GridChangedType == GridChangedTypeEnum.RowRemoved
                || e.GridChangedType == GridChangedTypeEnum.RowMoved
                || e.GridChangedType == GridChangedTypeEnum.CellChanged)
            {
                UpdateErrorRowAnnotation(e.StartRow, true, true);
            }
            if (GridChanged != null)
            {
                GridChanged(this, e);
            }
        }

        private void HandleListChanged(ListChangedEventArgs e)
        {
            bool regroup = false;
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                var groupDescriptions = this.GroupDescriptions;
                PropertyDescriptor property = e.PropertyDescriptor;
                if (groupDescriptions != null && property != null)
                    regroup = IsGroupedProperty(groupDescriptions, property.Name);
            }
            else
            {
                regroup = true;
            }

            if (regroup)
                UpdateGrouping();
            else if (!ThemeInfo)
                UpdateFooters();
        }

        private void UpdateGroupingForRange(int startCell, int endCell)
        {
            bool recalcFontForCols = false;
            var groupDescriptions = this.GroupDescriptions;
            if (groupDescriptions != null)
            {
                endCell = endCell >= 0 ? endCell : startCell;

                if (startCell >= 0 && endCell >= 0)
                {
                    for (var i = startCell; i <= endCell && !recalcFontForCols; ++i)
                        recalcFontForCols = IsGroupedProperty(groupDescriptions, Cols[i].Name)
                                            || (Cols[i].Aggregate != AggregateEnum.None);
                }
            }

            if (recalcFontForCols)
                UpdateGrouping();
            else
            {
                if (!ThemeInfo)
                    UpdateFooters();
            }
        }

        private bool IsGroupedProperty(IList<GroupDescription> groupDescriptions, string groupName)
        {
            return groupDescriptions.Any(group => group.Group && group.PropertyName == groupName);
        }

        #region Context menu support
        private void HandleDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.Closed -= new ToolStripDropDownClosedEventHandler(HandleDropDownClosed);
            }
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                this.columnMenuItems.Clear();
            }
        }
        #endregion Context menu support.
        #endregion ** Display options.

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Rectangle ScrollableRectangle
        {
            get
            {
                return GetScrollableRectangle(true);
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Rectangle GetScrollableRectangle(bool excludeFrozen)
        {
            Rectangle rcClient = ClientRectangle;
            Rectangle rc = rcClient;
            RowColCollection rcs = Cols;
            int i = rcs.Fixed;
            if (excludeFrozen)
                i += rcs.Frozen;
            if (i > 0 && Transposed)
            {
                rc.Y = rcs[i - 1].EndPosition;
                rc.Height -= rc.Y;       
            }
            else if (i > 0 && !Transposed)   
            {
                rc.X = rcs[i - 1].EndPosition;
                rc.Width -= rc.X; 
            }
            rcs = Rows;
            i = rcs.Fixed;
            if (excludeFrozen)
                i += rcs.Frozen;
            if (i > 0 && Transposed)
            {
                rc.X = rcs[i - 1].EndPosition;
                rc.Width -= rc.X;
            }
            else if (i > 0 && !Transposed)
            {
                rc.Y = rcs[i - 1].EndPosition;
                rc.Height -= rc.Y;
            }
            rc.Height -= Footers.Height;
            if (IsRightToLeft)
                rc.X = rcClient.Left;

            return rc;
        }

        protected override Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            if (dx != 0 && dy != 0)
                return Rectangle.Empty;

            Rectangle rc = ScrollableRectangle;

            if (dx != 0)
            {
                rc.Y = 0;
                rc.Height = ClientSize.Height;
            }
            if (dy != 0)
            {
                rc.X = 0;
                rc.Width = ClientSize.Width;
            }
            return rc;
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                UpdateScrollSize(false);
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            Styles.CellStyle.RightToLeft = IsRightToLeft;
            Cols.RightToLeft = RightToLeft;
            base.OnRightToLeftChanged(e);
            return;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            if (UpdateDepth <= 0)
                UpdateBoundControlScroll();
            base.OnSizeChanged(e);
        }
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            ScrollWindowRectangle = FindForm();
        }
    }
}
