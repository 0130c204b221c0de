/*
 * Turns mouse input on the grid into hit tests and interaction states. GetHitTest classifies a
 * point as a cell, a header, a resize or freeze grip, a header icon, a checkbox, an edit button or
 * an outline part. The press, click, move and double-click handlers then drive a state machine
 * kept in _mouseAction, with the pending column or row held in _resizePreStop. Move events draw a
 * thin focus line or a reversible header highlight, and ApplyDrag commits the resize, freeze,
 * move, sort or selection, firing the grid's before and after events. A timer repeats selection
 * extension while the pointer is outside the scrollable area, and cell error text goes to an
 * external provider found by reflection or to a private ToolTip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util.Styles;

internal partial class GridMouseHandler : IDisposable
{
	/// <summary>
	/// Creates the auto-scroll timer, which ticks every AutoScrollInterval milliseconds and starts
	/// stopped as any new WinForms Timer does. Also creates the drawer for the drag line. Both are
	/// owned by this handler, and Dispose releases the timer.
	/// </summary>
	internal GridMouseHandler(C1FlexGridBase flex)
	{
		this._fg = flex;
		this._autoScrollTimer = new Timer();
		this._autoScrollTimer.Interval = AutoScrollInterval;
		this._autoScrollTimer.Tick += this.OnAutoScrollTick;
		this._draggingLine = new FocusRectangleDrawer(flex);
	}

	/// <summary>
	/// The finalizer passes false, so it only marks the object disposed. The timer and tooltip are
	/// released only through Dispose().
	/// </summary>
	~GridMouseHandler()
	{
		this.Dispose(false);
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Repeated calls return at once. With disposing true, the timer and any private tooltip are
	/// released. The flag is set in both paths.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (this._disposed)
		{
			return;
		}
		if (disposing)
		{
			if (this._autoScrollTimer != null)
			{
				this._autoScrollTimer.Dispose();
			}
			this.DisposeToolTip();
		}
		this._disposed = true;
	}

	/// <summary>
	/// Clears every registration on the private ToolTip before disposing it. A caller that keeps
	/// using the handler must also null _cellToolTip, as ShowErrorToolTip does.
	/// </summary>
	private void DisposeToolTip()
	{
		if (this._cellToolTip != null)
		{
			this._cellToolTip.RemoveAll();
			this._cellToolTip.Dispose();
		}
	}

	/// <summary>
	/// accuracy sets how far classification goes. Light stops once the point lies in a cell. Dark
	/// adds header, resize and freeze detection. Any other value, HighContrast by default, also
	/// checks checkboxes, edit buttons, outline parts and header icons. When the point is outside
	/// the client area or on no cell, row and column stay -1 and the type is None.
	/// </summary>
	internal HitTestInfo GetHitTest(int x, int y, ThemeKind accuracy = ThemeKind.HighContrast)
	{
		int num = -1;
		int num2 = -1;
		bool isFooter = false;
		// GetCellAt runs only for points inside the client rectangle, so points outside keep -1
		// indices.
		if (this._fg.ClientRectangle.Contains(x, y))
		{
			Point point = this._fg.GetCellAt(x, y, true, false);
			if (point.Y == 1)
			{
				point = this._fg.GetCellAt(x, y, true, false);
			}
			num = point.Y;
			num2 = point.X;
		}
		HitTestTypeEnum hitTestTypeEnum = HitTestTypeEnum.None;
		if (num > -1 && num2 > -1)
		{
			hitTestTypeEnum = HitTestTypeEnum.Cell;
			if (accuracy == ThemeKind.Light)
			{
				return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, isFooter);
			}
			Rectangle cellRectDisplay;
			// Fixed rows count as column headers, and a column resize grip wins there. A row grip
			// is also tried only in the fixed corner. The index returned by a grip test replaces
			// the hit cell's index, so it can name the previous column or row.
			if (num < this._fg.Rows.Fixed)
			{
				hitTestTypeEnum = HitTestTypeEnum.ColumnHeader;
				int num3 = this.HitResizeCol(x, y);
				if (num3 >= 0)
				{
					hitTestTypeEnum = HitTestTypeEnum.ColumnResize;
					num2 = num3;
				}
				else if (num2 < this._fg.Cols.Fixed)
				{
					num3 = this.HitResizeRow(x, y);
					if (num3 >= 0)
					{
						hitTestTypeEnum = HitTestTypeEnum.RowResize;
						num = num3;
					}
				}
			}
			else if (num2 < this._fg.Cols.Fixed)
			{
				hitTestTypeEnum = HitTestTypeEnum.RowHeader;
				int num4 = this.HitResizeRow(x, y);
				if (num4 >= 0)
				{
					// A grip on a locked row while footers are fixed marks the hit as a footer.
					// ProcessMouseDown stores that flag, and it later reverses the drag direction
					// in ApplyDrag and SetNewRowHeight.
					if (this._fg.Footers.Fixed && this._fg.Rows[num4].IsLocked)
					{
						isFooter = true;
					}
					hitTestTypeEnum = HitTestTypeEnum.RowResize;
					num = num4;
				}
			}
			// Freeze grips override the header types but never replace a resize grip of the same
			// orientation. Column freeze is tested first, so a point on both boundaries reports
			// ColumnFreeze.
			if (hitTestTypeEnum != HitTestTypeEnum.ColumnResize && this.HitFreezeColumns(x, y) > -1)
			{
				hitTestTypeEnum = HitTestTypeEnum.ColumnFreeze;
			}
			else if (hitTestTypeEnum != HitTestTypeEnum.RowResize && this.HitFreezeRows(x, y) > -1)
			{
				hitTestTypeEnum = HitTestTypeEnum.RowFreeze;
			}
			if (accuracy == ThemeKind.Dark)
			{
				return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, isFooter);
			}
			// Only plain cells and headers go on to the finer tests below; grips keep their type.
			if (hitTestTypeEnum == HitTestTypeEnum.Cell || hitTestTypeEnum == HitTestTypeEnum.ColumnHeader || hitTestTypeEnum == HitTestTypeEnum.RowHeader)
			{
				// m_e gives the cell's kind as an ItemState. Cancelled leads to the Checkbox hit
				// test, and Saving through Paused lead to the edit button test.
				ItemState cellType = this._fg.CellEditorHelper.m_e(num, num2);
				switch (cellType)
				{
				case ItemState.Cancelled:
				{
					Style style = this._fg.GetCellStyle(num, num2);
					cellRectDisplay = this._fg.GetCellRectDisplay(num, num2);
					// When the displayed rectangle is taller than the row's HeightDisplay, the
					// rectangle is fetched again with other flags before the checkbox content
					// bounds are taken from it.
					if (cellRectDisplay.Height > this._fg.Rows[num].HeightDisplay)
					{
						cellRectDisplay = this._fg.GetCellRectDisplay(num, num2, false, true);
					}
					cellRectDisplay = this._fg.GetCellContentBounds(num, num2, style, cellRectDisplay);
					if (cellRectDisplay.Contains(x, y))
					{
						hitTestTypeEnum = HitTestTypeEnum.Checkbox;
					}
					break;
				}
				case ItemState.Saving:
				case ItemState.Saved:
				case ItemState.Failed:
				case ItemState.Queued:
				case ItemState.Paused:
					// Edit buttons count only in data cells, not headers, and only when
					// ShouldShowButtons agrees for this cell kind. The point is then tested
					// against the rectangle returned by m_g.
					if (hitTestTypeEnum == HitTestTypeEnum.Cell && this._fg.ShouldShowButtons(num, num2, cellType))
					{
						cellRectDisplay = this._fg.GetCellRectDisplay(num, num2);
						cellRectDisplay = this._fg.cellEditor.m_g(cellRectDisplay);
						if (cellRectDisplay.Contains(x, y))
						{
							hitTestTypeEnum = HitTestTypeEnum.EditButton;
						}
					}
					break;
				}
				// The outline tests run after the checkbox and button tests and override them. An
				// outline bar level hit is preferred to a tree glyph hit.
				int num5 = this.GetOutlineBarLevel(x, y, num, num2);
				if (num5 > -1)
				{
					hitTestTypeEnum = HitTestTypeEnum.OutlineBar;
				}
				else if (this.IsOutlineTreeHit(x, y, num, num2))
				{
					hitTestTypeEnum = HitTestTypeEnum.OutlineTree;
				}
			}
			// Header icons are laid out from the trailing edge inward: filter, then expression,
			// then pin, each zone starting where the previous one ends, and a missing icon takes
			// zero width. Left to right at 96 DPI with 16-pixel glyphs, the zones are: filter x >=
			// Right-16; expression Right-32 <= x < Right-16; pin Right-53 <= x < Right-32, which
			// is the pin width 16 plus 5 padding.
			if (hitTestTypeEnum == HitTestTypeEnum.ColumnHeader)
			{
				cellRectDisplay = this._fg.GetCellRectDisplay(num, num2);
				IC1ColumnFilter col = this._fg.filters.m_b(num2);
				bool hasExpressionFilter = this._fg.DataStore.p_c.m_a(num2);
				bool flag = this._fg.AllowPinning != AllowPinning.None;
				if (col != null || hasExpressionFilter || flag)
				{
					C1FlexGrid c1FlexGrid = this._fg as C1FlexGrid;
					CellRange mergedRange = c1FlexGrid.GetMergedRange(num, num2);
					// Icons respond only while the hover cell and the glyph row both lie inside
					// this header's merged range and glyphs are visible. Otherwise the hit stays
					// ColumnHeader.
					if (mergedRange.Contains(this._fg.HoverCell.Y, this._fg.HoverCell.X) && mergedRange.Contains(this._fg.Rows.GetGlyphRowIndex(), num2) && this._fg.Rows.GlyphVisible)
					{
						int num6 = 0;
						if (col != null)
						{
							num6 = this._fg.Glyphs[GlyphEnum.FilterEditor, this._fg.IconsStyle].Width;
							if (this._fg.IsRightToLeft ? (x <= cellRectDisplay.X + num6) : (x >= cellRectDisplay.Right - num6))
							{
								hitTestTypeEnum = HitTestTypeEnum.FilterIcon;
								return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, false);
							}
						}
						int num7 = 0;
						if (hasExpressionFilter)
						{
							num7 = this._fg.Glyphs[GlyphEnum.ExpressionEditor, this._fg.IconsStyle].Width;
							if (this._fg.IsRightToLeft ? (x > cellRectDisplay.X + num6 && x <= cellRectDisplay.X + num6 + num7) : (x < cellRectDisplay.Right - num6 && x >= cellRectDisplay.Right - num6 - num7))
							{
								hitTestTypeEnum = HitTestTypeEnum.ExpressionIcon;
								return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, false);
							}
						}
						if (flag)
						{
							int num8 = 0;
							// Padding is 5 pixels scaled by control DPI. At 144 DPI that gives
							// (int)7.5 = 7.
							int num9 = (int)(5f * (DpiHelper2.GetControlDpi(this._fg) / 96f));
							// Fixed columns get no pin zone. Frozen columns use the unpin glyph
							// width, and other columns use the pin glyph width.
							if (!this._fg.Cols.IsFixedIndex(num2))
							{
								if (this._fg.Cols.IsFrozenIndex(num2))
								{
									num8 = this._fg.Glyphs[GlyphEnum.Unpin, this._fg.IconsStyle].Width + num9;
								}
								else
								{
									num8 = this._fg.Glyphs[GlyphEnum.Pin, this._fg.IconsStyle].Width + num9;
								}
							}
							if (this._fg.IsRightToLeft ? (x > cellRectDisplay.X + num6 + num7 && x <= cellRectDisplay.X + num6 + num7 + num8) : (x < cellRectDisplay.Right - num6 - num7 && x >= cellRectDisplay.Right - num6 - num7 - num8))
							{
								hitTestTypeEnum = HitTestTypeEnum.PinIcon;
								return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, false);
							}
						}
					}
				}
				// The top-left fixed cell can hold a column picker button of ScrollTipMessage's
				// size. It is centred when the cell shows no text, otherwise placed at the
				// trailing edge, and it is always centred vertically. For an empty 100x20 cell and
				// a 16x16 size, the button spans x from Left+42 to Left+58 and y from Top+2 to
				// Top+18.
				if (num == 0 && num2 == 0 && this._fg.ColumnPickerInfo.ShowToolButton)
				{
					bool flag2 = this._fg.GetDataDisplay(num, num2).Length == 0;
					int width = this._fg.ScrollTipMessage.Width;
					int height = this._fg.ScrollTipMessage.Height;
					bool flag3 = y <= cellRectDisplay.Top + (cellRectDisplay.Height + height) / 2 && y >= cellRectDisplay.Top + (cellRectDisplay.Height - height) / 2;
					if ((flag2 && x <= cellRectDisplay.Left + (cellRectDisplay.Width + width) / 2 && x >= cellRectDisplay.Left + (cellRectDisplay.Width - width) / 2 || !flag2 && (!this._fg.IsRightToLeft && x >= cellRectDisplay.Right - width && x < cellRectDisplay.Right || this._fg.IsRightToLeft && x > cellRectDisplay.Left && x <= cellRectDisplay.Left + width)) && flag3)
					{
						hitTestTypeEnum = HitTestTypeEnum.ColumnPickerIcon;
						return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, false);
					}
				}
			}
		}
		return new HitTestInfo(x, y, num, num2, hitTestTypeEnum, isFooter);
	}

	/// <summary>
	/// Exposes the interaction state kept in _mouseAction. ResetDragStateAndRedraw puts it back to
	/// FieldKind.Text, the idle value.
	/// </summary>
	internal FieldKind DragState
	{
		get
		{
			return this._mouseAction;
		}
		set
		{
			if (this._mouseAction != value)
			{
				this._mouseAction = value;
			}
		}
	}

	/// <summary>
	/// Setting a component checks its shape by reflection first; TryConsumeComponent throws
	/// ArgumentException on failure, and the previous provider then stays in place. Null clears the
	/// provider without checks.
	/// </summary>
	internal Component ToolTipProvider
	{
		get
		{
			return this._toolTip;
		}
		set
		{
			this.CellToolTipSetValue(value);
		}
	}

	private void CellToolTipSetValue(Component value)
	{
		if (value != null)
		{
			this.TryConsumeComponent(value);
		}
		this._toolTip = value;
	}

	/// <summary>
	/// Accepts any component type that exposes SetError(Control, string) and a ContainerControl
	/// property of type ContainerControl. The method is only looked up here, never invoked.
	/// </summary>
	private void TryConsumeComponent(Component value)
	{
		Type type = value.GetType();
		MethodInfo method = type.GetMethod("SetError", new Type[]
		{
			typeof(Control),
			typeof(string)
		});
		if (type.GetProperty("ContainerControl", typeof(ContainerControl)) == null || method == null)
		{
			throw new ArgumentException(Strings.Errors.NotC1SuperErrorProvider);
		}
	}

	/// <summary>
	/// Runs while the timer is enabled, which HandleMouseMove does after extending a selection. It
	/// stops the timer when the handler is idle, the grid has lost focus or mouse capture, or the
	/// pointer is back inside the scrollable area. Otherwise it feeds a synthetic event through
	/// ProcessMouseDown, at the cursor position and with the buttons now held, so the selection
	/// keeps growing while the pointer rests outside.
	/// </summary>
	internal void OnAutoScrollTick(object sender, EventArgs e)
	{
		if (this._mouseAction == FieldKind.Text || !this._fg.Focused || !this._fg.Capture)
		{
			this._autoScrollTimer.Enabled = false;
			return;
		}
		Point point = this._fg.PointToClient(Cursor.Position);
		if (this._fg.ScrollableRectangle.Contains(point))
		{
			this._autoScrollTimer.Enabled = false;
			return;
		}
		this.ProcessMouseDown(new MouseEventArgs(Control.MouseButtons, 0, point.X, point.Y, 0));
	}

	internal bool IsHovering
	{
		get
		{
			return this._isHovering;
		}
		private set
		{
			this._isHovering = value;
		}
	}

	/// <summary>
	/// Hover start and hover end both clear the grid's hover ranges; only the flag differs.
	/// </summary>
	internal void OnHoverStart(EventArgs e)
	{
		this.IsHovering = true;
		this._fg.ClearHoverRanges();
	}

	internal void OnHoverEnd(EventArgs e)
	{
		this.IsHovering = false;
		this._fg.ClearHoverRanges();
	}

	/// <summary>
	/// Uses the Dark hit test, which stops before icons and checkboxes. With the left button held,
	/// it adjusts hover state and forwards to HandleMouseMove, and any event with a button returns
	/// false after that. With no button, it updates hover for the cell under the pointer and goes
	/// on to set up a pending resize, a pending freeze or the idle state from the hit type.
	/// </summary>
	internal bool ProcessMouseDown(MouseEventArgs e)
	{
		HitTestInfo hitTestInfo = this.GetHitTest(e.X, e.Y, ThemeKind.Dark);
		bool flag = (e.Button & MouseButtons.Left) != MouseButtons.None;
		// In the drag state FieldKind.Time, which the drag feedback methods set, the hover cell
		// follows the pointer.
		if (flag && this._mouseAction == FieldKind.Time)
		{
			this._fg.HoverCell = new Point(hitTestInfo.Column, hitTestInfo.Row);
		}
		// A left-button event during a DateTime selection switches to Boolean, which
		// ExtendSelectionToMouse handles the same way.
		if (flag && this._mouseAction == FieldKind.DateTime)
		{
			this._mouseAction = FieldKind.Boolean;
			this._fg.ClearHoverRanges();
		}
		else if (flag && this._mouseAction != FieldKind.Text)
		{
			this._fg.ClearHoverRanges();
		}
		else if (!flag)
		{
			this._fg.UpdateHover(hitTestInfo.Row, hitTestInfo.Column);
		}
		if (flag && !this.HandleMouseMove(e))
		{
			return false;
		}
		if (e.Button != MouseButtons.None)
		{
			return false;
		}
		// Unless the handler is idle, any leftover drag line, running timer and ListBox row
		// snapshot are cleared before a state is chosen.
		if (this._mouseAction != FieldKind.Text)
		{
			this._draggingLine.Clear();
			this._autoScrollTimer.Enabled = false;
			this._orgRows = null;
		}
		// _resizePreStop starts as (-1, -1). A grip below sets only its X for columns or only its
		// Y for rows.
		this._resizePreStop = new Point(-1, -1);
		this._isDownOnFooter = hitTestInfo.IsFooter;
		this._fg.HoverCell = new Point(hitTestInfo.Column, hitTestInfo.Row);
		switch (hitTestInfo.Type)
		{
		case HitTestTypeEnum.ColumnResize:
			this._resizePreStop.X = hitTestInfo.Column;
			this._mouseAction = FieldKind.Integer;
			// In a transposed grid the cursor kinds for column and row grips are swapped.
			this._fg.ApplyCursorKind(this._fg.Transposed ? PageKind.Appendix : PageKind.Index);
			return true;
		case HitTestTypeEnum.RowResize:
			this._resizePreStop.Y = hitTestInfo.Row;
			this._mouseAction = FieldKind.Integer;
			this._fg.ApplyCursorKind(this._fg.Transposed ? PageKind.Index : PageKind.Appendix);
			return true;
		case HitTestTypeEnum.ColumnFreeze:
			this._resizePreStop.X = hitTestInfo.Column;
			this._mouseAction = FieldKind.Currency;
			this._fg.ApplyCursorKind(PageKind.Chart);
			return true;
		case HitTestTypeEnum.RowFreeze:
			this._resizePreStop.Y = hitTestInfo.Row;
			this._mouseAction = FieldKind.Currency;
			this._fg.ApplyCursorKind(PageKind.Table);
			return true;
		// Away from any grip, the handler goes idle. Scrolling.m_a may instead claim the event and
		// switch to the Number state, which HandleMouseUp ends through Scrolling.m_b.
		default:
			this._mouseAction = FieldKind.Text;
			this._fg.ApplyCursorKind(PageKind.Blank);
			if (this._fg.Scrolling.m_a(e))
			{
				this._mouseAction = FieldKind.Number;
				this._fg.ApplyCursorKind(PageKind.Body);
				return true;
			}
			// While a selection is active, the error tooltip is refreshed for the cell under the
			// pointer.
			if (this._fg.IsSelectionActive)
			{
				this.ShowErrorToolTip(e, hitTestInfo.Row, hitTestInfo.Column);
			}
			return false;
		}
	}

	/// <summary>
	/// Left to right, error text applies only near the cell's leading edge, over the error glyph
	/// plus 4 pixels. With a 16-pixel glyph the text is kept for e.X up to cell.X+20 and dropped
	/// beyond that. Right to left, the text is kept anywhere in the cell.
	/// </summary>
	internal bool ShowErrorToolTip(MouseEventArgs e, int row, int col)
	{
		string text = this._fg.GetErrorText(row, col);
		if (text != null)
		{
			Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(row, col);
			int width = this._fg.Glyphs[GlyphEnum.ErrorInfo, this._fg.IconsStyle].Width;
			if (!this._fg.IsRightToLeft && e.X > cellRectDisplay.X + width + 4)
			{
				text = null;
			}
		}
		// The provider is the ToolTip property of the component set through ToolTipProvider. The
		// private ToolTip is used only when there is no provider or it lacks GetToolTip and
		// SetToolTip.
		Component provider = this.GetToolTipProvider();
		Type type = null;
		if (provider != null)
		{
			type = provider.GetType();
		}
		bool result = false;
		if (text != null)
		{
			result = this.TrySetProviderToolTip(text, provider, type);
			if (!result)
			{
				this.ShowOwnToolTip(text);
			}
		}
		else if (!this.TryClearProviderToolTips(provider, type))
		{
			// Reached only when there is no text and RemoveAll could not be called on a provider.
			// The private tooltip is disposed and dropped, so the next error text creates a fresh
			// one.
			this.DisposeToolTip();
			this._cellToolTip = null;
		}
		// With a provider, the result tells whether the provider accepted the text, and it is
		// false when there was no text. Without a provider, it tells whether a private tooltip now
		// exists.
		if (provider != null)
		{
			return result;
		}
		return this._cellToolTip != null;
	}

	/// <summary>
	/// Reads a property named ToolTip from the configured component by reflection. The value is
	/// returned only if it is a Component. A missing property, another type or no configured
	/// component yields null.
	/// </summary>
	internal Component GetToolTipProvider()
	{
		if (this._toolTip != null)
		{
			PropertyInfo property = this._toolTip.GetType().GetProperty("ToolTip");
			if (property != null)
			{
				return property.GetValue(this._toolTip, null) as Component;
			}
		}
		return null;
	}

	/// <summary>
	/// The private tooltip is created lazily with a 1 ms initial delay. It is written only when its
	/// current text for the grid differs from the requested text.
	/// </summary>
	private void ShowOwnToolTip(string text)
	{
		if (this._cellToolTip == null)
		{
			this._cellToolTip = new ToolTip();
			this._cellToolTip.InitialDelay = 1;
		}
		if (this._cellToolTip != null && text != this._cellToolTip.GetToolTip(this._fg))
		{
			this._cellToolTip.SetToolTip(this._fg, text);
		}
	}

	/// <summary>
	/// Looks up GetToolTip(Control) and SetToolTip(Control, string) on the provider's runtime type.
	/// It returns true whenever both exist, even when nothing is written, because the text is set
	/// only when the current tooltip is non-null and different.
	/// </summary>
	internal bool TrySetProviderToolTip(string text, Component provider, Type type)
	{
		if (provider != null && type != null)
		{
			MethodInfo getMethod = type.GetMethod("GetToolTip", new Type[]
			{
				typeof(Control)
			});
			MethodInfo setMethod = type.GetMethod("SetToolTip", new Type[]
			{
				typeof(Control),
				typeof(string)
			});
			if (getMethod != null && setMethod != null)
			{
				object current = getMethod.Invoke(provider, new object[]
				{
					this._fg
				});
				if (current != null && text != current.ToString())
				{
					setMethod.Invoke(provider, new object[]
					{
						this._fg,
						text
					});
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Invokes the provider's method named RemoveAll with no arguments. Returns false when there is
	/// no provider or no such method, so the caller can fall back to the private tooltip.
	/// </summary>
	internal bool TryClearProviderToolTips(Component provider, Type type)
	{
		if (provider != null && type != null)
		{
			MethodInfo method = type.GetMethod("RemoveAll");
			if (method != null)
			{
				method.Invoke(provider, null);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Handles a single left click in the current state. An event without the left button resets
	/// the state, and multi-click events return false with the state untouched. The HighContrast
	/// hit test stored in _hitTest here is what the click handlers below read, and so do ApplyDrag
	/// and HandleDoubleClick.
	/// </summary>
	internal bool HandleMouseUp(MouseEventArgs e)
	{
		if ((e.Button & MouseButtons.Left) == MouseButtons.None)
		{
			this.ResetDragState();
			return false;
		}
		if (e.Clicks != 1)
		{
			return false;
		}
		if (this._mouseAction == FieldKind.Number)
		{
			this.ResetDragState();
			this._fg.Scrolling.m_b(e);
			return true;
		}
		// A pending grip set by ProcessMouseDown becomes an active drag here: Integer for resize,
		// Currency for freeze.
		this._hitTest = this.GetHitTest(e.X, e.Y, ThemeKind.HighContrast);
		if (this._mouseAction == FieldKind.Integer)
		{
			return this.TryBeginResize(e);
		}
		if (this._mouseAction == FieldKind.Currency)
		{
			return this.TryBeginFreeze(e);
		}
		// Editing is tried first, and only when _resizePreStop holds no pending index. The order
		// after that is outline, detail-row glyph, header icons and header presses, then
		// selection, and the first handler that succeeds ends the chain.
		if (this._resizePreStop.X < 0 && this._resizePreStop.Y < 0 && this.TryStartEdit(false))
		{
			return true;
		}
		if (this.HandleOutlineClick(e))
		{
			return true;
		}
		if (this.CheckedHitRowGlyphButton(e))
		{
			return true;
		}
		if (this.HandleHitClick(e))
		{
			return true;
		}
		// A successful selection still reports false while RequestedScrollPosition.j is set.
		return this.HandleCellSelection(e) && !this._fg.RequestedScrollPosition.j;
	}

	/// <summary>
	/// Fires the cancellable before-resize event for the pending column or row. If it is not
	/// cancelled, the handler enters the Decimal state and draws the first line, which also sets
	/// the drag bounds. A column is tried first, and the row branch runs only when there is no
	/// pending column or its event was cancelled.
	/// </summary>
	internal bool TryBeginResize(MouseEventArgs e)
	{
		if (this._resizePreStop.X > -1)
		{
			RowColEventArgs e2 = new RowColEventArgs(-1, this._resizePreStop.X);
			this._fg.OnBeforeResizeColumn(e2);
			if (!e2.Cancel)
			{
				this._mouseAction = FieldKind.Decimal;
				this.SetNewColWidth(e, true);
				return true;
			}
		}
		if (this._resizePreStop.Y > -1)
		{
			RowColEventArgs e3 = new RowColEventArgs(this._resizePreStop.Y, -1);
			this._fg.OnBeforeResizeRow(e3);
			if (!e3.Cancel)
			{
				this._mouseAction = FieldKind.Decimal;
				this.SetNewRowHeight(e, true);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Follows the same pattern as TryBeginResize, but the event carries the current Frozen count
	/// instead of the grip index. The Percent state then follows the pointer through SetNewFreeze
	/// or SetNewRowFreeze.
	/// </summary>
	internal bool TryBeginFreeze(MouseEventArgs e)
	{
		if (this._resizePreStop.X > -1)
		{
			RowColEventArgs e2 = new RowColEventArgs(-1, this._fg.Cols.Frozen);
			this._fg.OnBeforeFreezeColumn(e2);
			if (!e2.Cancel)
			{
				this._mouseAction = FieldKind.Percent;
				this.SetNewFreeze(e, true);
				return true;
			}
		}
		if (this._resizePreStop.Y > -1)
		{
			RowColEventArgs e3 = new RowColEventArgs(this._fg.Rows.Frozen, -1);
			this._fg.OnBeforeFreezeRow(e3);
			if (!e3.Cancel)
			{
				this._mouseAction = FieldKind.Percent;
				this.SetNewRowFreeze(e, true);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Acts on the stored hit type and needs a valid row and column. Cases that break out of the
	/// switch return false.
	/// </summary>
	internal bool HandleHitClick(MouseEventArgs e)
	{
		if (this._hitTest.Column < 0 || this._hitTest.Row < 0)
		{
			return false;
		}
		switch (this._hitTest.Type)
		{
		case HitTestTypeEnum.FilterIcon:
			this.ResetDragState();
			this._fg.filters.m_c(this._hitTest);
			return true;
		case HitTestTypeEnum.PinIcon:
		{
			this.ResetDragState();
			int column = this._hitTest.Column;
			// SingleColumn pins or unpins only the clicked column and keeps pinned columns
			// together after the fixed ones. With 1 fixed and 2 frozen columns, pinning column 6
			// moves it to index 3 and Frozen becomes 3. Unpinning first lowers Frozen, then moves
			// the column to the slot just after the remaining frozen columns.
			switch (this._fg.AllowPinning)
			{
			case AllowPinning.SingleColumn:
				if (this._fg.Cols.IsFrozenIndex(column))
				{
					this._fg.Cols.Frozen--;
					this._fg.Cols.Move(column, this._fg.Cols.Fixed + this._fg.Cols.Frozen);
				}
				else
				{
					this._fg.Cols.Move(column, this._fg.Cols.Fixed + this._fg.Cols.Frozen);
					this._fg.Cols.Frozen++;
				}
				return true;
			// ColumnRange freezes every data column up to and including the clicked one, or
			// unfreezes all when that is already the boundary. With 1 fixed column, clicking
			// column 4 sets Frozen to 4, and clicking it again sets Frozen to 0.
			case AllowPinning.ColumnRange:
			{
				int frozen = column - this._fg.Cols.Fixed + 1;
				if (this._fg.Cols.Frozen != frozen)
				{
					this._fg.Cols.Frozen = frozen;
				}
				else
				{
					this._fg.Cols.Frozen = 0;
				}
				return true;
			}
			}
			break;
		}
		// The expression editor opens only for the left button, and the case still returns false
		// after resetting.
		case HitTestTypeEnum.ExpressionIcon:
			this.ResetDragState();
			if (e.Button == MouseButtons.Left)
			{
				this._fg.DataStore.p_c.OpenExpressionEditorForm(this._hitTest.Column);
			}
			break;
		// A click on a data column header becomes a pending action in the Date state, with the
		// column in _resizePreStop.X. The column must be draggable or sortable, and no modifier or
		// only Ctrl may be held. HandleMouseMove turns it into a drag after DragThreshold pixels;
		// otherwise ApplyDrag may sort the column.
		case HitTestTypeEnum.ColumnHeader:
			if (this._hitTest.Column >= this._fg.Cols.Fixed && (this.AllowDraggingExcludeSorting(this._hitTest.Column) || this.AllowSortingOnClick(this._hitTest.Column)) && (Control.ModifierKeys == Keys.None || Control.ModifierKeys == Keys.Control))
			{
				this._mouseAction = FieldKind.Date;
				this._resizePreStop = new Point(this._hitTest.Column, -1);
				this._fg.ShowCell(-1, this._resizePreStop.X);
				return true;
			}
			break;
		// A row header click becomes a pending row drag only when the row may be dragged and no
		// modifier key is held.
		case HitTestTypeEnum.RowHeader:
			if (this.AllowDraggingRows(this._hitTest.Row) && Control.ModifierKeys == Keys.None)
			{
				this._mouseAction = FieldKind.Date;
				this._resizePreStop = new Point(-1, this._hitTest.Row);
				this._fg.ShowCell(this._resizePreStop.Y, -1);
				return true;
			}
			break;
		case HitTestTypeEnum.ColumnPickerIcon:
			this._fg.RefreshPickerTheme(null);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the outline level whose bar button contains the point, or -1. It requires m_i to be
	/// non-zero for the column, an unlocked row in range, the ButtonBar or Columns tree flag, at
	/// least one fixed row, a cell rectangle starting at Y &lt;= 0, and a point not below the last
	/// row. Levels 0 through MaxChangedLevel+1 are tried in order, so MaxChangedLevel 2 means four
	/// buttons are checked.
	/// </summary>
	internal int GetOutlineBarLevel(int x, int y, int row, int col)
	{
		GridTree tree = this._fg.DataStore.p_a;
		if (tree.m_i(col) == 0)
		{
			return -1;
		}
		RowCollection rows = this._fg.Rows;
		if (rows == null)
		{
			return -1;
		}
		if (row < 0 || rows.Count <= row)
		{
			return -1;
		}
		Row gridRow = rows[row];
		if (gridRow == null || gridRow.IsLocked)
		{
			return -1;
		}
		if ((!tree.m_b(TreeStyleFlags.ButtonBar) && !tree.m_b(TreeStyleFlags.Columns)) || rows.Fixed == 0)
		{
			return -1;
		}
		Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(row, col);
		int maxLevel = rows.MaxChangedLevel;
		if (cellRectDisplay.Y > 0)
		{
			return -1;
		}
		Rectangle lastRect = this._fg.GetCellRectDisplay(rows.Count - 1, col);
		if (lastRect.Y + lastRect.Height < y)
		{
			return -1;
		}
		for (int i = 0; i <= maxLevel + 1; i++)
		{
			if (tree.m_h(cellRectDisplay, i, this._fg.IsRightToLeft).Contains(x, y))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// True when the point lies in the rectangle that Tree.m_g reports for the cell.
	/// </summary>
	internal bool IsOutlineTreeHit(int x, int y, int row, int col)
	{
		return this._fg.Tree.m_g(row, col).Contains(x, y);
	}

	/// <summary>
	/// Uses the top-left cell of the merged range, so a click anywhere in a merged cell reaches the
	/// same outline element. A bar button hit calls Show with that level, unless the tree Style has
	/// the 16 flag set; then the click is consumed with no change.
	/// </summary>
	internal bool HandleOutlineClick(MouseEventArgs e)
	{
		int num = this._hitTest.Row;
		int num2 = this._hitTest.Column;
		C1FlexGrid c1FlexGrid = this._fg as C1FlexGrid;
		if (c1FlexGrid != null && num > -1 && num2 > -1)
		{
			CellRange mergedRange = c1FlexGrid.GetMergedRange(num, num2);
			num = mergedRange.r1;
			num2 = mergedRange.c1;
		}
		int num3 = this.GetOutlineBarLevel(e.X, e.Y, num, num2);
		if (num3 > -1)
		{
			if (((int)this._fg.DataStore.p_a.Style & 16) > 0)
			{
				return true;
			}
			this._fg.DataStore.p_a.Show(num3);
			return true;
		}
		// A tree glyph click toggles the node's Collapsed state. With Shift or Ctrl it calls Show
		// instead, with the node's level, or that level plus one when the node is collapsed; a
		// collapsed level-1 node therefore passes 2.
		if (this.IsOutlineTreeHit(e.X, e.Y, num, num2))
		{
			Node node = this._fg.Rows[num].Node;
			if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) != Keys.None)
			{
				num3 = node.Level;
				if (node.Collapsed)
				{
					num3++;
				}
				this._fg.DataStore.p_a.Show(num3);
			}
			else
			{
				node.Collapsed = !node.Collapsed;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only for the first column when fixed columns exist: a RowWithDetails row draws a glyph that
	/// depends on Collapsed, centred in the cell. A click inside that glyph toggles Collapsed. Left
	/// to right, the glyph's left offset is (cell width - glyph width)/2, which is 7 for a 30-pixel
	/// cell and a 16-pixel glyph.
	/// </summary>
	private bool CheckedHitRowGlyphButton(MouseEventArgs e)
	{
		int num = this._hitTest.Row;
		int num2 = this._hitTest.Column;
		if (num < 0 || num2 < 0)
		{
			return false;
		}
		C1FlexGrid c1FlexGrid = this._fg as C1FlexGrid;
		Row row = c1FlexGrid.Rows[num];
		if (c1FlexGrid != null && num2 == 0 && c1FlexGrid.Cols.Fixed > 0)
		{
			Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(num, num2);
			RowWithDetails rowWithDetails = row as RowWithDetails;
			if (rowWithDetails != null)
			{
				GlyphEnum id = (GlyphEnum)(rowWithDetails.Collapsed ? 14 : 13);
				Image image = this._fg.Glyphs[id, this._fg.IconsStyle];
				Rectangle rectangle = Rectangle.Empty;
				if (this._fg.IsRightToLeft)
				{
					rectangle = new Rectangle(cellRectDisplay.Right - image.Width - (cellRectDisplay.Width - image.Width) / 2, cellRectDisplay.Y + (cellRectDisplay.Height - image.Height) / 2, image.Width, image.Height);
				}
				else
				{
					rectangle = new Rectangle((cellRectDisplay.Width - image.Width) / 2, cellRectDisplay.Y + (cellRectDisplay.Height - image.Height) / 2, image.Width, image.Height);
				}
				if (rectangle.Contains(e.Location))
				{
					rowWithDetails.Collapsed = !rowWithDetails.Collapsed;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Outside design mode, and unless DataStore.aa is set, selection needs both focus and mouse
	/// capture. A click on a fixed row or column first widens the range to all data rows or
	/// columns, or to -1 when there are none, and the selection mode then narrows it again.
	/// </summary>
	internal bool HandleCellSelection(MouseEventArgs e)
	{
		if (!this._fg.IsInDesignMode() && !this._fg.DataStore.aa)
		{
			if (!this._fg.Focused)
			{
				return false;
			}
			if (!this._fg.Capture)
			{
				return false;
			}
		}
		CellRange cellRange = new CellRange(this._fg.DataStore, this._hitTest.Row, this._hitTest.Column);
		if (cellRange.r1 < 0 || cellRange.c1 < 0)
		{
			return false;
		}
		bool shift = (Control.ModifierKeys & Keys.Shift) != Keys.None;
		bool control = (Control.ModifierKeys & Keys.Control) != Keys.None;
		bool fixedRow = this._fg.Rows.IsFixedIndex(cellRange.r1);
		bool fixedCol = this._fg.Cols.IsFixedIndex(cellRange.c1);
		if (fixedRow)
		{
			cellRange.r1 = this._fg.Rows.Fixed;
			cellRange.r2 = this._fg.Rows.Count - 1;
			if (cellRange.r1 > cellRange.r2)
			{
				cellRange.r1 = cellRange.r2 = -1;
			}
		}
		if (fixedCol)
		{
			cellRange.c1 = this._fg.Cols.Fixed;
			cellRange.c2 = this._fg.Cols.Count - 1;
			if (cellRange.c1 > cellRange.c2)
			{
				cellRange.c1 = cellRange.c2 = -1;
			}
		}
		// A click in frozen cells that are not fixed sets flags that make ExtendSelectionToMouse
		// use its first GetCellAt lookup while the pointer stays in frozen cells.
		this._selChangeCols = !fixedCol && this._fg.Cols.IsFrozenIndex(this._hitTest.Column);
		this._selChangeRows = !fixedRow && this._fg.Rows.IsFrozenIndex(this._hitTest.Row);
		// row and col fall back to the hit cell when the grid has no current cell. A header click
		// is collapsed onto them.
		int row = (this._fg.Row >= 0) ? this._fg.Row : this._hitTest.Row;
		int col = (this._fg.Col >= 0) ? this._fg.Col : this._hitTest.Column;
		switch (this._fg.SelectionMode)
		{
		// In cell modes a header click selects only the current row or column position. Shift
		// passes the range to RequestedScrollPosition.m_y, and a click without Ctrl calls m_aa.
		case SelectionModeEnum.Cell:
		case SelectionModeEnum.CellRange:
		case SelectionModeEnum.MultiRange:
			if (fixedRow)
			{
				cellRange.r1 = cellRange.r2 = row;
			}
			if (fixedCol)
			{
				cellRange.c1 = cellRange.c2 = col;
			}
			if (shift)
			{
				this._fg.RequestedScrollPosition.m_y(cellRange);
			}
			else if (!control)
			{
				this._fg.RequestedScrollPosition.m_aa();
			}
			break;
		// Row modes ignore clicks on column headers and turn a row header click into that row at
		// the current column.
		case SelectionModeEnum.Row:
		case SelectionModeEnum.RowRange:
		case SelectionModeEnum.ListBox:
			if (fixedRow)
			{
				return false;
			}
			if (fixedCol)
			{
				cellRange.c1 = cellRange.c2 = col;
			}
			break;
		// Column modes mirror the row modes: row header clicks are ignored, and a column header
		// click takes the current row.
		case SelectionModeEnum.Column:
		case SelectionModeEnum.ColumnRange:
			if (fixedCol)
			{
				return false;
			}
			if (fixedRow)
			{
				cellRange.r1 = cellRange.r2 = row;
			}
			break;
		// Default mode selects the whole data area when the fixed corner is clicked. Select is
		// called again if the grid's selection differs afterwards.
		case SelectionModeEnum.Default:
			if (fixedRow && fixedCol)
			{
				if (cellRange.IsValid)
				{
					this._fg.Select(cellRange, false);
					if (!object.Equals(this._fg.Selection, cellRange))
					{
						this._fg.Select(cellRange, false);
					}
				}
				return true;
			}
			break;
		}
		// A Ctrl-click in ListBox mode toggles the clicked row. _orgRows keeps the selected rows
		// as they were, and _rowWasSelected holds the opposite of the row's state. SelectRange
		// applies that state now and again during the drag in the Reference state.
		if (control && this._fg.SelectionMode == SelectionModeEnum.ListBox && !this._fg.RequestedScrollPosition.j)
		{
			this._mouseAction = FieldKind.Reference;
			this._orgRows = this._fg.Rows.Selected;
			this._rowWasSelected = !this._fg.Rows[this._hitTest.Row].Selected;
			this._fg.SelectRange(this._hitTest.Row, this._fg.Col, this._rowWasSelected, null);
			return true;
		}
		// The state chosen here decides how ExtendSelectionToMouse grows the selection. DateTime
		// is used for cells, Binary after a fixed-row click to extend across columns, Enumeration
		// after a fixed-column click to extend across rows, and idle for the fixed corner.
		this._mouseAction = FieldKind.DateTime;
		if (fixedRow)
		{
			this._mouseAction = FieldKind.Binary;
		}
		if (fixedCol)
		{
			this._mouseAction = FieldKind.Enumeration;
		}
		if (fixedRow && fixedCol)
		{
			this._mouseAction = FieldKind.Text;
		}
		// With no data rows or no data columns, that side becomes -1, which makes the range
		// invalid so nothing is selected.
		if (this._fg.Rows.Count == this._fg.Rows.Fixed)
		{
			cellRange.r1 = cellRange.r2 = -1;
		}
		if (this._fg.Cols.Count == this._fg.Cols.Fixed)
		{
			cellRange.c1 = cellRange.c2 = -1;
		}
		// Shift extends from the existing anchor when m_j allows it. Otherwise the range is
		// selected, and selected once more if the grid's selection does not match and none of the
		// listed grid flags is set.
		if (shift && this._fg.RequestedScrollPosition.m_j())
		{
			this.ExtendSelectionToMouse(e);
		}
		else if (cellRange.IsValid)
		{
			this._fg.Select(cellRange, false);
			if (!object.Equals(this._fg.Selection, cellRange) && cellRange.IsValid && !this._fg.RequestedScrollPosition.j && !this._fg.selChangedBeforeEvent && !this._fg.IsAutoSizing && !this._fg.isHovering && !this._fg.isResizing2 && !this._fg.enterCellChanged)
			{
				this._fg.Select(cellRange, false);
			}
		}
		return true;
	}

	/// <summary>
	/// Stops auto-scroll on every move and then dispatches on the state. Without the left button it
	/// returns false.
	/// </summary>
	internal bool HandleMouseMove(MouseEventArgs e)
	{
		this._autoScrollTimer.Enabled = false;
		if ((e.Button & MouseButtons.Left) == MouseButtons.None)
		{
			return false;
		}
		// An active resize or freeze only moves the drag line here; the grid itself changes in
		// ApplyDrag.
		if (this._mouseAction == FieldKind.Decimal)
		{
			if (this._resizePreStop.X > -1)
			{
				this.SetNewColWidth(e, false);
			}
			if (this._resizePreStop.Y > -1)
			{
				this.SetNewRowHeight(e, false);
			}
			return true;
		}
		if (this._mouseAction == FieldKind.Percent)
		{
			if (this._resizePreStop.X > -1)
			{
				this.SetNewFreeze(e, false);
			}
			if (this._resizePreStop.Y > -1)
			{
				this.SetNewRowFreeze(e, false);
			}
			return true;
		}
		// During a column drag, a pointer within 3 pixels of the left or right edge of _dragRect
		// scrolls one step that way. DoScroll switches the state to Date when it scrolls, so the
		// recursive call restarts the drag feedback instead of scrolling again. When nothing
		// scrolls, only the drop line moves.
		if (this._mouseAction == FieldKind.Time && this._resizePreStop.X >= 0)
		{
			int num = 0;
			if (this._dragRect.Right - e.X < 3)
			{
				num = 1;
			}
			if (e.X - this._dragRect.Left < 3)
			{
				num = -1;
			}
			if (num != 0 && this.DoScroll(num, 0))
			{
				return this.HandleMouseMove(e);
			}
			this.ShowColumnDragFeedback(e, false);
			return true;
		}
		// Rows follow the same rule against the top and bottom edges.
		if (this._mouseAction == FieldKind.Time && this._resizePreStop.Y >= 0)
		{
			int num2 = 0;
			if (this._dragRect.Bottom - e.Y < 3)
			{
				num2 = 1;
			}
			if (e.Y - this._dragRect.Top < 3)
			{
				num2 = -1;
			}
			if (num2 != 0 && this.DoScroll(0, num2))
			{
				return this.HandleMouseMove(e);
			}
			this.ShowRowDragFeedback(e, false);
			return true;
		}
		// A pending header action becomes a drag once the pointer is more than DragThreshold
		// pixels from the press point along the drag axis. A press at x=200 starts a column drag
		// at x=211 or at x=189. _dragRect is captured at that moment for the edge test above.
		if (this._mouseAction == FieldKind.Date)
		{
			if (this._resizePreStop.X >= this._fg.Cols.Fixed && this.AllowDraggingExcludeSorting(this._resizePreStop.X) && Math.Abs(e.X - this._hitTest.X) > DragThreshold)
			{
				this._dragRect = this._fg.GetScrollableRectangle(false);
				this.ShowColumnDragFeedback(e, true);
				return true;
			}
			if (this._resizePreStop.Y >= this._fg.Rows.Fixed && this.AllowDraggingRows(this._resizePreStop.Y) && Math.Abs(e.Y - this._hitTest.Y) > DragThreshold)
			{
				this._dragRect = this._fg.GetScrollableRectangle(false);
				this.ShowRowDragFeedback(e, true);
				return true;
			}
		}
		// The selection states extend the selection and keep the timer running, so
		// OnAutoScrollTick carries on while the pointer is outside the grid.
		if (this.ExtendSelectionToMouse(e))
		{
			this._autoScrollTimer.Enabled = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Maps the pointer to a target cell and grows the selection according to _mouseAction. The two
	/// GetCellAt lookups differ in their third argument. The first is used only on an axis whose
	/// drag began in frozen cells, and once the target leaves frozen cells that axis uses the
	/// second lookup for the rest of the drag.
	/// </summary>
	internal bool ExtendSelectionToMouse(MouseEventArgs e)
	{
		RowCollection rows = this._fg.Rows;
		ColumnCollection cols = this._fg.Cols;
		Point point = this._fg.GetCellAt(e.X, e.Y, true, true);
		Point point2 = this._fg.GetCellAt(e.X, e.Y, false, true);
		Point point3 = default(Point);
		point3.X = (this._selChangeCols ? point.X : point2.X);
		point3.Y = (this._selChangeRows ? point.Y : point2.Y);
		if (this._selChangeCols && !cols.IsFrozenIndex(point3.X))
		{
			this._selChangeCols = false;
		}
		if (this._selChangeRows && !rows.IsFrozenIndex(point3.Y))
		{
			this._selChangeRows = false;
		}
		// Indices below -1 are replaced by the last sized column or row from FindLastSized.
		if (point3.X < -1)
		{
			point3.X = cols.FindLastSized();
		}
		if (point3.Y < -1)
		{
			point3.Y = rows.FindLastSized();
		}
		// A target in the fixed rows or columns moves to the first visible data row or column,
		// stopping at the last index even if that one is hidden. With 1 fixed row and row 1
		// hidden, the target becomes row 2.
		if (point3.Y < rows.Fixed && rows.Count > rows.Fixed)
		{
			point3.Y = rows.Fixed;
			while (point3.Y < rows.Count - 1 && !rows[point3.Y].IsVisible)
			{
				point3.Y++;
			}
		}
		if (point3.X < cols.Fixed && cols.Count > cols.Fixed)
		{
			point3.X = cols.Fixed;
			while (point3.X < cols.Count - 1 && !cols[point3.X].IsVisible)
			{
				point3.X++;
			}
		}
		// m_j decides whether to extend from the existing anchor or to select the target cell
		// alone.
		bool flag = this._fg.RequestedScrollPosition.m_j();
		switch (this._mouseAction)
		{
		// In MultiRange mode, Shift passes the target to m_z, and a drag without Ctrl calls m_aa
		// before the selection moves.
		case FieldKind.DateTime:
		case FieldKind.Boolean:
			if (this._fg.SelectionMode == SelectionModeEnum.MultiRange)
			{
				if ((Control.ModifierKeys & Keys.Shift) != Keys.None)
				{
					this._fg.RequestedScrollPosition.m_z(point3.Y, point3.X);
				}
				else if ((Control.ModifierKeys & Keys.Control) == Keys.None)
				{
					this._fg.RequestedScrollPosition.m_aa();
				}
			}
			if (flag)
			{
				this._fg.ExtendSelectionToPoint(point3, true);
			}
			else
			{
				this._fg.SelectPoint(point3, true);
			}
			return true;
		// A Ctrl-drag in ListBox mode applies the stored row state over the dragged rows, with
		// _orgRows as the starting snapshot.
		case FieldKind.Reference:
			this._fg.SelectRange(point3.Y, point3.X, this._rowWasSelected, this._orgRows);
			return true;
		// Enumeration moves only the row end of the selection, keeps ColSel or the current column,
		// and scrolls that row into view. Binary below is the column counterpart.
		case FieldKind.Enumeration:
			if (flag)
			{
				this._fg.ExtendSelectionTo(point3.Y, this._fg.ColSel, false);
			}
			else
			{
				this._fg.Select(point3.Y, this._fg.Col, true);
			}
			this._fg.ShowCell(this._fg.RowSel, -1);
			return true;
		case FieldKind.Binary:
			if (flag)
			{
				this._fg.ExtendSelectionTo(this._fg.RowSel, point3.X, false);
			}
			else
			{
				this._fg.Select(this._fg.Row, point3.X, true);
			}
			this._fg.ShowCell(-1, this._fg.ColSel);
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Commits whatever the current state started. Each committing branch resets the state, and
	/// without the left button nothing happens. Returns true when something was committed, sorted
	/// or selected.
	/// </summary>
	internal bool ApplyDrag(MouseEventArgs e)
	{
		if ((e.Button & MouseButtons.Left) == MouseButtons.None)
		{
			return false;
		}
		// A column resize commits only when the pointer moved in X. The delta is taken along Y in
		// a transposed grid and mirrored right to left. With WidthDisplay 80 and a press at x=100,
		// release at x=130 gives 110, or 50 right to left, and a result below 1 becomes 1.
		if (this._mouseAction == FieldKind.Decimal && this._resizePreStop.X > -1 && e.X != this._hitTest.X)
		{
			RowColEventArgs e2 = new RowColEventArgs(-1, this._resizePreStop.X);
			int num;
			if (this._fg.Transposed)
			{
				num = e.Y - this._hitTest.Y;
			}
			else
			{
				num = (this._fg.IsRightToLeft ? (this._hitTest.X - e.X) : (e.X - this._hitTest.X));
			}
			int val = this._fg.Cols[this._resizePreStop.X].WidthDisplay + num;
			if (val < 1)
			{
				val = 1;
			}
			// Uniform resizing sets DefaultSize and passes -1 to SetColumnWidth instead of a
			// width.
			if (this.IsTotalResizing(this._fg.AllowResizing))
			{
				this._fg.Cols.DefaultSize = val;
				this.SetColumnWidth(this._resizePreStop.X, -1);
			}
			else
			{
				this.SetColumnWidth(this._resizePreStop.X, val);
			}
			// The state is reset and the grid invalidated before the after-event fires.
			this.ResetDragStateAndRedraw(true);
			this._fg.OnAfterResizeColumn(e2);
			return true;
		}
		if (this._mouseAction == FieldKind.Decimal && this._resizePreStop.Y > -1 && e.Y != this._hitTest.Y)
		{
			RowColEventArgs e3 = new RowColEventArgs(this._resizePreStop.Y, -1);
			int num2;
			if (this._fg.Transposed)
			{
				num2 = (this._fg.IsRightToLeft ? (this._hitTest.X - e.X) : (e.X - this._hitTest.X));
			}
			else
			{
				// For footer rows the delta is inverted, so dragging upward makes the row taller:
				// press at y=300, release at y=290 gives +10.
				num2 = (this._isDownOnFooter ? (this._hitTest.Y - e.Y) : (e.Y - this._hitTest.Y));
			}
			int val2 = this._fg.Rows[this._resizePreStop.Y].HeightDisplay + num2;
			if (val2 < 1)
			{
				val2 = 1;
			}
			if (this.IsTotalResizing(this._fg.AllowResizing))
			{
				this._fg.Rows.DefaultSize = val2;
				this.SetRowHeight(this._resizePreStop.Y, -1);
			}
			else
			{
				this.SetRowHeight(this._resizePreStop.Y, val2);
			}
			this.ResetDragStateAndRedraw(true);
			this._fg.OnAfterResizeRow(e3);
			return true;
		}
		// _newFreeze is an absolute column index from GetColumnDropIndex, so Frozen becomes that
		// index minus the fixed count. With 1 fixed column and a drop index of 4, Frozen becomes
		// 3.
		if (this._mouseAction == FieldKind.Percent && this._resizePreStop.X > -1)
		{
			this._fg.Cols.Frozen = this._newFreeze - this._fg.Cols.Fixed;
			RowColEventArgs e4 = new RowColEventArgs(-1, this._fg.Cols.Frozen);
			this.ResetDragStateAndRedraw(true);
			this._fg.OnAfterFreezeColumn(e4);
			return true;
		}
		if (this._mouseAction == FieldKind.Percent && this._resizePreStop.Y > -1)
		{
			this._fg.Rows.Frozen = this._newFreeze - this._fg.Rows.Fixed;
			RowColEventArgs e5 = new RowColEventArgs(this._fg.Rows.Frozen, -1);
			this.ResetDragStateAndRedraw(true);
			this._fg.OnAfterFreezeRow(e5);
			return true;
		}
		// Dropping a column at its own index or just after it changes nothing. A later drop index
		// is lowered by one, because the column leaves its slot first: column 2 dropped at index 5
		// moves to 4. The before-event may cancel the move, and it carries the hit row only when
		// DataRefresh.p_b and kvs accept the cell.
		if (this._mouseAction == FieldKind.Time && this._resizePreStop.X > -1)
		{
			int num3 = this._resizePreStop.X;
			int newFreeze = this._newFreeze;
			if (newFreeze != num3 && newFreeze != num3 + 1)
			{
				if (newFreeze > num3)
				{
					newFreeze--;
				}
				int num4 = -1;
				if (this._fg.DataRefresh.p_b && this._fg.DataRefresh.kvs(this._hitTest.Row, num3))
				{
					num4 = this._hitTest.Row;
				}
				DragRowColEventArgs e6 = new DragRowColEventArgs(num4, num3, newFreeze);
				this._fg.OnBeforeDragColumn(e6);
				if (!e6.Cancel)
				{
					this._fg.Cols.Move(e6.Col, e6.Position);
					this._fg.OnAfterDragColumn(e6);
				}
			}
			this.ResetDragStateAndRedraw(true);
			return true;
		}
		// Row moves follow the same index rule, and the moved row is then made current.
		if (this._mouseAction == FieldKind.Time && this._resizePreStop.Y > -1)
		{
			int num5 = this._resizePreStop.Y;
			int newFreeze2 = this._newFreeze;
			if (newFreeze2 != num5 && newFreeze2 != num5 + 1)
			{
				if (newFreeze2 > num5)
				{
					newFreeze2--;
				}
				DragRowColEventArgs e7 = new DragRowColEventArgs(num5, -1, newFreeze2);
				this._fg.OnBeforeDragRow(e7);
				if (!e7.Cancel)
				{
					this._fg.Rows.Move(e7.Row, e7.Position);
					if (this._fg.Row != newFreeze2)
					{
						this._fg.Row = newFreeze2;
					}
					this._fg.OnAfterDragRow(e7);
				}
			}
			this.ResetDragStateAndRedraw(true);
			return true;
		}
		// Outside design mode, a pending header click released over the same column sorts it. The
		// column is first mapped through DataRefresh.m_t, and SortColumn2 receives whether Ctrl
		// alone is held. Rows above DataRefresh.p_e consume the click while p_b is set, and m_i
		// must accept the cell.
		if (this._mouseAction == FieldKind.Date && !this._fg.IsInDesignMode())
		{
			Point point = this._fg.GetCellFromPoint(e.X, e.Y);
			int row = point.Y;
			int col = point.X;
			if (this._resizePreStop.X == col)
			{
				col = this._fg.DataRefresh.m_t(row, col);
				if (this.AllowSortingOnClick(col))
				{
					if (this._fg.DataRefresh.p_b && row < this._fg.DataRefresh.p_e)
					{
						return true;
					}
					if (this._fg.DataStore.m_i(row, col))
					{
						this._fg.SortColumn2(col, Control.ModifierKeys == Keys.Control);
						this.ResetDragState();
						return true;
					}
				}
			}
		}
		// Ending a cell selection scrolls the end cell of m_m's range into view unless j is set.
		// In MultiRange mode, m_w is called when Shift is not held.
		if (this._mouseAction == FieldKind.DateTime || this._mouseAction == FieldKind.Boolean)
		{
			if (!this._fg.RequestedScrollPosition.j)
			{
				CellRange cellRange = this._fg.RequestedScrollPosition.m_m();
				this._fg.ShowCell(cellRange.r2, cellRange.c2);
			}
			if (this._fg.RequestedScrollPosition.p_a == SelectionModeEnum.MultiRange && (Control.ModifierKeys & Keys.Shift) == Keys.None)
			{
				this._fg.RequestedScrollPosition.m_w();
			}
			this.ResetDragState();
			return true;
		}
		// A header press that never became a drag or a sort is treated as a selection click at
		// this point.
		if (this._mouseAction == FieldKind.Date)
		{
			this.HandleCellSelection(e);
			this.ResetDragState();
			return true;
		}
		this.ResetDragState();
		return false;
	}

	/// <summary>
	/// When the effective selection covers every data column and contains the row, every selected
	/// row gets the height; otherwise only the given row does. With 1 fixed column, 6 columns and
	/// columns 1 to 5 of rows 3 to 7 selected, resizing row 5 resizes rows 3 through 7.
	/// </summary>
	internal void SetRowHeight(int colOrRow, int newSize)
	{
		CellRange cellRange = this.ReturnMissedCells(false);
		if (cellRange.c1 == this._fg.Cols.Fixed && cellRange.c2 == this._fg.Cols.Count - 1 && cellRange.ContainsRow(colOrRow))
		{
			colOrRow = cellRange.r1;
			while (colOrRow <= cellRange.r2)
			{
				this._fg.Rows[colOrRow].Height = newSize;
				colOrRow++;
			}
			return;
		}
		this._fg.Rows[colOrRow].Height = newSize;
	}

	/// <summary>
	/// Column counterpart: the width goes to every selected column when the selection spans all
	/// data rows.
	/// </summary>
	internal void SetColumnWidth(int colOrRow, int newSize)
	{
		CellRange cellRange = this.ReturnMissedCells(true);
		if (cellRange.r1 == this._fg.Rows.Fixed && cellRange.r2 == this._fg.Rows.Count - 1 && cellRange.ContainsCol(colOrRow))
		{
			colOrRow = cellRange.c1;
			while (colOrRow <= cellRange.c2)
			{
				this._fg.Cols[colOrRow].Width = newSize;
				colOrRow++;
			}
			return;
		}
		this._fg.Cols[colOrRow].Width = newSize;
	}

	/// <summary>
	/// A double click on a grip autosizes rather than resizes, and the grip is found again at the
	/// event point. The stored _hitTest type decides the branch.
	/// </summary>
	internal bool HandleDoubleClick(MouseEventArgs e)
	{
		if (this._hitTest.Type == HitTestTypeEnum.ColumnResize)
		{
			this.ResetDragState();
			int num = this.HitResizeCol(e.X, e.Y);
			if (num > -1)
			{
				CellRange cellRange = this.ReturnMissedCells(true);
				// A column inside a full-height selection autosizes every selected column from
				// LeftCol to RightCol.
				if (cellRange.ContainsCol(num) && cellRange.r1 == this._fg.Rows.Fixed && cellRange.r2 == this._fg.Rows.Count - 1)
				{
					CellRange selection = this._fg.Selection;
					this.AutoSizeStopIndex(selection.LeftCol, selection.RightCol);
				}
				else
				{
					this.AutoSizeStopIndex(num, num);
				}
			}
			return true;
		}
		if (this._hitTest.Type == HitTestTypeEnum.RowResize)
		{
			this.ResetDragState();
			int num2 = this.HitResizeRow(e.X, e.Y);
			if (num2 > -1)
			{
				CellRange cellRange2 = this.ReturnMissedCells(false);
				SelectionModeEnum selectionMode = this._fg.SelectionMode;
				// Row selection modes count as spanning all columns for the check below.
				if (selectionMode == SelectionModeEnum.Row || selectionMode == SelectionModeEnum.RowRange || selectionMode == SelectionModeEnum.ListBox)
				{
					cellRange2.c1 = this._fg.Cols.Fixed;
					cellRange2.c2 = this._fg.Cols.Count - 1;
				}
				if (cellRange2.ContainsRow(num2) && cellRange2.c1 == this._fg.Cols.Fixed && cellRange2.c2 == this._fg.Cols.Count - 1)
				{
					// In ListBox mode the selected rows may be scattered, so each selected row is
					// autosized on its own between BeginUpdate and EndUpdate.
					if (this._fg.SelectionMode == SelectionModeEnum.ListBox)
					{
						this._fg.BeginUpdate();
						for (int i = 0; i < this._fg.Rows.Count; i++)
						{
							if (this._fg.Rows[i].Selected)
							{
								this.AutoSizeStopRowSameSize(i, i);
							}
						}
						this._fg.EndUpdate();
					}
					else
					{
						CellRange selection2 = this._fg.Selection;
						this.AutoSizeStopRowSameSize(selection2.TopRow, selection2.BottomRow);
					}
				}
				else
				{
					this.AutoSizeStopRowSameSize(num2, num2);
				}
			}
			return true;
		}
		// A double click on a cell or an edit button forces editing.
		if (this._hitTest.Type == HitTestTypeEnum.Cell || this._hitTest.Type == HitTestTypeEnum.EditButton)
		{
			if (this.TryStartEdit(true))
			{
				return true;
			}
		}
		this.ResetDragState();
		return false;
	}

	/// <summary>
	/// Returns the selection widened for the selection mode. Row modes cover all data columns when
	/// rows are checked, and column modes cover all data rows when columns are checked, so
	/// whole-row or whole-column selections pass the span checks in SetRowHeight, SetColumnWidth
	/// and HandleDoubleClick.
	/// </summary>
	private CellRange ReturnMissedCells(bool IsCol)
	{
		CellRange selection = this._fg.Selection;
		switch (this._fg.SelectionMode)
		{
		case SelectionModeEnum.Row:
		case SelectionModeEnum.RowRange:
		case SelectionModeEnum.ListBox:
			if (!IsCol)
			{
				selection.c1 = this._fg.Cols.Fixed;
				selection.c2 = this._fg.Cols.Count - 1;
			}
			break;
		case SelectionModeEnum.Column:
		case SelectionModeEnum.ColumnRange:
			if (IsCol)
			{
				selection.r1 = this._fg.Rows.Fixed;
				selection.r2 = this._fg.Rows.Count - 1;
			}
			break;
		}
		return selection;
	}

	/// <summary>
	/// Autosizes each column from start to end inclusive, each behind its own cancellable
	/// before-event. In uniform mode the new width becomes DefaultSize and is spread through
	/// SetColumnWidth(-1). The after-resize event fires once per column.
	/// </summary>
	private void AutoSizeStopIndex(int start, int end)
	{
		for (int i = start; i <= end; i++)
		{
			RowColEventArgs e = new RowColEventArgs(-1, i);
			this._fg.OnBeforeAutosizeColumn(e);
			if (!e.Cancel)
			{
				this._fg.AutoSizeCol(i);
				if (this.IsTotalResizing(this._fg.AllowResizing))
				{
					this._fg.Cols.DefaultSize = this._fg.Cols[i].WidthDisplay;
					this.SetColumnWidth(i, -1);
				}
				this._fg.OnAfterResizeColumn(e);
			}
		}
	}

	/// <summary>
	/// Row counterpart of AutoSizeStopIndex, using HeightDisplay, Rows.DefaultSize and
	/// SetRowHeight.
	/// </summary>
	private void AutoSizeStopRowSameSize(int start, int end)
	{
		for (int i = start; i <= end; i++)
		{
			RowColEventArgs e = new RowColEventArgs(i, -1);
			this._fg.OnBeforeAutosizeRow(e);
			if (!e.Cancel)
			{
				this._fg.AutoSizeRow(i);
				if (this.IsTotalResizing(this._fg.AllowResizing))
				{
					this._fg.Rows.DefaultSize = this._fg.Rows[i].HeightDisplay;
					this.SetRowHeight(i, -1);
				}
				this._fg.OnAfterResizeRow(e);
			}
		}
	}

	internal void ResetDragState()
	{
		this.ResetDragStateAndRedraw(false);
	}

	/// <summary>
	/// Returns the handler to idle. It removes the drag line, restores the Blank cursor, stops the
	/// timer, clears the pending index and the ListBox snapshot, and invalidates the grid when
	/// refresh is true.
	/// </summary>
	internal void ResetDragStateAndRedraw(bool refresh)
	{
		this._draggingLine.Clear();
		this._fg.ApplyCursorKind(PageKind.Blank);
		this._mouseAction = FieldKind.Text;
		this._autoScrollTimer.Enabled = false;
		this._resizePreStop.X = (this._resizePreStop.Y = -1);
		this._orgRows = null;
		if (refresh)
		{
			this._fg.Invalidate();
		}
	}

	/// <summary>
	/// Only the resize, freeze, pending-header and drag states are cancelled; selection and other
	/// states keep running.
	/// </summary>
	internal void CancelDragState()
	{
		switch (this._mouseAction)
		{
		case FieldKind.Decimal:
			this.ResetDragState();
			return;
		case FieldKind.Percent:
			this.ResetDragState();
			return;
		case FieldKind.Date:
			this.ResetDragState();
			return;
		case FieldKind.Time:
			this.ResetDragState();
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Resolves the merged range first. The column used is c2 when the range's c field is
	/// SortMode.Unsorted, and c1 otherwise.
	/// </summary>
	internal bool TryStartEdit(bool force)
	{
		int num = this._hitTest.Row;
		int num2 = this._hitTest.Column;
		C1FlexGrid c1FlexGrid = this._fg as C1FlexGrid;
		if (c1FlexGrid != null && num > -1 && num2 > -1)
		{
			CellRange mergedRange = c1FlexGrid.GetMergedRange(num, num2);
			num = mergedRange.r1;
			num2 = (mergedRange.c == SortMode.Unsorted) ? mergedRange.c2 : mergedRange.c1;
		}
		// Editing is refused when DataStore.m_f is true or the grid declines it.
		if (this._fg.DataStore.m_f(num, num2) || !this._fg.CanBeginEdit(num, num2))
		{
			return false;
		}
		ItemState cellType = this._fg.CellEditorHelper.m_e(num, num2);
		// Cells other than checkboxes are refused when m_i is true, and without force they also
		// need ShouldShowButtons. Checkbox cells need the click to land on the checkbox itself.
		if (cellType != ItemState.Cancelled)
		{
			if (this._fg.DataStore.m_i(num, num2))
			{
				return false;
			}
			if (!force && !this._fg.ShouldShowButtons(num, num2, cellType))
			{
				return false;
			}
		}
		if (cellType == ItemState.Cancelled && this._hitTest.Type != HitTestTypeEnum.Checkbox)
		{
			return false;
		}
		// Editing starts at the stored hit point, and on success the drag state is cleared.
		if (!this._fg.StartEditing(num, num2, this._hitTest.Point, force))
		{
			return false;
		}
		this.ResetDragState();
		return true;
	}

	/// <summary>
	/// Maps AllowResizing to whether the given orientation may be resized. The uniform variants
	/// count as their base kind.
	/// </summary>
	private bool CheckResize(bool isRow, AllowResizingEnum allowResizing)
	{
		switch (allowResizing)
		{
		case AllowResizingEnum.Both:
		case AllowResizingEnum.BothUniform:
			return true;
		case AllowResizingEnum.Rows:
		case AllowResizingEnum.RowsUniform:
			return isRow;
		case AllowResizingEnum.Columns:
		case AllowResizingEnum.ColumnsUniform:
			return !isRow;
		default:
			return false;
		}
	}

	/// <summary>
	/// The uniform modes apply one size to all rows or columns through DefaultSize.
	/// </summary>
	private bool IsTotalResizing(AllowResizingEnum allowResizing)
	{
		switch (allowResizing)
		{
		case AllowResizingEnum.BothUniform:
		case AllowResizingEnum.RowsUniform:
		case AllowResizingEnum.ColumnsUniform:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Returns the column whose border lies within 3 pixels of the point in a fixed header row, or
	/// -1. Left to right, a point near the right edge gives the cell's own column and a point near
	/// the left edge gives the previous one. Right to left swaps these, and a transposed grid tests
	/// the bottom and top edges. For a cell spanning x 100 to 180, x=178 gives that column and
	/// x=101 the one before.
	/// </summary>
	private int HitResizeCol(int x, int y)
	{
		AllowResizingEnum allowResizing = this._fg.AllowResizing;
		if (!this.CheckResize(false, allowResizing))
		{
			return -1;
		}
		Point point = this._fg.GetCellFromPoint(x, y);
		if (point.X < 0 || point.Y < 0 || point.Y >= this._fg.Rows.Fixed)
		{
			return -1;
		}
		int num = -1;
		Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(point.Y, point.X);
		if (this._fg.Transposed && cellRectDisplay.Bottom - y < 3)
		{
			num = point.X;
		}
		else if (this._fg.Transposed && y - cellRectDisplay.Y < 3)
		{
			num = point.X - 1;
		}
		else if (!this._fg.Transposed && cellRectDisplay.Right - x < 3)
		{
			num = point.X - (this._fg.IsRightToLeft ? 1 : 0);
		}
		else if (!this._fg.Transposed && x - cellRectDisplay.X < 3)
		{
			num = point.X - (this._fg.IsRightToLeft ? 0 : 1);
		}
		// Hidden columns of zero size are skipped backwards, so the grip resizes the nearest
		// visible column before it. Index 0 is never skipped.
		while (num > 0 && this._fg.Cols[num].DisplaySize == 0)
		{
			num--;
		}
		// The column must allow resizing, be visible and not be reported sorted by IsSortedColumn.
		if (num < 0 || !this._fg.Cols[num].AllowResizing || this._fg.Cols[num].DisplaySize == 0 || this._fg.IsSortedColumn(num))
		{
			return -1;
		}
		return num;
	}

	/// <summary>
	/// Row counterpart of HitResizeCol, tested in fixed columns. For a locked row under fixed
	/// footers, the bottom edge gives the next row, or none for the last row, and the top edge
	/// gives the row itself. A cell short enough to be near both edges gives the row itself.
	/// </summary>
	private int HitResizeRow(int x, int y)
	{
		AllowResizingEnum allowResizing = this._fg.AllowResizing;
		if (!this.CheckResize(true, allowResizing))
		{
			return -1;
		}
		Point point = this._fg.GetCellFromPoint(x, y);
		if (point.X < 0 || point.Y < 0 || point.X >= this._fg.Cols.Fixed)
		{
			return -1;
		}
		int num = -1;
		Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(point.Y, point.X);
		bool flag = this._fg.Footers.Fixed && this._fg.Rows[point.Y].IsLocked;
		if (flag)
		{
			if (cellRectDisplay.Bottom - y < 3)
			{
				num = point.Y + 1;
				if (num > this._fg.Rows.Count - 1)
				{
					num = -1;
				}
			}
			if (y - cellRectDisplay.Y < 3)
			{
				num = point.Y;
			}
		}
		else if (!flag && this._fg.Transposed && cellRectDisplay.Right - x < 3)
		{
			num = point.Y - (this._fg.IsRightToLeft ? 1 : 0);
		}
		else if (!flag && this._fg.Transposed && x - cellRectDisplay.X < 3)
		{
			num = point.Y - (this._fg.IsRightToLeft ? 0 : 1);
		}
		else if (!flag && !this._fg.Transposed && cellRectDisplay.Bottom - y < 3)
		{
			num = point.Y;
		}
		else if (!flag && !this._fg.Transposed && y - cellRectDisplay.Y < 3)
		{
			num = point.Y - 1;
		}
		// Rows of zero size are skipped backwards.
		while (num > 0 && ((RowCol)this._fg.Rows[num]).DisplaySize == 0)
		{
			num--;
		}
		if (num < 0 || !this._fg.Rows[num].AllowResizing || ((RowCol)this._fg.Rows[num]).DisplaySize == 0)
		{
			return -1;
		}
		return num;
	}

	/// <summary>
	/// Finds the boundary after the last frozen column by probing one pixel on each side of the
	/// point, with the sides swapped right to left. With 1 fixed and 2 frozen columns the boundary
	/// is index 3. If x-1 falls in column 2 and x+1 in column 3, column 2 is returned unless it is
	/// sorted.
	/// </summary>
	private int HitFreezeColumns(int x, int y)
	{
		AllowFreezingEnum allowFreezing = this._fg.AllowFreezing;
		if (allowFreezing != AllowFreezingEnum.Columns && allowFreezing != AllowFreezingEnum.Both)
		{
			return -1;
		}
		int num = this._fg.IsRightToLeft ? -1 : 1;
		Point point = this._fg.GetCellFromPoint(x - num, y);
		Point point2 = this._fg.GetCellFromPoint(x + num, y);
		int num2 = this._fg.Cols.Fixed + this._fg.Cols.Frozen;
		if (point.X < num2 && point2.X >= num2)
		{
			int num3 = Math.Max(0, point2.X - 1);
			if (num3 < 0 && num2 == 0 && this._fg.Cols.Count > 0)
			{
				num3 = 0;
			}
			if (!this._fg.IsSortedColumn(num3))
			{
				return num3;
			}
		}
		// A second case returns the boundary index when the probes fall in different columns,
		// fixed or frozen columns exist, and the first probe lies beyond RightCol.
		if (point.X != point2.X && num2 > 0 && point.X > this._fg.RightCol)
		{
			return num2;
		}
		return -1;
	}

	/// <summary>
	/// Row counterpart of HitFreezeColumns, with no right-to-left swap and no sorted check.
	/// </summary>
	private int HitFreezeRows(int x, int y)
	{
		AllowFreezingEnum allowFreezing = this._fg.AllowFreezing;
		if (allowFreezing != AllowFreezingEnum.Rows && allowFreezing != AllowFreezingEnum.Both)
		{
			return -1;
		}
		int num = 1;
		int num2 = this._fg.Rows.Fixed + this._fg.Rows.Frozen;
		Point point = this._fg.GetCellFromPoint(x, y - num);
		Point point2 = this._fg.GetCellFromPoint(x, y + num);
		if (point.Y < num2 && point2.Y >= num2)
		{
			int num3 = point2.Y - 1;
			if (num3 < 0 && num2 == 0 && this._fg.Rows.Count > 0)
			{
				num3 = 0;
			}
			return num3;
		}
		if (point.Y != point2.Y && num2 > 0 && point.Y > this._fg.BottomRow)
		{
			return num2;
		}
		return -1;
	}

	/// <summary>
	/// On the first call of a drag it sets the clamp bounds from the column's header cell. The line
	/// cannot pass left of the column's left edge, or above its top when transposed, and right to
	/// left it cannot pass right of the right edge. Each call then draws a 3-pixel line across the
	/// client area, centred on the clamped pointer: with _dragMin 50 and pointer x 30, the line
	/// starts at 49.
	/// </summary>
	private void SetNewColWidth(MouseEventArgs e, bool forDragging)
	{
		Rectangle rectangle;
		if (forDragging)
		{
			rectangle = this._fg.GetCellRectDisplay(this._fg.Transposed ? this._resizePreStop.X : 0, this._fg.Transposed ? 0 : this._resizePreStop.X);
			rectangle.Y = 0;
			rectangle.Height = (this._fg.Transposed ? this._fg.Cols[this._fg.Cols.Fixed - 1].Right : this._fg.Rows[this._fg.Rows.Fixed - 1].Bottom);
			if (this._fg.IsRightToLeft)
			{
				this._dragMin = int.MinValue;
				this._dragMax = rectangle.Right;
				rectangle.Width = rectangle.Right;
				rectangle.X = 0;
			}
			else if (!this._fg.IsRightToLeft && this._fg.Transposed)
			{
				this._dragMax = int.MaxValue;
				rectangle.Height = this._fg.ClientRectangle.Bottom - rectangle.Y;
				this._dragMin = rectangle.Y;
			}
			else if (!this._fg.IsRightToLeft && !this._fg.Transposed)
			{
				this._dragMax = int.MaxValue;
				this._dragMin = rectangle.X;
				rectangle.Width = this._fg.ClientRectangle.Right - rectangle.X;
			}
		}
		rectangle = this._fg.ClientRectangle;
		if (this._fg.Transposed)
		{
			rectangle.Y = Math.Max(this._dragMin, e.Y) - 1;
			rectangle.Height = 3;
		}
		else
		{
			rectangle.X = Math.Min(this._dragMax, Math.Max(this._dragMin, e.X)) - 1;
			rectangle.Width = 3;
		}
		this._draggingLine.Update(rectangle);
	}

	/// <summary>
	/// Row counterpart of SetNewColWidth. The line stays below the row's top, or above its bottom
	/// for a footer row, and bounds are set only when fixed rows exist.
	/// </summary>
	private void SetNewRowHeight(MouseEventArgs e, bool forDragging)
	{
		Rectangle rectangle;
		if (forDragging && this._fg.Rows.Fixed > 0)
		{
			rectangle = this._fg.GetCellRectDisplay(this._fg.Transposed ? this._resizePreStop.X : this._resizePreStop.Y, 0);
			rectangle.X = 0;
			rectangle.Width = (this._fg.Transposed ? this._fg.Rows[this._fg.Rows.Fixed - 1].Bottom : this._fg.Cols[this._fg.Cols.Fixed - 1].Right);
			if (this._isDownOnFooter)
			{
				this._dragMin = int.MinValue;
				this._dragMax = rectangle.Bottom;
			}
			else if (this._fg.Transposed)
			{
				this._dragMax = int.MaxValue;
				this._dragMin = rectangle.X;
				rectangle.Width = this._fg.ClientRectangle.Right - rectangle.X;
			}
			else if (!this._isDownOnFooter && !this._fg.Transposed)
			{
				this._dragMax = int.MaxValue;
				rectangle.Height = this._fg.ClientRectangle.Bottom - rectangle.Y;
				this._dragMin = rectangle.Y;
			}
		}
		rectangle = this._fg.ClientRectangle;
		if (this._fg.Transposed)
		{
			rectangle.X = Math.Min(this._dragMax, Math.Max(this._dragMin, e.X)) - 1;
			rectangle.Width = 3;
		}
		else
		{
			rectangle.Y = (this._isDownOnFooter ? Math.Min(this._dragMax, e.Y) : Math.Max(this._dragMin, e.Y)) - 1;
			rectangle.Height = 3;
		}
		this._draggingLine.Update(rectangle);
	}

	/// <summary>
	/// The first call finds the run of adjacent draggable columns around the dragged one, stored in
	/// _startSortPos and _endSortPos. A run of one column returns without entering the drag.
	/// Otherwise it enters the Time state, changes the cursor and inverts the header cell with
	/// FillReversibleRectangle, in DPI-adjusted screen coordinates. Every call places the drop line
	/// and raises OnDraggingColumn, and a Cancel there resets the drag.
	/// </summary>
	internal void ShowColumnDragFeedback(MouseEventArgs e, bool forDragging)
	{
		Rectangle rectangle;
		if (forDragging && this._fg.Rows.Fixed > 0)
		{
			this._startSortPos = (this._endSortPos = this._resizePreStop.X);
			while (this._startSortPos > this._fg.Cols.Fixed && this.AllowDraggingExcludeSorting(this._startSortPos - 1))
			{
				this._startSortPos--;
			}
			while (this._endSortPos < this._fg.Cols.Count - 1 && this.AllowDraggingExcludeSorting(this._endSortPos + 1))
			{
				this._endSortPos++;
			}
			if (this._endSortPos == this._startSortPos)
			{
				return;
			}
			this._mouseAction = FieldKind.Time;
			this._fg.ApplyCursorKind(PageKind.Cover);
			rectangle = this._fg.GetCellRectDisplay(this._resizePreStop.Y, this._resizePreStop.X);
			rectangle.Intersect(this._fg.ClientRectangle);
			rectangle = this._fg.RectangleToScreen(rectangle);
			Control currentControl = this.GetCurrentControl(this._fg);
			rectangle = Win32.GetDPIDependentRectangle(rectangle, currentControl);
			ControlPaint.FillReversibleRectangle(rectangle, SystemColors.ControlLightLight);
		}
		this._newFreeze = this.GetColumnDropIndex(e, true);
		rectangle = this._fg.ClientRectangle;
		rectangle.Width = 3;
		if (this._newFreeze > 0)
		{
			// The line sits on the trailing edge of the column before the drop index. For index 0
			// it stays at the left of the client rectangle.
			Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(-1, this._newFreeze - 1);
			rectangle.X = (this._fg.IsRightToLeft ? (cellRectDisplay.X - 1) : (cellRectDisplay.Right - 1));
		}
		this._draggingLine.Update(rectangle);
		DragRowColEventArgs e2 = new DragRowColEventArgs(-1, this._resizePreStop.X, this._newFreeze);
		this._fg.OnDraggingColumn(e2);
		if (e2.Cancel)
		{
			this.ResetDragState();
		}
	}

	/// <summary>
	/// Row counterpart of ShowColumnDragFeedback. The state and cursor are set before the run is
	/// measured, a new row at the end of the run is left out, and a run of one row returns before
	/// the highlight and drop line.
	/// </summary>
	internal void ShowRowDragFeedback(MouseEventArgs e, bool forDragging)
	{
		Rectangle rectangle;
		if (forDragging)
		{
			this._mouseAction = FieldKind.Time;
			this._fg.ApplyCursorKind(PageKind.Title);
			this._startSortPos = (this._endSortPos = this._resizePreStop.Y);
			while (this._startSortPos > this._fg.Rows.Fixed && this.AllowDraggingRows(this._startSortPos - 1))
			{
				this._startSortPos--;
			}
			while (this._endSortPos < this._fg.Rows.Count - 1 && this.AllowDraggingRows(this._endSortPos + 1))
			{
				this._endSortPos++;
			}
			if (this._fg.Rows[this._endSortPos].IsNew)
			{
				this._endSortPos--;
			}
			if (this._endSortPos <= this._startSortPos)
			{
				return;
			}
			rectangle = this._fg.GetCellRectDisplay(this._resizePreStop.Y, 0);
			rectangle.Width = this._fg.Cols[this._fg.Cols.Fixed - 1].Right;
			rectangle.Intersect(this._fg.ClientRectangle);
			rectangle = this._fg.RectangleToScreen(rectangle);
			Control currentControl = this.GetCurrentControl(this._fg);
			rectangle = Win32.GetDPIDependentRectangle(rectangle, currentControl);
			ControlPaint.FillReversibleRectangle(rectangle, SystemColors.Window);
		}
		this._newFreeze = this.GetRowDropIndex(e, true);
		rectangle = this._fg.ClientRectangle;
		rectangle.Height = 3;
		if (this._newFreeze > 0)
		{
			rectangle.Y = this._fg.GetCellRectDisplay(this._newFreeze - 1, -1).Bottom - 1;
		}
		this._draggingLine.Update(rectangle);
		DragRowColEventArgs e2 = new DragRowColEventArgs(this._resizePreStop.Y, -1, this._newFreeze);
		this._fg.OnDraggingRow(e2);
		if (e2.Cancel)
		{
			this.ResetDragState();
		}
	}

	/// <summary>
	/// Returns the top-level control, or the outermost parent when there is none. It serves as the
	/// DPI reference for the reversible rectangle.
	/// </summary>
	private Control GetCurrentControl(Control rp)
	{
		if (rp == null)
		{
			return null;
		}
		Control result;
		if ((result = rp.TopLevelControl) != null)
		{
			return result;
		}
		Control control = rp;
		while (control.Parent != null)
		{
			control = control.Parent;
		}
		return control;
	}

	/// <summary>
	/// When the freeze drag starts, any data column is a valid boundary and the view scrolls to
	/// LeftCol 0. Each call stores the boundary in _newFreeze and moves the line to it.
	/// </summary>
	private void SetNewFreeze(MouseEventArgs e, bool forDragging)
	{
		if (forDragging)
		{
			this._startSortPos = this._fg.Cols.Fixed;
			this._endSortPos = this._fg.Cols.Count - 1;
			this._fg.LeftCol = 0;
		}
		this._newFreeze = this.GetColumnDropIndex(e, false);
		Rectangle rectangle = this._fg.ClientRectangle;
		rectangle.Width = 3;
		if (this._newFreeze > 0)
		{
			Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(-1, this._newFreeze - 1);
			rectangle.X = (this._fg.IsRightToLeft ? cellRectDisplay.X : cellRectDisplay.Right) - 1;
		}
		this._draggingLine.Update(rectangle);
	}

	private void SetNewRowFreeze(MouseEventArgs e, bool forDragging)
	{
		if (forDragging)
		{
			this._startSortPos = this._fg.Rows.Fixed;
			this._endSortPos = this._fg.Rows.Count - 1;
			this._fg.TopRow = 0;
		}
		this._newFreeze = this.GetRowDropIndex(e, false);
		Rectangle rectangle = this._fg.ClientRectangle;
		rectangle.Height = 3;
		if (this._newFreeze > 0)
		{
			rectangle.Y = this._fg.GetCellRectDisplay(this._newFreeze - 1, -1).Bottom - 1;
		}
		this._draggingLine.Update(rectangle);
	}

	/// <summary>
	/// Turns the pointer into an insertion index: the column under it, or the next one once past
	/// its middle, toward the leading side right to left. A pointer past the last column gives
	/// Cols.Count. The lower limit is LeftCol when dragging with no frozen columns, and Fixed
	/// otherwise. The result is clamped to _startSortPos.._endSortPos+1, so with columns 1 to 8
	/// allowed, past the middle of column 4 gives 5 and past the right end gives 9.
	/// </summary>
	internal int GetColumnDropIndex(MouseEventArgs e, bool forDragging)
	{
		int num = (forDragging && this._fg.Cols.Frozen == 0) ? this._fg.LeftCol : this._fg.Cols.Fixed;
		Point point = this._fg.GetCellFromPoint(e.X, e.Y);
		int num2 = point.X;
		if (num2 < 0)
		{
			num2 = this._fg.Cols.Count - 1;
		}
		if (num2 < num && this._fg.Cols.Fixed < this._fg.Cols.Count)
		{
			num2 = num;
		}
		Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(point.Y, num2);
		if (e.X > cellRectDisplay.X + cellRectDisplay.Width / 2 && !this._fg.IsRightToLeft)
		{
			num2 = this._fg.GetCellFromPoint(cellRectDisplay.Right + 1, point.Y).X;
			if (num2 < 0)
			{
				num2 = this._fg.Cols.Count;
			}
		}
		else if (e.X < cellRectDisplay.X + cellRectDisplay.Width / 2 && this._fg.IsRightToLeft)
		{
			num2 = this._fg.GetCellFromPoint(cellRectDisplay.Left - 1, point.Y).X;
			if (num2 < 0)
			{
				num2 = this._fg.Cols.Count;
			}
		}
		if (num2 > this._endSortPos)
		{
			num2 = this._endSortPos + 1;
		}
		if (num2 < this._startSortPos)
		{
			num2 = this._startSortPos;
		}
		return num2;
	}

	/// <summary>
	/// Row counterpart of GetColumnDropIndex, probing at x=0 and using vertical midpoints with no
	/// right-to-left handling.
	/// </summary>
	internal int GetRowDropIndex(MouseEventArgs e, bool forDragging)
	{
		int num = (forDragging && this._fg.Rows.Frozen == 0) ? this._fg.TopRow : this._fg.Rows.Fixed;
		Point point = this._fg.GetCellFromPoint(0, e.Y);
		int num2 = point.Y;
		if (num2 < 0)
		{
			num2 = this._fg.Rows.Count - 1;
		}
		if (num2 < num && this._fg.Rows.Fixed < this._fg.Rows.Count)
		{
			num2 = num;
		}
		Rectangle cellRectDisplay = this._fg.GetCellRectDisplay(num2, 0);
		if (e.Y > cellRectDisplay.Y + cellRectDisplay.Height / 2)
		{
			num2 = this._fg.GetCellFromPoint(0, cellRectDisplay.Bottom + 1).Y;
			if (num2 < 0)
			{
				num2 = this._fg.Rows.Count;
			}
		}
		if (num2 > this._endSortPos)
		{
			num2 = this._endSortPos + 1;
		}
		if (num2 < this._startSortPos)
		{
			num2 = this._startSortPos;
		}
		return num2;
	}

	/// <summary>
	/// A column may be dragged only when AllowDragging covers columns and the column's own flag
	/// allows it.
	/// </summary>
	private bool AllowDraggingExcludeSorting(int col)
	{
		AllowDraggingEnum allowDragging = this._fg.AllowDragging;
		if (allowDragging == AllowDraggingEnum.Columns || allowDragging == AllowDraggingEnum.Both)
		{
			return this._fg.Cols[col].AllowDragging;
		}
		return false;
	}

	private bool AllowDraggingRows(int row)
	{
		AllowDraggingEnum allowDragging = this._fg.AllowDragging;
		return (allowDragging == AllowDraggingEnum.Rows || allowDragging == AllowDraggingEnum.Both) && this._fg.Rows[row].AllowDragging;
	}

	/// <summary>
	/// Sorting on click needs sorting enabled on the grid and allowed by the column's own flag.
	/// </summary>
	private bool AllowSortingOnClick(int col)
	{
		return this._fg.AllowSorting != AllowSortingEnum.None && this._fg.Cols[col].AllowSorting;
	}

	/// <summary>
	/// Scrolls in small steps in direction aX or aY, each -1, 0 or 1, repainting after every step.
	/// Horizontally that is 10 steps at offsets 1, 13, ... 109, and vertically 10 steps at 1, 9,
	/// ... 73, all measured from the start position. A loop stops once the grid clamps the
	/// position. Returns false when nothing moved; otherwise it switches to the Date state so
	/// HandleMouseMove restarts drag feedback.
	/// </summary>
	private bool DoScroll(int aX, int aY)
	{
		Point scrollPosition = this._fg.ScrollPosition;
		int num = Math.Abs(aX) * 120;
		for (int i = 1; i < num; i += 12)
		{
			int num2 = scrollPosition.X - i * aX;
			this._fg.ScrollPosition = new Point(num2, scrollPosition.Y);
			if (this._fg.ScrollPosition.X != num2)
			{
				break;
			}
			this._fg.Update();
		}
		num = Math.Abs(aY) * 80;
		for (int j = 1; j < num; j += 8)
		{
			int num3 = scrollPosition.Y - j * aY;
			this._fg.ScrollPosition = new Point(scrollPosition.X, num3);
			if (this._fg.ScrollPosition.Y != num3)
			{
				break;
			}
			this._fg.Update();
		}
		if (this._fg.ScrollPosition == scrollPosition)
		{
			return false;
		}
		this._mouseAction = FieldKind.Date;
		return true;
	}

	/// <summary>
	/// Grip width in pixels. The resize hit tests use the same 3-pixel distance.
	/// </summary>
	internal const int ResizeGripWidth = 3;

	/// <summary>
	/// Pixels the pointer must travel from the press point before a header press becomes a drag.
	/// </summary>
	internal const int DragThreshold = 10;

	/// <summary>
	/// Freeze grip width in pixels; the freeze drag line is also 3 pixels wide.
	/// </summary>
	internal const int FreezeGripWidth = 3;

	/// <summary>
	/// Auto-scroll timer period in milliseconds.
	/// </summary>
	internal const int AutoScrollInterval = 100;

	private bool _disposed;

	private C1FlexGridBase _fg;

	/// <summary>
	/// Current interaction state. FieldKind.Text means idle, and the other values mark pending,
	/// active or selection states as set throughout this class.
	/// </summary>
	private FieldKind _mouseAction;

	/// <summary>
	/// Full hit test taken in HandleMouseUp. Later handlers read it, and its X and Y serve as the
	/// press point for drag deltas.
	/// </summary>
	private HitTestInfo _hitTest;

	/// <summary>
	/// Pending or active column index in X and row index in Y, each -1 when unused.
	/// </summary>
	private Point _resizePreStop;

	/// <summary>
	/// Scrollable area captured at drag start. A pointer within 3 pixels of its edges triggers
	/// DoScroll.
	/// </summary>
	private Rectangle _dragRect;

	/// <summary>
	/// Drop or freeze boundary index computed while dragging and consumed by ApplyDrag.
	/// </summary>
	private int _newFreeze;

	/// <summary>
	/// Lower bound for the drop index, set when a drag or freeze starts. _endSortPos + 1 is the
	/// upper bound.
	/// </summary>
	private int _startSortPos;

	private int _endSortPos;

	private Timer _autoScrollTimer;

	/// <summary>
	/// Snapshot of the selected rows taken at a Ctrl-click in ListBox mode, cleared on reset.
	/// </summary>
	private RowCollection _orgRows;

	/// <summary>
	/// Selected state that a ListBox Ctrl-drag applies to rows: the opposite of the clicked row's
	/// state at the click.
	/// </summary>
	private bool _rowWasSelected;

	/// <summary>
	/// Draws and clears the thin line that shows a resize, freeze or drop position.
	/// </summary>
	private FocusRectangleDrawer _draggingLine;

	/// <summary>
	/// True while a selection drag that began in frozen rows stays in them; ExtendSelectionToMouse
	/// clears it.
	/// </summary>
	private bool _selChangeRows;

	private bool _selChangeCols;

	/// <summary>
	/// Private tooltip used when no external provider can show error text. It is created lazily and
	/// disposed here.
	/// </summary>
	private ToolTip _cellToolTip;

	/// <summary>
	/// Component set through ToolTipProvider, validated by reflection when set.
	/// </summary>
	private Component _toolTip;

	/// <summary>
	/// Set when the press hit a footer row grip; it reverses row-resize direction and clamping.
	/// </summary>
	private bool _isDownOnFooter;

	private bool _isHovering;

	/// <summary>
	/// Clamp bounds for the resize line, set when the resize starts. An unbounded side uses
	/// int.MinValue or int.MaxValue.
	/// </summary>
	private int _dragMin;

	private int _dragMax;
}
