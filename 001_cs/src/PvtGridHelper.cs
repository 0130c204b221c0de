/*
 * Paints grid cells that carry conditional formatting and offers small column and cell lookups on
 * the grid engine. DrawCellStyle takes an owner-draw event plus an item style and paints
 * background, border, histogram, icon and content in that order. Between steps the cell rectangle
 * shrinks by margins, border, padding and icon width. CreateStringFormat turns style and
 * formatting alignment into a StringFormat, shared by icon placement and text drawing, and
 * SetVerticalText may later add vertical flags and a rotation to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.CoditionalFormatting;
using C1.Win.Drawing;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using ScrollableControl = C1.Win.FlexGrid.Util.BaseControls.ScrollableControl;

partial class CellContentPainter
{
	/// <summary>
	/// Engine that supplies columns, rows, cell values and the grid control used throughout.
	/// </summary>
	private GridEngine _owner;

	public CellContentPainter(GridEngine owner)
	{
		this._owner = owner;
	}

	/// <summary>
	/// Read from the grid on each access; it decides inset sides, icon shift and text alignment.
	/// </summary>
	private bool IsRightToLeft
	{
		get { return ((ScrollableControl)_owner.Grid).IsRightToLeft; }
	}

	/// <summary>
	/// Returns null without an owner; otherwise names in column order, skipping null or empty ones.
	/// </summary>
	public IEnumerable<string> GetColumnNames()
	{
		if (_owner == null)
			return null;

		int start = Math.Min(0, _owner.Columns.Fixed);
		List<string> list = new List<string>();
		for (int i = start; i < _owner.Columns.Count; i++)
		{
			string str = _owner.Columns[i].Name;
			if (!String.IsNullOrEmpty(str))
			{
				list.Add(str);
			}
		}
		return list;
	}

	/// <summary>
	/// Null for an unknown column name or a fixed cell; the row is not range-checked here.
	/// </summary>
	public object GetCellValueByName(int row, string columnName)
	{
		int col = _owner.Columns.IndexOf(columnName);
		// Negative value can be returned if there is no column with specified name or
		// in some other rare cases.
		if (col < 0)
			return null;
		if (_owner.IsFixedCell(row, col))
			return null;
		return _owner.GetCellValue(row, col);
	}

	/// <summary>
	/// False for rows outside 0..Count-1; otherwise true unless the cell is fixed.
	/// </summary>
	public bool CanEditCell(int r, int c)
	{
		if (r < 0 || r >= (_owner.Rows.Count))
			return false;
		var dr = _owner.Rows[r];

		return _owner.IsFixedCell(r, c) == false;
	}


	#region Conditional formatting

	/// <summary>
	/// Uses the same layout as DrawIcon so the measured width matches what is drawn; 0 when there
	/// is no icon or the cell has no area.
	/// </summary>
	internal int MeasureIconWidth(ItemFormattingEventArgs e, Style style, Rectangle cellRect)
	{
		Image icon = e.Style == null ? null : e.Style.Icon;
		if (icon == null || cellRect.Width <= 0 || cellRect.Height <= 0)
			return 0;

		StringAlignment textVerticalAlign = (StringAlignment)CreateStringFormat(style, e.Style, null, false).LineAlignment;
		Rectangle iconRect, srcRect;
		ComputeIconLayout(icon, cellRect, textVerticalAlign, out iconRect, out srcRect);
		return iconRect.Width;
	}

	/// <summary>
	/// Returns without setting Handled when there is no formatting style, or when margins leave no
	/// area, so the grid's own drawing stays in effect.
	/// </summary>
	internal void DrawCellStyle(OwnerDrawCellEventArgs e, ItemFormattingEventArgs fe)
	{
		var c = fe.Style;
		if (c == null)
			return;

		var style = e.StyleDisplay;
		// The search highlight style keeps the grid's default background and is passed on to the
		// content drawing.
		bool isSearch = style.GetName() == "Highlight";
		Rectangle cellRect = e.Bounds;

		//draw background
		DrawBackground(e, cellRect, c.BackColor, isSearch);

		//apply margins
		Margins margins = (Margins)style.GetAttribute("Margins");
		// Rectangle shrinks in this order: margins, then border width, then padding.
		cellRect = StyleContext.InnerRect(cellRect, margins, IsRightToLeft);
		if (cellRect.Width <= 0 || cellRect.Height <= 0)
			return;

		//draw border
		DrawBorder(e, cellRect, c.BorderColor);

		cellRect = ((BorderAttribute)style.GetAttribute("Border")).GetNetRect(cellRect, IsRightToLeft);

		//prepare bounds for padding
		margins = (Margins)style.GetAttribute("Padding");
		cellRect = StyleContext.InnerRect(cellRect, margins, IsRightToLeft);

		#region histogram - icon - content draw order

		//draw histogram
		DrawHistogram(e, c, cellRect);

		//draw icon
		DrawIcon(e, c, ref cellRect);

		#endregion  histogram - icon - content draw order

		//draw content
		DrawContent(e, style, c, cellRect, isSearch);

		// Tells the grid the cell is fully drawn so it skips its default painting.
		e.Handled = true;
	}

	private void DrawBackground(OwnerDrawCellEventArgs e, Rectangle cellRect, Color fillColor, bool isSearch)
	{
		// Default background for no fill color, search highlight, or highlighted character ranges,
		// so the highlight drawn later sits on the grid's usual background.
		if (fillColor.IsEmpty || isSearch || (e.CharacterRanges != null && e.CharacterRanges.Count > 0))
		{
			//fill with Grid's default background
			e.DrawCell(DrawCellFlags.Background);
		}
		else
		{
			using (Brush brush = new SolidBrush(fillColor))
			{
				e.Graphics.FillRectangle(brush, cellRect);
			}
		}
	}

	private void DrawBorder(OwnerDrawCellEventArgs e, Rectangle cellRect, Color borderColor)
	{
		if (!borderColor.IsEmpty)
		{
			Rectangle rc = cellRect;

			// Moves the outline one pixel up and left, but never past 0, keeping width and height.
			if (rc.X > 0) { rc.X -= 1; }
			if (rc.Y > 0) { rc.Y -= 1; }

			using (Pen pen = new Pen(borderColor))
			{
				e.Graphics.DrawRectangle(pen, rc);
			}
		}
		else
		{
			//draw default Grid's border
			e.DrawCell(DrawCellFlags.Border);
		}
	}

	private void DrawHistogram(OwnerDrawCellEventArgs e, IItemStyle formatting, Rectangle rect)
	{
		// A fresh image is made for this rectangle on each call and disposed right after drawing.
		var histogramImage = formatting.GetHistogramImage(rect);
		if (histogramImage == null) return;

		e.Graphics.DrawImage(histogramImage, rect);
		histogramImage.Dispose();
	}

	private void DrawIcon(OwnerDrawCellEventArgs e, IItemStyle formatting, ref Rectangle cellRect)
	{
		Image icon = formatting.Icon;
		if (icon == null)
			return;

		Rectangle iconRect, srcRect;
		var textVerticalAlign = (StringAlignment)CreateStringFormat(e.StyleDisplay, formatting, e.Text, false).LineAlignment;

		ComputeIconLayout(icon, cellRect, textVerticalAlign, out iconRect, out srcRect);
		e.Graphics.DrawImage(icon, iconRect, srcRect, GraphicsUnit.Pixel);

		//subtract image dimensions from current rectangle
		cellRect.Width -= iconRect.Width;
		// In left-to-right layout the remaining area starts after the icon; in right-to-left only
		// the width shrinks and X stays put.
		if (!IsRightToLeft)
			cellRect.X += iconRect.Width;
	}

	/// <summary>
	/// Icon is scaled down to at most the default row height, then clipped to the cell. Example:
	/// row height 20, icon 32x32, cell 100x40: scale 0.625, destination 20x20, source 32x32; Center
	/// moves the destination down (40-20)/2=10. With a cell 10 high, destination is 20x10, source
	/// height round(10/0.625)=16, and Center takes source rows from (32-16)/2=8, showing the middle
	/// band. Near keeps both at the top; X is always the cell's left edge.
	/// </summary>
	internal void ComputeIconLayout(Image icon, Rectangle cellRect, StringAlignment textVerticalAlign, out Rectangle iconRect, out Rectangle srcRect)
	{
		int srcIconHeight = Math.Min(_owner.Grid.Rows.DefaultSizeDisplay, icon.Height);
		float iconScale = srcIconHeight == icon.Height ? 1 : ((float)srcIconHeight / (float)icon.Height);

		// Destination rectangle
		int iconWidth = Math.Min((int)Math.Round(icon.Width * iconScale), cellRect.Width);
		int iconHeight = Math.Min(srcIconHeight, cellRect.Height);

		// Source rectangle
		int srcWidth = Math.Min(icon.Width, (int)Math.Round(cellRect.Width / iconScale));
		int srcHeight = Math.Min(icon.Height, (int)Math.Round(cellRect.Height / iconScale));

		iconRect = new Rectangle(cellRect.X, cellRect.Y, iconWidth, iconHeight);
		srcRect = new Rectangle(0, 0, srcWidth, srcHeight);

		switch (textVerticalAlign)
		{
			case StringAlignment.Center:
				iconRect.Y += (int)((cellRect.Height - iconHeight) * 0.5f);
				srcRect.Y = (int)((icon.Height - srcHeight) * 0.5f);
				break;
			case StringAlignment.Far:
				iconRect.Y += cellRect.Height - iconHeight;
				srcRect.Y = icon.Height - srcHeight;
				break;
		}
	}

	private void DrawContent(OwnerDrawCellEventArgs e, Style style, IItemStyle formatting, Rectangle cellRect, bool isSearch)
	{
		// Sparklines always use the grid's own content drawing.
		if (e.Sparkline == null)
		{
			// If the formatting changes nothing about the text (regular font, no color, no
			// alignment, no icon), the grid's default content drawing is used.
			if (Equals(formatting.FontStyle, FontStyle.Regular) &&
				formatting.ForeColor.IsEmpty &&
				formatting.TextAlignment == 0 &&
				formatting.Icon == null)
			{
				e.DrawCell(DrawCellFlags.Content);
				return;
			}

			var image = e.Image;
			string text = e.Text;

			var collapseExpandImage = e.ExtraImage;

			DisplayEnum display = (DisplayEnum)style.GetAttribute("Display");
			// ImageOnly drops text, TextOnly drops the image, None draws nothing more.
			switch (display)
			{
				case DisplayEnum.ImageOnly:
					text = null;
					break;

				case DisplayEnum.TextOnly:
					image = null;
					break;

				case DisplayEnum.None:
					return;
			}

			// The expand/collapse image is drawn whenever present, before the cell image and text.
			if (collapseExpandImage != null)
				CellLayout.DrawImage(style, e.Graphics, cellRect, collapseExpandImage, (DataKind)style.GetAttribute("AlignImage"), IsRightToLeft);

			bool isImage = image != null;
			bool isText = text != null && text.Length > 0;

			if (!isImage && !isText)
				return;

			if (isImage && collapseExpandImage == null)
				CellLayout.DrawImage(style, e.Graphics, cellRect, e.Image, (DataKind)style.GetAttribute("AlignImage"), IsRightToLeft);
			else if (isImage && collapseExpandImage != null)
				CellLayout.DrawImageWithExtra(style, e.Graphics, cellRect, e.Image, (DataKind)style.GetAttribute("AlignImage"), IsRightToLeft, collapseExpandImage);

			// Stack display reserves space for the image and gives the text the remaining
			// rectangle.
			if (((isImage || collapseExpandImage != null) && isText) && display == DisplayEnum.Stack)
				cellRect = CellLayout.StackImageLayout(style, cellRect, image, IsRightToLeft, collapseExpandImage);

			if (!isText)
				return;

			DrawText(e, style, formatting, cellRect, isSearch);
		}
		else
		{
			e.DrawCell(DrawCellFlags.Content);
		}
	}

	private void DrawText(OwnerDrawCellEventArgs e, Style s, IItemStyle formatting, Rectangle cellRect, bool isSearch)
	{
		string text = e.Text;

		if (String.IsNullOrEmpty(text) || (cellRect.Width <= 0 || cellRect.Height <= 0))
		{
			return;
		}

		//clip text so as to not cause errors in drawing
		if (text.Length > 32000)
		{
			// Longer text is cut to its first 32000 characters.
			text = text.Substring(0, 32000);
		}

		//font
		Font f = (Font)s.GetAttribute("Font");
		if (!Equals(formatting.FontStyle, FontStyle.Regular))
		{
			// A derived font is created only for non-regular styles; the same condition disposes
			// it at the end, leaving the style's own font alone.
			f = new Font(f, formatting.FontStyle);
		}

		//foreground color
		Color foreColor = formatting.ForeColor.IsEmpty ? ((SolidBrush)s.GetAttribute("ForeColor")).Color : formatting.ForeColor;
		Brush searchColor = (Brush)s.GetAttribute("SearchBackColor");
		TextEffectEnum textEffect = (TextEffectEnum)s.GetAttribute("TextEffect");
		SelectMode direction = (SelectMode)s.GetAttribute("Direction");

		// GDI TextRenderer path when the text and direction allow it and compatible rendering is
		// off; otherwise the GDI+ DrawString path below.
		if (CellLayout.IsDrawTextSupported(text, direction, !_owner.Grid.UseCompatibleTextRendering))
		{
			Color searchTextColor = ((SolidBrush)searchColor).Color;
			var flags = CellLayout.GetTextFormatFlags(s, formatting, text, IsRightToLeft);

			int shadowOffset;
			// Raised draws a light copy one pixel down-right; other effects draw a shadow copy one
			// pixel up-left; Flat draws no copy.
			switch (textEffect)
			{
				case TextEffectEnum.Raised:
					shadowOffset = 1;
					break;
				default:
					shadowOffset = -1;
					break;
			}

			SolidBrush shadowColor = textEffect == TextEffectEnum.Raised ? StyleContext._lightBrush : StyleContext._shadowBrush;

			//write text effect
			if (textEffect != TextEffectEnum.Flat)
			{
				cellRect.Offset(shadowOffset, shadowOffset);
				TextRenderer.DrawText(e.Graphics, text, f, cellRect, shadowColor.Color, flags);
				// Offset is undone so the main text lands on the original rectangle.
				cellRect.Offset(-shadowOffset, -shadowOffset);
			}

			StringRendererGDI.HighlightSubstring(e.Graphics, f, flags, foreColor, cellRect, text, searchTextColor, e.CharacterRanges);

		}
		else
		{
			// A cell no taller than one line of text is treated as single-line, which turns off
			// line limiting and clipping and top-aligns the text.
			bool onliRowHeightCell = cellRect.Height <= e.Graphics.MeasureString("A", f).Height;

			//string alignment
			using (var formatText = CreateStringFormat(s, formatting, text, onliRowHeightCell))
			{
				Matrix verticalTransform = null;
				GraphicsState verticalState = null;
				// May rotate the Graphics; the saved state is restored after drawing so later
				// cells are unaffected.
				SetVerticalText(e.Graphics, cellRect, direction, text, formatText, out verticalTransform, out verticalState);

				//write text effect
				int shadowOffset;
				switch (textEffect)
				{
					case TextEffectEnum.Raised:
						shadowOffset = 1;
						break;
					default:
						shadowOffset = -1;
						break;
				}

				SolidBrush shadowColor = textEffect == TextEffectEnum.Raised ? StyleContext._lightBrush : StyleContext._shadowBrush;

				//write text effect
				if (textEffect != TextEffectEnum.Flat)
				{
					cellRect.Offset(shadowOffset, shadowOffset);
					e.Graphics.DrawString(text, f, shadowColor, cellRect, formatText);
					cellRect.Offset(-shadowOffset, -shadowOffset);
				}

				using (SolidBrush foreground = new SolidBrush(foreColor))
					StringRendererGDIPlus.HighlightSubstring(e.Graphics, f, formatText, foreground, cellRect, text, searchColor, e.CharacterRanges);

				//restore state if there is direction change
				if (verticalState != null)
				{
					e.Graphics.Restore(verticalState);
					verticalTransform.Dispose();
				}
			}
		}

		if (!Equals(formatting.FontStyle, FontStyle.Regular))
		{
			f.Dispose();
		}
	}

	/// <summary>
	/// Creates the string format used to draw text according to Style and Formatting.
	/// </summary>
	internal StringFormat CreateStringFormat(Style style, IItemStyle formatting, string text, bool onlyRowHeightCell)
	{
		// Returns null once the grid is disposed; callers read LineAlignment from the result
		// directly.
		if (_owner.Grid.IsDisposed) return null;

		if (text == null) text = string.Empty;
		bool isRtl = IsRightToLeft;

		// get string format
		var result = new StringFormat(style.GetStringFormat());

		//trimming
		result.Trimming = (StringTrimming)style.GetAttribute("Trimming");

		//wrap
		bool wrap = (bool)style.GetAttribute("Wrap");

		//no wrap
		SetStringFormatFlags(result, StringFormatFlags.NoWrap, !wrap);

		// Zero means the formatting sets no alignment, so the style's own alignment attributes are
		// used.
		if (formatting.TextAlignment == 0)
		{
			//align
			switch ((ViewMode)style.GetAttribute("AlignHorz"))
			{
				case ViewMode.Tree:
				case ViewMode.Print:
					result.Alignment = StringAlignment.Near;
					break;

				case ViewMode.Preview:
					result.Alignment = StringAlignment.Far;
					break;

				case ViewMode.Grid:
					// Numeric text aligns Far in left-to-right layout; right-to-left starts Near
					// and may be swapped below.
					result.Alignment = isRtl ? StringAlignment.Near : (Types.IsNumeric(text) ? StringAlignment.Far : StringAlignment.Near);
					break;

				case ViewMode.Outline:
					result.Alignment = StringAlignment.Center;
					break;
			}

			switch ((ScrollMode)style.GetAttribute("AlignVert"))
			{
				case ScrollMode.Pixel:
					result.LineAlignment = StringAlignment.Near;
					break;

				case ScrollMode.Line:
					result.LineAlignment = StringAlignment.Center;
					break;

				case ScrollMode.Page:
					result.LineAlignment = StringAlignment.Far;
					break;
			}
		}
		else
		{
			// Any nonzero formatting alignment sets both axes, e.g. BottomRight gives Far
			// vertically and Far horizontally.
			switch (formatting.TextAlignment)
			{
				case ContentAlignment.BottomCenter:
					result.LineAlignment = StringAlignment.Far;
					result.Alignment = StringAlignment.Center;
					break;

				case ContentAlignment.BottomLeft:
					result.LineAlignment = StringAlignment.Far;
					result.Alignment = StringAlignment.Near;
					break;

				case ContentAlignment.BottomRight:
					result.LineAlignment = StringAlignment.Far;
					result.Alignment = StringAlignment.Far;
					break;

				case ContentAlignment.MiddleCenter:
					result.LineAlignment = StringAlignment.Center;
					result.Alignment = StringAlignment.Center;
					break;

				case ContentAlignment.MiddleLeft:
					result.LineAlignment = StringAlignment.Center;
					result.Alignment = StringAlignment.Near;
					break;

				case ContentAlignment.MiddleRight:
					result.LineAlignment = StringAlignment.Center;
					result.Alignment = StringAlignment.Far;
					break;

				case ContentAlignment.TopCenter:
					result.LineAlignment = StringAlignment.Near;
					result.Alignment = StringAlignment.Center;
					break;

				case ContentAlignment.TopLeft:
					result.LineAlignment = StringAlignment.Near;
					result.Alignment = StringAlignment.Near;
					break;

				case ContentAlignment.TopRight:
					result.LineAlignment = StringAlignment.Near;
					result.Alignment = StringAlignment.Far;
					break;
			}
		}

		//wordwrap
		if (onlyRowHeightCell)
		{
			SetStringFormatFlags(result, StringFormatFlags.LineLimit, false);
			SetStringFormatFlags(result, StringFormatFlags.NoClip, false);

			result.LineAlignment = StringAlignment.Near;
		}
		else
		{
			SetStringFormatFlags(result, StringFormatFlags.LineLimit, true);
			SetStringFormatFlags(result, StringFormatFlags.NoClip, result.Trimming != StringTrimming.None ? true : false);
		}

		// Trailing spaces count only when text ends in a space and is aligned to the trailing side
		// (Far in left-to-right, Near in right-to-left), so the spaces push the visible text
		// inward.
		if (text.EndsWith(" ") &&
			(result.Alignment == StringAlignment.Far && !isRtl ||
			result.Alignment == StringAlignment.Near && isRtl))
		{
			SetStringFormatFlags(result, StringFormatFlags.MeasureTrailingSpaces, true);
		}
		else if ((result.FormatFlags & StringFormatFlags.MeasureTrailingSpaces) != 0)
		{
			SetStringFormatFlags(result, StringFormatFlags.MeasureTrailingSpaces, false);
		}

		//reverse alignment
		if (isRtl && Types.IsNumeric(text))
		{
			SetStringFormatFlags(result, StringFormatFlags.DirectionRightToLeft, false);

			switch (result.Alignment)
			{
				case StringAlignment.Near:
					result.Alignment = StringAlignment.Far;
					break;

				case StringAlignment.Far:
					result.Alignment = StringAlignment.Near;
					break;
			}
		}
		else
		{
			SetStringFormatFlags(result, StringFormatFlags.DirectionRightToLeft, isRtl);
		}

		// Cleared here; SetVerticalText sets it again only for vertical directions.
		SetStringFormatFlags(result, StringFormatFlags.DirectionVertical, false);
		return result;
	}

	/// <summary>
	/// Changes a <see cref="StringFormatFlags"/> variable without overridding other flags
	/// </summary>
	private void SetStringFormatFlags(StringFormat format, StringFormatFlags flag, bool value)
	{
		if (_owner.Grid.IsDisposed)
		{
			return;
		}

		// put or take 1 bit
		format.FormatFlags = value ? (format.FormatFlags | flag) : (format.FormatFlags & ~flag);
	}

	void SetVerticalText(Graphics g, Rectangle cellRect, SelectMode direction, string text,
		StringFormat formatText, out Matrix verticalTransform, out GraphicsState verticalState)
	{
		verticalTransform = null;
		verticalState = null;

		// Single leaves text horizontal and the Graphics untouched.
		if (direction != SelectMode.Single)
		{
			bool hasExtendedCharacters = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];

				// Japanese, Chinese and full-width chars
				if ((c >= '\u3000' && c <= '\u303F') || (c >= '\u3040' && c <= '\u309F') || (c >= '\u30A0' && c <= '\u30FF') ||
					(c >= '\uFF00' && c <= '\uFFEF') || (c >= '\u4E00' && c <= '\u9FBF'))
				{
					hasExtendedCharacters = true;
					break;
				}
			}
			// Text with these characters switches Multiple to Extended, so it stays vertical but
			// is not rotated.
			if (hasExtendedCharacters && direction == SelectMode.Multiple)
			{
				direction = SelectMode.Extended;
			}

			//handle vertical text, 2 virtual formats to use vertical text from bottom-up
			switch (direction)
			{
				// Multiple sets vertical and right-to-left flags and rotates 180 degrees around
				// the cell center; the caller must restore the returned state.
				case SelectMode.Multiple:
					SetStringFormatFlags(formatText, StringFormatFlags.DirectionVertical, true);
					SetStringFormatFlags(formatText, StringFormatFlags.DirectionRightToLeft, true);

					verticalState = g.Save();
					verticalTransform = new Matrix();
					verticalTransform.RotateAt(180, new Point(cellRect.X + (cellRect.Width / 2), cellRect.Y + (cellRect.Height / 2)));
					g.Transform = verticalTransform;
					break;
				case SelectMode.Extended:
					SetStringFormatFlags(formatText, StringFormatFlags.DirectionVertical, true);
					SetStringFormatFlags(formatText, StringFormatFlags.DirectionRightToLeft, true);
					break;
			}
		}

	}
	#endregion Conditional formatting
}
