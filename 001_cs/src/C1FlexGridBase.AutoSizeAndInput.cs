using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.FlexGrid.Localization;
using C1.Win.Themes.Shared;

#pragma warning disable 649

namespace C1.Win.FlexGrid
{
    // Grid functionality
    /// <summary>
    /// To define new versions of <see cref="FlexGrid"/>
    /// </summary>
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ILocalizationProvider, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        #region AutoSize

        // autosize columns
        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/AutoSizeCols/*'/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void AutoSizeCols(Graphics g, 
            int row1, int col1, int row2, int col2, 
            int extra, AutoSizeFlags flags)
        {
            if (row2 > Rows.Count - 1) row2 = Rows.Count - 1;
            if (col2 > Cols.Count - 1) col2 = Cols.Count - 1;

            bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool skipMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

            int maxh = -1;
            int row, col;
            int maxContent = 0;
            int maxSymbolRight = 0;

            // step through columns
            for (col = col1; col <= col2; col++)
            {
                // skip hidden columns with data type = byte[] or which implement IList
                var colDataType = Cols[col].DataType;
                if (colDataType == typeof(System.Byte[]) || typeof(IList).IsAssignableFrom(colDataType))
                {
                    if (!Cols[col].Visible)
                    {
                        continue;
                    }
                }

                // adjust for tree nodes
                int indent = Tree.m_i(col);

                // if the column shows buttons indentation is fixed
                bool showButtons = Cols[col].ShowButtons == ShowButtonsEnum.Always || 
                    (Cols[col].ShowButtons == ShowButtonsEnum.Inherit && ShowButtons == ShowButtonsEnum.Always);

                int indexOfTallest = -1;
                int colOfTallest = -1;
                int columnVScrollWidth = 0; // column width adjusted for scrollbar in the tallest cell

                // measure tallest cell
                for (row = row1; row <= row2; row++)
                {
                    int indent2 = (showButtons && HasEditorAt(row, col)) ? SystemInformation.VerticalScrollBarWidth : 0;
                    int symbolRight = 0; 
                    int size = Transposed ? CalculateCellHeight(g, row, col, skipHidden, skipMerged, true, out symbolRight) :
                        GetAutoSizeCellHeight(g, true, row, col, Rows[row].IsLocked ? 0 : indent, indent2, skipHidden);
                    if (!Transposed && size > maxh)
                    {
                        maxh = size; // adjusted
                        columnVScrollWidth = indent2; // cache the indentation value adjusted for vscroll of the widest cell
                        // cache indexes of the cell that had the largest height
                        indexOfTallest = row;
                        colOfTallest = col;
                    }
                    else if (Transposed && size > 0)
                    {
                        if (size > maxContent || (size == maxContent && symbolRight > maxSymbolRight))
                        {
                            maxContent = size;
                            maxSymbolRight = symbolRight;

                            // cache indexes of the cell that had the largest height
                            indexOfTallest = row;
                            colOfTallest = col;
                            continue;
                        }
                    }
                    
                    if (Transposed && size > 0 && size == maxContent && symbolRight == maxSymbolRight)
                    {
                        indexOfTallest = row;
                        colOfTallest = col;
                    }
                }

                // update the tallest cell once more to adjust the height according to the correct flags.
                if (indexOfTallest > -1 && colOfTallest > -1)
                {
                    int height;
                    maxh = Transposed ? CalculateCellHeight(g, indexOfTallest, colOfTallest, skipHidden, skipMerged, false, out height) :
                        GetAutoSizeCellHeight(g, false, indexOfTallest, colOfTallest, Rows[indexOfTallest].IsLocked ? 0 : indent, columnVScrollWidth, skipHidden);
                }

                // set column size or save to apply same size to all columns
                if (!sameSize && maxh > -1)
                {
                    Cols[col].Width = maxh + extra;
                    maxh = -1;
                }
            }

            // set same size for all columns
            if (sameSize && maxh > -1)
            {
                for (col = col1; col <= col2; col++)
                {
                    Cols[col].Width = maxh + extra;
                }
            }
        }

		private int GetAutoSizeCellHeight(Graphics g, bool measureSymbol, int row, int col, int indent, int scrollWidth, bool skipHidden)
		{
			int rowCount = Rows.Count;
			if (rowCount == 0 || row >= rowCount)
			{
				return -1;
			}

			if (skipHidden && Rows[row].HeightDisplay == 0)
			{
				return -1;
			}

			string text;
			Image   img;
			CheckEnum check;
			text = GetDataDisplay(row, col, out img, out check);

			Style style = GetCellStyle(row, col);

			bool ownerDraw = this.DrawModeSetting == DrawModeEnum.OwnerDraw || GetRenderer() != null;

			if (ownerDraw || HasItemFormatting)
			{
				CellStyle cs = new CellStyle(style);
				OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(this, g, row, col, cs, Rectangle.Empty, text, img, DrawColorMode.Color);

				if(ownerDraw) RaiseOwnerDraw(ea);
                if (HasItemFormatting && !ea.Handled) RaiseOwnerDrawItemFormatting(ea);

				text = ea.Text;
				img = ea.Image;
				style = ea.StyleDisplay;
			}

            if (img == null && check != CheckEnum.None)
                img = GetCheckGlyph(check, style);

			if (img == null)
			{
				if (text == null || text.Length == 0)
				{
					return -1;
				}
			}
            int result = style.MeasureWrapped(g, measureSymbol, text, img);

			if (!Rows[row].IsLocked)
			{
				result += indent;
			}
			if (row >= Rows.Fixed)
			{
				result += scrollWidth;
			}
			return result;
		}

        // autosize rows
        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/AutoSizeRows/*'/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal virtual void AutoSizeRows(Graphics g, 
            int row1, int col1, int row2, int col2, 
            int extra, AutoSizeFlags flags)
        {
            if (row2 > Rows.Count - 1) row2 = Rows.Count - 1;
            if (col2 > Cols.Count - 1) col2 = Cols.Count - 1;

            bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool skipMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

            int maxw = -1;
            int row, col;
			int maxContent = 0;
			int maxSymbolSize = 0;

            // step through rows
            for (row = row1; row <= row2; row++)
            {
                int indexOfWidest = -1;
                int indexOfWidestAutosize = -1;

                if (!sameSize)
				{
					maxContent = 0;
                    maxSymbolSize = 0;
				}

                // measure widest cell
                for (col = col1; col <= col2; col++)
                {
                    int size = 0;
                    int symbolSize;
                    if (Transposed)
                    {
                        size = GetAutoSizeCellHeight(g, true, row, col, 0, 0, skipHidden);
                        symbolSize = 0;
                    }
                    else
                    {
                        size = CalculateCellHeight(g, row, col, skipHidden, skipMerged, true, out symbolSize);
                    }

                    if (!Transposed && size > 0)
                    {
                        if (size > maxContent || (size == maxContent && symbolSize > maxSymbolSize))
                        {
                            maxContent = size;
                            maxSymbolSize = symbolSize;

                            // cache indexes of the cell that had the largest width
                            indexOfWidest = row;
                            indexOfWidestAutosize = col;
                            continue;
                        }
                    }

                    if (!Transposed && size > 0 && size == maxContent && symbolSize == maxSymbolSize)
                    {
                        indexOfWidest = row;
                        indexOfWidestAutosize = col;
                    }
                    else if (Transposed)
                    {
                        if (size > maxw)
                        {
                            maxw = size;
                            indexOfWidest = row;
                            indexOfWidestAutosize = col;
                        }
                    }
                }

                // update the widest cell once more to adjust the width according to the correct flags.
                if (indexOfWidest > -1 && indexOfWidestAutosize > -1)
                {
                    int size;
                    if (Transposed)
                    {
                        maxw = GetAutoSizeCellHeight(g, false, indexOfWidest, indexOfWidestAutosize, 0, 0, skipHidden);
                    }
                    else
                    {
                        maxw = CalculateCellHeight(g, indexOfWidest, indexOfWidestAutosize, skipHidden, skipMerged, false, out size);
                    }
                }

                // set row size or save to apply same size to all rows
                if (!sameSize && maxw > -1)
                {
                    int newSize = maxw + extra;
                    if (newSize <= Rows.DefaultSizeDisplay) newSize = -1; // -1 for autosize
                    Rows[row].Height = newSize;
                    maxw = -1;
                }
            }

            // set same size for all rows
            if (sameSize && maxw > -1)
            {
                int newSize = maxw + extra;
                if (newSize <= Rows.DefaultSizeDisplay) newSize = -1; 
                for (row = row1; row <= row2; row++)
                {
                    Rows[row].Height = newSize;
                }
            }

            // no need to clear this cache until next time because the Height for each rows don't change any more
            // until CalculateCellHeight is called again.
            columnNameIndex.Clear();
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/MeasureCellSize/*'/>
        public Size MeasureCellSize(int row, int col)
        {
            using (var g = CreateGraphics())
                return MeasureCellSize(g, row, col);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/MeasureCellSize2/*'/>
        public Size MeasureCellSize(Graphics g, int row, int col)
        {
            int width, height;

            height = CalculateCellHeight(g, row, col, true, false, false, out width);

            columnNameIndex.Clear();
            styleCache.Clear();

            return new Size(Cols[col].WidthDisplay, height);
        }

        internal int MeasureSingleLineHeight(string text, Image img, Style style, Graphics g)
        {
            bool singleLine = !string.IsNullOrEmpty(text)
                && !text.Contains('\r')
                && !text.Contains('\n')
                && !(bool)style.GetAttribute("Wrap")
                && img == null;

            if (singleLine && !columnNameIndex.ContainsKey(style.GetName()))
            {
                columnNameIndex.Add(style.GetName(), style.MeasureTextWidth(g, 0, "A"));
            }
            
            return singleLine ? columnNameIndex[style.GetName()] : -1;        
        }

        // calculate cell height
        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/CalculateCellHeight/*'/>
        protected virtual int CalculateCellHeight(Graphics g, 
            int row, int col, 
            bool skipHidden, bool skipMerged, bool measureSymbol, 
            out int symbolRight)
        {
            symbolRight = 0;
            var colCount = Cols.Count;
            if (colCount == 0 || col >= colCount)
            {
                return -1;
            }

            if (skipHidden && Cols[col].WidthDisplay == 0)
            {
                return -1;
            }

            string text;
            Image img;
            CheckEnum chkImg;
            text = GetDataDisplay(row, col, out img, out chkImg);

            Style style = GetCellStyle(row, col);

            bool ownerDraw = this.DrawModeSetting == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            if (ownerDraw || HasItemFormatting)
            {
                CellStyle cs = new CellStyle(style);
                OwnerDrawCellEventArgs ea = new OwnerDrawCellEventArgs(this, g, row, col, cs, Rectangle.Empty, text, img, DrawColorMode.Color);

                if (ownerDraw) RaiseOwnerDraw(ea);
                if (HasItemFormatting && !ea.Handled) RaiseOwnerDrawItemFormatting(ea);

                text = ea.Text;
                img = ea.Image;
                style = ea.StyleDisplay;
            }

            if (img == null && chkImg != CheckEnum.None && IsCellCheckBox(row, col))
            {
                img = GetCheckGlyph(chkImg, style);
                text = null;
            }

            if (img == null)
            {
                if (text == null || text.Length == 0)
                {
                    return -1;
                }
            }

            int height = MeasureSingleLineHeight(text, img, style, g);
            if (height >= 0)
            {
                return height;
            }

            // adjust
            int indent = Rows[row].IsLocked ? 0 : Tree.m_i(col);
            int width = (Transposed ? ((RowCol)Rows[row]).DisplaySize : Cols[col].WidthDisplay) - indent;

            return style.MeasureLines(g, width, text, img, measureSymbol, out symbolRight);
        }

        #endregion

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/SortColumn/*'/>
        [Browsable(false)]
        public Column SortColumn
        {
            get 
            {
                if (styleSet != null && styleSet.ColumnSorts != null && styleSet.ColumnSorts.Count != 0) 
                    return styleSet.ColumnSorts[0]; 
                else return null;
            }
        }

        /// <summary>
        /// Determines whether themed or old-style header controls for the fixed rows and columns are used.
        /// </summary>
        [C1Description("ShowThemedHeaders", "Gets or sets whether the control should use Xp themes for displaying row or column headers.")]
        [DefaultValue(ShowThemedHeadersEnum.Auto)] 
		[C1Category("Appearance")]
        public ShowThemedHeadersEnum ShowThemedHeaders
        {
            get { return themedHeaders; }
            set
            {
                if (themedHeaders != value)
                {
                    themedHeaders = value;
                    Invalidate();
                }
            }
        }

		// end of grid functionality
		#region event processing

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnHandleDestroyed/*'/>
        protected override void OnHandleDestroyed(EventArgs e)
        {
			FinishEditing();
            base.OnHandleDestroyed(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnGotFocus/*'/>
        protected override void OnGotFocus(EventArgs e)
        {
			if (HighLight == HighLightEnum.WithFocus)
            {
                Invalidate();
            }
            else if (!base.IsScrolling)
            {
                InvalidateCellAt(RequestedScrollPosition.GetFocusPoint());
            }

            base.OnGotFocus(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnLeave/*'/>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnLostFocus/*'/>
        protected override void OnLostFocus(EventArgs e)
        {
            if (DesignMode && styleSet?.VirtualMode == false)
            {
                base.OnLostFocus(e);
                return;
            }

            if (Capture)
            {
                Capture = false;
            }

            RefreshCellBuffer();

			// Check if a combo/editor etc in grid's editor has Focus
			// This happens if editor is dropped down and user clicks a list
			// item; since the item come from another window, the grid
			// doesn't really lose focus
			if (Editor?.Focused ?? false)
			{
				return;
			}

            // Repaint the selection in the new color (as not having the focus).
            if (HighLight == HighLightEnum.WithFocus)
            {
                Invalidate();
            }
            else if (!base.IsScrolling)
            {
                var mCurrCell = RequestedScrollPosition;
                if (mCurrCell != null)
                {
                    InvalidateCellAt(mCurrCell.GetFocusPoint());
                }
            }

            // Update bound source
            if (styleSet?.IsBound() == true)
            {
                styleSet.DataSource?.m_r();
            }

            base.OnLostFocus(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/IsInputKey/*'/>
        protected override bool IsInputKey(Keys keyData)
        {
            return InputSettings.m_a(keyData) || base.IsInputKey(keyData);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/IsInputChar/*'/>
        protected override bool IsInputChar(char charCode)
        {
            return true; // We want ALL input chars.
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnKeyDown/*'/>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (cellData != null && e.KeyCode != Keys.ControlKey)
                cellData.m_ah();

            base.OnKeyDown(e); // fires KeyDown event

            // Don't continue if the event is handled by a derived grid.
            if (e.Handled)
                return;

            if (InputSettings != null)
                InputSettings.m_b(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnKeyPress/*'/>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base class sends the KeyPress event to the editor, so don't call it. 
            if (Editor == null) base.OnKeyPress(e);
            if (!e.Handled && InputSettings != null && InputSettings.m_j(e))
            {
                e.Handled = true;
            }
        }

        // current row/column, while keeping track and invalidating zones.
        internal Point HoverCell
        {
            get { return lastMouseCell; }
            set
            {
                if (value == lastMouseCell)
                {
                    return;
                }

                RefreshHoverState();

                // current row/col left:
                if (lastMouseCell.X > -1 && lastMouseCell.Y > -1)
                {
                    if (ay != null)
                        ay.m_d();
                    OnMouseLeaveCell(new RowColEventArgs(lastMouseCell.Y, lastMouseCell.X));
                }

                OnMouseHoverCell(EventArgs.Empty);

                // current row changed:
                if (value.X > -1 && value.Y > -1)
                {
                    OnMouseEnterCell(new RowColEventArgs(value.Y, value.X));
                }

                // set new value
                lastMouseCell = value;

                RefreshHoverState();

                if (ay != null)
                {
                    if (lastMouseCell.X > -1 && lastMouseCell.Y > -1)
                        ay.m_c();
                }
            }
        }

        private void RefreshHoverState()
        {
            if (CellData.p_a == FieldKind.Time)
                return;

            C1FlexGridRenderer rend = GetRenderer();
            bool needsInvalidate = rend != null && rend.TracksMouse;

            // Invalidate the fixed rows/cells only if required.
            if (!needsInvalidate)
            {
                if (lastMouseCell.X < Cols.Fixed || lastMouseCell.Y < Rows.Fixed)
                {
                    if ((isResizing && lastMouseCell.Y < Rows.Fixed) ||
                        (allowFillHandle && lastMouseCell.X < Cols.Fixed))
                    {
                        needsInvalidate = true;
                    }
                }
            }
            if (!needsInvalidate)
            {
                // Invalidate the column filter button
                if (lastMouseCell.Y < Rows.Fixed && filters.m_b(lastMouseCell.X) != null)
                {
                    needsInvalidate = true;
                }
                // Invalidate the column picker button
                else if (ColumnPickerInfo.ShowToolButton && lastMouseCell.Y == 0 && lastMouseCell.X == 0)
                {
                    needsInvalidate = true;
                }
            }

            if (needsInvalidate)
            {
                InvalidateCellAt(lastMouseCell);
            }
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnMouseEnter/*'/>
        protected override void OnMouseEnter(EventArgs e)
        {
            cellData.m_g(e);

            // send events
            base.OnMouseEnter(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnMouseLeave/*'/>
        protected override void OnMouseLeave(EventArgs e)
        {
            HoverCell = new Point(-1, -1);

            if (ay != null && ay.Visible)
                ay.m_d();

            lastMouseArgs = null;

            cellData.m_f(e);

            // send events
            base.OnMouseLeave(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnMouseMove/*'/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Win7: suppress some duplicate mouse moves.
            var filtered = lastMouseArgs == null 
                || lastMouseArgs.Clicks != e.Clicks
                || lastMouseArgs.Delta != e.Delta
                || lastMouseArgs.Location != e.Location
                || lastMouseArgs.X != e.X
                || lastMouseArgs.Y != e.Y;

            if (filtered || lastMouseArgs.Button != e.Button)
            {
                if (filtered || lastMouseArgs.Button != MouseButtons.None)
                {
                    cellData.m_h(e);
                }

                // send events
                base.OnMouseMove(e);
                lastMouseArgs = e;
            }
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnMouseDown/*'/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
			pressedMouseButtons = MouseButtons;

			BeforeMouseDownEventArgs be = new BeforeMouseDownEventArgs(e);
			OnBeforeMouseDown(be);
			if (be.Cancel)
			{
				pressedMouseButtons = MouseButtons.None;
				return;
			}

			if (ay != null) ay.m_d();

			// finish editing
            if (!FinishEditing()) return;

			if (InputSettings != null)
			{
				if (InputSettings.m_m()) InputSettings.m_o();
			}

			// select control
			if (e.Clicks == 1 && (e.Button & MouseButtons.Left) != 0)
			{
				if (!Focused) Focus();
				if (!Focused) return;
			}

            if (cellData != null)
                cellData.m_n(e);

            // send event
            base.OnMouseDown(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnMouseUp/*'/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (cellEditor != null)
            {
                cellEditor.g = false;
            }

            if (cellData != null)
                cellData.m_y(e);

            // send events
            base.OnMouseUp(e);
        }

		/// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnDoubleClick/*'/>
		protected override void OnDoubleClick(EventArgs e)
        {
			// check OnMouseDown event for more reference
			if (pressedMouseButtons == MouseButtons.Left || pressedMouseButtons == MouseButtons.Right)
			{
				BeforeMouseDownEventArgs be = new BeforeMouseDownEventArgs(this, pressedMouseButtons, 2);
				OnBeforeDoubleClick(be);
				if (be.Cancel)
				{
					pressedMouseButtons = MouseButtons.None;
					return;
				}
			}

			if (pressedMouseButtons == MouseButtons.Left)
            {
                var screenPos = PointToClient(MousePosition);
                MouseEventArgs ee = new MouseEventArgs(pressedMouseButtons, 1, screenPos.X, screenPos.Y, 0);
                cellData.m_ab(ee);	
			}

            // send to base
            base.OnDoubleClick(e);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnHandleCreated/*'/>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateScrollSize(false);
        }

        #endregion

        // Scrolling
		#region On***Scroll

        internal override void OnBeforeScroll(CancelEventArgs a)
        {
            // Do not scroll to invalid location.
            if (isColumnPickerOpen)
            {
                a.Cancel = true;
                isColumnPickerOpen = false;
                return;
            }

            // Current range.
            CellRange rngTop = selectionRange;

            // Range we would scroll to.
            CellRange rngBottomRight = GetScrollCellRange(base.RequestedScrollPosition);

            // Prepare event args.
            lastRangeArgs = new RangeEventArgs(rngTop, rngBottomRight);

            // Fire the event.
            OnBeforeScroll(lastRangeArgs);

            a.Cancel = lastRangeArgs.Cancel;
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnScroll/*'/>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnScroll(ScrollBars sb)
        {
            UpdateBoundControlScroll();

            // recalc current row/column
            if (Focused)
            {
                var hti = HitTest();
                HoverCell = new Point(hti.Column, hti.Row);
            }

            // invalidate if scrolling uses the scroll window
            if (UseScrollWindow)
            {
                // erase and invalidate current cell
                Point cell = RequestedScrollPosition.GetFocusPoint();
                if (Editor == null)
                {
                    // note: call even if editor is not visible because we could
                    // be scrolling some third window that pop-up in our client area.
                    InvalidateCellAt(cell);
                }
                else
                {
                    // editor is visible: scroll it
                    int dx = ((Util.BaseControls.ScrollableControl)this).ScrollPositionCache.X - ScrollPosition.X;
                    int dy = ((Util.BaseControls.ScrollableControl)this).ScrollPositionCache.Y - ScrollPosition.Y;
                    Rectangle r = GetCellRectDisplay(cell.Y, cell.X);

                    // Acquire safe (unupdated) location of the editor on scroll
                    // when switching between applications.
                    // It may lead to missing part of the grid or secondary
                    // controls (as dropdowns) on partial update.
                    Rectangle eb = Editor.Bounds;
                    eb.X--;
                    eb.Y--;
                    eb.Width++;
                    eb.Height++;
                    r = Rectangle.Union(r, eb);

                    if (dy != 0)
                    {
                        r.Inflate(0, Editor.Bounds.Height);
                    }
                    Invalidate(r);
                    Rectangle src = r;
                    src.Offset(dx, dy);
                    AddInvalidatedRegion(src);
                    src = r;
                    src.Offset(-dx, -dy);
                    AddInvalidatedRegion(src);
                }
            }

            if (ScrollBars.Horizontal == sb || ScrollBars.Both == sb)
            {
                if (UseScrollWindow && !string.IsNullOrEmpty(NewRowWatermark))
                {
                    int rowIndex = Rows.Count - 1;
                    if (rowIndex >= 0 && BottomRow == rowIndex)
                    {
                        if (Rows[rowIndex].IsNew || Rows[rowIndex].IsLocked)
                            Invalidate(rowIndex, -1);
                    }
                }
            }

            ClearHoverRanges();

            UpdateHover(HoverCell.Y, HoverCell.X);
        }
        internal override void OnAfterScroll(CancelEventArgs a)
        {
            OnAfterScroll(lastRangeArgs);
        }

        /// <include file='Doc/C1FlexGridBase.doc.xml' path='C1FlexGridBase/OnScrollTip/*'/>
        protected override void OnScrollTip(int newValue)
        {
            int rowsCount = Rows.Count;
            // scroll-tip information
            if (rowsCount > Rows.Fixed) // locating scroll-tip
            {
                int r = Rows.Fixed + Rows.Frozen;
                if (r >= rowsCount) return;
                int x = (Rows[r].Top + Rows[r].Bottom) / 2; // get the mid point of the first non fixed row
                x = x + newValue; //newValue is Y 
                r = Rows.m_d(x); // convert the mid point to the row index
                if (r < 0 || r >= rowsCount) return;

                // skip hidden rows
                for (; r < (rowsCount - 1) && Rows[r].HeightDisplay == 0; r++) ;
                var args = new ToolTipEventArgs(r, LeftCol, base.ScrollTipMessage);
                OnShowScrollTip(args);
                base.ScrollTipMessage = args.Cancel ? null : args.ToolTipText;
            }
        }

        /// <summary>
        /// Scrolls to the position of the specified <see cref="ScrollBarAnnotation"/> within the grid.
        /// </summary>
        /// <param name="annotation">Annotation to scroll to.</param>
        public void ScrollToScrollBarAnnotation(ScrollBarAnnotation annotation)
        {
            int pos = (int)(ScrollSize.Height * annotation.Position / 100d);
            ScrollPosition = new Point(0, -pos);
        }
        #endregion
        // Grouping
		#region Grouping
        /// <summary>
        /// Finds the top-level <see cref="GroupDescription"/> of the specified <see cref="Column"/>.
        /// </summary>
        /// <param name="index">index of the column to get group description for.</param>
        /// <returns>Group description of the column.</returns>
        internal GroupDescription GetGroupDescriptionForColumn(int index)
        {
            return FindGroupDescription(Cols[index]?.Name);
        }
        /// <summary>
        /// Finds the top-level <see cref="GroupDescription"/> of the specified <see cref="Column"/>.
        /// </summary>
        /// <param name="name">Name of the column.</param>
        /// <returns>Group description of the column.</returns>
        internal GroupDescription FindGroupDescription(string name)
        {
            // Empty column name means the column is not yet initialized.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var groupDescriptions = GroupDescriptions;

            if (groupDescriptions == null || groupDescriptions.Count() == 0)
                return null;

            return groupDescriptions.FirstOrDefault(g => g.PropertyName == name);
        }

        /// <summary>
        /// Adds the manual group from cached SortDescriptions
        /// </summary>
        private void RestoreGroupDescriptions()
        {
            var groups = ResourceLocator;
            if (groups == null) return;

            foreach (var desc in groups)
            {
                var gbs = desc as ColumnGroupDescription;
                if (gbs != null)
                {
                    // Do not add existing auto-generated group
                    if (FindGroupDescription(gbs.PropertyName) != null)
                        continue;

                    if (groupDescriptions == null)
                    {
                        groupDescriptions = new List<GroupDescription>();
                    }
                    GroupDescriptions.Add(gbs);
                }
            }
        }

        /// <summary>
        /// This method assumes that grouping, sorting or binding has changed in one of previous actions, 
        /// such as Sorting, BindingChanged
        /// when the data is manually grouped by the grid, the view changes happens
        /// in this method. Major roles for the caching currently lie in this method. 
        /// This not only improves the performance, but also removes the flicker of 
        /// the updating view for the grouped row.
        /// </summary>
        public void RemoveOutdatedGroups()
        {
            var groups = ResourceLocator;
            if (groups == null)
            {
                return;
            }
            var groupDescriptions = GroupDescriptions;
            var indeces = 
                (groupDescriptions == null ?
                    // When group descriptions were removed, remove all cached groups
                    groups.Where(g => g.Group) :
                    // When group descriptions were changed 
                    // Remove non-existing cached groups
                    groups.Where(go => !groupDescriptions.Any(g => g.PropertyName == go.PropertyName)))
                    .Select(g => Cols.IndexOf(g.PropertyName));
            
            eventRouter.Remove(indeces);
        }
        /// <summary>
        /// Checks whether or not grouping is manually applied 
        /// they can be applied by property when GroupDescription's PropertyName is not empty string
        /// </summary>
        /// <returns>True if current group is automatically applied(manually), false otherwise.</returns>

        private bool HasForeignGroupDescriptions()
        {
            var groupDescriptions = GroupDescriptions;
            if (groupDescriptions == null || groupDescriptions.Count() == 0)
                return false;
            return groupDescriptions.Any(group => !(group is ColumnGroupDescription));
        }

        /// <summary>
        /// When auto generation is turned off, grouping has to be refreshed with grouping descriptions
        /// </summary>
        private void SyncGroupsWithSort()
        {
            var itemsSource = GetDataBindingList() as IBindingListView;
            var cur = GetCurrencyManager();
            if (itemsSource != null && itemsSource.SupportsAdvancedSorting && itemsSource.SortDescriptions != null && cur != null)
            {
                var properties = cur.GetItemProperties();
                foreach (System.ComponentModel.ListSortDescription item in itemsSource.SortDescriptions)
                {
                    var propertyName = item.PropertyDescriptor.Name;
                    if (properties.Find(propertyName, false) != null && 
                        Cols.IndexOf(propertyName) >= 0 && FindGroupDescription(propertyName) == null)
                    {
                        groupDescriptions.Add(
                            new ColumnGroupDescription(propertyName, item.SortDirection));
                    }
                }
            }
            else if (!styleSet.IsBound())
            {
                foreach (Column c in eventRouter)
                {
                    if (c == null) continue;

                    var propertyName = c.Name;
                    // Do not add header column that has empty name.
                    // May happen for multiheaders where the columns recognize
                    // settings made for the one bound to property.
                    if (string.IsNullOrEmpty(propertyName))
                    {
                        continue;
                    }

                    // Do not add grouping that is already there.
                    if (FindGroupDescription(propertyName) != null)
                    {
                        continue;
                    }

                    ListSortDirection dir;
                    switch (c.Sort)
                    {
                        case SortFlags.Ascending:
                            dir = ListSortDirection.Ascending;
                            break;
                        case SortFlags.Descending:
                            dir = ListSortDirection.Descending;
                            break;
                        default:
                            continue;
                    }

                    groupDescriptions.Add(new ColumnGroupDescription(c.Name, dir));
                }
            }
        }

        // allow tree
        private void RefreshTreeColumn()
        {
            // no tree?
            if (Tree.Style == TreeStyleFlags.None)
                return;

            // no column?
            int c = Tree.Column;
            if (c < 0 || c >= Cols.Count)
                return;

            // tree column is visible?
            if (Cols[c].Visible && Cols[c].WidthDisplay > 0)
            {
                // first non-fixed visible column?
                foreach (Column cc in Cols)
                {
                    if (cc.Index >= Cols.Fixed && cc.WidthDisplay > 0)
                    {
                        if (cc.Index < c)
                            break;
                        else
                            return;
                    }
                }
            }
            UpdateGrouping();
        }
		#endregion

		#region Drag and drop

		/// <summary>
		/// Override this method to be notified when a drag-and-drop operation has entered the borders of the grid.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			if (!DesignMode)
				Layout2.m_a(e);
			base.OnDragEnter(e);
		}

		/// <summary>
		/// Override this method to receive notifications about a drag-and-drop operation that is currently in 
		///	progress and occurring within this grid.
		/// </summary>
		protected override void OnDragOver(DragEventArgs e)
		{
			if (!DesignMode)
				Layout2.m_b(e);
			base.OnDragOver(e);
		}

		/// <summary>
		/// Override this method to be notified when a drag-and-drop operation is completed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDragDrop(DragEventArgs e)
		{
			if (!DesignMode)
				base.OnDragDrop(e);
			Layout2.m_c(e);
		}

		internal void ApplyCursorKind(PageKind kind)
		{
            if (DesignMode)
            {
                System.Windows.Forms.Cursor.Current = GetCursorForKind(kind);
                return;
            }

			if (kind == PageKind.Blank) 
			{
                if (currentCursor != null)
                {
                    Cursor = currentCursor;
                    currentCursor = null;
                }
				return;
			}
			
			if (currentCursor == null) currentCursor = Cursor;
			Cursor = GetCursorForKind(kind);
		}

        private Cursor GetCursorForKind(PageKind kind)
        {
            if (cursorMap == null)
            {
                cursorMap = new Dictionary<PageKind, Cursor>();
                cursorMap[PageKind.Blank] = Cursors.Default;
                cursorMap[PageKind.Body] = new Cursor(GridEngine.OpenResourceStream("OleDrag.cur"));
                cursorMap[PageKind.Chart] = new Cursor(GridEngine.OpenResourceStream("FreezeCol.cur"));
                cursorMap[PageKind.Table] = new Cursor(GridEngine.OpenResourceStream("FreezeRow.cur"));
                cursorMap[PageKind.Index] = new Cursor(GridEngine.OpenResourceStream("VSplit.cur"));
                cursorMap[PageKind.Appendix] = new Cursor(GridEngine.OpenResourceStream("HSplit.cur"));
                cursorMap[PageKind.Title] = new Cursor(GridEngine.OpenResourceStream("SizeNS.cur"));
                cursorMap[PageKind.Cover] = new Cursor(GridEngine.OpenResourceStream("SizeWE.cur"));
            }
            return cursorMap[kind];
        }
        #endregion

        #region obsolete

        /// <summary>
        /// Occurs before a scroll tip is shown.
        /// </summary>
        [Obsolete("Use the ShowScrollTip event instead.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event RowColEventHandler BeforeScrollTip;

        /// <summary>
        /// Raises the <see cref="C1FlexGrid.ShowScrollTip"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
        [Obsolete("Use the ShowScrollTip event instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual void OnBeforeScrollTip(C1.Win.FlexGrid.RowColEventArgs e)
        {
            if (BeforeScrollTip != null)
            {
                BeforeScrollTip(this, e);
            }
        }

        #endregion

        #region visual style support

        /// <summary>
        /// Gets or sets a value that determines the overall appearance of the control.
        /// </summary>
        [C1Description("VisualStyle", "Gets or sets a value that determines the overall appearance of the control.")]
        [C1Category("Appearance")]
        public VisualStyle VisualStyle
        {
            get { return visualStyleValue.m_b(this); }
            set
            {
                VisualStyle styleOld = visualStyleValue.m_b(this); 
                visualStyleValue.m_a(this, value);
                if (value != VisualStyle.Custom)
                {
                    Styles.m_f(VisualStyle);

                    if (ThemeScrollBars != null)
                    {
                        ThemeScrollBars.ResetScrollBarsStyle();
                    }
                }
                ApplyVisualStyleRenderer();
                if (styleOld != value)
                    OnVisualStyleChanged();
            }
        }

        /// <summary>
        /// Raises the VisualStyleChanged event.
        /// </summary>
        protected virtual void OnVisualStyleChanged()
        {
        }

        /// <summary>
        /// Indicates whether to persist ResetVisualStyle value.
        /// </summary>
        /// <returns>Always true if VisualStyle is different from VisualStyle.Custom.</returns>
        protected virtual bool ShouldSerializeVisualStyle()
        {
            return visualStyleValue.m_d(this);
        }

        /// <summary>
        /// Resets VisualStyle proprty to default value.
        /// </summary>
        public void ResetVisualStyle()
        {
            visualStyleValue.m_c();
            Styles.m_f(VisualStyle);
            ApplyVisualStyleRenderer();
        }

        /// <summary>
        /// Custom resetting must be done only if Visual Style is not Custom
        /// and only when style strings from Styles collection are the same
        /// as when they was generated.
        /// </summary>
        protected virtual void OnAmbientChangedVisualStyle()
        {
            if (styleSet != null && VisualStyle != VisualStyle.Custom && !ShouldSerializeVisualStyle() && builtStyleString == Styles.BuildString(true))
            {
                Styles.m_f(VisualStyle);
            }
            ApplyVisualStyleRenderer();
        }

        private void ApplyVisualStyleRenderer()
        {
            switch (VisualStyle)
            {
                case VisualStyle.Custom:
                    bj = null;
                    break;
                case VisualStyle.System:
                    bj = new GridRendererSystem();
                    break;
                case VisualStyle.Office2007Blue:
                    bj = new GridRendererOffice2007Blue();
                    break;
                case VisualStyle.Office2007Silver:
                    bj = new GridRendererOffice2007Silver();
                    break;
                case VisualStyle.Office2007Black:
                    bj = new GridRendererOffice2007Black();
                    break;
                case VisualStyle.Office2010Blue:
                    bj = new GridRendererOffice2010Blue();
                    break;
                case VisualStyle.Office2010Silver:
                    bj = new GridRendererOffice2010Silver();
                    break;
                case VisualStyle.Office2010Black:
                    bj = new GridRendererOffice2010Black();
                    break;
                default:
                    bj = null; 
                    break;
            }
            GridRendererOffice2007 officeRenderer = bj as GridRendererOffice2007;
            if (officeRenderer != null)
            {
                Styles.Highlight.BackColor = officeRenderer.Highlight;
            }
            Invalidate();
        }

        /// <summary>
        /// The renderer that paints the control.
        /// </summary>
        /// <remarks>
        /// Overrides the Renderer returned by the VisualStyle property.
        /// </remarks>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGridRenderer Renderer
        {
            get { return renderer; }
            set
            {
                if (renderer != value)
                {
                    renderer = value;
                    GridRendererOffice2007 officeRenderer = renderer as GridRendererOffice2007;
                    if (officeRenderer != null)
                    {
                        Styles.Highlight.BackColor = officeRenderer.Highlight;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.FlexGrid.C1FlexGridRenderer" /> that is currently applied to the control.
        /// </summary>
        /// <remarks>
        /// It either matches the VisualStyle propery value, but overriden by the Renderer.
        /// </remarks>
        public C1FlexGridRenderer GetRenderer()
        {
            if (renderer == null)
            {
                return bj;
            }
            else
            {
                return renderer;
            }
        }

        #endregion
    }
}
