using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using C1.Win.FlexGrid.Util.Styles;
namespace C1.Win.FlexGrid
{
	public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl
	{
		/// <summary>
		/// Gets a value indicating the rectangle containing the cell at the specified row and column indexes.
		/// The parameters can be -1 to indicate the row or column occupied by the upper-left corner or
		/// <see cref="Rows.Count"/> - 1 or <see cref="Cols.Count"/> - 1
		/// to reference the lower-right corner.  Negative numbers can be specified as well, indicating
		/// row or column indexes relative to the end of the row or column collection (like
		/// <see langword="String"/> indexes).
		/// </summary>
		/// <param name="row">The row index, relative to <see cref="Row">Rows</see>.</param>
		/// <param name="col">The column index, relative to <see cref="Column">Cols</see>.</param>
		/// <returns>A <see cref="Rectangle"/> representing the cell at this position.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
		{
			// Indexes at or past the row or column count give an empty rectangle. Negative indexes
			// skip the positioning below, so that axis keeps the full client span.
			if (col >= Cols.Count || row >= Rows.Count)
			{
				return Rectangle.Empty;
			}
			// The result starts as the client rectangle, so an axis whose index is -1 covers the
			// whole client width or height.
			Rectangle rc = ClientRectangle;
			Rectangle rcResult = rc;

			// When transposed, columns run vertically: a column's Left becomes Y and its display
			// width becomes the height.
			if (col > -1 && this.Transposed)
			{
				rcResult.Y = Cols[col].Left;
				rcResult.Height = Cols[col].WidthDisplay;
			}
			else
				if (col > -1 && !this.Transposed)
				{
					rcResult.X = Cols[col].Left;
					rcResult.Width = Cols[col].WidthDisplay;
				}

			// Rows get the same swap: when transposed, a row's Top becomes X and its display
			// height becomes the width.
			if (row > -1 && this.Transposed)
			{
				rcResult.X = Rows[row].Top;
				rcResult.Width = Rows[row].HeightDisplay;
			}
			else
				if (row > -1 && !this.Transposed)
				{
					rcResult.Y = Rows[row].Top;
					rcResult.Height = Rows[row].HeightDisplay;
				}

			// fr and fc are the first scrollable row and column indexes. Cells before them are
			// fixed or frozen and ignore the scroll offset.
			int fr = Rows.Fixed + Rows.Frozen;
			int fc = Cols.Fixed + Cols.Frozen;
			// scroll position
			if (((row >= fr) && this.Transposed) || ((col >= fc) && !this.Transposed))
				rcResult.X += ScrollPosition.X;
			// Only scrollable cells get the scroll offset, and transposing swaps which offset
			// applies to rows and columns. For example, a Top of 300 plus a ScrollPosition.Y of
			// -200 gives Y 100.
			if (((row >= fr) && !this.Transposed) || ((col >= fc) && this.Transposed))
				rcResult.Y += ScrollPosition.Y;

			// calc footer bounds
			if (Footers.p_b && row > -1 && Footers.p_a.Contains(Rows[row]))
			{
				// Footer rows are pinned to the client bottom. h sums heights from the last footer
				// back to this one, inclusive. With footer heights 20 and then 25, the first
				// footer gets h = 45 and Y = Bottom - 45.
				int h = 0;
				for (int i = Footers.p_a.Count - 1; i >= 0; i--)
				{
					h += Footers.p_a[i].HeightDisplay;
					if ((object)Footers.p_a[i] == (object)Rows[row])
						break;
				}
				rcResult.Y = rc.Bottom - h;
			}

			// Horz clipping
			if (clipHorz)
			{
				// Scrollable cells are trimmed so they start no earlier than the first scrollable
				// row or column and cannot overlap the fixed area. With leftFixed 50 and a cell at
				// X 30, width 80, the result is X 50, width 60.
				if ((this.Transposed && (row >= fr)) || (!this.Transposed && (col >= fc)))
				{
					int leftFixed = (this.Transposed) ? Rows[fr].Top : Cols[fc].Left;
					if (rcResult.X < leftFixed)
					{
						rcResult.Width -= leftFixed - rcResult.X;
						rcResult.X = leftFixed;
					}
				}

				// A cell starting more than 3 pixels past the right edge collapses to zero width
				// at that limit.
				if (rcResult.X > rc.Right + 3)
				{
					rcResult.X = rc.Right + 3;// +3 hide bottomright thumb on cells results from scroll.
					rcResult.Width = 0;
				}

				// A cell crossing that limit keeps only the part up to Right + 3.
				if (rcResult.Right > rc.Right + 3)
				{
					rcResult.Width -= rcResult.Right - rc.Right - 3;
				}
			}

			// Vert clipping
			if (clipVert)
			{
				// This is the vertical counterpart of the horizontal clip, with the fixed boundary
				// taken from the first scrollable row, or column when transposed.
				if ((this.Transposed && (col >= fc)) || (!this.Transposed && (row >= fr)))
				{
					int topFixed = (this.Transposed) ? Cols[fc].Left : Rows[fr].Top;
					if (rcResult.Y < topFixed)
					{
						rcResult.Height -= topFixed - rcResult.Y;
						rcResult.Y = topFixed;
					}
				}

				if (rcResult.Y > rc.Bottom + 3)
				{
					rcResult.Y = rc.Bottom + 3;
					rcResult.Height = 0;
				}
				if (rcResult.Bottom > rc.Bottom + 3)
				{
					rcResult.Height -= rcResult.Bottom - rc.Bottom - 3;
				}
			}

			// fix for stretching
			if (this.extendLastColumn && rcResult.Right < rc.Right)
			{
				// When the grid ends short of the client's right edge, the last sized column is
				// stretched to that edge. Columns after it are moved just off screen at rc.Right +
				// 1.
				int last = Cols.FindLastSized();
				if (col == last)
					rcResult.Width = rc.Right - rcResult.Left;
				if (col > last)
					rcResult.X = rc.Right + 1;
			}

			// Clipping can drive sizes negative, so they are clamped to zero. DrawCell treats a
			// zero width as nothing to draw.
			if (rcResult.Width < 0)
				rcResult.Width = 0;

			if (rcResult.Height < 0)
				rcResult.Height = 0;

			// In right-to-left layout the rectangle is mirrored. With a client width of 500 and a
			// cell at X 100, width 50, the new X is 350.
			if (base.IsRightToLeft)
				rcResult.X = ClientRectangle.Width - rcResult.Right;

			return rcResult;
		}

		#region IFormattableGrid Members

		/// <summary>
		/// The one flag is used for both horizontal and vertical clipping.
		/// </summary>
		internal Rectangle GetCellRectDisplayBothClip(int row, int col, bool clip)
		{
			return this.GetCellRectDisplay(row, col, clip, clip);
		}

		#endregion
		/// <summary>
		/// Gets a value indicating the rectangle containing the cell at the specified row and column indexes.
		/// The parameters can be -1 to indicate the row or column occupied by the upper-left corner or
		/// <see cref="Rows.Count"/> - 1 or <see cref="Cols.Count"/> - 1
		/// to reference the lower-right corner.  Negative numbers can be specified as well, indicating
		/// row or column indexes relative to the end of the row or column collection (like
		/// <see langword="String"/> indexes).
		/// </summary>
		/// <param name="row">The row index, relative to <see cref="Row">Rows</see>.</param>
		/// <param name="col">The column index, relative to <see cref="Column">Cols</see>.</param>
		/// <returns>A <see cref="Rectangle"/> representing the cell at this position.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal Rectangle GetCellRectDisplay(int row, int col)
		{
			// This overload applies no clipping on either axis.
			return this.GetCellRectDisplay(row, col, false, false);
		}

		/// <summary>
		/// Gets a rectangle indicating the position where the editor overlay control is located.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <returns>A rectangle in client coordinates.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual Rectangle GetCellRectEditor(int row, int col)
		{
			// The editor rectangle starts from the unclipped display rectangle and is then clipped
			// according to where the cell lies.
			Rectangle r = this.GetCellRectDisplay(row, col);

			// Scrollable cells are clipped to the scrollable area. Frozen cells that are not fixed
			// need a mixed clip, chosen by which index is frozen.
			if (!this.styleSet.IsFrozenCell(row, col))
			{
				r.Intersect(this.ScrollableRectangle);
			}
			else if (!this.styleSet.IsFixedCell(row, col))
			{
				// The cell is in a frozen row but a scrollable column. Horizontally it is bounded
				// by the overlap of the two scrollable rectangles; vertically by
				// GetScrollableRectangle(false).
				if (!((RowColCollection)Cols).IsFrozenIndex(col))
				{
					Rectangle gr1 = this.GetScrollableRectangle(false);
					Rectangle gr2 = this.ScrollableRectangle;
					Rectangle r1 = new Rectangle(Math.Max(gr1.X, gr2.X), gr1.Y, Math.Min(gr1.Width, gr2.Width), gr1.Height);
					r.Intersect(r1);
				}
				else if (!Rows.IsFrozenIndex(row))
				{
					// The cell is in a frozen column but a scrollable row. It takes its horizontal
					// bounds from GetScrollableRectangle(false) and its vertical bounds from
					// ScrollableRectangle.
					Rectangle gr1 = this.GetScrollableRectangle(false);
					Rectangle gr2 = this.ScrollableRectangle;
					Rectangle r2 = new Rectangle(gr1.X, gr2.Y, gr1.Width, gr2.Height);
					r.Intersect(r2);
				}
			}

			// The rectangle is narrowed to the displayed style's content area. The tree indent is
			// then skipped, but only when the cell is wider than DefaultRowHeight. In
			// right-to-left layout the indent is on the right, so only the width shrinks.
			r = this.GetCellStyleDisplay(row, col).GetContentRectangle(r);
			int treeIndent = this.styleSet.Tree.m_j(row, col);
			if (treeIndent > 0 && r.Width > DefaultRowHeight)
			{
				if (!base.IsRightToLeft)
				{
					r.X += treeIndent;
				}
				r.Width -= treeIndent;
			}
			return r;
		}

		/// <summary>
		/// Returns true only when extendLastColumn is set and col is the column returned by
		/// FindLastSized.
		/// </summary>
		internal bool IsSortedColumn(int col)
		{
			return this.extendLastColumn && col == this.Cols.FindLastSized();
		}

		internal void ToggleSort(int col)
		{
			this.SortColumn2(col, false);
		}

		internal void SortColumn2(int col, bool extend)
		{
			// A column whose Sort lacks the Ascending bit is sorted Ascending; any other column is
			// sorted Descending. This makes repeated clicks toggle the direction.
			SortFlags sf = (Cols[col].Sort & SortFlags.Ascending) == 0 ? SortFlags.Ascending : SortFlags.Descending;
			this.SortColumnCore(col, extend, sf);
		}

		// called from caption
		private void SortColumnWithFlags(int col, SortFlags order)
		{
			this.SortColumnCore(col, false, order);
		}

		/// <summary>
		/// Sort order of work: decide between adding and removing, raise BeforeSort, update the set
		/// of sorted columns held in eventRouter, set the column's glyph, sort the data, then raise
		/// AfterSort.
		/// </summary>
		private void SortColumnCore(int index, bool extend, SortFlags order)
		{
			if (this.AllowSorting == AllowSortingEnum.None)
				return;

			Column col = Cols[index];
			bool removeOnly = false;

			// Extending on a column that is already sorted removes it from the sort instead of
			// re-sorting. ColumnRange mode is excluded, because it always rebuilds a contiguous
			// set.
			if (extend && this.AllowSorting != AllowSortingEnum.ColumnRange &&
				((IEnumerable<Column>)this.eventRouter).Contains(col))
			{
				order = SortFlags.None;
				removeOnly = true;
			}

			// BeforeSort handlers can cancel the sort, replace e.Order, or take over the sort by
			// setting Handled.
			SortColEventArgs e = new SortColEventArgs(index, order);
			this.OnBeforeSort(e);

			if (e.Cancel)
				return;

			// A handled sort records only the column's sort flag through SetColumnSorts. No data
			// is sorted and AfterSort is not raised.
			if (e.Handled)
			{
				this.styleSet.SetColumnSorts(new List<SortFlags> { e.Order }, new List<int> { index });
				return;
			}

			if (removeOnly)
			{
				this.eventRouter.Remove(index);
			}
			else
			{
				switch (AllowSorting)
				{
					case AllowSortingEnum.SingleColumn:
						this.SortSingleColumn(index);
						break;
					case AllowSortingEnum.MultiColumn:
						this.SortMultiColumn(index);
						break;
					case AllowSortingEnum.ColumnRange:
						// Range sorting always spans from the first non-fixed column through the
						// clicked one.
						int from = Cols.Fixed;
						this.SortColumnRange(from, index);
						break;
					case AllowSortingEnum.Auto:
						// In Auto mode, a plain click on an unsorted column starts a fresh
						// single-column sort. An extending click, or a click on an already sorted
						// column, goes through the multi-column path.
						if (!extend && col.Sort == SortFlags.None)
						{
							this.SortSingleColumn(index);
						}
						else
						{
							this.SortMultiColumn(index);
						}
						break;
				}
			}

			// The direction comes from the event arguments, so a BeforeSort handler's change takes
			// effect.
			col.Sort = e.Order;
			// For bound grids, the edit in progress is finished and committed before the data
			// source sorts. The data source receives the sorted columns' indexes in set order.
			if (this.styleSet.IsBound())
			{
				this.FinishEditing();
				var ds = this.styleSet.DataSource;
				ds.CommitPendingEdit();
				ds.TrySort(SortFlags.UseColSort, ((IEnumerable<Column>)this.eventRouter).Select(x => x.Index));
			}
			else
			{
				// An unbound grid sorts only the rows from Rows.Fixed to the last row, using each
				// listed column's Sort flags.
				ApplySort(SortFlags.UseColSort,
					Rows.Fixed, Rows.Count - 1,
					((IEnumerable<Column>)this.eventRouter).Select(x => x.Index), true);
			}
			// Rows have moved, so the current row is scrolled back into view. The search
			// definition is re-parsed when searchState exists and its p_g is set.
			this.ShowCell(this.Row, -1);
			if (this.searchState != null && this.searchState.p_g)
				ParseSearchDefinition(this.SearchDefinition);
			this.OnAfterSort(e);
		}

		/// <summary>
		/// Removes each column index from first to last, inclusive, from the sorted set. Nothing
		/// happens when the set is empty.
		/// </summary>
		internal void RemoveSortRange(int first, int last)
		{
			if (this.eventRouter.Count == 0)
				return;

			for (int i = first; i <= last; i++)
				this.eventRouter.Remove(i);
		}

		internal void ClearSortedColumns()
		{
			this.eventRouter.RemoveUnindexed();
		}

		/// <summary>
		/// The previous sorted columns lose their sort flags before the set is replaced by the
		/// single column.
		/// </summary>
		private void SortSingleColumn(int col)
		{
			foreach (Column c in this.eventRouter)
				c.Sort = SortFlags.None;

			this.eventRouter.RemoveAll();
			this.eventRouter.AddColumn(Cols[col]);
		}

		private void SortMultiColumn(int col)
		{
			this.eventRouter.AddColumn(Cols[col]);
		}

		/// <summary>
		/// Sorted columns after lastCol, up to the last previously sorted index (capped at the last
		/// column), lose their sort flags. Unsorted columns before lastCol become Ascending;
		/// lastCol itself gets its order in SortColumnCore.
		/// </summary>
		private void SortColumnRange(int first, int lastCol)
		{
			// clean other sort indicators
			if (this.eventRouter.Count > 0)
			{
				int last = Math.Min(Cols.Count - 1, ((IEnumerable<Column>)this.eventRouter).Last().Index);
				for (int i = last; i > lastCol; i--)
					Cols[i].Sort = SortFlags.None;
			}

			// mark unsorted columns in the range as ascending
			for (int i = first; i < lastCol; i++)
				if (Cols[i].Sort == SortFlags.None)
					Cols[i].Sort = SortFlags.Ascending;

			this.eventRouter.RemoveAll();
			// The sorted set becomes the contiguous indexes first through lastCol. For example,
			// first 1 and lastCol 4 gives 1, 2, 3, 4.
			this.eventRouter.AddIndexes(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Range(first, lastCol - first + 1)));
		}

		/// <summary>
		/// isScrollUpdating blocks re-entry while the bound control is notified. The finally block
		/// clears it even if a step throws.
		/// </summary>
		internal void UpdateBoundControlScroll()
		{
			if (styleSet == null)
				return;

			if (!this.isScrollUpdating)
			{
				try
				{
					CellRange r1 = this.selectionRange;
					this.isScrollUpdating = true;

					// selectionRange is replaced with the cells visible at the current scroll
					// position. The previous range is kept in r1 so detail rows can be refreshed
					// for it.
					this.selectionRange = this.GetScrollCellRange(this.ScrollPosition);

					if (this.Editor != null)
						CellEditorHelper.UpdateEditorBounds();

					var ds = this.styleSet.DataSource;
					if (ds != null && ds.Source != null)
						ds.Source.BoundControlScrolled();

					this.RefreshDetailRowsForRange(r1);

				}
				finally
				{
					this.isScrollUpdating = false;
				}

			}

		}

		/// <summary>
		/// Finds the range of scrollable cells visible at a given scroll position. Footer rows are
		/// excluded from the row search.
		/// </summary>
		internal CellRange GetScrollCellRange(System.Drawing.Point scrollPosition)
		{
			var r = new CellRange(styleSet, -1, -1);
			var rc = this.ScrollableRectangle;

			var rows = this.Rows;
			var r1 = rows.Fixed + rows.Frozen;

			var on = Footers.p_b ? Footers.p_a.Count : 0;
			// The vertical offset is clamped so the view does not run past the last non-footer
			// row. With that row's Top at 900, a height of 400 and Y 600, the condition holds, so
			// Y becomes 500.
			if (r1 > 0 && scrollPosition.Y + rc.Height >= rows[rows.Count - on - 1].Top)
			{
				scrollPosition.Y = Math.Max(0, rows[rows.Count - on - 1].Top - rc.Height);
			}

			if (r1 < rows.Count - on)
			{
				// v is the content position at the top of the viewport. r1 is the row found there,
				// and r2 is the row at the last visible pixel along the same axis.
				var v = rows[r1].Top - (this.Transposed ? scrollPosition.X : scrollPosition.Y);

				r.r1 = rows.GetRowAtPosition(v);
				r.r2 = rows.GetRowAtPosition(v + (this.Transposed ? rc.Width : rc.Height) - 1);
				// A negative r2 means the viewport reaches past the rows, so it falls back to the
				// last non-footer row.
				if (r.r2 < 0)
					r.r2 = rows.Count - on - 1;
				if (r.r2 < rows.Fixed)
				{
					r.r2 = r1;
					r.r1 = r1; //this can happen when we resize the grid and
					//the scroll to the bottom is done on fixed rows
				}
			}
			// This keeps r2 no smaller than r1 for the callers that iterate the range.
			if (r.r2 < r.r1)
				r.r2 = r.r1;

			var cols = this.Cols;
			var c1 = cols.Fixed + cols.Frozen;
			if (c1 < cols.Count)
			{
				var v = cols[c1].Left - (this.Transposed ? scrollPosition.Y : scrollPosition.X);
				// Columns use the same GetRowAtPosition search on the column collection, with the
				// scroll axis swapped when transposed.
				r.c1 = cols.GetRowAtPosition(v);
				r.c2 = cols.GetRowAtPosition(v + (this.Transposed ? rc.Height : rc.Width) - 1);

				if (r.c2 < 0)
				{
					r.c2 = cols.Count - 1;
				}
				if (r.c2 < c1)
				{
					r.c2 = c1;
					r.c1 = c1; //this can happen when we resize the grid and
					//the scroll to the right is done on fixed cols
				}
			}

			if (r.c2 < r.c1)
				r.c2 = r.c1;

			// Hidden rows and columns are trimmed from both ends. The loops stop at one cell, so
			// the range never empties. The ShowHiddenColumns flag also governs rows here.
			if (!this.ShowHiddenColumns && r.IsValid)
			{
				while (r.r1 < r.r2 && !rows[r.r1].Visible) r.r1++;
				while (r.r1 < r.r2 && !rows[r.r2].Visible) r.r2--;
				while (r.c1 < r.c2 && !cols[r.c1].Visible) r.c1++;
				while (r.c1 < r.c2 && !cols[r.c2].Visible) r.c2--;
			}

			return r;

		}

		/// <summary>
		/// Layout serialization writes only the filters.
		/// </summary>
		internal void SerializeLayout(XmlWriter writer)
		{
			this.filters.WriteFilters(writer);
		}

		internal Brush BackgroundBrush
		{
			get { return this.styleSet.CellStyles.c.m_d(); }
			set
			{
				SolidBrush solid = value as SolidBrush;
				// Only a fully opaque SolidBrush is kept; any other brush, including a null one,
				// is stored as null. For example, a brush with alpha 128 is discarded.
				if (solid == null || solid.Color.A != byte.MaxValue)
					value = null;
				this.styleSet.CellStyles.c.m_c(value);
			}
		}
		private void DrawFrozenColumnHighlight(PaintEventArgs e, int col, int height, DrawColorMode colorMode = DrawColorMode.Color)
		{
			// The highlight is drawn only in outline mode, for columns whose flags include
			// ChangeFlags.Layout.
			if (!this.styleSet.OutlineMode || (Cols[col].flags & ChangeFlags.Layout) == 0)
				return;

			// The band runs from the client top down to the given height, using the column's
			// clipped horizontal extent. Columns that are off screen, empty or outside the clip
			// are skipped.
			Rectangle r = this.GetCellRectDisplay(this.TopRow, col, true, true);
			r.Y = this.ClientRectangle.Top;
			r.Height = height;
			if (r.X >= this.ClientRectangle.Right || r.Width <= 0 || !e.Graphics.IsVisible(r))
				return;

			// A translucent gray with alpha 120 lets the cells show through. In grayscale mode the
			// color is converted by CellLayout.m_o.
			Color clr = Color.FromArgb(120, Color.LightGray);
			if (colorMode == DrawColorMode.Grayscale)
				clr = CellLayout.m_o(clr);
			using (SolidBrush backBrush = new SolidBrush(clr))
				e.Graphics.FillRectangle(backBrush, r);
		}

		private void DrawGridBackground(PaintEventArgs e, DrawColorMode colorMode = DrawColorMode.Color)
		{
			Graphics g = e.Graphics;
			// A grid with no rows or columns is filled entirely with the EmptyArea style. The
			// grayscale brush is disposed by the using block.
			if (this.Rows.Count == 0 || this.Cols.Count == 0)
			{
				CellStyle emptyStyle = this.Styles[CellStyleEnum.EmptyArea];
				if (colorMode == DrawColorMode.Grayscale)
				{
					using (Brush grayBrush = CellLayout.m_m(emptyStyle.BackBrush))
						g.FillRectangle(grayBrush, ClientRectangle);
				}
				else
				{
					g.FillRectangle(emptyStyle.BackBrush, ClientRectangle);
				}
				return;
			}
			// allowFillHandle and isResizing are reset on every paint and then set from
			// themedHeaders. Rows sets the first, Columns the second, and Both sets both. Auto
			// sets both only with XpThemes borders.
			this.allowFillHandle = this.isResizing = false;
			if (GlyphRenderer.UseVisualStyles && CustomPaintState == null)
			{
				switch (this.themedHeaders)
				{
					case ShowThemedHeadersEnum.Auto:
						if (this.BorderStyle == Util.BaseControls.BorderStyleEnum.XpThemes)
							this.allowFillHandle = this.isResizing = true;
						break;
					case ShowThemedHeadersEnum.Rows:
						this.allowFillHandle = true;
						break;
					case ShowThemedHeadersEnum.Columns:
						this.isResizing = true;
						break;
					case ShowThemedHeadersEnum.Both:
						this.allowFillHandle = this.isResizing = true;
						break;
				}
			}

			// Records whether the SelectedColumnHeader and SelectedRowHeader styles define any
			// elements.
			this.hasSelectedColumnHeaderStyle = (uint)Styles.SelectedColumnHeader.DefinedElements > 0u;
			this.IsAutoSized = (uint)Styles.SelectedRowHeader.DefinedElements > 0u;
			// The shared background brush is used only when double buffering is on and BackColor
			// matches the Normal style. In grayscale mode it is a new brush, which is disposed
			// after the scrollable rows.
			this.BackgroundBrush = this.DoubleBuffer && this.BackColor == this.Styles.Normal.BackColor ? colorMode == DrawColorMode.Grayscale ? CellLayout.m_m(this.Styles.Normal.BackBrush) : this.Styles.Normal.BackBrush : null;
			int fr = this.Rows.Fixed + this.Rows.Frozen;
			// z is the first scrollable row on screen, and i2 is the bottom row capped at the last
			// row.
			int z = Math.Max(fr, this.TopRow);
			int i2 = Math.Min(this.BottomRow, this.Rows.Count - 1);
			// Scrollable rows are drawn inside a clip limited to the scrollable area, and the
			// saved clip is restored afterwards. Fixed and frozen rows are drawn next so they
			// paint over scrolled content.
			Region region = g.Clip;
			g.IntersectClip(this.BuildScrollableRectangle(this.Transposed ? 1 : 0, this.Transposed ? 0 : 1));
			for (int j = z; j <= i2; j++)
			{
				this.DrawRow(e, j, colorMode);
			}
			g.Clip = region;
			region.Dispose();
			if (this.BackgroundBrush != null && colorMode == DrawColorMode.Grayscale)
			{
				this.BackgroundBrush.Dispose();
			}
			// The background brush is cleared so fixed, frozen and footer rows do not use it.
			this.BackgroundBrush = null;
			for (int k = 0; k < fr; k++)
			{
				this.DrawRow(e, k, colorMode);
			}
			// draw footers
			if (this.Footers.p_b)
			{
				// Footer rows are drawn last among the rows, at their pinned positions.
				foreach (Row r in this.Footers.p_a)
					DrawRow(e, r.Index, colorMode);
			}
			this.DataStore.CellStyles.c.m_r();
			Rectangle clientRectangle = this.ClientRectangle;
			// The last cell's rectangle marks the grid's right and bottom extent, which bounds the
			// empty areas.
			Rectangle cellRectDisplay = this.GetCellRectDisplay(this.Rows.Count - 1, this.Cols.Count - 1);
			// Highlights are drawn for the visible columns first, then for the fixed and frozen
			// columns.
			if (this.styleSet.OutlineMode && this.Rows.Count > 0)
			{
				int leftCol = this.LeftCol;
				int rightCol = this.RightCol;
				if (leftCol > -1 && rightCol > -1)
				{
					for (int m = leftCol; m <= rightCol; m++)
					{
						this.DrawFrozenColumnHighlight(e, m, cellRectDisplay.Bottom, colorMode);
					}
				}
				int cols = this.Cols.Fixed + this.Cols.Frozen;
				for (int i3 = 0; i3 < cols; i3++)
				{
					this.DrawFrozenColumnHighlight(e, i3, cellRectDisplay.Bottom, colorMode);
				}
			}
			// rectangle is the strip below the grid, across the full client width. rectangle2 is
			// the strip beside the grid (left in right-to-left layout) down to the grid bottom.
			Rectangle rectangle = new Rectangle(0, cellRectDisplay.Bottom, clientRectangle.Width, clientRectangle.Bottom - cellRectDisplay.Bottom);
			Rectangle rectangle2 = new Rectangle(base.IsRightToLeft ? 0 : cellRectDisplay.Right, 0, base.IsRightToLeft ? cellRectDisplay.X : clientRectangle.Right - cellRectDisplay.Right, cellRectDisplay.Bottom);
			if (rectangle.Height > 0 || rectangle2.Width > 0)
			{
				CellStyle c = this.Styles[CellStyleEnum.EmptyArea];
				BorderDirEnum direction = c.Border.Direction;
				// flag selects one shared border width unless the direction is BothDifferent.
				// flag2 and flag3 choose whether the horizontal and vertical edge lines are drawn.
				bool flag = direction != BorderDirEnum.BothDifferent;
				bool flag2 = direction == BorderDirEnum.Both || direction == BorderDirEnum.Horizontal || direction == BorderDirEnum.BothDifferent;
				bool flag3 = direction == BorderDirEnum.Both || direction == BorderDirEnum.Vertical || direction == BorderDirEnum.BothDifferent;


				Brush brush1 = c.BackBrush;
				Brush brush2 = c.BorderBrush;
				if (colorMode == DrawColorMode.Grayscale)
				{
					brush1 = CellLayout.m_m(brush1);
					brush2 = CellLayout.m_m(brush2);
				}
				int width = flag ? c.Border.Width : c.Border.HorizontalWidth;
				int width2 = flag ? c.Border.Width : c.Border.VerticalWidth;
				if (rectangle2.Width > 0)
				{
					g.FillRectangle(brush1, rectangle2);
					if (brush2 != null && width2 > 0)
					{
						if (flag3)
						{
							// The vertical border is drawn at the grid's outer edge and extends
							// width2 below the grid, so it meets the horizontal line.
							int v = base.IsRightToLeft ? rectangle2.Right : rectangle2.X;
							g.FillRectangle(brush2, v, 0, width2, cellRectDisplay.Bottom + width2);
						}
					}
				}
				if (rectangle.Height > 0)
				{
					g.FillRectangle(brush1, rectangle);
					if (brush2 != null && width > 0)
					{
						if (flag2)
						{
							// The horizontal border under the grid spans only the grid's own
							// width.
							g.FillRectangle(brush2, base.IsRightToLeft ? cellRectDisplay.X : 0, cellRectDisplay.Bottom, clientRectangle.Width - rectangle2.Width, width);
						}
					}
				}
				// Grayscale brushes are new objects, so they are disposed here; the style's own
				// brushes are not.
				if (colorMode == DrawColorMode.Grayscale)
				{
					brush1.Dispose();
					brush2.Dispose();
				}
			}
		}

		/// <summary>Draws a row of the grid.</summary>
		/// <param name="e">Paint event arguments used to draw the row.</param>
		/// <param name="row">The index of the row to draw. Valid values are 0 to <see cref="Rows.Count"/> - 1.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void DrawRow(PaintEventArgs e, int row)
		{
			DrawRow(e, row, DrawColorMode.Color);
		}
		/// <include file='Doc/C1FlexGridBase.xml' path='C1Base/DrawRow[@name="Overload:C1.Win.FlexGrid.C1FlexGridBase.DrawRow"]/*' />
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void DrawRow(PaintEventArgs e, int row, DrawColorMode colorMode)
		{
			// Rows out of range, rows with no columns and rows with zero display height are
			// ignored.
			if (row >= Rows.Count || row < 0)
				return;

			if (this.Cols.Count == 0 || this.Rows[row].HeightDisplay == 0)
				return;

            // Scrollable columns are drawn inside a clip for the scrollable area. Fixed and frozen
            // columns are drawn afterwards without that clip, so they stay on top.
            Region clip = e.Graphics.Clip;
			e.Graphics.IntersectClip(BuildScrollableRectangle(this.Transposed ? 0 : 1, this.Transposed ? 1 : 0));
			int left = LeftCol;
			int right = RightCol;
			if (left > -1 && right > -1)
			{
				for (int i = left; i <= right; i++)
				{
					DrawCell(e, row, i, colorMode);
				}
			}
			e.Graphics.Clip = clip;
			clip.Dispose();
			// The background brush is suspended while fixed and frozen cells draw, then restored
			// at the end for the next row.
			Brush brush = this.BackgroundBrush;
			if (brush != null)
			{
				this.BackgroundBrush = null;
			}
			int fc = Cols.Fixed + Cols.Frozen;
			for (int j = 0; j < fc; j++)
			{
				DrawCell(e, row, j, colorMode);
			}
			// newRow watermark
			if (!string.IsNullOrEmpty(NewRowWatermark) && Rows[row].IsNew)
			{
				// The watermark is painted across the scrollable width at the new row's height,
				// and only when the row is not selected.
				if (!Selection.ContainsRow(row))
				{
					Rectangle r1 = this.GetCellRectDisplay(row, 0);
					Rectangle r2 = this.GetScrollableRectangle(false);
					r2.Y = r1.Y;
					r2.Height = r1.Height;
					this.Styles.NewRow.Render(e.Graphics, r2, NewRowWatermark, colorMode);
				}
			}
			BackgroundBrush = brush;
		}

		/// <summary>Draws a cell of the grid.</summary>
		/// <param name="e">Paint event arguments used to draw the cell.</param>
		/// <param name="row">The row index of the cell to draw. Valid values are 0 to <see cref="Rows.Count"/> - 1.</param>
		/// <param name="col">The column index of the cell to draw. Valid values are 0 to <see cref="Cols.Count"/> - 1.</param>
		/// <param name="colorMode">Indicates whether to use colors as is, or convert the cell look to grayscale colors.</param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual int DrawCell(PaintEventArgs e, int row, int col, DrawColorMode colorMode)
		{
			// Cells with zero width, outside the client horizontally, outside the graphics clip or
			// outside the scrolled region are skipped. The region test does not apply when
			// ScrollWindowRectangle is an MDI child. The column index is returned in every case.
			Rectangle r = this.GetCellRectDisplay(row, col);
			Rectangle rc = this.ClientRectangle;

			if (r.Width == 0 || r.Left > rc.Right || r.Right < rc.Left)
				return col;

			if (!e.Graphics.IsVisible(r))
				return col;

			if (!this.IntersectsScrolledRegion(r) && !(this.ScrollWindowRectangle != null && this.ScrollWindowRectangle.IsMdiChild))
				return col;

			Image image;
			CheckEnum check;
			// Display text, image and check state are read together. Search highlight ranges are
			// then computed from the display text.
			string text = GetDataDisplay(row, col, out image, out check);
			Style cellStyle = GetCellStyle(row, col);
			IList<CharacterRange> charRanges = GetSearchHighlightRanges(text, row, col);

			Sparkline sparkline = null;
			// The column's single Sparkline object is reused, with its Data reset to this cell's
			// value before drawing.
			if (this.Cols[col].ShowSparkline)
			{
				sparkline = this.Cols[col].Sparkline;
				sparkline.Data = this.GetData(row, col);
			}
			DrawCellContent(e.Graphics, row, col, cellStyle, r, text, charRanges, image, check, sparkline, colorMode);

			return col;
		}

		internal void DrawCellContent(Graphics graphics, int row, int col, Style style, Rectangle bounds, string text, IList<CharacterRange> ranges, Image image, CheckEnum check, Sparkline sparkline, DrawColorMode colorMode = DrawColorMode.Color)
		{
			// Sparklines draw only in non-fixed rows whose cell has no open editor. All other
			// cells take the full path with button, check glyph, focus cursor and auto-edit.
			if (sparkline == null || this.IsEditorAtCell(row, col) || this.Rows.IsFixedIndex(row))
			{
				bool flag = this.IsCellCursor(row, col);
				Rectangle r = Rectangle.Empty;
				Rectangle r2 = bounds;
				ItemState cellType = ItemState.Idle;
				// Space for the cell button is reserved only when the button is visible, editing
				// is allowed and a cell type is found.
				if (IsButtonVisible(row, col) && CanBeginEdit(row, col) && TryGetCellType(row, col, out cellType))
				{
					// If the cursor state changed during those checks, the whole control is
					// invalidated and this pass stops, so the cell is drawn again later.
					if (flag != this.IsCellCursor(row, col))
					{
						this.Invalidate();
						return;
					}
					// The button width is removed from the content bounds. In right-to-left layout
					// the button sits on the left, so X shifts as well. r2 keeps the original
					// bounds for placing the button.
					r = this.CellEditorHelper.GetButtonRectWithStyle(bounds, style);
					bounds.Width -= r.Width;
					if (base.IsRightToLeft)
					{
						bounds.X += r.Width;
					}
				}
				// image
				Image glyph = this.GetCheckGlyph(check, style);
				// A check glyph replaces the image unless Tree.p_a is set. Checkbox cells also
				// drop their text.
				if (glyph != null)
				{
					if (!this.Tree.p_a)
					{
						image = null;
					}
					if (this.IsCellCheckBox(row, col))
					{
						text = null;
					}
				}
				// Drawing order: cell content, frozen edges, focus cursor, then the button. Each
				// later layer paints over the earlier ones.
				this.DrawOwnerCell(graphics, row, col, style, bounds, text, ranges, image, null, colorMode, glyph);
				this.DrawFrozenEdges(graphics, row, col, bounds, colorMode);
				this.DrawFocusCursor(graphics, row, col, style, bounds, image, colorMode, glyph);
				this.DrawCellButton(graphics, row, col, style, r2, r, cellType, colorMode);


				// When the focused cursor cell is drawn with no editor open, and editing is not on
				// request, an editor is opened automatically. The control is repainted if one
				// opens.
				if (flag && this.Focused && this.cellEditor.CurrentEditor == null && !this.HasEditFlag(EditFlags.EditOnRequest))
				{
					this.cellEditor.TryEditSelectedCell();
					if (this.cellEditor.CurrentEditor != null)
					{
						this.Invalidate();
					}
				}
			}
			else
			{
				this.DrawOwnerCell(graphics, row, col, style, bounds, text, ranges, image, sparkline, colorMode, null);
			}
			// The marquee border is drawn on both paths, over the finished cell.
			this.DrawMarqueeBorder(graphics, row, col, bounds, style, colorMode);
		}
	}
}
