/*
 * Shows a borderless tip window over a grid cell whose displayed text does not fit, sized to the
 * full text and placed over the cell in screen coordinates. RequestShow either runs SwitchToCell
 * at once or, when the int HiddenLabel delay is positive, starts a timer; each tick stops the
 * timer and runs SwitchToCell. SwitchToCell finds the cell under the mouse, gathers its display
 * text and style, and calls MeasureTipSize to decide whether the text overflows. HideTip stops any
 * pending timer and hides the window, and the tip also hides whenever the grid loses focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.FlexGrid;

#region CellTipPopup
internal partial class CellTipPopup : HiddenLabelHost
{
	#region constants
	/// <summary>
	/// Line-break characters; text containing either one is measured with word breaking in
	/// MeasureTipSize.
	/// </summary>
	static char[] s_crlf = new char[2] { '\n', '\r'};
	/// <summary>
	/// Index passed to SetWindowLong to set the owner window of the tip.
	/// </summary>
	const int GWL_HWNDPARENT = -8;

	#endregion constants

	#region fields
	/// <summary>
	/// Grid whose cells the tip describes; set once in the constructor.
	/// </summary>
	C1FlexGridBase _owner;
	/// <summary>
	/// Column in X and row in Y of the cell last handled by SwitchToCell, so repeat work for the
	/// same cell can be skipped.
	/// </summary>
	Point _cellPoint;
	int _delay;
	/// <summary>
	/// Exists only while the delay is positive; with no delay, requests update the tip at once.
	/// </summary>
	System.Windows.Forms.Timer _timer;
	#endregion fields

	#region ctor
	public CellTipPopup(C1FlexGridBase grid)
	{
		_owner = grid;
		// Hide the tip whenever the grid loses focus; the check avoids touching a disposed window.
		_owner.LostFocus += (s, e) => { if (!IsDisposed) Visible = false; };
		BackColor = SystemColors.Info;
		ForeColor = SystemColors.InfoText;
		base.HiddenLabel.TextAlign = ContentAlignment.MiddleLeft;
		// Keeps an ampersand in cell text shown literally instead of as a mnemonic underline.
		base.HiddenLabel.UseMnemonic = false;
	}
	#endregion ctor

	#region public

	#region properties
	/// <summary>
	/// Hides the base label member and holds the show delay in milliseconds, which becomes the
	/// timer Interval; setting zero or less drops the timer.
	/// </summary>
	public new int HiddenLabel
	{
		get
		{
			return _delay;
		}
		set
		{
			if (value != _delay)
			{
				_delay = value;
				if (_delay > 0)
				{
					if (_timer == null)
					{
						_timer = new System.Windows.Forms.Timer();
						_timer.Tick += _timer_Tick;
					}
					_timer.Interval = _delay;
				}
				else
				{
					if (_timer != null)
					{
						_timer.Tick -= _timer_Tick;
						_timer = null;
					}
				}
			}
		}
	}
	#endregion
	#endregion

	#region internal
	/// <summary>
	/// Shows the tip for the cell under the mouse when its content does not fit
	/// </summary>
	void SwitchToCell()
	{
		int r, c;
		// Match the grid's text rendering so measurements agree with what the cell draws.
		base.HiddenLabel.UseCompatibleTextRendering = _owner.UseCompatibleTextRendering;

		HitTestInfo hti = _owner.HitTest();

		r = hti.Row;
		c = hti.Column;

		bool isEmpty = r < 0 || c < 0;

		// No tip outside cells, while a mouse button is held, or while a cell editor is open.
		if (isEmpty || MouseButtons != MouseButtons.None || _owner.Editor != null)
		{
			Visible = false;
			return;
		}

		if (!_owner.CanFocus)
		{
			Visible = false;
			return;
		}

		// Same cell, already visible and no delay: nothing to redo. With a delay set, the cell is
		// rebuilt on each tick.
		if (r == _cellPoint.Y && c == _cellPoint.X && Visible && HiddenLabel == 0)
			return;

		_cellPoint = new Point(c, r);

		// Cells with a check box get no tip.
		if (_owner.GetCellCheck(r, c) != CheckEnum.None)
		{
			Visible = false;
			return;
		}

		string s = string.Empty;

		// For owner-drawn cells or a set renderer, the owner-draw event is raised on a cloned
		// style so handlers can change the text without altering the grid's own style; the text
		// they leave in the event args is what the tip shows.
		if (_owner.DrawMode == DrawModeEnum.OwnerDraw || _owner.GetRenderer() != null)
		{
			using (Graphics g = _owner.CreateGraphics())
			{
				Image img = null;
				CheckEnum cb;

				s = _owner.GetDataDisplay(r, c, out img, out cb);
				CellStyle cellStyle = new CellStyle(_owner.GetCellStyle(r, c)); // clone style
				OwnerDrawCellEventArgs odce = new OwnerDrawCellEventArgs(_owner, g, r, c,
					cellStyle, Rectangle.Empty,
					s, img, DrawColorMode.Color);
				_owner.RaiseOwnerDraw(odce);
				s = odce.Text;
			}
		}
		else
			s = _owner.GetDataDisplay(r, c);

		if (s.Length == 0)
		{
			Visible = false;
			return;
		}
		Rectangle rect = _owner.GetCellRect(r, c, false);

		CellStyle style = _owner.GetCellStyleDisplay(r, c);

		// Rotated or vertical text is not handled; the tip stays hidden.
		if (style.TextDirection != TextDirectionEnum.None)
		{
			Visible = false;
			return;
		}

		// Reduce the cell alignment to bottom, middle or top, always at the start edge: left, or
		// right for right-to-left grids.
		switch (style.TextAlign)
		{
			case TextAlignEnum.LeftBottom:
			case TextAlignEnum.CenterBottom:
			case TextAlignEnum.RightBottom:
			case TextAlignEnum.GeneralBottom:
				base.HiddenLabel.TextAlign = _owner.IsRightToLeft ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft;
				break;
			case TextAlignEnum.LeftCenter:
			case TextAlignEnum.CenterCenter:
			case TextAlignEnum.RightCenter:
			case TextAlignEnum.GeneralCenter:
				base.HiddenLabel.TextAlign = _owner.IsRightToLeft ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
				break;
			default:
				base.HiddenLabel.TextAlign = _owner.IsRightToLeft ? ContentAlignment.TopRight : ContentAlignment.TopLeft;
				break;
		}

		Font = style.Font;

		base.HiddenLabel.Text = s;

		// With word wrap on, if the cell height is at least the measured text height the cell
		// already shows every line, so no tip is needed.
		if (style.WordWrap)
		{
			using (Graphics g = CreateGraphics())
			{
				int height = style.InnerStyle.MeasureTextWidth(g, rect.Width, s);
				if (rect.Height >= height)
				{
					Visible = false;
					return;
				}
			}
		}

		rect = style.GetContentRectangle(rect);
		// For an indented tree cell whose content starts within 12 pixels of the unscrolled cell's
		// left edge, the indent is removed from the width, and added to X for left-to-right, so
		// the tip lines up with the indented text.
		int indent = _owner.Tree.m_j(r, c);
		if (indent > 0 && rect.Width > 12)
		{
			Rectangle unscrolledRect = _owner.GetCellRectDisplay(r, c, false, false);
			if (rect.X - unscrolledRect.X < 12)
			{
				rect = style.InnerStyle.GetFittedBounds(rect, null, null);
				if (!_owner.IsRightToLeft)
					rect.X += indent;
				rect.Width -= indent;
			}
		}
		Size contentSize = MeasureTipSize(rect, style, r, c);
		// Show only when the text overflows: wider than the content area, or more than 2 pixels
		// taller.
		if (contentSize.Width > rect.Width || contentSize.Height > rect.Height + 2)
		{
			if (_owner.IsRightToLeft && contentSize.Width > rect.Width)
			{
				// In right-to-left grids the extra width extends leftward. Example: X 200, width
				// 80, content 120 wide moves X to 160, keeping the right edge at 280.
				rect.X -= contentSize.Width - rect.Width;
			}

			rect.Width = Math.Max(rect.Width, contentSize.Width);
			rect.Height = Math.Max(rect.Height, contentSize.Height);

			Control top = _owner.TopLevelControl;
			if (top != null)
				rect = _owner.RectangleToScreen(rect);

			// The label takes the content size; the window is one pixel larger on each side around
			// it.
			base.HiddenLabel.Size = rect.Size;
			rect.Inflate(1, 1);
			Bounds = rect;

			// Set the owner window of the ToolTip. This will put the ToolTip on the same Z-order as the owner.
			if (top != null && (top as Form)?.IsHandleCreated == true)
				Win32.SetWindowLong(this.Handle, GWL_HWNDPARENT, ((Form)top).Handle);

			// Shown without activation so the grid keeps keyboard input.
			ShowWithoutActivate();
		}
		else
		{
			Visible = false;
		}
	}

	/// <summary>
	/// Calculates the content area for a string within a specified bounds and a specified style
	/// </summary>
	public System.Drawing.Size MeasureTipSize(Rectangle rectBounds, CellStyle cellStyle, int r1, int c1)
	{
		// Clip to the grid's client area, then raise the height to at least one line, taken as the
		// measure of a single character minus 2.
		rectBounds.Intersect(_owner.ClientRectangle);
		using (Graphics g = CreateGraphics())
		{
			var style = cellStyle.InnerStyle;
			int growH = style.MeasureTextWidth(g, 32000, "a");
			growH -= 2;
			if (rectBounds.Height < growH)
				rectBounds.Height = growH;

			bool wordWrap = false;
			string s = base.HiddenLabel.Text;

			// For wrapped text taller than the bounds, try a layout up to 600 pixels wide; if 600
			// wide is no shorter, keep the wrapped height at the original width.
			if (cellStyle.WordWrap && rectBounds.Height > growH)
			{
				wordWrap = true;
				int width = style.MeasureTextWidth(g, rectBounds.Width, s);
				if (width > rectBounds.Height + 2)
				{
					int header = style.MeasureTextWidth(g, 600, s);
					if (header >= width)
					{
						rectBounds.Height = width;
					}
					else
					{
						// Otherwise shrink from 600 in steps of 10 and stop at the first step
						// whose measure exceeds the 600-wide height. Example: 40 at every width
						// from 590 down to 300, then 60 at 290, gives width 300, height 60.
						rectBounds.Height = header;
						rectBounds.Width = 600;
						while (rectBounds.Width > 10)
						{
							header = style.MeasureTextWidth(g, rectBounds.Width - 10, s);
							if (header > rectBounds.Height)
							{
								rectBounds.Height = header;
								break;
							}
							rectBounds.Width -= 10;
						}
					}
				}
			}

			// Explicit line breaks are measured with word breaking by the renderer the label uses,
			// and can only enlarge the bounds.
			if (s.IndexOfAny(s_crlf) > -1)
			{
				Size sz;
				if (!base.HiddenLabel.UseCompatibleTextRendering)
				{
					sz = TextRenderer.MeasureText(s, this.Font, rectBounds.Size, TextFormatFlags.WordBreak);
				}
				else
				{
					sz = Size.Ceiling(g.MeasureString(s, this.Font, rectBounds.Width));
				}
				rectBounds.Height = Math.Max(rectBounds.Height, sz.Height);
				rectBounds.Width = Math.Max(rectBounds.Width, sz.Width);
				wordWrap = true;
			}

			// Single-line text: autosize the label once to read its natural width, then turn
			// autosize off so the caller can set its size.
			if (!wordWrap)
			{
				base.HiddenLabel.AutoSize = true;
				rectBounds.Width = base.HiddenLabel.Width;
				base.HiddenLabel.AutoSize = false;
			}
			return rectBounds.Size;
		}
	}

	internal void RequestShow()
	{
		// No delay: update at once.
		if (HiddenLabel == 0)
		{
			SwitchToCell();
			return;
		}
		if (_timer != null)
		{
			// set and start the timer
			_timer.Start();
		}
	}
	#endregion internal

	internal void HideTip()
	{
		if (_timer != null)
			_timer.Stop();

		HideWindow();
		Visible = false;
	}

	#region protected
	/// <summary>
	/// Stopped first so each request gives a single update.
	/// </summary>
	void _timer_Tick(object sender, EventArgs e)
	{
		// stop the timer
		_timer.Stop();
		SwitchToCell();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (_timer != null)
			{
				_timer.Tick -= _timer_Tick;
				_timer.Dispose();
				_timer = null;
			}
		}
		base.Dispose(disposing);
	}
	#endregion protected
}
#endregion CellTipPopup
