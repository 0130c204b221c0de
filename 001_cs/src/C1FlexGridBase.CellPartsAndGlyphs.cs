/*
 * Paints grid cells together with the small images drawn beside their content: tree outline
 * buttons, error, filter, sort, pin, expression, detail and row-cursor glyphs, and the column
 * picker button. DrawCell2 is the entry point. It asks GetCellGlyphs for the glyph set, widens the
 * style padding so text avoids the glyph areas, lets DrawCellCore paint the background and
 * content, and then draws each glyph at a computed position. The glyph getters share one rectangle
 * passed by ref, and each successful fetch narrows it, so the fetch order decides which glyphs
 * still fit. The file also tracks hover ranges for invalidation and rebuilds the scroll bar
 * annotations and their tooltip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.Themes.Shared;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.FlexGrid
{
	public abstract partial class C1FlexGridBase
	{
		/// <summary>
		/// Sparkline cells skip glyphs, tree outlines and the picker button and go straight to the
		/// DrawCellCore call at the end. Otherwise the checks run in this order: tree buttons in
		/// row 0, indented tree nodes, glyph decoration, column picker button, then plain drawing.
		/// </summary>
		internal void DrawCell2(Graphics graphics, int row, int col, Style style, Rectangle rect, string text, IList<CharacterRange> ranges, Image image, DrawCellFlags flags, Sparkline sparkline, DrawColorMode mode = DrawColorMode.Color, Image contentImage = null)
		{
			if (sparkline == null)
			{
				if (IsEditorAtCell(row, col))
				{
					// Content is dropped while an editor sits on the cell, so the text is not
					// drawn beneath the editor.
					flags &= ~DrawCellFlags.Content;
				}
				var treeLeavesIndent = !((RowCol)Rows[row]).IsLocked ? Tree.m_i(col) : 0;
				bool outlineDrawn = false;
				// check if we need to draw tree button in free space or with Row outline or with Column Outline
				if (row == 0 && this.Rows.Fixed > 0 && treeLeavesIndent > 0)
				{
					if (this.styleSet.Tree.m_b(TreeStyleFlags.ButtonBar) || this.styleSet.Tree.m_b(TreeStyleFlags.Columns))
					{
						// DrawOutlineCell paints the level buttons and returns the rectangle left
						// after them, so the rest of this method draws into that narrower
						// rectangle.
						rect = DrawOutlineCell(graphics, row, col, style, flags, rect, text, image, mode, this.styleSet.Tree.m_b(TreeStyleFlags.Columns));
						// remove all drawing flags
						flags &= ~(DrawCellFlags)0xFF;
						outlineDrawn = true;
					}
				}

				// code below is for non-root Rows
				if (!outlineDrawn && treeLeavesIndent > 0
					&& rect.Width > DefaultRowHeight)
				{
					if (row >= this.Rows.Fixed || this.SubtotalPosition == SubtotalPositionEnum.AboveData)
					{
						Node node = Rows[row].Node;
						if (node != null && node.Level >= 0)
						{
							// Each level indents by one Indent step, plus one step for the button
							// column. For example, Level 1 with Indent 16 shifts the text 32
							// pixels. The padding is widened only around DrawCellCore and set back
							// afterwards, and the tree lines are drawn over the finished cell
							// before returning.
							var leavesIndent = (node.Level + 1) * this.styleSet.Tree.Indent;
							var padding = (Margins)style.GetAttribute("Padding");
							padding.Left += leavesIndent;
							DrawCellCore(graphics, row, col, style, rect, text, ranges, image, flags, null, mode, contentImage);
							padding.Left -= leavesIndent;
							this.styleSet.Tree.m_k(this, graphics, rect, node, row, mode);
							return;
						}
					}
				}

				// draw cell normally
				bool sortOnTop = this.ShowSortPosition == ShowSortPositionEnum.Top;
				Image leftGlyph = null, filterGlyph = null, sortGlyph = null, expressionGlyph = null, pinGlyph = null, detailGlyph = null;
				if (GetCellGlyphs(row, col, rect, out leftGlyph, out filterGlyph, out sortGlyph, out expressionGlyph, out pinGlyph, out detailGlyph))
				{
					var dataCol = DataRefresh.GetCellIndex(row, col);
					// The clone keeps the starting padding so Left and Right can be restored after
					// DrawCellCore. The widths added below only reserve room so the text does not
					// run under the glyphs.
					Margins padding = (Margins)style.GetAttribute("Padding"), origPadding = (Margins)padding.Clone();
					// In right-to-left layout the left and filter glyphs trade sides, so their
					// reserved width goes to the opposite padding edge.
					if (leftGlyph != null)
						if (base.IsRightToLeft)
							padding.Right += leftGlyph.Width;
						else padding.Left += leftGlyph.Width;

					if (filterGlyph != null)
						if (base.IsRightToLeft)
							padding.Left += filterGlyph.Width;
						else padding.Right += filterGlyph.Width;
					// When the sort position is Top, the sort glyph reserves no horizontal room.
					if (sortGlyph != null && !sortOnTop)
						padding.Right += sortGlyph.Width;
					if (expressionGlyph != null && !base.IsRightToLeft)
						padding.Right += expressionGlyph.Width;
					if (pinGlyph != null && !base.IsRightToLeft)
						padding.Right += pinGlyph.Width;

					DrawCellCore(graphics, row, col, style, rect, text, ranges, image, flags, null, mode, contentImage);

					Margins cellMargins = new Margins(0, 0, 0, 0);
					object valm = style.GetAttribute("Margins");
					if (valm != null)
					{
						cellMargins = (Margins)valm;
						cellMargins = new Margins(cellMargins.Left, cellMargins.Right, cellMargins.Top, cellMargins.Bottom);
					}

					// cellPadding is captured before the restore below, so it still holds the
					// widths reserved for the glyphs when the sort icon position is computed.
					Margins cellPadding = new Margins(0, 0, 0, 0);
					object valp = style.GetAttribute("Padding");
					if (valp != null)
					{
						cellPadding = (Margins)valp;
						cellPadding = new Margins(cellPadding.Left, cellPadding.Right, cellPadding.Top, cellPadding.Bottom);
					}

					//original Paddings for drawing text
					padding.Left = origPadding.Left; padding.Right = origPadding.Right;

					var glyphStyle = global::GridEngine.ButtonStyle; // another style for glyphs;

					CellBorder cellBorder = new CellBorder(style);
					// When horizontal and vertical borders differ, the vertical width is used,
					// because glyphs are offset horizontally from the cell edges.
					var borderWidth = cellBorder.Direction == BorderDirEnum.BothDifferent ? cellBorder.VerticalWidth : cellBorder.Width;

					if (leftGlyph != null)
					{
						Rectangle leftRect = rect;
						leftRect.Width = leftGlyph.Width;
						leftRect.X += borderWidth;
						glyphStyle.DrawImageOnly(graphics, leftRect, leftGlyph, mode, null);
						leftRect.X += leftGlyph.Width;
					}
					if (filterGlyph != null)
					{
						Rectangle filterRect = rect;
						// The filter glyph is right-aligned inside the border. For example, Right
						// 200, glyph width 16 and border 1 give X 183.
						filterRect.X = filterRect.Right - filterGlyph.Width - borderWidth;
						filterRect.Width = filterGlyph.Width;
						glyphStyle.DrawImageOnly(graphics, filterRect, filterGlyph, mode, null);
						filterRect.Width = 0;
					}
					if (expressionGlyph != null)
					{
						Rectangle expressionRect = rect;
						// In left-to-right layout the expression glyph sits left of the filter
						// glyph: Right 200, filter 16, expression 16 and border 1 give X 167. In
						// right-to-left layout it follows the left glyph, or a 4 pixel gap when
						// there is none.
						if (base.IsRightToLeft)
							expressionRect.X = expressionRect.X + (leftGlyph != null ? leftGlyph.Width : 4) + borderWidth;
						else
							expressionRect.X = expressionRect.Right - (filterGlyph != null ? filterGlyph.Width : 0) - expressionGlyph.Width - borderWidth;
						expressionRect.Width = expressionGlyph.Width;
						glyphStyle.DrawImageOnly(graphics, expressionRect, expressionGlyph, mode, null);
						expressionRect.Width = 0;
					}
					if (pinGlyph != null)
					{
						Rectangle pinRect = rect;
						// The pin glyph continues leftward: with a 16 pixel pin added to the
						// example above, X is 151. In right-to-left layout it follows the left and
						// expression glyphs.
						if (base.IsRightToLeft)
							pinRect.X = pinRect.X + (leftGlyph != null ? leftGlyph.Width : 4) + (expressionGlyph != null ? expressionGlyph.Width : 0) + borderWidth;
						else
							pinRect.X = pinRect.Right - (filterGlyph != null ? filterGlyph.Width : 0) - (expressionGlyph != null ? expressionGlyph.Width : 0) - pinGlyph.Width - borderWidth;
						pinRect.Width = pinGlyph.Width;
						glyphStyle.DrawImageOnly(graphics, pinRect, pinGlyph, mode, null);
						pinRect.Width = 0;
					}
					if (detailGlyph != null)
					{
						Rectangle detailRect = rect;
						// In right-to-left layout the glyph is offset (Width - glyph)/2 from the
						// right edge. The left-to-right X uses the width alone: Width 40, glyph 16
						// and border 1 give X 13.
						if (base.IsRightToLeft)
						{
							detailRect.X = detailRect.Right - detailGlyph.Width - (detailRect.Width - detailGlyph.Width) / 2 - borderWidth;
							detailRect.Width = detailGlyph.Width;
							glyphStyle.DrawImageOnly(graphics, detailRect, detailGlyph, mode, null);
							detailRect.Width = 0;
						}
						else
						{
							detailRect.X = (rect.Width - detailGlyph.Width) / 2 + borderWidth;
							detailRect.Width = detailGlyph.Width;
							glyphStyle.DrawImageOnly(graphics, detailRect, detailGlyph, mode, null);
							detailRect.X += detailGlyph.Width;
						}
					}
					// sort glyph with the sort order number
					if (sortGlyph != null)
					{
						Rectangle sortRect = rect;
						string orderText = null;
						Style orderStyle = null;
						// The order number is shown only when more than one sort entry exists, and
						// order stays 0 when the column is not among them.
						if (this.eventRouter != null && this.eventRouter.Count > 1)
						{
							int order = this.eventRouter.IndexOfColumn(this.Cols[dataCol]) + 1;
							if (order > 0)
							{
								// order
								orderText = order.ToString();
								orderStyle = style.DeepClone(false);
								var font = style.GetAttribute("Font") as Font;
								orderStyle.SetAttribute("AlignHorz", global::ViewMode.Outline, false);
								orderStyle.SetAttribute("AlignVert", global::ScrollMode.Line, false);
								if (font != null)
								{
									// The font is sized in pixels from the glyph height, so an 8
									// pixel glyph gives an 11 pixel font. It is set on a deep
									// clone so the cell's own style is untouched.
									font = new Font(font.FontFamily, sortGlyph.Height + 3, font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);
									orderStyle.SetAttribute("Font", font, false);
								}
							}
						}
						// GetSortIconRectangle yields the area for the order text, and the
						// fallback method derives the glyph rectangle from it. The number is drawn
						// first and the glyph after it.
						Rectangle textRect = GetSortIconRectangle(rect, sortGlyph, pinGlyph, filterGlyph, leftGlyph, sortOnTop, style, text, cellMargins, cellPadding, graphics, orderText, orderStyle);
						sortRect = GetSortIconRectangleFallback(rect, textRect, sortGlyph, pinGlyph, filterGlyph, leftGlyph, sortOnTop, style, text, cellMargins, cellPadding);
						// draw order number
						if (!String.IsNullOrEmpty(orderText))
							orderStyle.DrawStyledContent(graphics, textRect, orderText, null, global::OptionFlags.Locked, mode, null);

						glyphStyle.DrawImageOnly(graphics, sortRect, sortGlyph, mode, null);
					}
					// Returning here keeps the final DrawCellCore call from drawing the cell a
					// second time.
					return;
				}

				// When the top-left cell has text and matches the hover position, its right
				// padding is widened by the button image width for the content draw and then
				// restored.
				if (row == 0 && col == 0 && this.ColumnPickerInfo.ShowToolButton && text.Length > 0)
				{
					if (row == HoverCell.X)
					{
						if (col == HoverCell.Y)
						{
							Rectangle pickerRect = rect;
							pickerRect.Width = this.ScrollTipMessage.Width;
							if (!base.IsRightToLeft)
								pickerRect.X = rect.Width - this.ScrollTipMessage.Width;
							var pickerPadding = (Margins)(style.GetAttribute("Padding"));
							int origRight = pickerPadding.Right;
							pickerPadding.Right = pickerPadding.Right + pickerRect.Width;
							DrawCellCore(graphics, row, col, style, rect, text, ranges, image, flags, null, mode, contentImage);
							pickerPadding.Right = origRight;
							global::GridEngine.ButtonStyle.DrawImageOnly(graphics, pickerRect, this.ScrollTipMessage, mode, null);
							return;
						}
					}
				}
				// Without text, the button image is drawn over the whole top-left cell after the
				// cell itself.
				if (row == 0 && col == 0 && this.ColumnPickerInfo.ShowToolButton && text.Length == 0)
				{
					DrawCellCore(graphics, row, col, style, rect, text, ranges, image, flags, null, mode, contentImage);
					global::GridEngine.ButtonStyle.DrawImageOnly(graphics, rect, this.ScrollTipMessage, mode, null);
					return;
				}

			}
			DrawCellCore(graphics, row, col, style, rect, text, ranges, image, flags, sparkline, mode, contentImage);
		}

		// free area for Tree button
		internal Rectangle DrawOutlineCell(Graphics g, int row, int col, Style s, DrawCellFlags flags, Rectangle rc, string text, Image img, DrawColorMode mode = DrawColorMode.Color, bool isColumnTree = false)
		{
			// Buttons use a deep clone of the style, so forcing their alignment leaves the cell
			// style unchanged. There are MaxLevel + 2 buttons, labelled 1 to MaxLevel + 1 and then
			// "*"; for MaxLevel 1 that gives "1", "2", "*".
			Style tableStyle = s.DeepClone(false);
			CellStyle cellStyle = new CellStyle(tableStyle);
			Rectangle rect = Rectangle.Empty;
			string buttonText = string.Empty;
			Image buttonImg = null;

			int treeLevels = this.styleSet.Rows.MaxLevel + 1;
			int leftOffset = treeLevels + 1;
			// Outside resize mode the background is painted once for the whole cell and then
			// removed from the flags, so the buttons do not repaint it.
			if (!this.isResizing)
			{
				if (this.GetRenderer() == null && (flags & DrawCellFlags.Background) != 0)
				{
					this.DrawCellCore(g, row, col, s, rc, null, null, null, DrawCellFlags.Background, null, mode);
				}
				flags &= ~DrawCellFlags.Background;
			}

			for (int lvl = 0; lvl <= treeLevels; lvl++)
			{
				tableStyle.SetAttribute("AlignHorz", global::ViewMode.Outline, false);
				rect = Tree.m_h(rc, lvl, base.IsRightToLeft);
				buttonText = lvl != treeLevels ? string.Format("{0}", lvl + 1) : "*";
				buttonImg = null;

				if (this.DrawModeSetting == DrawModeEnum.OwnerDraw)
				{
					// An owner-draw handler may draw a button itself by setting Handled, or
					// replace its style, text and image.
					OwnerDrawOutlineButtonEventArgs e = new OwnerDrawOutlineButtonEventArgs(this, g, row, col, lvl, cellStyle, rect, buttonText, buttonImg);
					this.OnOwnerDrawOutlineButton(e);
					if (e.Handled)
					{
						continue;
					}
					tableStyle = e.EffectiveStyle;
					buttonText = e.Text;
					buttonImg = e.Image;
				}

				// Column trees get buttons with no label or image, even after owner-draw changes.
				if (isColumnTree)
				{
					buttonText = "";
					buttonImg = null;
				}
				DrawCellPart(g, row, col, tableStyle, rect, buttonText, buttonImg, flags, mode);
			}

			// The width removed is the last button's width times the button count, so three 20
			// pixel buttons remove 60 pixels. In right-to-left layout only the width shrinks and X
			// stays in place.
			int outlineWidth = rect.Width * leftOffset;
			if (!base.IsRightToLeft)
				rc.X += outlineWidth;
			rc.Width -= outlineWidth;

			// The remaining area shows the cell text and image. In resize mode it gets a themed
			// header border and Locked drawing instead of the cell's own flags.
			if (this.isResizing)
			{
				if ((flags & DrawCellFlags.Background) != 0)
				{
					int state = GetHeaderThemeState(row, col);
					DrawControlBorder(g, rc, state, false);
				}

				if ((flags & DrawCellFlags.Content) != 0)
				{
					s.DrawStyledContent(g, rc, text, img, global::OptionFlags.Locked, mode, null);
				}
			}
			else
			{
				var myflags = (global::OptionFlags)flags;
				s.DrawStyledContent(g, rc, text, img, myflags, mode, null);
			}

			return rc;
		}

		internal void DrawCellPart(Graphics g, int row, int col, Style s, Rectangle rc, string text, Image img, DrawCellFlags flags, DrawColorMode mode = DrawColorMode.Color)
		{
			// While resizing, the background comes from the themed header border and content is
			// drawn with the Locked option. Otherwise the cell flags are passed to the style as
			// drawing options.
			if (this.isResizing)
			{
				if ((flags & DrawCellFlags.Background) != 0)
				{
					int state = GetHeaderThemeState(row, col);
					DrawControlBorder(g, rc, state, false);
				}

				if ((flags & DrawCellFlags.Content) != 0)
				{
					s.DrawStyledContent(g, rc, text, img, global::OptionFlags.Locked, mode, null);
				}
			}
			else
			{
				var myflags = (global::OptionFlags)flags;
				s.DrawStyledContent(g, rc, text, img, myflags, mode, null);
			}
		}

		// base one
		internal void DrawCellCore(Graphics graphics, int row, int col, Style style, Rectangle rect, string text, IList<CharacterRange> ranges, Image image, DrawCellFlags flags, Sparkline sparkline, DrawColorMode mode = DrawColorMode.Color, Image contentImage = null)
		{
			// Without a custom renderer, header rows during resize and fixed columns with the fill
			// handle get a themed border. Background and border flags are then cleared so the
			// style does not paint over it.
			if (this.GetRenderer() == null)
			{
				if ((this.isResizing && row < Rows.Fixed) || (this.allowFillHandle && col < Cols.Fixed))
				{
					if ((flags & (DrawCellFlags.Background | DrawCellFlags.Border)) != 0)
					{
						int state = GetHeaderThemeState(row, col);
						this.DrawControlBorder(graphics, rect, state, false);

						flags &= ~(DrawCellFlags.Background | DrawCellFlags.Border);
					}
				}
			}
			var isEvenFooter = Footers.p_a.IndexOf(Rows[row]) == 0;
			style.DrawContent(graphics, rect, text, ranges, image, (global::OptionFlags)flags, sparkline, isEvenFooter, mode, contentImage);
		}

		internal virtual void ClearHoverRanges()
		{
			// Every cached hover range is repainted before the list is emptied, which removes the
			// old highlight.
			foreach (var r in this.ScrollPositionCache)
			{
				Invalidate(r);
			}
			this.ScrollPositionCache.Clear();
		}

		internal virtual void UpdateHover(int row, int col)
		{
			// Nothing happens when hovering is off or the position is still inside the first
			// cached range, which avoids repeated invalidation while it stays there.
			if (this.HoverMode == HoverMode.None || (this.ScrollPositionCache.Count > 0 && this.ScrollPositionCache[0].Contains(row, col)))
				return;

			this.ClearHoverRanges();

			// Negative indices only clear the old highlight.
			if (row < 0 || col < 0)
				return;

			this.currentHoverMode = this.DataStore.CurrentHoverMode;
			switch (this.DataStore.CurrentHoverMode)
			{
				case HoverMode.Cell:
					{
						this.ScrollPositionCache.Add(GetCellRange(row, col));
						break;
					}
				// Row mode spans columns 0 through RightCol, and Column mode spans rows 0 through
				// BottomRow.
				case HoverMode.Row:
					{
						this.ScrollPositionCache.Add(GetCellRange(row, 0, row, this.RightCol));
						break;
					}
				case HoverMode.Column:
					{
						this.ScrollPositionCache.Add(GetCellRange(0, col, this.BottomRow, col));
						break;
					}
			}
			this.Invalidate(ScrollPositionCache[0]);
		}

		#region Utility methods for drawing
		/// <summary>
		/// Returns index of state for the enabled header cell between enabled/disabled states.
		/// </summary>
		/// <param name="row">Cell's row index</param>
		/// <param name="col">Cell's column index</param>
		/// <returns>Index of theme element state</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual int GetHeaderThemeState(int row, int col)
		{
			// Fixed corner cells return 3 when hovered and 1 otherwise. Other cells return 2 or 1,
			// negated for fixed columns, so a non-hovered row header gives -1.
			bool isMouseOver = (this.HoverCell.Y == row && this.HoverCell.X == col);
			if (row < this.Rows.Fixed && col < this.Cols.Fixed)
			{
				return isMouseOver ? 3 : 1;
			}
			else
			{
				int state = isMouseOver ? 2 : 1;
				return col >= this.Cols.Fixed ? state : -state;
			}
		}

		/// <summary>
		/// Returns the error, actions, sort, filter glyphs and glyph rectangle for the cell.
		/// </summary>
		/// <param name="row">Cell's row index</param>
		/// <param name="col">Cell's column index</param>
		/// <param name="rc">Cell's rectangle.</param>
		/// <param name="glyphLeft">Error glyph or null if there is no error</param>
		/// <param name="glyphRight">Filter glyph or null if there is no filter</param>
		/// <param name="glyphSort">Sort glyph or null if cell is not sortable</param>
		/// <returns>True if system returned at least one glyph, false otherwise</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyphLeft, out Image glyphRight, out Image glyphSort)
		{
			Image glyphExpression, glyphPin, glyphDetail;
			return this.GetCellGlyphs(row, col, rc, out glyphLeft, out glyphRight, out glyphSort, out glyphExpression, out glyphPin, out glyphDetail);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal virtual bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyphLeft, out Image glyphRight, out Image glyphSort, out Image glyphExpression, out Image glyphPin, out Image glyphDetail)
		{
			// rc is a local copy, and each getter shrinks it by the width of the glyph it returns,
			// so later glyphs get less room and are dropped when they no longer fit. Cells 10
			// pixels tall or less get no glyphs. Add and cursor glyphs are tried only when no
			// error glyph took the left slot.
			int dataCol;
			Image empty = null;
			glyphDetail = null;
			glyphSort = glyphLeft = glyphRight = glyphExpression = glyphPin = empty;
			if (rc.Height <= 10)
				return false;
			dataCol = this.DataRefresh.GetCellIndex(row, col);
			glyphLeft = GetLeftGlyph(row, col, ref rc);
			glyphRight = GetFilterGlyph(row, dataCol, ref rc);
			glyphPin = GetPinGlyph(row, col, ref rc);
			glyphExpression = GetExpressionGlyph(row, dataCol, ref rc);
			glyphSort = GetSortGlyph(row, dataCol);
			glyphDetail = GetDetailGlyph(row, col, ref rc);
			glyphLeft = GetAddGlyph(row, col, ref rc, glyphLeft);
			glyphLeft = GetCursorGlyph(row, col, ref rc, glyphLeft);
			bool hasGlyphs = glyphLeft != null || glyphRight != null || glyphSort != null || glyphExpression != null || glyphPin != null || glyphDetail != null;
			// In right-to-left layout the left and right glyphs trade places.
			if (hasGlyphs && base.IsRightToLeft)
				SwapImages(ref glyphLeft, ref glyphRight);

			return hasGlyphs;
		}

		#region private GetCellGlyphs() methods
		private Image GetLeftGlyph(int row, int col, ref Rectangle rc)
		{
			Image glyph = null;
			// An error glyph appears only while selection is active and the cell has error text.
			// The error provider's icon is preferred over the built-in error glyph, and the editor
			// is narrowed to make room.
			if (this.IsSelectionActive && GetErrorText(row, col) != null)
			{
				glyph = GetErrorGlyph(row, col, ref rc, true);
				if (glyph == null)
					glyph = GetGlyph(row, col, ref rc, GlyphEnum.ErrorInfo, true);
			}
			if (glyph != null)
				UpdateEditorBounds(row, col, glyph.Width);
			return glyph;
		}

		private void UpdateEditorBounds(int row, int col, int glyphWidth)
		{
			if (!IsEditorAtCell(row, col))
				return;
			if (editorFailureReason == EditorValidationFailedReason.None)
				return;
			var editorRect = GetCellRectEditor(row, col);
			// Only an editor on this cell that failed validation is narrowed, by glyph width plus
			// BorderSpacing, for example 16 + 2 = 18 pixels. In left-to-right layout it also moves
			// right by that amount.
			int indent = glyphWidth + BorderSpacing;
			editorRect.Width -= indent;
			if (!base.IsRightToLeft)
				editorRect.X += indent;
			(Editor as IEmbeddedEditor)?.UpdateBounds(editorRect);
			(Editor as IC1EmbeddedEditor)?.C1EditorUpdateBounds(editorRect);
		}

		private Color GetHeaderForeColor(int col) => ColSel == col ? this.Styles.SelectedColumnHeader.ForeColor : this.Styles.Normal.ForeColor;

		internal virtual Color GetCellBackColor(int row, int col)
		{
			Style cell = GetCellStyle(row, col);
			if (cell == null)
				return this.Styles.Normal.BackColor;
			// The BackColor attribute may hold a SolidBrush or a Color. Anything else, or a
			// missing style, falls back to the Normal background.
			object attr = cell.GetAttribute("BackColor");
			SolidBrush brush = attr as SolidBrush;
			if (brush != null)
				return brush.Color;
			if (attr is Color)
				return (Color)attr;
			return this.Styles.Normal.BackColor;
		}

		private Bitmap RecolorBitmap(Bitmap source, Color background)
		{
			int width = source.Width;
			int height = source.Height;
			// The result has no alpha channel, so transparent parts of the source take the
			// background color. Nearest-neighbour, unscaled drawing keeps the pixels exact.
			Bitmap result = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			using (Graphics graphics = Graphics.FromImage(result))
			{
				graphics.Clear(background);
				graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
				graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
				graphics.DrawImageUnscaled(source, 0, 0);
			}
			return result;
		}

		private bool HasGlyph(GlyphEnum glyphType) => Glyphs.GetCustomImage(glyphType) != null;

		private Image ApplyGlyphTint(Image image, Color foreColor, Color backColor, Color ignoreColor = default(Color),
			int tolerance = 0, bool blend = false)
		{
			// The recolorer is a field whose settings are overwritten on each call: the fore color
			// as black channel, plus the ignore color and tolerance, before mapping. With blend
			// set, the mapped image is first blended over the window color. Either way it is
			// flattened onto backColor, intermediates are disposed and a new bitmap is returned.
			if (image == null)
				return null;
			int width = image.Width;
			int height = image.Height;
			using (Bitmap mapped = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))
			{
				using (Bitmap source = new Bitmap(image))
				{
					this.imageRecolorer.ChannelBlack = foreColor;
					this.imageRecolorer.IgnoreColor = ignoreColor;
					this.imageRecolorer.IgnoreColorTolerance = tolerance;
					this.imageRecolorer.MapPixels(source, mapped, width, height);
					using (var recolored = blend ? this.imageRecolorer.BlendOverBackground(mapped, ignoreColor, SystemColors.Window) : RecolorBitmap(mapped, backColor))
						return RecolorBitmap(recolored, backColor);
				}
			}
		}

		private Image GetSortGlyph(int row, int col)
		{
			Image glyph = null;
			int sortIndex = -1;
			// Every sort entry is scanned, and the last one that refers to this column object
			// wins.
			for (int i = 0; i < this.styleSet.ColumnSorts.Count; i++)
			{
				if (ReferenceEquals(Cols[col], this.styleSet.ColumnSorts[i]))
					sortIndex = i;
			}
			var glyphType = GlyphEnum.Ascending;
			// The glyph needs sort position display on, a sorted column and visible glyphs, on
			// rows chosen by IsSorted. Ascending wins when both direction flags are set.
			if (this.ShowSortPosition != ShowSortPositionEnum.None && sortIndex != -1 && Rows.Fixed > 0)
				if ((this.DataRefresh.IsSorted ? row >= this.DataRefresh.ColumnCount && row < Rows.Fixed : row == Rows.GetGlyphRowIndex()) && this.Rows.GlyphVisible)
				{
					var sort = this.styleSet.ColumnSorts[sortIndex].Sort;
					if ((sort & (SortFlags.Ascending | SortFlags.Descending)) != 0)
					{
						glyphType = (sort & SortFlags.Ascending) != 0 ? GlyphEnum.Ascending : GlyphEnum.Descending;
						glyph = Glyphs[glyphType, IconsStyle];
					}
				}
			// Tinting applies only in the Default visual style and when no custom image exists for
			// the glyph type. The filter and pin getters follow the same rule.
			return this.VisualStyle != VisualStyle.Default || HasGlyph(glyphType) ? glyph : this.ApplyGlyphTint(glyph, GetHeaderForeColor(col), this.GetCellBackColor(row, col));
		}
		private Image GetFilterGlyph(int row, int col, ref Rectangle rc)
		{
			Image glyph = null;
			var glyphType = filters.GetGlyph(row, col);
			// Ascending from filters.GetGlyph means no filter glyph. Only the FilteredColumn type
			// passes an ignore color, tolerance and blending to the tint.
			if (row == Rows.GetGlyphRowIndex() && Rows.GlyphVisible && glyphType != GlyphEnum.Ascending)
				glyph = GetGlyph(row, col, ref rc, glyphType);
			var tolerance = 0;
			Color ignoreColor = Color.Empty;
			bool blend = false;
			if (glyphType == GlyphEnum.FilteredColumn)
			{
				tolerance = 6;
				ignoreColor = Color.FromArgb(14, 205, 0);
				blend = true;
			}
			return this.VisualStyle != VisualStyle.Default || HasGlyph(glyphType) ? glyph : this.ApplyGlyphTint(glyph, this.GetHeaderForeColor(col), this.GetCellBackColor(row, col), ignoreColor, tolerance, blend);
		}
		private Image GetPinGlyph(int row, int col, ref Rectangle rc)
		{
			Image glyph = null;
			// Ascending serves as the no-glyph value. Fixed columns keep it, frozen columns get
			// Unpin and all others get Pin.
			var glyphType = GlyphEnum.Ascending;
			if (this.pinning != AllowPinning.None && row == Rows.GetGlyphRowIndex() && Rows.GlyphVisible)
			{
				if (!Cols.IsFixedIndex(col))
				{
					if (((RowColCollection)Cols).IsFrozenIndex(col))
						glyphType = GlyphEnum.Unpin;
					else
						glyphType = GlyphEnum.Pin;
				}
				if (glyphType != GlyphEnum.Ascending)
					glyph = GetGlyph(row, col, ref rc, glyphType);
			}
			return this.VisualStyle != VisualStyle.Default || HasGlyph(glyphType) ? glyph : this.ApplyGlyphTint(glyph, this.GetHeaderForeColor(col), this.GetCellBackColor(row, col));
		}
		private Image GetExpressionGlyph(int row, int col, ref Rectangle rc)
		{
			Image glyph = null;
			// Unlike the other header glyphs, the expression glyph is returned untinted.
			if (row == Rows.GetGlyphRowIndex() && Rows.GlyphVisible && this.styleSet.Subtotals.m_a(col))
				glyph = GetGlyph(row, col, ref rc, GlyphEnum.ExpressionEditor);
			return glyph;
		}
		private Image GetAddGlyph(int row, int col, ref Rectangle rc, Image glyph)
		{
			// Only column 0 with fixed columns, and wider than DefaultRowHeight, gets the add
			// glyph, and only when the row carries the Merging change flag.
			if (glyph == null && col == 0 && this.Cols.Fixed > 0 && (Rows[row].flags & global::ChangeFlags.Merging) != 0 && rc.Width > DefaultRowHeight)
				glyph = this.GetGlyph(row, col, ref rc, GlyphEnum.DBAdd);
			return glyph;
		}
		internal virtual Image GetCursorGlyph(int row, int col, ref Rectangle rc, Image glyph)
		{
			// The cursor glyph marks the current row under the same column and width conditions,
			// when dbCursorEnabled is set.
			if (glyph == null && col == 0 && this.Cols.Fixed > 0 && this.dbCursorEnabled && row == this.Row && rc.Width > DefaultRowHeight)
				glyph = this.GetGlyph(row, col, ref rc, GlyphEnum.DBCursor);
			return glyph;
		}

		private Image GetDetailGlyph(int row, int col, ref Rectangle rc)
		{
			Image glyph = null;
			// Only RowWithDetails rows get a detail glyph, chosen by their collapsed state.
			if (col == 0 && this.Cols.Fixed > 0 && rc.Width > DefaultRowHeight)
			{
				RowWithDetails detailRow = Rows[row] as RowWithDetails;
				if (detailRow != null)
				{
					if (detailRow.Collapsed)
						glyph = this.GetGlyph(row, col, ref rc, GlyphEnum.DetailCollapsed);
					else
						glyph = this.GetGlyph(row, col, ref rc, GlyphEnum.DetailExpanded);
				}
			}
			return glyph;
		}
		private void SwapImages(ref Image first, ref Image second)
		{
			Image temp = first;
			first = second;
			second = temp;
		}
		#endregion

		/// <summary>
		/// Gets or sets the color used to tint the current row glyph. Null uses the default glyph.
		/// </summary>
		protected Color? DBCursorColor
		{
			// When set, GetGlyph fetches the cursor image tinted with this color from the style
			// cache.
			get
			{
				return this.dbCursorTint;
			}
			set
			{
				this.dbCursorTint = value;
			}
		}
		internal Image GetGlyph(int row, int col, ref Rectangle rc, GlyphEnum glyphType, bool checkWidth = true)
		{
			// Returns null when there is no glyph collection, or when checkWidth is set and the
			// glyph is wider than rc. Otherwise rc.Width shrinks by the glyph width, even with
			// checkWidth false. In right-to-left layout the cursor glyph is flipped into a new
			// bitmap.
			if (Glyphs == null)
				return null;
			Image glyph;
			if (glyphType == GlyphEnum.DBCursor)
				glyph = this.dbCursorTint.HasValue ?
					this.cellStyleCache.GetTintedImage("DBCursor", null, this.dbCursorTint.Value) :
					(Bitmap)Glyphs[glyphType, IconsStyle];
			else
				glyph = Glyphs[glyphType, IconsStyle];
			if (glyph.Width > rc.Width & checkWidth)
				return null;
			rc.Width -= glyph.Width;
			if (base.IsRightToLeft && glyphType == GlyphEnum.DBCursor)
			{
				Bitmap flipped = new Bitmap(glyph);
				flipped.RotateFlip(RotateFlipType.RotateNoneFlipX);
				return flipped;
			}
			return glyph;
		}
		internal Bitmap GetErrorGlyph(int row, int col, ref Rectangle rc, bool checkWidth = true)
		{
			// The provider's Icon is read through reflection, so any provider type with an Icon
			// property works. The icon is scaled to fit the built-in error glyph's size and
			// returned as a new bitmap. Null means no provider, no icon or not enough room.
			var provider = this.C1SuperErrorProvider;
			if (provider != null)
			{
				var iconProperty = provider.GetType().GetProperty("Icon", typeof(Icon));
				if (iconProperty != null)
				{
					var icon = iconProperty.GetValue(provider, null) as Icon;
					if (icon != null)
					{
						var defaultGlyph = Glyphs[GlyphEnum.ErrorInfo, IconsStyle];
						using (var iconBitmap = icon.ToBitmap())
						{
							var size = GetFitSize(iconBitmap.Size, defaultGlyph.Size);
							if (size.Width > rc.Width & checkWidth)
								return null;
							rc.Width -= size.Width;

							var result = new Bitmap(size.Width, size.Height);

							using (Graphics graphics = Graphics.FromImage(result))
							{
								graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
								graphics.DrawImage(iconBitmap, new Rectangle(0, 0, result.Width, result.Height), 0, 0
									, iconBitmap.Width, iconBitmap.Height, GraphicsUnit.Pixel);

								return result;
							}
						}
					}
				}
			}
			return null;
		}
		private Size GetFitSize(Size source, Size bounds)
		{
			// The source aspect ratio is kept within the bounds: if the bounds are relatively
			// wider, the heights match; otherwise the widths match. For example, 48x32 into 16x16
			// gives width 16 and height 16/48*32 = 10.67, rounded to 11. NaN results give
			// Size.Empty.
			double sourceWidth = Convert.ToDouble(source.Width);
			double sourceHeight = Convert.ToDouble(source.Height);
			double boundsWidth = Convert.ToDouble(bounds.Width);
			double boundsHeight = Convert.ToDouble(bounds.Height);
			double width = 0.0;
			double height = 0.0;
			if (boundsWidth / boundsHeight > sourceWidth / sourceHeight)
			{
				width = boundsHeight / sourceHeight * sourceWidth;
				height = boundsHeight;
			}
			else
			{
				width = boundsWidth;
				height = boundsWidth / sourceWidth * sourceHeight;
			}
			var result = Size.Empty;
			if (!double.IsNaN(width) && !double.IsNaN(height))
				result = new Size(Convert.ToInt32(width), Convert.ToInt32(height));
			return result;
		}
		#endregion
		#region C1ErrorProvider/C1SuperErrorProvider methods
		/// <summary>
		/// Updates vertical scroll bar annotations for system errors and bullets
		/// </summary>
		/// <param name="updateErrors">Indicates whether errors need to be updated</param>
		/// <param name="updateHighlighted">Indicates whether highlighted rows need to be updated</param>
		public void UpdateScrollBarAnnotations(bool updateErrors = true, bool updateHighlighted = true)
		{
			// Handlers receive the current annotation list and can cancel the whole update.
			ScrollBarAnnotationsUpdatingArgs args = new ScrollBarAnnotationsUpdatingArgs() { Annotations = ThemeScrollBars.Annotations };

			this.OnScrollBarAnnotationsUpdating(args);

			if (args.Cancel)
				return;

			// clear current annotations
			if (!ScrollBarAnnotationsInfo.Enabled)
			{
				ThemeScrollBars.Annotations.Clear();
			}
			else
			{
				// Grid annotations are removed, except error rows when updateErrors is false and
				// highlighted rows when updateHighlighted is false. Annotations that are not grid
				// annotations stay.
				ThemeScrollBars.Annotations.RemoveAll(x => {
					GridScrollBarAnnotation annotation = x as GridScrollBarAnnotation;
					return annotation != null
						&& !(ScrollBarAnnotationsInfo.Enabled && !updateErrors && annotation.ScrollBarAnnotationType == ScrollBarAnnotationType.ErrorRow)
						&& !(ScrollBarAnnotationsInfo.Enabled && !updateHighlighted && annotation.ScrollBarAnnotationType == ScrollBarAnnotationType.HighlightedRow);
				});
			}

			// When annotations are disabled, the cleared list is applied and the frame refreshed
			// before returning.
			if (!ScrollBarAnnotationsInfo.Enabled)
				ApplyScrollBarAnnotations();

			// The frame is redrawn only outside a batch update and once a window handle exists.
			bool updateFrame = base.UpdateDepth <= 0 && IsHandleCreated;

			if (!ScrollBarAnnotationsInfo.Enabled && updateFrame)
				Win32.FrameChanged(Handle);

			if (!ScrollBarAnnotationsInfo.Enabled)
				return;

			// update annotations (new)
			UpdateSelectedRowAnnotations(false, false);
			UpdateFocusedRowAnnotation(false, false);

			if (updateErrors)
				UpdateErrorAnnotations(false, false);

			if (updateHighlighted)
				UpdateHighlightedRowAnnotations(false, false);

			// repaint only when all is updated
			ApplyScrollBarAnnotations();

			if (updateFrame)
				Win32.FrameChanged(Handle);
		}

		private void SetAnnotationTipVisible(bool visible)
		{
			// Showing the tip needs a top-level form with a handle. The first annotation under the
			// mouse decides: empty text leaves the tip as it is; otherwise the tip is sized to the
			// text and placed just right of the annotation in screen coordinates.
			if (!visible)
			{
				this.annotationTip.Visible = false;
				return;
			}

			Form form = this.TopLevelControl as Form;
			if (form == null || !form.IsHandleCreated)
				return;

			Point mousePoint = this.PointToClient(Control.MousePosition);
			foreach (ScrollBarAnnotation annotation in ThemeScrollBars.Annotations)
			{
				bool hit = annotation.ClientBounds.Contains(mousePoint);
				if (hit && string.IsNullOrEmpty(annotation.Text))
					return;
				if (hit)
				{
					this.annotationTip.HiddenLabel.AutoSize = true;
					this.annotationTip.HiddenLabel.Text = annotation.Text;
					this.annotationTip.ClientSize = this.annotationTip.HiddenLabel.Size;
					Point location = this.PointToScreen(annotation.ClientBounds.Location);
					location.Offset(annotation.ClientBounds.Width, 0);
					this.annotationTip.Location = location;
					// GWL_HWNDPARENT
					Win32.SetWindowLong(this.annotationTip.Handle, -8, form.Handle);
					this.annotationTip.ShowWithoutActivate();
					return;
				}
			}
			// When no annotation is under the mouse, the tip is hidden.
			this.annotationTip.Visible = false;
		}
		#endregion
	}
}
