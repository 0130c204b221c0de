/*
 * Paints per-cell decorations (the selection marquee, focus rectangle, cell button and frozen-pane
 * edge lines) and computes layout for header text and sort icons. DrawMarqueeBorder asks
 * UpdateCellEdgeFlags which sides of a cell touch the marquee, shrinks the cell rectangle on those
 * sides with AdjustRectangleSides, and strokes each flagged side. DrawOwnerCell raises owner-draw
 * and item-formatting events and then falls through to DrawCell2 with whatever text, image and
 * style the handlers left. GetContentSize, MeasureTextWidth and GetTextOffsetX feed the two
 * sort-icon methods, which place the icon beside the measured text in both left-to-right and
 * right-to-left layouts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
	public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, global::ILocalizationProvider, IFormattableView, IFlexDataGrid, ISupportInitialize
	{
		/// <summary>
		/// Strokes the marquee parts that belong to one cell. Selected cells draw from
		/// marqueeRegion: padding lines always, border lines only for Inside or Center alignment.
		/// Unselected cells draw from cellBackgroundRegion: the parts of an Outside or Center
		/// border that spill past the selection edge. For Outside alignment a selected cell draws
		/// no border line itself.
		/// </summary>
		private void DrawMarqueeBorder(Graphics g, int row, int col, Rectangle rc, Style st, DrawColorMode colorMode)
		{
			bool selected = IsCellSelected(row, col);
			MarqueeStyle marqueeStyle = MarqueeStyle;
			// An Inside border lies wholly within selected cells, so an unselected cell has
			// nothing to draw for it.
			if (marqueeStyle.BorderMode == BorderMode.None || (marqueeStyle.BorderAlign == BorderAlign.Inside && !selected))
			{
				return;
			}
			global::ViewFlags cellBackgroundRegion = global::ViewFlags.None;
			global::ViewFlags marqueeRegion = global::ViewFlags.None;
			// Both flag sets start empty and are filled here; the rest of the method reads only
			// these two values to decide which sides to stroke.
			UpdateCellEdgeFlags(row, col, ref cellBackgroundRegion, ref marqueeRegion);
			// Each kind of cell uses only its own flag set, so an empty set means this cell has no
			// marquee side to paint.
			if ((selected && marqueeRegion == global::ViewFlags.None) || (!selected && cellBackgroundRegion == global::ViewFlags.None))
			{
				return;
			}
			Pen pen = ((colorMode == DrawColorMode.Color) ? marqueeStyle.BorderPen : marqueeStyle.GrayscaleBorderPen);
			Pen pen2 = ((colorMode == DrawColorMode.Color) ? marqueeStyle.PaddingPen : marqueeStyle.GrayscalePaddingPen);
			CellStyle cellStyle = new CellStyle(st);
			Rectangle clipRect = rc;
			Rectangle borderRect;
			Rectangle innerRect;
			Rectangle backRect;
			// With BothDifferent the border carries separate vertical and horizontal widths;
			// otherwise one width serves both directions.
			int vertWidth = ((cellStyle.Border.Direction != BorderDirEnum.BothDifferent) ? cellStyle.Border.Width : cellStyle.Border.VerticalWidth);
			int horzWidth = ((cellStyle.Border.Direction != BorderDirEnum.BothDifferent) ? cellStyle.Border.Width : cellStyle.Border.HorizontalWidth);
			// Center alignment splits the marquee across the grid line with integer halving.
			// Example: marquee width 3, grid width 1 gives leadInset (3-1+1)/2 = 1 and trailInset
			// (3+1+1)/2 = 2; topInset and bottomInset follow the same rule with horzWidth.
			int leadInset = (marqueeStyle.Width - vertWidth + 1) / 2;
			int topInset = (marqueeStyle.Width - horzWidth + 1) / 2;
			int trailInset = (marqueeStyle.Width + vertWidth + 1) / 2;
			int bottomInset = (marqueeStyle.Width + horzWidth + 1) / 2;
			// In MultiRange mode the rectangles only exclude the grid line on the trailing side
			// (right in LTR, left in RTL) and on the bottom; innerRect equals borderRect because
			// no border is stroked later in this mode.
			if (SelectionMode == SelectionModeEnum.MultiRange)
			{
				borderRect = AdjustRectangleSides(rc, base.IsRightToLeft ? vertWidth : 0, 0, base.IsRightToLeft ? 0 : vertWidth, horzWidth, marqueeRegion, false);
				innerRect = borderRect;
				backRect = AdjustRectangleSides(rc, base.IsRightToLeft ? vertWidth : 0, 0, base.IsRightToLeft ? 0 : vertWidth, horzWidth, marqueeRegion, true);
			}
			else if (marqueeStyle.BorderAlign != BorderAlign.Center)
			{
				// Same grid-line trimming as MultiRange; only Inside alignment then moves the
				// inner and back edges in by the full marquee width on each flagged side.
				borderRect = AdjustRectangleSides(rc, base.IsRightToLeft ? vertWidth : 0, 0, base.IsRightToLeft ? 0 : vertWidth, horzWidth, marqueeRegion, false);
				if (marqueeStyle.BorderAlign == BorderAlign.Inside)
				{
					innerRect = AdjustRectangleSides(borderRect, marqueeStyle.Width, marqueeStyle.Width, marqueeStyle.Width, marqueeStyle.Width, marqueeRegion, false);
					backRect = AdjustRectangleSides(borderRect, marqueeStyle.Width, marqueeStyle.Width, marqueeStyle.Width, marqueeStyle.Width, marqueeRegion, true);
				}
				else
				{
					innerRect = borderRect;
					backRect = AdjustRectangleSides(rc, base.IsRightToLeft ? vertWidth : 0, 0, base.IsRightToLeft ? 0 : vertWidth, horzWidth, marqueeRegion, true);
				}
			}
			else
			{
				// Center keeps the full cell as the border rectangle and shrinks the inner one by
				// the asymmetric insets, swapping the leading and trailing values in right-to-left
				// layout.
				borderRect = rc;
				innerRect = AdjustRectangleSides(rc, base.IsRightToLeft ? trailInset : leadInset, topInset, base.IsRightToLeft ? leadInset : trailInset, bottomInset, marqueeRegion, false);
				backRect = AdjustRectangleSides(rc, base.IsRightToLeft ? trailInset : leadInset, topInset, base.IsRightToLeft ? leadInset : trailInset, bottomInset, marqueeRegion, true);
			}
			// Edges are copied to floats because the lines below are offset by half a pen width,
			// which can be fractional.
			float borderLeft = borderRect.Left;
			float borderTop = borderRect.Top;
			float borderRight = borderRect.Right;
			float borderBottom = borderRect.Bottom;
			float innerLeft = innerRect.Left;
			float innerTop = innerRect.Top;
			float innerRight = innerRect.Right;
			float innerBottom = innerRect.Bottom;
			float backLeft = backRect.Left;
			float backTop = backRect.Top;
			float backRight = backRect.Right;
			float backBottom = backRect.Bottom;
			float half;
			// Padding lines are drawn only for selected cells with non-empty BackgroundPadding;
			// the Left and Right padding values are swapped in right-to-left layout so each stays
			// on the visual side it names.
			if (selected && marqueeStyle.BackgroundPadding != Padding.Empty)
			{
				pen2.Width = (base.IsRightToLeft ? marqueeStyle.BackgroundPadding.Right : marqueeStyle.BackgroundPadding.Left);
				// Each stroke sits half a pen width inside its edge so the line, which is centered
				// on its path, stays inside the inner rectangle.
				half = pen2.Width / 2f;
				if (global::FlagExtensions.IsFlagH(marqueeRegion))
				{
					g.DrawLine(pen2, innerLeft + half, innerTop, innerLeft + half, innerBottom);
				}
				int pad;
				if (global::FlagExtensions.IsIOnlyFlag(marqueeRegion))
				{
					pad = marqueeStyle.BackgroundPadding.Bottom;
					// This segment runs from the padded bottom of the back rectangle down to the
					// clip bottom, covering the span the back rectangle leaves out.
					g.DrawLine(pen2, backLeft + half, backBottom - (float)pad, backLeft + half, (float)clipRect.Bottom);
				}
				// The pen width is reset before each side because top, right and bottom padding
				// can differ from the left value.
				pen2.Width = marqueeStyle.BackgroundPadding.Top;
				half = pen2.Width / 2f;
				if (global::FlagExtensions.IsFlagB(marqueeRegion))
				{
					g.DrawLine(pen2, innerLeft, innerTop + half, innerRight, innerTop + half);
				}
				if (global::FlagExtensions.IsCOnlyFlag(marqueeRegion))
				{
					pad = (base.IsRightToLeft ? marqueeStyle.BackgroundPadding.Left : marqueeStyle.BackgroundPadding.Right);
					g.DrawLine(pen2, backRight - (float)pad, backTop + half, (float)clipRect.Right, backTop + half);
				}
				if (global::FlagExtensions.IsGOnlyFlag(marqueeRegion))
				{
					pad = (base.IsRightToLeft ? marqueeStyle.BackgroundPadding.Right : marqueeStyle.BackgroundPadding.Left);
					g.DrawLine(pen2, (float)clipRect.Left, backTop + half, backLeft + (float)pad, backTop + half);
				}
				pen2.Width = (base.IsRightToLeft ? marqueeStyle.BackgroundPadding.Left : marqueeStyle.BackgroundPadding.Right);
				half = pen2.Width / 2f;
				if (global::FlagExtensions.IsFlagD(marqueeRegion))
				{
					g.DrawLine(pen2, innerRight - half, innerTop, innerRight - half, innerBottom);
				}
				if (global::FlagExtensions.IsEOnlyFlag(marqueeRegion))
				{
					pad = marqueeStyle.BackgroundPadding.Bottom;
					g.DrawLine(pen2, backRight - half, backBottom - (float)pad, backRight - half, (float)clipRect.Bottom);
				}
				pen2.Width = marqueeStyle.BackgroundPadding.Bottom;
				half = pen2.Width / 2f;
				if (global::FlagExtensions.IsFlagF(marqueeRegion))
				{
					g.DrawLine(pen2, innerLeft, innerBottom - half, innerRight, innerBottom - half);
				}
				if (global::FlagExtensions.IsIOnlyFlag(marqueeRegion))
				{
					pad = (base.IsRightToLeft ? marqueeStyle.BackgroundPadding.Right : marqueeStyle.BackgroundPadding.Left);
					g.DrawLine(pen2, (float)clipRect.Left, backBottom - half, backLeft + (float)pad, backBottom - half);
				}
				if (global::FlagExtensions.IsEOnlyFlag(marqueeRegion))
				{
					pad = (base.IsRightToLeft ? marqueeStyle.BackgroundPadding.Left : marqueeStyle.BackgroundPadding.Right);
					g.DrawLine(pen2, backRight - (float)pad, backBottom - half, (float)clipRect.Right, backBottom - half);
				}
			}
			// MultiRange draws only padding, and a marquee narrower than one pixel has no border
			// to stroke, so both stop here.
			if (SelectionMode == SelectionModeEnum.MultiRange || marqueeStyle.Width < 1)
			{
				return;
			}
			if (selected)
			{
				// Inside uses one pen width for every side; Center gives each side its own inset,
				// so the width is reassigned before each group of lines.
				if (marqueeStyle.BorderAlign == BorderAlign.Inside || marqueeStyle.BorderAlign == BorderAlign.Center)
				{
					if (marqueeStyle.BorderAlign == BorderAlign.Inside)
					{
						pen.Width = marqueeStyle.Width;
					}
					if (marqueeStyle.BorderAlign == BorderAlign.Center)
					{
						// The first vertical stroke is the trailing side (right in LTR, left in
						// RTL), hence the trailing inset.
						pen.Width = trailInset;
					}
					half = pen.Width / 2f;
					if (!base.IsRightToLeft && global::FlagExtensions.IsFlagD(marqueeRegion))
					{
						g.DrawLine(pen, borderRight - half, borderTop, borderRight - half, borderBottom);
					}
					if (base.IsRightToLeft && global::FlagExtensions.IsFlagH(marqueeRegion))
					{
						g.DrawLine(pen, borderLeft + half, borderBottom, borderLeft + half, borderTop);
					}
					if (marqueeStyle.BorderAlign == BorderAlign.Center)
					{
						// The leading side gets the smaller leadInset under Center alignment.
						pen.Width = leadInset;
						half = pen.Width / 2f;
					}
					if (!base.IsRightToLeft && global::FlagExtensions.IsFlagH(marqueeRegion))
					{
						g.DrawLine(pen, borderLeft + half, borderTop, borderLeft + half, borderBottom);
					}
					if (base.IsRightToLeft && global::FlagExtensions.IsFlagD(marqueeRegion))
					{
						g.DrawLine(pen, borderRight - half, borderTop, borderRight - half, borderBottom);
					}
					if (marqueeStyle.BorderAlign == BorderAlign.Center)
					{
						pen.Width = topInset;
						half = pen.Width / 2f;
					}
					if (global::FlagExtensions.IsFlagB(marqueeRegion))
					{
						g.DrawLine(pen, borderLeft, borderTop + half, borderRight, borderTop + half);
					}
					if (marqueeStyle.BorderAlign == BorderAlign.Center)
					{
						pen.Width = bottomInset;
						half = pen.Width / 2f;
					}
					if (global::FlagExtensions.IsFlagF(marqueeRegion))
					{
						g.DrawLine(pen, borderLeft, borderBottom - half, borderRight, borderBottom - half);
					}
				}
			}
			// Selected cells are finished, and an unselected cell never carries part of an Inside
			// border.
			if (selected || marqueeStyle.BorderAlign == BorderAlign.Inside)
			{
				return;
			}
			// Extents say how far a corner stroke reaches past the cell rectangle into the
			// neighbouring area; they stay zero unless Outside or Center sets them.
			float leftExtent = 0f;
			float rightExtent = 0f;
			float topExtent = 0f;
			float bottomExtent = 0f;
			if (marqueeStyle.BorderAlign == BorderAlign.Outside)
			{
				// The grid line is trimmed off the trailing side only when the cell is not in
				// column 0, and off the bottom only when not in row 0; cells on the first row or
				// column keep their full rectangle.
				borderRect = AdjustRectangleSides(rc, (base.IsRightToLeft && col != 0) ? vertWidth : 0, 0, (base.IsRightToLeft || col == 0) ? 0 : vertWidth, (row == 0) ? 0 : horzWidth, cellBackgroundRegion, false);
				backRect = AdjustRectangleSides(rc, (base.IsRightToLeft && col != 0) ? vertWidth : 0, 0, (base.IsRightToLeft || col == 0) ? 0 : vertWidth, (row == 0) ? 0 : horzWidth, cellBackgroundRegion, true);
				float width = marqueeStyle.Width;
				bottomExtent = width;
				topExtent = width;
				rightExtent = width;
				leftExtent = width;
			}
			if (marqueeStyle.BorderAlign == BorderAlign.Center)
			{
				// Under Center the unselected cell draws against the full cell rectangle and the
				// extents come from the per-side insets.
				backRect = (borderRect = rc);
				leftExtent = (base.IsRightToLeft ? trailInset : leadInset);
				rightExtent = (base.IsRightToLeft ? leadInset : trailInset);
				topExtent = topInset;
				bottomExtent = trailInset;
			}
			// The edge values are refreshed because borderRect and backRect may have been
			// reassigned for the unselected case.
			borderLeft = borderRect.Left;
			borderTop = borderRect.Top;
			borderRight = borderRect.Right;
			borderBottom = borderRect.Bottom;
			backLeft = backRect.Left;
			backTop = backRect.Top;
			backRight = backRect.Right;
			backBottom = backRect.Bottom;
			if (marqueeStyle.BorderAlign == BorderAlign.Outside)
			{
				pen.Width = marqueeStyle.Width;
			}
			if (marqueeStyle.BorderAlign == BorderAlign.Center)
			{
				pen.Width = topInset;
			}
			half = pen.Width / 2f;
			// Horizontal strokes come first with the top width, then the bottom ones; each corner
			// segment is mirrored by the IsRightToLeft checks so it reaches toward the correct
			// neighbour.
			if (global::FlagExtensions.IsFlagB(cellBackgroundRegion))
			{
				g.DrawLine(pen, borderLeft, borderTop + half, borderRight, borderTop + half);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsGOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, rc.Left - leftExtent, backTop + half, backLeft, backTop + half);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsGOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backLeft - leftExtent, backTop + half, (float)rc.Left, backTop + half);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsCOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, (float)rc.Right, backTop + half, backRight + rightExtent, backTop + half);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsCOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backRight - rightExtent, backTop + half, (float)rc.Right, backTop + half);
			}
			if (marqueeStyle.BorderAlign == BorderAlign.Center)
			{
				pen.Width = bottomInset;
				half = pen.Width / 2f;
			}
			if (global::FlagExtensions.IsFlagF(cellBackgroundRegion))
			{
				g.DrawLine(pen, borderLeft, borderBottom - half, borderRight, borderBottom - half);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsIOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, rc.Left - leftExtent, backBottom - half, backLeft, backBottom - half);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsIOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backLeft - leftExtent, backBottom - half, (float)rc.Left, backBottom - half);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsEOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, (float)rc.Right, backBottom - half, backRight + rightExtent, backBottom - half);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsEOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backRight - rightExtent, backBottom - half, (float)rc.Right, backBottom - half);
			}
			// Vertical strokes switch to the leading or trailing inset as a single value chosen by
			// layout direction.
			if (marqueeStyle.BorderAlign == BorderAlign.Center)
			{
				pen.Width = (base.IsRightToLeft ? trailInset : leadInset);
				half = pen.Width / 2f;
			}
			// The RTL and LTR pairs below draw the same geometry mirrored: the side tested flips
			// with direction, while the pen offset keeps each stroke inside its edge.
			if (base.IsRightToLeft && global::FlagExtensions.IsFlagD(cellBackgroundRegion))
			{
				g.DrawLine(pen, borderRight - half, borderTop, borderRight - half, borderBottom);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsFlagH(cellBackgroundRegion))
			{
				g.DrawLine(pen, borderLeft + half, borderTop, borderLeft + half, borderBottom);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsEOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backRight - half, backBottom - bottomExtent, backRight - half, (float)rc.Bottom);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsCOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backRight - half, rc.Top - topExtent, backRight - half, backTop);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsIOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backLeft + half, backBottom - bottomExtent, backLeft + half, (float)rc.Bottom);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsGOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, rc.Left + half, rc.Top - topExtent, rc.Left + half, backTop);
			}
			if (marqueeStyle.BorderAlign == BorderAlign.Center)
			{
				pen.Width = (base.IsRightToLeft ? trailInset : leadInset);
				half = pen.Width / 2f;
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsFlagH(cellBackgroundRegion))
			{
				g.DrawLine(pen, borderLeft + half, borderTop, borderLeft + half, borderBottom);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsFlagD(cellBackgroundRegion))
			{
				g.DrawLine(pen, borderRight - half, borderTop, borderRight - half, borderBottom);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsIOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backLeft + half, backBottom - bottomExtent, backLeft + half, (float)rc.Bottom);
			}
			if (base.IsRightToLeft && global::FlagExtensions.IsGOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backLeft + half, rc.Top - topExtent, backLeft + half, backTop);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsEOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backRight - half, backBottom - bottomExtent, backRight - half, (float)rc.Bottom);
			}
			if (!base.IsRightToLeft && global::FlagExtensions.IsCOnlyFlag(cellBackgroundRegion))
			{
				g.DrawLine(pen, backRight - half, rc.Top - topExtent, backRight - half, backTop);
			}
		}

		/// <summary>
		/// Returns r shrunk on the sides named by reg. When back is true, sides also shrink if the
		/// combined G/I, G/C, C/E or I/E flags are set. The width loses left as well as right, so
		/// the right edge ends at r.Right - right. Example: r = (10, 20, 100, 30), left 1, right 0,
		/// bottom 1, with H and F flags gives X 11, width 99, height 29. With only H set, X moves
		/// but the width is unchanged, so the whole rectangle shifts right.
		/// </summary>
		private Rectangle AdjustRectangleSides(Rectangle r, int left, int top, int right, int bottom, global::ViewFlags reg, bool back)
		{
			Rectangle result = r;
			bool flag = false;
			bool flag2 = false;
			if (global::FlagExtensions.IsFlagH(reg) || (back && global::FlagExtensions.IsGOrIFlag(reg)))
			{
				result.X += left;
				flag = true;
			}
			if (global::FlagExtensions.IsFlagB(reg) || (back && global::FlagExtensions.IsGOrCFlag(reg)))
			{
				result.Y += top;
				flag2 = true;
			}
			if (global::FlagExtensions.IsFlagD(reg) || (back && global::FlagExtensions.IsCOrEFlag(reg)))
			{
				// Subtracting left again keeps the right edge fixed after X has moved.
				result.Width -= right + (flag ? left : 0);
			}
			if (global::FlagExtensions.IsFlagF(reg) || (back && global::FlagExtensions.IsIOrEFlag(reg)))
			{
				result.Height -= bottom + (flag2 ? top : 0);
			}
			return result;
		}

		/// <summary>
		/// Reports only whether the cell has one of the editor kinds that TryGetCellType accepts;
		/// the kind itself is discarded.
		/// </summary>
		private bool HasEditorAt(int row, int col)
		{
			global::ItemState element;
			return TryGetCellType(row, col, out element);
		}

		/// <summary>
		/// Looks up the editor kind for the cell and returns true for exactly five ItemState
		/// values; any other value, including ones added later, counts as no editor.
		/// </summary>
		private bool TryGetCellType(int row, int col, out global::ItemState meClickElement)
		{
			meClickElement = CellEditorHelper.GetEditorKind(row, col);
			switch (meClickElement)
			{
			case global::ItemState.Saving:
			case global::ItemState.Saved:
			case global::ItemState.Failed:
			case global::ItemState.Queued:
			case global::ItemState.Paused:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Draws the focus rectangle only on the cursor cell, while the control has focus, when a
		/// focus style is set, and never on fixed cells.
		/// </summary>
		private void DrawFocusCursor(Graphics g, int row, int col, Style ast, Rectangle cellBackgroundRect, Image image, DrawColorMode colorMode = DrawColorMode.Color, Image imageDataBinding = null)
		{
			if (IsCellCursor(row, col) && Focused && focusRectStyle != FocusRectEnum.None && !IsCellFixed(row, col))
			{
				Rectangle rectangle = ast.GetBounds(cellBackgroundRect);
				int indent = styleSet.Tree.GetIndent(row, col);
				// Tree indentation is removed only for cells wider than the default row height;
				// the bounds are first fitted around the images, then the indent is cut from the
				// width in both directions but added to X only in left-to-right layout, since in
				// RTL the indent sits on the right.
				if (indent > 0 && rectangle.Width > DefaultRowHeight)
				{
					rectangle = ast.GetFittedBounds(rectangle, image, imageDataBinding);
					if (!base.IsRightToLeft)
					{
						rectangle.X += indent;
					}
					rectangle.Width -= indent;
				}
				DrawFocusRect(g, rectangle, focusRectStyle, colorMode);
			}
		}

		/// <summary>
		/// Paints the cell background, then a button whose look depends on the editor kind. A zero
		/// or negative button width draws nothing, not even the background.
		/// </summary>
		private void DrawCellButton(Graphics g, int rowIndex, int colIndex, Style ast, Rectangle cellBackgroundRectangle, Rectangle rect, global::ItemState meClickElement, DrawColorMode colorMode = DrawColorMode.Color)
		{
			if (rect.Width <= 0)
			{
				return;
			}
			// DrawFlags chooses the pushed look for every button drawn in this call.
			ButtonState state = ((!DrawFlags) ? ButtonState.Normal : ButtonState.Pushed);
			// The background is painted with an empty string so the button art sits over a clean
			// cell.
			ast.DrawStyledContent(g, cellBackgroundRectangle, string.Empty, null, global::OptionFlags.Enabled, colorMode, null);
			switch (meClickElement)
			{
			case global::ItemState.Saving:
			case global::ItemState.Queued:
			case global::ItemState.Paused:
				// The plain button is drawn only while no editor is open on this cell.
				if (!IsEditorAtCell(rowIndex, colIndex))
				{
					DrawScrollButton(g, rect, state);
				}
				break;
			case global::ItemState.Saved:
			case global::ItemState.Failed:
			{
				DrawPressedScrollButton(g, rect, state);
				Style style = global::GridEngine.ButtonStyle;
				// Saved and Failed kinds use the configured CellButtonImage when set, otherwise a
				// "..." caption in the shared button style.
				if (CellButtonImage != null)
				{
					style.DrawImageOnly(g, rect, CellButtonImage, colorMode, null);
				}
				else
				{
					style.DrawTextContent(g, rect, "...", colorMode, null);
				}
				break;
			}
			}
		}

		/// <summary>
		/// Draws a one-pixel separator under the last visible frozen row and beside the last
		/// visible frozen column, using the EmptyArea border brush; nothing is drawn when that
		/// brush is null.
		/// </summary>
		internal void DrawFrozenEdges(Graphics g, int row, int col, Rectangle r, DrawColorMode colorMode = DrawColorMode.Color)
		{
			if (Rows.Frozen > 0)
			{
				// Example: 1 fixed and 2 frozen rows gives index 2. Hidden rows are skipped
				// backwards, but never past the first frozen row.
				int lastFrozenRow = Rows.Fixed + Rows.Frozen - 1;
				while (!Rows[lastFrozenRow].Visible && lastFrozenRow > Rows.Fixed)
				{
					lastFrozenRow--;
				}
				if (row == lastFrozenRow)
				{
					CellStyle cellStyle = Styles[CellStyleEnum.EmptyArea];
					if (cellStyle.BorderBrush != null)
					{
						if (colorMode == DrawColorMode.Grayscale)
						{
							using (Brush brush = global::CellLayout.ToGrayscaleBrush(cellStyle.BorderBrush))
							{
								// The line covers the cell's bottom pixel and is one pixel wider
								// than the cell so it meets the column separator.
								g.FillRectangle(brush, r.X, r.Bottom - 1, r.Width + 1, 1);
							}
						}
						else
						{
							g.FillRectangle(cellStyle.BorderBrush, r.X, r.Bottom - 1, r.Width + 1, 1);
						}
					}
				}
			}
			if (Cols.Frozen <= 0)
			{
				return;
			}
			int lastFrozenCol = Cols.Fixed + Cols.Frozen - 1;
			while (!Cols[lastFrozenCol].Visible && lastFrozenCol > Cols.Fixed)
			{
				lastFrozenCol--;
			}
			if (col != lastFrozenCol)
			{
				return;
			}
			CellStyle cellStyle2 = Styles[CellStyleEnum.EmptyArea];
			if (cellStyle2.BorderBrush != null)
			{
				// The vertical separator takes the cell's rightmost pixel in LTR and its leftmost
				// in RTL, the side facing the scrolling area.
				int x = (base.IsRightToLeft ? r.X : (r.Right - 1));
				if (colorMode == DrawColorMode.Grayscale)
				{
					using (Brush brush2 = global::CellLayout.ToGrayscaleBrush(cellStyle2.BorderBrush))
					{
						g.FillRectangle(brush2, x, r.Y, 1, r.Height);
					}
				}
				else
				{
					g.FillRectangle(cellStyle2.BorderBrush, x, r.Y, 1, r.Height);
				}
			}
		}

		/// <summary>
		/// Draws the focus frame in the requested style; any style without a case here draws
		/// nothing.
		/// </summary>
		private void DrawFocusRect(Graphics g, Rectangle r, FocusRectEnum fr, DrawColorMode colorMode = DrawColorMode.Color)
		{
			switch (fr)
			{
			case FocusRectEnum.Light:
				ControlPaint.DrawFocusRectangle(g, r);
				break;
			case FocusRectEnum.Heavy:
			{
				ControlPaint.DrawFocusRectangle(g, r);
				// Heavy draws a second dotted frame one pixel inside the first to thicken it.
				r.Inflate(-1, -1);
				ControlPaint.DrawFocusRectangle(g, r);
				break;
			}
			case FocusRectEnum.Solid:
			{
				// Width and height are reduced because a one-pixel DrawRectangle covers Width + 1
				// by Height + 1 pixels.
				r.Width--;
				r.Height--;
				Pen pen = new Pen(Styles.Highlight.BackColor);
				if (colorMode == DrawColorMode.Grayscale)
				{
					pen = global::CellLayout.ToGrayscalePen(pen);
				}
				g.DrawRectangle(pen, r);
				pen.Dispose();
				break;
			}
			case FocusRectEnum.Inset:
				Win32.DrawBorder3D(g, r, Border3DStyle.SunkenInner);
				break;
			case FocusRectEnum.Raised:
				Win32.DrawBorder3D(g, r, Border3DStyle.RaisedOuter);
				break;
			}
		}

		/// <summary>
		/// Gives owner-draw handlers and then item-formatting handlers a chance to paint the cell.
		/// If either sets Handled, default drawing is skipped; otherwise any text, image or style
		/// they changed is used for the default drawing.
		/// </summary>
		internal void DrawOwnerCell(Graphics g, int row, int col, Style style, Rectangle r, string s, IList<CharacterRange> ranges, Image img, Sparkline sparkline, DrawColorMode colorMode = DrawColorMode.Color, Image imageDataBinding = null)
		{
			bool ownerDraw = DrawModeSetting == DrawModeEnum.OwnerDraw || GetRenderer() != null;
			if (ownerDraw || HasItemFormatting)
			{
				// A CellStyle copy is handed to the event args so handlers can change the display
				// style for this cell.
				CellStyle cellStyle = new CellStyle(style);
				OwnerDrawCellEventArgs ownerDrawCellEventArgs = new OwnerDrawCellEventArgs(this, g, row, col, cellStyle, r, s, ranges, img, sparkline, colorMode, imageDataBinding);
				if (ownerDraw)
				{
					RaiseOwnerDraw(ownerDrawCellEventArgs);
				}
				// Item formatting runs only when owner draw left the cell unhandled, so an
				// owner-draw handler takes precedence.
				if (HasItemFormatting && !ownerDrawCellEventArgs.Handled)
				{
					RaiseOwnerDrawItemFormatting(ownerDrawCellEventArgs);
				}
				if (ownerDrawCellEventArgs.Handled)
				{
					return;
				}
				s = ownerDrawCellEventArgs.Text;
				img = ownerDrawCellEventArgs.Image;
				style = ownerDrawCellEventArgs.StyleDisplay;
			}
			DrawCell2(g, row, col, style, r, s, ranges, img, DrawCellFlags.All, sparkline, colorMode, imageDataBinding);
		}

		/// <summary>
		/// Calls the OwnerDrawCell handler when DrawMode is OwnerDraw, then the renderer if the
		/// cell is still unhandled and the args are not for measuring. IsRaisingOwnerDraw stays
		/// true for the duration of both calls.
		/// </summary>
		internal void RaiseOwnerDraw(OwnerDrawCellEventArgs e)
		{
			IsRaisingOwnerDraw = true;
			if (DrawMode == DrawModeEnum.OwnerDraw)
			{
				OnOwnerDrawCell(e);
			}
			if (!e.Handled && !e.Measuring)
			{
				C1FlexGridRenderer renderer = GetRenderer();
				renderer?.OnDrawCell(this, e);
			}
			IsRaisingOwnerDraw = false;
		}

		/// <summary>
		/// Called to actually draw the cell.
		/// </summary>
		/// <param name="g">The Graphics object to draw on.</param>
		/// <param name="row">The row.</param>
		/// <param name="col">The column.</param>
		/// <param name="s">The CellStyle to use when drawing.</param>
		/// <param name="rc">The Rectangle to draw in.</param>
		/// <param name="str">The string to draw.</param>
		/// <param name="img">The image object to be draw.</param>
		/// <param name="flags">The DrawCellFlags to use when drawing this cell.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void DrawCellBase(Graphics g, int row, int col, Style s, Rectangle rc, string str, Image img, DrawCellFlags flags)
		{
			// Forwards to the overload below with color drawing.
			DrawCellBase(g, row, col, s, rc, str, img, flags, DrawColorMode.Color);
		}

		/// <summary>
		/// Called to actually draw the cell.
		/// </summary>
		/// <param name="g">The Graphics object to draw on.</param>
		/// <param name="row">The row.</param>
		/// <param name="col">The column.</param>
		/// <param name="s">The CellStyle to use when drawing.</param>
		/// <param name="rc">The Rectangle to draw in.</param>
		/// <param name="str">The string to draw.</param>
		/// <param name="img">The image object to be draw.</param>
		/// <param name="flags">The DrawCellFlags to use when drawing this cell.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void DrawCellBase(Graphics g, int row, int col, Style s, Rectangle rc, string str, Image img, DrawCellFlags flags, DrawColorMode colorMode = DrawColorMode.Color)
		{
			// Draws through DrawCell2 with no character ranges, sparkline or data-bound image.
			DrawCell2(g, row, col, s, rc, str, null, img, flags, null, colorMode, null);
		}

		/// <summary>
		/// Returns the space left for content once margins, padding and the style's border width
		/// are taken from bounds, plus one extra pixel of width. Example: 100 by 20 bounds, margins
		/// 2 and padding 1 on every side, border 1 give 100-4-2-1-1 = 92 by 20-4-2-1 = 13. A style
		/// without a Border attribute counts as zero border.
		/// </summary>
		internal SizeF GetContentSize(Rectangle bounds, Margins m, Margins pm, Style style)
		{
			int borderWidth = 0;
			object attribute = style.GetAttribute("Border");
			if (attribute != null)
			{
				borderWidth = ((global::BorderAttribute)attribute).Width;
			}
			SizeF result = new SizeF((float)bounds.Width, (float)bounds.Height);
			result.Width -= m.Left + m.Right;
			result.Height -= m.Top + m.Bottom;
			result.Width -= pm.Left + pm.Right;
			result.Height -= pm.Top + pm.Bottom;
			result.Width -= borderWidth;
			result.Height -= borderWidth;
			result.Width -= 1f;
			return result;
		}

		/// <summary>
		/// Measures the string within the content size from GetContentSize, applying the style's
		/// wrap and alignment attributes to a StringFormat. It measures with the control's Font,
		/// not a font from the style, and truncates the width to an int.
		/// </summary>
		internal int MeasureTextWidth(Style atemp, Rectangle bounds, Margins marginPage, Margins marginPageTemp, string s)
		{
			bool wrapText = false;
			object attribute = atemp.GetAttribute("Wrap");
			if (attribute != null)
			{
				wrapText = (bool)attribute;
			}
			global::ViewMode alignHorz = global::ViewMode.Grid;
			object attribute2 = atemp.GetAttribute("AlignHorz");
			if (attribute2 != null)
			{
				alignHorz = (global::ViewMode)attribute2;
			}
			global::ScrollMode aVert = global::ScrollMode.Pixel;
			object attribute3 = atemp.GetAttribute("AlignVert");
			if (attribute3 != null)
			{
				aVert = (global::ScrollMode)attribute3;
			}
			SizeF sizeF = GetContentSize(bounds, marginPage, marginPageTemp, atemp);
			int width = 0;
			using (Graphics g = CreateGraphics())
			{
				StringFormat textFormat = new StringFormat();
				if (wrapText)
				{
					// Wrapping clears all format flags and trims at word boundaries.
					textFormat.FormatFlags = (StringFormatFlags)0;
					textFormat.Trimming = StringTrimming.Word;
				}
				// Only the AlignHorz value ViewMode.Outline centers the text; every other value
				// keeps the default alignment.
				if (alignHorz == global::ViewMode.Outline)
				{
					textFormat.Alignment = StringAlignment.Center;
				}
				if (aVert == global::ScrollMode.Line)
				{
					textFormat.LineAlignment = StringAlignment.Center;
				}
				width = (int)g.MeasureString(s, Font, sizeF, textFormat).Width;
			}
			return width;
		}

		/// <summary>
		/// Returns the horizontal shift of centered text within the content area, and 0 for any
		/// other alignment. Example: content width 92 and text width 40 give (92 - 40) / 2 = 26.
		/// </summary>
		internal int GetTextOffsetX(Style atemp, Rectangle bounds, Margins marginPage, Margins marginPageTemp, string s)
		{
			global::ViewMode alignHorz = global::ViewMode.Grid;
			object attribute = atemp.GetAttribute("AlignHorz");
			if (attribute != null)
			{
				alignHorz = (global::ViewMode)attribute;
			}
			SizeF contentSize = GetContentSize(bounds, marginPage, marginPageTemp, atemp);
			int textWidth = MeasureTextWidth(atemp, bounds, marginPage, marginPageTemp, s);
			int offset = 0;
			if (alignHorz == global::ViewMode.Outline)
			{
				offset = ((int)contentSize.Width - textWidth) / 2;
			}
			return offset;
		}

		/// <summary>
		/// Computes a rectangle from the measured data-bound text. It stays Rectangle.Empty when
		/// imageDataBinding is null or empty, and the other branches then leave it empty. Positions
		/// depend on sortImage, so the caller must pass one whenever imageDataBinding is set.
		/// </summary>
		internal Rectangle GetSortIconRectangle(Rectangle rect, Image sortImage, Image checkImage, Image coloredImage, Image rowImage, bool useSubtotalSortImage, Style st, string s, Margins m, Margins pm, Graphics whd, string imageDataBinding, Style imageDataBindingStyle)
		{
			Rectangle result = Rectangle.Empty;
			int imageTextWidth = -1;
			int imageTextHeight = -1;
			if (!string.IsNullOrEmpty(imageDataBinding))
			{
				// The measured width and height size the rectangle, and the height also sets its
				// upward offset below.
				imageTextWidth = imageDataBindingStyle.MeasureTextOnly(whd, imageDataBinding);
				imageTextHeight = imageDataBindingStyle.MeasureTextWidth(whd, imageTextWidth, imageDataBinding);
				result = rect;
			}
			if (useSubtotalSortImage && !result.IsEmpty)
			{
				if (base.IsRightToLeft)
				{
					// Shifts by half the icon width toward the text side. Example: a 16-pixel icon
					// gives rect.X - 8 in RTL and rect.X + 8 in LTR.
					result.X = rect.X + sortImage.Width / 2 - sortImage.Width;
				}
				else
				{
					result.X = rect.X - sortImage.Width / 2 + sortImage.Width;
				}
				// Lifts the rectangle by a quarter of the measured text height.
				result.Y = rect.Y - imageTextHeight / 4;
				result.Height = imageTextHeight;
			}
			else
			{
				int textWidth = MeasureTextWidth(st, rect, m, pm, s);
				int textOffset = GetTextOffsetX(st, rect, m, pm, s);
				if (!result.IsEmpty)
				{
					// Each case places the rectangle relative to the text or the cell edge,
					// allowing for any check, row or colored image on that side; the spacing
					// constants differ per case.
					int spacing = 5 + textOffset;
					int imageSpace = sortImage.Width;
					if (base.IsRightToLeft && ShowSortPosition == ShowSortPositionEnum.Right)
					{
						spacing = 3 + textOffset;
						result.X = rect.Left + spacing - sortImage.Width;
						result.X += ((rowImage != null) ? rowImage.Width : 0);
						result.X += ((checkImage != null) ? checkImage.Width : 0);
					}
					else if (base.IsRightToLeft && ShowSortPosition != ShowSortPositionEnum.Right)
					{
						// Integer division comes first: a 16-pixel icon gives 16 / 5 * 14 = 42.
						imageSpace = sortImage.Width / 5 * 14;
						result.X = rect.Right - textWidth - spacing - imageSpace;
					}
					else if (!base.IsRightToLeft && ShowSortPosition == ShowSortPositionEnum.Right)
					{
						spacing = 7 + textOffset;
						result.X = rect.Right - sortImage.Width - spacing;
						result.X -= ((coloredImage != null) ? coloredImage.Width : 0);
						result.X -= ((checkImage != null) ? checkImage.Width : 0);
					}
					else
					{
						// Example: a 16-pixel icon gives 16 / 2 * 3 = 24 pixels after the text.
						imageSpace = sortImage.Width / 2 * 3;
						result.X = rect.Left + textWidth + imageSpace;
					}
					result.Y = rect.Y - imageTextHeight / 6;
					result.Width = imageTextWidth;
					result.Height += 5;
				}
			}
			return result;
		}

		/// <summary>
		/// Places the sort icon without measuring data-bound text, starting from rect. An empty rc
		/// adds no icon gap in the Right cases and, for subtotal images, leaves X unchanged.
		/// </summary>
		internal Rectangle GetSortIconRectangleFallback(Rectangle rect, Rectangle rc, Image sortImage, Image checkImage, Image coloredImage, Image rowImage, bool useSubtotalSortImage, Style st, string s, Margins m, Margins pm)
		{
			Rectangle result = rect;
			if (useSubtotalSortImage)
			{
				if (!rc.IsEmpty)
				{
					if (base.IsRightToLeft)
					{
						result.X += sortImage.Width / 2;
					}
					else
					{
						result.X -= sortImage.Width / 2;
					}
				}
				// Subtotal images keep rect's X offset and width; only the height is set to the
				// icon's.
				result.Height = sortImage.Height;
			}
			else
			{
				int textWidth = MeasureTextWidth(st, rect, m, pm, s);
				int textOffset = GetTextOffsetX(st, rect, m, pm, s);
				int spacing = 5 + textOffset;
				int imageSpace = (rc.IsEmpty ? 0 : sortImage.Width);
				if (base.IsRightToLeft && ShowSortPosition == ShowSortPositionEnum.Right)
				{
					// In the Right cases a fixed 10-pixel gap is used when rc is not empty.
					imageSpace = (rc.IsEmpty ? 0 : 10);
					result.X = result.Left + imageSpace;
					result.X += ((rowImage != null) ? rowImage.Width : 0);
					result.X += ((checkImage != null) ? checkImage.Width : 0);
				}
				else if (base.IsRightToLeft && ShowSortPosition != ShowSortPositionEnum.Right)
				{
					result.X = result.Right - textWidth - sortImage.Width - spacing;
				}
				else if (!base.IsRightToLeft && ShowSortPosition == ShowSortPositionEnum.Right)
				{
					imageSpace = (rc.IsEmpty ? 0 : 10);
					result.X = result.Right - sortImage.Width - spacing - imageSpace;
					result.X -= ((coloredImage != null) ? coloredImage.Width : 0);
					result.X -= ((checkImage != null) ? checkImage.Width : 0);
				}
				else
				{
					// Left-to-right default: the icon follows the measured text after 5 pixels
					// plus any centering offset.
					result.X = result.Left + textWidth + spacing;
				}
				// Every non-subtotal placement is exactly one icon wide.
				result.Width = sortImage.Width;
			}
			return result;
		}
	}
}
