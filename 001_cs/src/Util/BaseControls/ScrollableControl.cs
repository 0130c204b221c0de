/*
 * An abstract Windows Forms control base that keeps a scroll offset (ScrollPosition, normally zero
 * or negative on each axis) and a scroll extent (ScrollSize) in step with either the native window
 * scroll bars or a themed scroll bar object, chosen by that object's Use flag. Scroll-bar
 * messages, the mouse wheel and the property setters all lead to SetScrollPosition, which reads
 * the clamped position back from the bars and raises OnBeforeScroll, OnScroll and OnAfterScroll.
 * It then either moves the existing pixels with ScrollWindow and invalidates only the uncovered
 * strip, or invalidates the whole control. Rectangles invalidated between paints are collected so
 * a pixel move can be refused when too much is dirty, and the collection is cleared after every
 * WM_PAINT. BeginUpdate/EndUpdate, or DeferUpdate in a using block, hold back size and position
 * changes until the outermost EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security.Permissions;
using C1.Win.FlexGrid.Localization;
using C1.Util.Win;

namespace C1.Win.FlexGrid.Util.BaseControls
{
	public abstract class ScrollableControl : Control
	{
		#region Nested Classes

		/// <summary>
		/// Calls BeginUpdate when constructed and EndUpdate when disposed, so a using block around
		/// DeferUpdate keeps the two calls balanced even if the body throws.
		/// </summary>
		private class DeferredUpdateScope : IDisposable
		{
			private ScrollableControl sc;
			public DeferredUpdateScope(ScrollableControl sc)
			{
				this.sc = sc;
				this.sc.BeginUpdate();
			}
			#region IDisposable Members

			public void Dispose()
			{
				sc.EndUpdate();
			}

			#endregion
		}
		#endregion
		/// <summary>
		/// Shared pixel constant: the default line step, the wheel multiplier when Shift is held,
		/// the largest number of pending invalid rectangles CanScrollWindow accepts, the page size
		/// for forced native bars, and the distance the scroll tip must move before it is
		/// relocated.
		/// </summary>
		private const int LineScroll = 10;
		/// <summary>
		/// OR-ed into the window style in CreateParams so painting this control leaves child and
		/// sibling windows alone.
		/// </summary>
		private const int WS_CLIPCHILDREN = 0x02000000;
		private const int WS_CLIPSIBLINGS = 0x04000000;
		/// <summary>
		/// WM_GETDLGCODE is answered with these flags in WndProc so the dialog manager delivers
		/// arrow keys and characters to the control instead of using them for focus navigation.
		/// </summary>
		private const int WM_GETDLGCODE = 0x0087;
		private const int WM_NCRBUTTONDOWN = 0x00A4;
		private const int DLGC_WANTARROWS = 0x0001;
		private const int DLGC_WANTCHARS = 0x0080;
		/// <summary>
		/// Combined in wmNcPaintGetDC to get a DC for the whole window, limited to the update
		/// region that comes with WM_NCPAINT.
		/// </summary>
		private const uint DCX_WINDOW = 0x0001;
		private const uint DCX_CLIPSIBLINGS = 0x0010;
		private const uint DCX_PARENTCLIP = 0x0020;
		private const uint DCX_INTERSECTRGN = 0x0080;
		#region Fields
		/// <summary>
		/// Nesting depth of BeginUpdate; while it is above zero, the ScrollSize and ScrollPosition
		/// setters only store their values.
		/// </summary>
		private int deferCount;
		/// <summary>
		/// Set after a ScrollWindow pixel move and cleared after the next WM_PAINT; while set,
		/// IntersectsScrolledRegion checks invalidatedRects instead of answering true.
		/// </summary>
		private bool scrollScrolled;
		private bool verticalScrollBarVisible, horizontalScrollBarVisible;
		private ScrollBars scrollBars;
		/// <summary>
		/// scrollPos is the offset actually applied; it can differ from what was requested, because
		/// SetScrollPosition clamps it against the bar ranges.
		/// </summary>
		private Point scrollPos;
		/// <summary>
		/// Copy of the applied offset, taken at the end of each completed scroll
		/// (ScrollPositionCache).
		/// </summary>
		private Point scrollPositionWin;
		/// <summary>
		/// The last value passed to SetScrollPosition before clamping or cancellation
		/// (RequestedScrollPosition).
		/// </summary>
		private Point scrollPositionExceptAnimation;
		/// <summary>
		/// Client size at the last full recompute in SetScrollSizeCore; set to Size.Empty to defeat
		/// its no-change shortcut.
		/// </summary>
		private Size fPrevClientSize;
		private Size scrollSize, lineSize;
		/// <summary>
		/// Set when a size or position arrives before the window handle exists; OnHandleCreated
		/// replays it.
		/// </summary>
		private bool updateScrollSize;
		private bool updateScrollPosition;
		/// <summary>
		/// Guard against re-entry: changing bar ranges resizes the client area, which raises
		/// OnSizeChanged and OnClientSizeChanged, and those would call SetScrollSizeCore again.
		/// </summary>
		private bool resizing;
		/// <summary>
		/// True while the user drags that bar's thumb (from SB_THUMBTRACK to SB_THUMBPOSITION);
		/// SetScrollSizeCore then skips resetting that bar's range and redraws the non-client area.
		/// </summary>
		private bool horizontalCapturing, verticalCapturing;
		private HiddenLabelHost scrollTip;
		private BorderStyleEnum borderStyle;
		private bool scrollTrack;
		private bool forceScrollBars;
		private string scrollTipText;
		private Point scrollTipLocation;
		/// <summary>
		/// True only while OnScroll runs inside SetScrollPosition; invalidations then also go into
		/// paintedRects, and WM_HSCROLL/WM_VSCROLL are ignored.
		/// </summary>
		private bool scrollableControlScrolling;
		private Themes.Shared.ThemeScrollBars themeScrollBars;
		/// <summary>
		/// Rectangles invalidated during the current OnScroll; after a pixel move each is shifted
		/// by the scroll delta and added to invalidatedRects.
		/// </summary>
		private List<Rectangle> paintedRects = new List<Rectangle>();
		/// <summary>
		/// Every rectangle invalidated since the last WM_PAINT while UseScrollWindow is on;
		/// CanScrollWindow and IntersectsScrolledRegion read it.
		/// </summary>
		private List<Rectangle> invalidatedRects = new List<Rectangle>();
		/// <summary>
		/// Cached visible area for the current pixel move; SetScrollPosition clears it at the end
		/// of each scroll.
		/// </summary>
		private Rectangle? scrollWindowRect;
		#endregion
		#region Constructors
		protected ScrollableControl()
		{
			// User painting with double buffering; AllPaintingInWmPaint keeps the background erase
			// inside WM_PAINT.
			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.Selectable |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			this.scrollTrack = true;
			this.scrollPos = Point.Empty;
			this.scrollSize = Size.Empty;
			this.lineSize = new Size(LineScroll, LineScroll);
			this.UseScrollWindow = true;
			this.scrollBars = ScrollBars.Both;
			this.horizontalScrollBarVisible = this.verticalScrollBarVisible = true;
			this.borderStyle = BorderStyleEnum.Fixed3D;
			// The themed bar object starts with the same ScrollBars mode; later members choose
			// between it and the native bars by its Use flag.
			this.themeScrollBars = new Themes.Shared.ThemeScrollBars(this, true);
			this.themeScrollBars.ScrollBars = scrollBars;
		}
		#endregion
		#region Non-static members

		#region Properties
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Themes.Shared.ThemeScrollBars ThemeScrollBars
		{
			get { return themeScrollBars; }
			set { themeScrollBars = value; }
		}
		[C1Category("Layout")]
		[DefaultValue(ScrollBars.Both)]
		[C1Description("ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
		public ScrollBars ScrollBars
		{
			get { return scrollBars; }
			// Recomputes both visibility flags from the mode. Clearing fPrevClientSize and
			// assigning ScrollSize again forces SetScrollSizeCore past its no-change shortcut, so
			// a hidden bar gets a zero range.
			set
			{
				scrollBars = value;
				if(this.themeScrollBars != null)
				{
					this.themeScrollBars.ScrollBars = value;
					if(!ForceScrollBars)
					{
						this.themeScrollBars.ForceVerticalScrollBar = false;
						this.themeScrollBars.ForceHorizontalScrollBar = false;
					}
				}

				horizontalScrollBarVisible = scrollBars == ScrollBars.Horizontal || scrollBars == ScrollBars.Both;
				verticalScrollBarVisible = scrollBars == ScrollBars.Vertical || scrollBars == ScrollBars.Both;
				fPrevClientSize = Size.Empty;
				ScrollSize = scrollSize;
				Invalidate();
				// Turning ForceScrollBars off and on again runs its setter once more, which copies
				// the new visibility flags to the themed bars or reapplies the fixed native
				// ranges.
				if(ForceScrollBars)
				{
					// need revise native scrollbars
					ForceScrollBars = false;
					ForceScrollBars = true;
				}
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point ScrollPosition
		{
			get { return scrollPos; }
			// Goes through SetScrollPosition, so the value read back afterwards is the clamped one
			// and may differ from the value assigned.
			set { SetScrollPosition(value); }
		}
		internal Point ScrollPositionCache
		{
			get { return scrollPositionWin; }
			private set { scrollPositionWin = value; }
		}
		[C1Category("Appearance")]
		[C1Description("BorderStyle", "Gets or sets the type of border around the control.")]
		[DefaultValue(BorderStyleEnum.Fixed3D)]
		public virtual BorderStyleEnum BorderStyle
		{
			get { return borderStyle; }
			set
			{
				// UpdateStyles makes the control read CreateParams again for the new border bits;
				// FrameChanged makes the window recalculate its non-client frame. Reading Handle
				// creates the handle if it does not exist yet.
				if (borderStyle != value)
				{
					borderStyle = value;
					UpdateStyles();
					Win32.FrameChanged(this.Handle);
				}
			}
		}
		[Browsable(false)]
		public ScrollBars ScrollBarsVisible
		{
			get
			{
				// With forced bars this reports the configured mode rather than what is on screen;
				// otherwise it asks the themed bars or the native window which bars are actually
				// showing.
				if(ForceScrollBars)
				{
					// is nc scrollbars
					if(!ThemeScrollBars.Use)
						return ScrollBars;

					return ThemeScrollBars.ScrollBars;
				}
				else
				{
					// native scrollbars
					bool horzVisible, vertVisible;
					if(ThemeScrollBars.Use)
					{
						horzVisible = ThemeScrollBars.HorizontalScrollBarIsVisible;
						vertVisible = ThemeScrollBars.VerticalScrollBarIsVisible;
					}
					else
					{
						horzVisible = Win32.GetScrollVisible(this.Handle, (uint)WinConst.SB_HORZ);
						vertVisible = Win32.GetScrollVisible(this.Handle, (uint)WinConst.SB_VERT);
					}

					if(horzVisible && vertVisible)
						return ScrollBars.Both;
					else if(horzVisible)
						return ScrollBars.Horizontal;
					else if(vertVisible)
						return ScrollBars.Vertical;

					return ScrollBars.None;

				}
			}
		}
		#endregion

		public virtual void BeginUpdate()
		{
			deferCount++;
		}
		/// <summary>
		/// The counter never goes below zero. ScrollSize is applied before ScrollPosition so the
		/// position is clamped against the new ranges, and then the whole control is repainted.
		/// </summary>
		public virtual void EndUpdate()
		{
			deferCount--;
			if (deferCount <= 0)
			{
				deferCount = 0;
				ScrollSize = scrollSize;
				ScrollPosition = scrollPos;
				Invalidate();
			}
		}
		public IDisposable DeferUpdate()
		{
			return new DeferredUpdateScope(this);
		}
		/// <summary>
		/// Runs after every WM_PAINT: everything pending has been painted, so the record of
		/// pixel-move state starts over.
		/// </summary>
		private void ResetScrolledState()
		{
			if(this.UseScrollWindow)
			{
				scrollScrolled = false;
				if(invalidatedRects.Count > 0)
					invalidatedRects.Clear();
			}
		}
		/// <summary>
		/// Allows a pixel move only when at most LineScroll (10) rectangles are pending and none
		/// spans the full width or height of the area; in a 400x300 area, one pending 400x20
		/// rectangle is enough to refuse.
		/// </summary>
		private bool CanScrollWindow(Rectangle scrollableRect)
		{
			if(invalidatedRects.Count > LineScroll)
				return false;

			foreach(Rectangle rc in invalidatedRects)
			{
				if(rc.Width >= scrollableRect.Width || rc.Height >= scrollableRect.Height)
					return false;
			}

			return true;
		}
		/// <summary>
		/// Answers true, meaning the area must be painted, whenever no pixel move happened since
		/// the last paint. Otherwise it answers true only when excludeRect overlaps a pending
		/// invalid rectangle.
		/// </summary>
		internal bool IntersectsScrolledRegion(Rectangle excludeRect)
		{
			if(!this.UseScrollWindow || !scrollScrolled)
				return true;

			foreach (Rectangle rc in invalidatedRects)
				if(rc.IntersectsWith(excludeRect))
					return true;

			return false;
		}
		internal void AddInvalidatedRegion(Rectangle rect)
		{
			invalidatedRects.Add(rect);
		}
		internal void AddScrolledRegion(Rectangle rect)
		{
			paintedRects.Add(rect);
		}
		/// <summary>
		/// Matches by exact rectangle equality through List.Contains, not by overlap.
		/// </summary>
		internal bool ContainsScrolledRegion(Rectangle rc)
		{
			return paintedRects.Contains(rc);
		}
		internal bool IsScrolling
		{
			get { return this.UseScrollWindow && scrollableControlScrolling; }
		}
		/// <summary>
		/// Outside a scroll this is the full ScrollableRectangle. During or after a pixel move it
		/// is the visible part, computed once and cached until SetScrollPosition clears it.
		/// </summary>
		internal Rectangle ScrollWindowRectangle
		{
			get
			{
				if (!scrollableControlScrolling && !scrollScrolled)
					return this.ScrollableRectangle;

				if (!scrollWindowRect.HasValue)
					scrollWindowRect = GetVisibleRectangle(this, this.ScrollableRectangle);

				return scrollWindowRect.Value;
			}
			private set
			{
				this.scrollWindowRect = value;
			}
		}
		internal bool IsRightToLeft
		{
			get { return this.RightToLeft == RightToLeft.Yes; }
		}
		/// <summary>
		/// Writing this changes the deferral depth directly and skips the reapply step that
		/// EndUpdate performs.
		/// </summary>
		internal int UpdateDepth
		{
			get { return deferCount; }
			set { deferCount = value; }
		}
		internal bool ScrollTrackEnabled
		{
			get { return scrollTrack; }
			set { scrollTrack = value; }
		}
		/// <summary>
		/// The tip window is created on first enable, and disabling also hides it. If creation
		/// fails, scrollTip stays null and the property keeps reading false.
		/// </summary>
		internal bool ScrollTipsEnabled
		{
			get { return this.scrollTip != null ? this.scrollTip.Enabled : false; }
			set
			{
				if (value != ScrollTipsEnabled)
				{
					if (scrollTip == null && value)
						CreateScrollTip();

					if (scrollTip != null)
					{
						scrollTip.Enabled = value;
						if (!value)
							scrollTip.Visible = false;
					}
				}
			}
		}
		internal string ScrollTipMessage
		{
			get { return scrollTipText; }
			set { scrollTipText = value; }
		}
		/// <summary>
		/// When turned on, the themed bars are told to show the bars whose visibility flags are
		/// set; without a themed object, both native bars get a fixed range of 32767 with a
		/// LineScroll page. In both directions it then forces a full ScrollSize recompute and a
		/// frame refresh.
		/// </summary>
		internal bool ForceScrollBars
		{
			get { return forceScrollBars; }
			set
			{
				if(value != forceScrollBars)
				{
					forceScrollBars = value;
					if(forceScrollBars)
					{
						if(this.themeScrollBars != null)
						{
							this.themeScrollBars.ForceVerticalScrollBar = this.verticalScrollBarVisible;
							this.themeScrollBars.ForceHorizontalScrollBar = this.horizontalScrollBarVisible;
						}
						else
						{
							UpdateScrollSize((uint)WinConst.SB_HORZ, 32767, LineScroll);
							UpdateScrollSize((uint)WinConst.SB_VERT, 32767, LineScroll);
						}
					}
					else
					{
						if(this.themeScrollBars != null)
						{
							this.themeScrollBars.ForceVerticalScrollBar = false;
							this.themeScrollBars.ForceHorizontalScrollBar = false;
						}
					}
					this.fPrevClientSize = Size.Empty;
					ScrollSize = this.scrollSize;
					C1.Util.Win.Win32.FrameChanged(Handle);
				}
			}
		}
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Size ScrollSize
		{
			get { return scrollSize; }
			set { SetScrollSizeCore(value, false); }
		}
		/// <summary>
		/// Native path: with deferral active it only stores the value; with no handle it stores the
		/// value and marks it for OnHandleCreated. Otherwise it resets the ranges, applies them
		/// until the client size settles, raises the client-size event, and reapplies the position.
		/// The themed path just hands the size over.
		/// </summary>
		internal void SetScrollSizeCore(Size value, bool forceSetScrollSize = false)
		{
			bool defaultScrollers = themeScrollBars == null || !themeScrollBars.Use;
			if(defaultScrollers)
			{
				if (IsHandleCreated)
				{
					if (deferCount > 0)
					{
						this.scrollSize = value;
						return;
					}
					// prevent flickering
					if (!forceSetScrollSize && !updateScrollSize &&  value == scrollSize && ClientSize == fPrevClientSize)
						return;

					if(resizing)
						return;

					resizing = true;

					// Ranges are reset to zero first, except while all three hold: a scroll is
					// running, the mouse is captured and a button is down. A bar whose thumb is
					// being dragged is never reset.
					if (!scrollableControlScrolling || !Capture || Control.MouseButtons == MouseButtons.None)
					{
						if(!verticalCapturing)
							UpdateScrollSize((uint)WinConst.SB_VERT, 0, 0);

						if(!horizontalCapturing)
							UpdateScrollSize((uint)WinConst.SB_HORZ, 0, 0);
					}

					Size clientSize = ClientSize;
					// Showing or hiding one bar changes the client size along the other axis,
					// which may change whether that bar is needed. Example: content 500x1000 in a
					// 480x300 client shows the vertical bar, the narrower client then needs the
					// horizontal bar too, and the second pass finds the size unchanged and stops.
					// Each page is one pixel more than the client extent, and there are at most
					// five passes.
					for (int i=0; i<5; i++)
					{
						UpdateScrollSize((uint)WinConst.SB_VERT, value.Height, clientSize.Height+1);
						UpdateScrollSize((uint)WinConst.SB_HORZ, value.Width, clientSize.Width+1);

						if (clientSize==ClientSize)
							break;

						clientSize = ClientSize;
					}
					// fix bugs in some cases (Ctrl + Down for example) than scrollbar thumb size not updated
					if(verticalCapturing)
						C1.Util.Win.Win32.RedrawWindowNonClientArea(this.Handle);

					if(horizontalCapturing)
						C1.Util.Win.Win32.RedrawWindowNonClientArea(this.Handle);
					// end fix.

					scrollSize = value;
					// The base event is raised directly because this class's own
					// OnClientSizeChanged drops it while resizing is true.
					if (fPrevClientSize != ClientSize)
					{
						fPrevClientSize = ClientSize;
						base.OnClientSizeChanged(EventArgs.Empty);
					}

					// Reapplies the stored position so it is clamped against the new ranges before
					// resizing is cleared.
					this.UpdateScrollPosition();
					C1.Util.Win.Win32.FrameChanged(this.Handle);
					resizing = false;
				}
				else
				{
					updateScrollSize = true;
					scrollSize = value;
				}
			}
			else
			{
				// The themed path applies the size right away, with no deferral or handle check.
				scrollSize = value;
				themeScrollBars.SetScrollSize(scrollSize);
			}
		}
		/// <summary>
		/// Per-axis line step in pixels, used for arrow clicks and wheel lines; it defaults to
		/// LineScroll on both axes.
		/// </summary>
		internal Size ScrollStep2
		{
			get { return lineSize; }
			set { lineSize = value; }
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal bool UseScrollWindow
		{
			get;
			set;
		}
		protected void UpdateScrollPosition()
		{
			this.SetScrollPosition(this.scrollPos);
		}
		internal Point RequestedScrollPosition
		{
			get { return scrollPositionExceptAnimation; }
		}
		/// <summary>
		/// For native bars this reads the WS_VSCROLL style bit, and it reports false before the
		/// handle exists.
		/// </summary>
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected internal bool VerticalScrollBarIsVisible
		{
			get
			{
				if(this.themeScrollBars.Use)
					return this.themeScrollBars.VerticalScrollBarIsVisible;

				return IsHandleCreated && (Win32.GetWindowLong(Handle, WinConst.GWL_STYLE) & WinConst.WS_VSCROLL) != 0;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VerticalScrollBarWidth
		{
			get
			{
				if(this.themeScrollBars.Use)
					return this.themeScrollBars.VerticalScrollBarWidth;

				return SystemInformation.VerticalScrollBarWidth;
			}
		}
		internal void DrawScrollButton(Graphics g, Rectangle rc, ButtonState buttonState)
		{
			GlyphRenderer.DrawComboButton(g, rc, buttonState);
		}
		internal void DrawPressedScrollButton(Graphics g, Rectangle rc, ButtonState buttonState)
		{
			GlyphRenderer.DrawButtonFace(g, rc, buttonState);
		}
		internal void DrawControlBorder(Graphics g, Rectangle rcFill, int borderWith, bool skipCornerBorders = false)
		{
			GlyphRenderer.DrawHeaderCell(g, rcFill, SystemBrushes.Control, Border3DStyle.Flat,
				borderWith, this.IsRightToLeft, skipCornerBorders);
		}

		#region Event handling

		protected virtual void OnThemeChanged()
		{
		}
		protected virtual void OnImeStartComposition()
		{
		}
		/// <summary>
		/// By default the whole control is repainted. A subclass that invalidates only part of
		/// itself here lets SetScrollPosition record those rectangles for the pixel move.
		/// </summary>
		protected virtual void OnScroll(ScrollBars sb)
		{
			Invalidate();
		}
		protected virtual void OnScrollTip(int newValue)
		{
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Rectangle ScrollableRectangle
		{
			get { return this.ClientRectangle; }
		}

		/// <summary>
		/// Receives the deltas of the pending scroll so a subclass can narrow the area that is
		/// moved; the default ignores them.
		/// </summary>
		protected virtual Rectangle BuildScrollableRectangle(int dx, int dy)
		{
			return this.ScrollableRectangle;
		}

		/// <summary>
		/// Enlarges the requested size by the bars the content will need, so the client area ends
		/// up as requested. The horizontal check comes first, so the vertical check compares
		/// against the height with the bar added. Example: scrollSize 800x200 and a request of
		/// 500x300 add the bar height to y only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SetClientSizeCore(int x, int y)
		{
			if (scrollSize.Width > x)
				y += SystemInformation.HorizontalScrollBarHeight;

			if (scrollSize.Height > y)
				x += SystemInformation.VerticalScrollBarWidth;

			base.SetClientSizeCore(x, y);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// Invalidations are recorded only while UseScrollWindow is on; during OnScroll they
			// also count as painted-while-scrolling.
			if(this.UseScrollWindow)
			{
				if(scrollableControlScrolling)
					this.AddScrolledRegion(e.InvalidRect);

				this.AddInvalidatedRegion(e.InvalidRect);
			}

			base.OnInvalidated(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// During SetScrollSizeCore's own resize, both the recompute and the base event are
			// skipped.
			if (!resizing)
			{
				ScrollSize = scrollSize;
				base.OnSizeChanged(e);
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// The size replay calls UpdateScrollPosition itself, so the position replay is needed
			// only when no size is pending.
			if (this.updateScrollSize)
			{
				ScrollSize = scrollSize;
				updateScrollSize = false;
			}
			else if (this.updateScrollPosition)
			{
				UpdateScrollPosition();
				updateScrollPosition = false;
			}
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Delta is in units of 120 per notch: one notch with 3 lines per notch gives 3 lines,
			// which is 30 px with a 10 px step. A positive delta raises Y toward zero, scrolling
			// up. A partial delta such as 40 gives 0 and becomes one line in the delta's
			// direction.
			int lines = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
			if (lines == 0)
				lines = Math.Sign(e.Delta);

			if ((ModifierKeys & Keys.Shift) != 0)
				lines *= LineScroll;

			Point p = ScrollPosition;
			bool useHorzScroll = false;

			Point prevScrollPos = ScrollPosition;
			// Control turns the wheel into horizontal scrolling, and Shift multiplies the line
			// count by LineScroll.
			if ((ModifierKeys & Keys.Control) != 0)
			{
				p.X += lines * lineSize.Width;
				useHorzScroll = true;
			}
			else
				p.Y += lines * lineSize.Height;

			ScrollPosition = p;
			// Handled is set only when the position on the scrolled axis actually moved; otherwise
			// it is left as it was.
			if(useHorzScroll ? ScrollPosition.X != prevScrollPos.X : ScrollPosition.Y != prevScrollPos.Y)
			{
				if (e is HandledMouseEventArgs){
					((HandledMouseEventArgs)e).Handled = true;
				}
			}

			base.OnMouseWheel(e);
		}
		protected override void OnClientSizeChanged(EventArgs e)
		{
			if (!resizing)
			{
				base.OnClientSizeChanged(e);
			}
		}
		#endregion
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				// Clip styles are always added; the border style adds WS_BORDER, a static edge, a
				// client edge, or nothing for any other value.
				CreateParams cp = base.CreateParams;
				cp.Style |= WS_CLIPCHILDREN | WS_CLIPSIBLINGS;
				switch (borderStyle)
				{
					case BorderStyleEnum.FixedSingle:
					case BorderStyleEnum.XpThemes:
						cp.Style |= WinConst.WS_BORDER;
						break;
					case BorderStyleEnum.Light3D:
						cp.ExStyle |= WinConst.WS_EX_STATICEDGE;
						break;
					case BorderStyleEnum.Fixed3D:
						cp.ExStyle |= WinConst.WS_EX_CLIENTEDGE;
						break;
				}
				return cp;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SecurityPermissionAttribute(SecurityAction.LinkDemand)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// For most non-client and mouse messages, default processing runs first and the
				// themed bars then adjust the result or track the pointer.
				case WinConst.WM_NCCALCSIZE:
					base.WndProc(ref m);
					if(this.themeScrollBars != null)
						this.themeScrollBars.NcCalcSize(ref m);

					return;
				case WinConst.WM_NCHITTEST:
					base.WndProc(ref m);
					if(this.themeScrollBars != null)
						this.themeScrollBars.NcHitTest(ref m);
					return;
				case WinConst.WM_NCPAINT:
					this.wmNcPaint(ref m);
					return;
				case WinConst.WM_NCMOUSEHOVER:
					base.WndProc(ref m);
					if(this.themeScrollBars != null)
						this.themeScrollBars.NcMouseHover(ref m);
					return;
				case WinConst.WM_MOUSEMOVE:
					base.WndProc(ref m);
					if(this.themeScrollBars != null)
						this.themeScrollBars.MouseMove(ref m);
					return;
				case WinConst.WM_NCMOUSEMOVE:
					base.WndProc(ref m);
					if(this.themeScrollBars != null)
						this.themeScrollBars.NcMouseMove(ref m);
					return;
				case WinConst.WM_NCMOUSELEAVE:
					base.WndProc(ref m);
					if(this.themeScrollBars != null)
						this.themeScrollBars.NcMouseLeave(ref m);
					return;
				// A left click on the non-client area goes only to the themed bars when they are
				// in use; otherwise it falls through to default handling.
				case WinConst.WM_NCLBUTTONDOWN:
					if(this.themeScrollBars != null && this.themeScrollBars.Use)
					{
						this.themeScrollBars.NcLButtonDown(ref m);
						return;
					}
					break;
				case WinConst.WM_LBUTTONUP:
					base.WndProc(ref m);
					this.themeScrollBars.LButtonUp(ref m);
					return;

				case WinConst.WM_THEMECHANGED:
					OnThemeChanged();
					break;

				case WinConst.WM_IME_STARTCOMPOSITION:
					OnImeStartComposition();
					break;

				case WinConst.WM_HSCROLL:
				case WinConst.WM_VSCROLL:
					// Ignored during a programmatic scroll so SetScrollPosition is not entered
					// again from inside OnScroll.
					if(!scrollableControlScrolling)
						wmScroll(m);
					return;
				case WinConst.WM_MOUSEWHEEL:
					// The wheel is handled here only when the bar for the chosen axis is enabled
					// in ScrollBars; otherwise the message goes to default processing.
					bool horzScroll = (ModifierKeys & Keys.Control) != 0;
					if(!horzScroll && this.verticalScrollBarVisible || horzScroll && this.horizontalScrollBarVisible)
					{
						int xPos = Win32.GET_X_LPARAM(m.LParam);
						int yPos = Win32.GET_Y_LPARAM(m.LParam);
						int delta = Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
						// Builds a plain MouseEventArgs from the raw message and returns without
						// calling base, so default wheel handling does not run as well.
						OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, xPos, yPos, delta));
						return;
					}
					break;
				case WM_GETDLGCODE:// handle arrow keys and characters
					m.Result = new IntPtr(DLGC_WANTARROWS | DLGC_WANTCHARS);
					return;
				case WM_NCRBUTTONDOWN:
					// With themed bars, a right click on the non-client area shows their context
					// menu at the click point in client coordinates.
					if(this.themeScrollBars != null && this.themeScrollBars.Use)
					{
						Point p1 = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
						Point p2 = PointToClient(p1);

						this.themeScrollBars.ShowScrollbarContextMenu((int)m.WParam, p2);
						return;
					}
					
					break;
			}

			// Once default processing has painted for WM_PAINT, the record of pending invalid
			// areas is no longer current and is cleared.
			base.WndProc(ref m);

			if(m.Msg == WinConst.WM_PAINT)
				ResetScrolledState();
		}

		/// <summary>
		/// With XpThemes, either the themed bars or the default non-client painting (only when a
		/// bar is enabled) runs first, and a text-box style border is then drawn over the whole
		/// window. Other styles use default painting with the themed bars painted over it. Result 1
		/// marks the message as handled.
		/// </summary>
		private void wmNcPaint(ref Message m)
		{
			IntPtr hdc = IntPtr.Zero;
			// non-client area with XpThemes border style work exceptionally
			// first, draw xp theme non client area
			if(this.BorderStyle == BorderStyleEnum.XpThemes)
			{
				if(this.themeScrollBars != null && this.themeScrollBars.Use)
				{
					hdc = this.wmNcPaintGetDC(ref m);
					this.themeScrollBars.NcPaint(hdc);
				}
				else
				{
					if (horizontalScrollBarVisible || verticalScrollBarVisible)
						base.WndProc(ref m);

					hdc = this.wmNcPaintGetDC(ref m);
				}
				// then draw the border
				this.wmNcPaintDrawBorder(hdc);
				// then release dc
				this.wmNcPaintReleaseDC(ref m, hdc);

			}
			else	// other border styles: default painting, then the themed scrollbars
			{
				base.WndProc(ref m);
				hdc = wmNcPaintGetDC(ref m);
				if(this.themeScrollBars != null)
				{
					this.themeScrollBars.NcPaint(hdc);
				}
				this.wmNcPaintReleaseDC(ref m, hdc);
			}

			m.Result = new IntPtr(1);
		}
		/// <summary>
		/// A WParam of 1 means the whole window needs painting, so a plain window DC is used;
		/// otherwise WParam is the update region and the DC is limited to it. Despite its name,
		/// hrgn holds the DC returned.
		/// </summary>
		private IntPtr wmNcPaintGetDC(ref Message m)
		{
			IntPtr hdc = m.WParam;
			IntPtr hrgn;
			if (m.WParam == (IntPtr)1)
			{
				hrgn = Win32.GetWindowDC(m.HWnd);
			}
			else
			{
				hrgn = Win32.GetDCEx(m.HWnd, hdc, DCX_INTERSECTRGN | DCX_PARENTCLIP | DCX_CLIPSIBLINGS | DCX_WINDOW);
			}
			return hrgn;
		}
		private void wmNcPaintReleaseDC(ref Message m, IntPtr hdc)
		{
			if (hdc != IntPtr.Zero)
			{
				Win32.ReleaseDC(m.HWnd, hdc);
			}
		}
		/// <summary>
		/// UpdateBounds refreshes Size first so the border rectangle matches the current window
		/// bounds.
		/// </summary>
		private void wmNcPaintDrawBorder(IntPtr hdc)
		{
			if (hdc != IntPtr.Zero)
			{
				using (Graphics g = Graphics.FromHdc(hdc))
				{
					this.UpdateBounds();
					Rectangle ncArea = new Rectangle(Point.Empty, this.Size);

					GlyphRenderer.DrawTextBoxBorder(g, ncArea, this.Enabled);
				}
			}
		}
		/// <summary>
		/// The low word of WParam is the scroll request code. The new position is computed before
		/// the capture flags change, so a THUMBTRACK is measured against the current position. With
		/// tips enabled, vertical tracking shows the tip at the track position.
		/// </summary>
		private void wmScroll(Message m)
		{
			uint sbCode = (uint)(m.Msg == WinConst.WM_VSCROLL? WinConst.SB_VERT: WinConst.SB_HORZ);

			int prevPosition = this.getPositionCorrect(sbCode);
			int trackPosition = this.getTrackPositionCorrect(sbCode);

			int newPosition = this.OnChangeScrollBarPosition(Convert.ToInt32((long)m.WParam & 0xFFFF), sbCode == WinConst.SB_VERT, prevPosition, trackPosition);

			switch ((uint)((long)m.WParam) & 0xFFFF)
			{
				case WinConst.SB_ENDSCROLL:
					if(scrollTip != null && scrollTip.Visible)
						scrollTip.Visible = false;

					break;
				case WinConst.SB_THUMBTRACK:
					if (sbCode == WinConst.SB_VERT)
					{
						this.verticalCapturing = true;
						if(ScrollTipsEnabled)
							ShowScrollTip(trackPosition);
					}
					else if (sbCode == WinConst.SB_HORZ)
					{
						this.horizontalCapturing = true;

					}
					else if (sbCode == 3)// both
					{
						this.horizontalCapturing = true;
						this.verticalCapturing = true;
					}
					break;
				case WinConst.SB_THUMBPOSITION:
					if (sbCode == WinConst.SB_VERT)
					{
						this.verticalCapturing = false;
					}
					else if (sbCode == WinConst.SB_HORZ)
					{
						this.horizontalCapturing = false;

					}
					else if (sbCode == 3)// both
					{
						this.horizontalCapturing = false;
						this.verticalCapturing = false;
					}
					break;
			}

			if(newPosition != prevPosition)
			{
				this.setPositionCorrect(sbCode, newPosition);
				Point pt = this.scrollPos;
				// Rebuilds the offset from both bars and negates it, keeping the stored value for
				// any axis whose bar is hidden.
				if(horizontalScrollBarVisible)
					pt.X = -this.getPositionCorrect(WinConst.SB_HORZ);

				if(verticalScrollBarVisible)
					pt.Y = -this.getPositionCorrect(WinConst.SB_VERT);

				ScrollPosition = pt;
			}
		}
		/// <summary>
		/// Works in bar units, which are non-negative and grow as the content moves up or left.
		/// Horizontal line and page steps are reversed for right-to-left: curPos 100 with a 10 px
		/// step gives 110 for SB_LINELEFT. THUMBTRACK keeps curPos when track scrolling is off.
		/// </summary>
		protected virtual int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos)
		{
			switch ((uint)cmd)
			{
				case WinConst.SB_LEFT:
					return 0;
				case WinConst.SB_RIGHT:
					return int.MaxValue;
				case WinConst.SB_THUMBPOSITION:
					return trackPos;
				case WinConst.SB_THUMBTRACK:
					if (!scrollTrack)
						return curPos;

					return trackPos;
				case WinConst.SB_LINELEFT:
					if (verticalBar)
						return curPos - lineSize.Height;
					else
					{
						int n = lineSize.Width;
						return curPos - (IsRightToLeft ? -n : n);
					}
				case WinConst.SB_LINERIGHT:
					if (verticalBar)
						return curPos + lineSize.Height;
					else
					{
						int n = lineSize.Width;
						return curPos + (IsRightToLeft ? -n : n);
					}

				case WinConst.SB_PAGELEFT:
					if (verticalBar)
						return curPos - this.ScrollableRectangle.Height;
					else
					{
						int n = this.ScrollableRectangle.Width;
						return curPos - (IsRightToLeft ? -n : n);
					}
				case WinConst.SB_PAGERIGHT:
					if (verticalBar)
						return curPos + this.ScrollableRectangle.Height;
					else
					{
						int n = this.ScrollableRectangle.Width;
						return curPos + (IsRightToLeft ? -n : n);
					}
				case WinConst.SB_ENDSCROLL:
					return curPos;
				default:
					return curPos;
			}
		}

		/// <summary>
		/// The area is intersected with the client area and clipped by every ancestor. If its
		/// screen rectangle does not fit the working area, multi-monitor systems get
		/// Rectangle.Empty, which turns off the pixel move; a single screen clips it to the working
		/// area.
		/// </summary>
		private Rectangle GetVisibleRectangle(Control control, Rectangle rect)
		{
			Screen screen = Screen.FromControl(this);
			if (screen == null) return Rectangle.Empty;

			Rectangle crect = control.ClientRectangle;
			Rectangle rc = Rectangle.Intersect(crect, rect);

			rc = ClipToParents(control, rc);
			Rectangle screenRect = RectangleToScreen(rc);

			if (!screen.WorkingArea.Contains(screenRect))
			{
				if (Screen.AllScreens.Length > 1)
					return Rectangle.Empty;

				screenRect = Rectangle.Intersect(screen.WorkingArea, screenRect);
				return RectangleToClient(screenRect);
			}

			return rc;
		}
		/// <summary>
		/// Recursively offsets the rectangle into the parent's coordinates, intersects it with the
		/// parent's client area, recurses upward, then offsets it back. A maximized MDI child's
		/// negative location is treated as zero.
		/// </summary>
		private Rectangle ClipToParents(Control control, Rectangle rect)
		{
			Control parent = control.Parent;
			if (parent != null)
			{
				int dx = control.Bounds.X;
				int dy = control.Bounds.Y;
				if (parent is MdiClient)
				{
					Form f = control as Form;
					if (f != null && f.WindowState == FormWindowState.Maximized)
					{
						dx = Math.Max(0, dx);
						dy = Math.Max(0, dy);
					}
				}

				rect.Offset(dx, dy);

				rect = ClipToParents(parent, Rectangle.Intersect(parent.ClientRectangle, rect));
				rect.Offset(-dx, -dy);
			}
			return rect;
		}

		private void SetScrollPosition(Point pos)
		{
			// Without a handle the position is only stored and marked for OnHandleCreated.
			if (IsHandleCreated)
			{
				scrollPositionExceptAnimation = pos;

				CancelEventArgs e = new CancelEventArgs();
				bool needFireEvent = scrollPos != pos;

				// OnBeforeScroll runs only for a real change, and cancelling it leaves both the
				// bars and scrollPos untouched.
				if (needFireEvent) OnBeforeScroll(e);
				if (e.Cancel) return;

				if (deferCount > 0)
				{
					this.scrollPos = pos;
					return;
				}

				// The bars get the positive position and are read back, so their range limits
				// decide the applied offset.
				this.setPositionCorrect((uint)WinConst.SB_HORZ, -pos.X);
				this.setPositionCorrect((uint)WinConst.SB_VERT, -pos.Y);

				int scrollHorzPos = this.getPositionCorrect((uint)WinConst.SB_HORZ);
				int scrollVertPos = this.getPositionCorrect((uint)WinConst.SB_VERT);

				// A hidden bar has no range to clamp against, so the value is clamped by hand to
				// [0, extent - client]. Example: width 1000, client 400 and pos.X -800 give
				// min(800, 600) = 600, so X becomes -600.
				if (!horizontalScrollBarVisible)
				{
					scrollHorzPos = Math.Min(-pos.X, scrollSize.Width - ClientSize.Width);
					if (scrollHorzPos < 0)
						scrollHorzPos = 0;
				}
				if (!verticalScrollBarVisible)
				{
					scrollVertPos = Math.Min(-pos.Y, scrollSize.Height - ClientSize.Height);
					if (scrollVertPos < 0)
						scrollVertPos = 0;
				}
				Point p = new Point(-scrollHorzPos, -scrollVertPos);
				if (p== scrollPos)
					return;

				int dx = p.X - this.scrollPos.X;
				int dy = p.Y - this.scrollPos.Y;

				Win32.RECT scrollableRect = (Win32.RECT)Rectangle.Empty;
				// Pixels are moved only when no background image is set and the layout is
				// left-to-right, and only when the visible area is non-empty.
				bool targetUseScrollWindow = this.UseScrollWindow && this.BackgroundImage == null && !this.IsRightToLeft;
				if(targetUseScrollWindow)
				{
					scrollableRect = (Win32.RECT)(this.ScrollWindowRectangle = this.GetVisibleRectangle(this, this.BuildScrollableRectangle(dx, dy)));
					if(scrollableRect.Width <= 0)
						targetUseScrollWindow = false;
				}

				if(targetUseScrollWindow)
				{
					// A move as large as the area leaves nothing to reuse, and too many or too
					// large pending rectangles also rule it out.
					if(Math.Abs(dx) >= scrollableRect.Width ||
						Math.Abs(dy) >= scrollableRect.Height)
						targetUseScrollWindow = false;
					else
						targetUseScrollWindow = this.CanScrollWindow((Rectangle)scrollableRect);
				}

				if(targetUseScrollWindow && this.Controls.Count > 0)
				{
					// Pending paints are flushed first when there are child controls, so the
					// pixels moved are up to date.
					Update();
				}

				scrollableControlScrolling = true;
				scrollPos = p;
				paintedRects.Clear();

				bool savedUseScrollWindow = this.UseScrollWindow;
				// During OnScroll, UseScrollWindow reflects the choice for this move, so
				// OnInvalidated records rectangles only when pixels will move. It is restored
				// afterwards unless OnScroll changed it.
				this.UseScrollWindow = targetUseScrollWindow;

				if (dx != 0 && dy != 0)
					OnScroll(ScrollBars.Both);
				else if (dx != 0)
					OnScroll(ScrollBars.Horizontal);
				else if (dy != 0)
					OnScroll(ScrollBars.Vertical);

				scrollableControlScrolling = false;

				if(targetUseScrollWindow == this.UseScrollWindow)
					this.UseScrollWindow = savedUseScrollWindow;

				if(targetUseScrollWindow)
				{
					// Checked again because OnScroll may have invalidated more than a pixel move
					// can cover.
					targetUseScrollWindow = this.CanScrollWindow((Rectangle)scrollableRect);
				}

				if (Visible)
				{
					if (targetUseScrollWindow)
					{
						if (IsRightToLeft)
							dx = -dx;

						Win32.ScrollWindow(Handle, ref scrollableRect, dx, dy);
						// Areas invalidated during OnScroll are shifted by the same delta as the
						// moved pixels and stay pending.
						for (int i = 0; i < paintedRects.Count; i++)
						{
							Rectangle rc = paintedRects[i];
							rc.Offset(dx, dy);
							AddInvalidatedRegion(rc);
						}

						scrollScrolled = true;
						// invalidate some parts
						if (dx > 0)
							scrollableRect.right = scrollableRect.left + dx;
						if (dy > 0)
							scrollableRect.bottom = scrollableRect.top + dy;
						if (dx < 0)
							scrollableRect.left = scrollableRect.right + dx;
						if (dy < 0)
							scrollableRect.top = scrollableRect.bottom + dy;
						// The strip is passed to OnInvalidated directly, which records it and
						// raises Invalidated, without calling Invalidate.
						OnInvalidated(new InvalidateEventArgs((Rectangle)scrollableRect));
					}
					else
						Invalidate();
				}

				// OnAfterScroll gets the same args as OnBeforeScroll and only runs when the
				// requested position differed.
				if (needFireEvent) OnAfterScroll(e);
				this.scrollWindowRect = null;
				scrollPositionWin = ScrollPosition;
			}
			else
			{
				updateScrollPosition = true;
				scrollPos = pos;
			}
		}
		internal virtual void OnBeforeScroll(CancelEventArgs e)
		{
		}
		internal virtual void OnAfterScroll(CancelEventArgs e)
		{
		}
		/// <summary>
		/// Any exception while building the tip window is swallowed, so tips simply stay
		/// unavailable.
		/// </summary>
		private void CreateScrollTip()
		{
			try
			{
				scrollTip = new HiddenLabelHost();
				scrollTip.Enabled = false;
				scrollTip.Visible = false;
				scrollTip.BackColor = SystemColors.Info;
				scrollTip.ForeColor = SystemColors.InfoText;
				scrollTip.Font = SystemInformation.MenuFont;
			}
			catch
			{
			}
		}
		private void ShowScrollTip(int index)
		{
			if (scrollTip == null)
				return;

			// The OnScrollTip hook is expected to set scrollTipText for this position; an empty or
			// null text hides the tip.
			OnScrollTip(index);

			if (scrollTipText == null || scrollTipText.Length == 0)
			{
				scrollTip.Visible = false;
				return;
			}

			if (scrollTip.HiddenLabel.Text != scrollTipText)
			{
				scrollTip.Visible = false;
				// Tabs become four spaces, and the window is resized to the auto-sized label only
				// when the text changes.
				scrollTip.HiddenLabel.Text = scrollTipText.Replace("\t", new string(' ', 4));
				scrollTip.HiddenLabel.AutoSize = true;
				scrollTip.ClientSize = scrollTip.HiddenLabel.Size;
			}

			// set default position
			Point mousePos = MousePosition;
			// Centred vertically on the mouse, beside the right edge of the client area, and moved
			// to the left when the mouse is past that edge. Right-to-left controls use the left
			// edge instead.
			Point scrollPos = PointToScreen(new Point(ClientSize.Width, 0));
			scrollPos.Y = mousePos.Y - scrollTip.Height / 2;

			int dx = SystemInformation.VerticalScrollBarWidth;
			if (mousePos.X > scrollPos.X)
				scrollPos.X -= scrollTip.Width + 5;
			else
				scrollPos.X += dx + 5;

			if (IsRightToLeft)// control is RightToLeft
			{
				int rightEdge = this.PointToScreen(Point.Empty).X;
				scrollPos.X = mousePos.X > rightEdge ? rightEdge - scrollTip.Width - 5 - dx : rightEdge + 5;
			}
			// optmize changing location
			if (Math.Abs(scrollPos.X - scrollTipLocation.X) + Math.Abs(scrollPos.Y - scrollTipLocation.Y) > LineScroll)
			{
				scrollTip.Location = scrollPos;
				scrollTipLocation = scrollPos;
			}

			// set owner form
			Form form = this.TopLevelControl as Form;
			if (form != null && form.IsHandleCreated)
			{
				// The tip is owned by the top-level form so it stays above that form, and it is
				// shown without taking focus.
				Win32.SetWindowLong(scrollTip.Handle, WinConst.GWL_HWNDPARENT, form.Handle);
			}
			scrollTip.ShowWithoutActivate();
		}
		private int GetScrollRange(uint sbCode)
		{
			return Win32.GetScrollRange(this.Handle, sbCode);
		}
		/// <summary>
		/// Native horizontal positions are mirrored for right-to-left as range minus position, so
		/// with a range of 600, 600 reads as 0. Negative results become 0.
		/// </summary>
		private int getPositionCorrect(uint sbCode)
		{	// correct clipping pos (scrollbar position bigger that max...)
			int pos = 0;
			if (this.themeScrollBars == null || !this.themeScrollBars.Use)
			{
				pos = Win32.GetScrollPos(this.Handle, sbCode);
				if(sbCode == WinConst.SB_HORZ)
				{
					if(this.IsRightToLeft)
						pos = Win32.GetScrollRange(this.Handle, sbCode) - pos;
				}

			}
			else	// themeScrollbar use!
			{
				if(sbCode == WinConst.SB_VERT)
					pos = this.themeScrollBars.VerticalPosition;
				else if(sbCode == WinConst.SB_HORZ)
					pos = this.themeScrollBars.HorizontalPosition;

			}
			if (pos<0)
				pos = 0;
			return pos;
		}
		/// <summary>
		/// Mirrors native right-to-left horizontal values the same way as getPositionCorrect. The
		/// themed path returns the previous position.
		/// </summary>
		private int setPositionCorrect(uint sbCode, int value)
		{
			if (this.themeScrollBars == null || !this.themeScrollBars.Use)
			{
				if(sbCode == WinConst.SB_HORZ)
				{
					if(this.IsRightToLeft)
						value = Win32.GetScrollRange(this.Handle, sbCode) - value;

				}
				return Win32.SetScrollPos(this.Handle, sbCode, value);
			}
			else
			{
				int prevValue = 0;
				if(sbCode == WinConst.SB_VERT)
				{
					prevValue = this.themeScrollBars.VerticalPosition;
					this.themeScrollBars.VerticalPosition = value;
				}
				else if(sbCode == WinConst.SB_HORZ)
				{
					prevValue = this.themeScrollBars.HorizontalPosition;
					this.themeScrollBars.HorizontalPosition = value;
				}

				return prevValue;
			}
		}
		/// <summary>
		/// Same source selection and mirroring as getPositionCorrect, but reads the thumb's drag
		/// position and does not clamp negatives.
		/// </summary>
		private int getTrackPositionCorrect(uint sbCode)
		{
			int tracPos = 0;
			if (this.themeScrollBars == null || !this.themeScrollBars.Use)
			{
				tracPos = Win32.GetTrackPos(this.Handle, sbCode);
				if(sbCode == WinConst.SB_HORZ)
				{
					if(this.IsRightToLeft)
						tracPos = Win32.GetScrollRange(this.Handle, sbCode) - tracPos;
				}

			}
			else	// themeScrollbar use!
			{
				if(sbCode == WinConst.SB_VERT)
					tracPos = this.themeScrollBars.VerticalTrackPosition;
				else if(sbCode == WinConst.SB_HORZ)
					tracPos = this.themeScrollBars.HorizontalTrackPosition;

			}
			return tracPos;
		}
		/// <summary>
		/// A bar hidden by ScrollBars always gets max 0 in normal mode. With forced bars, a zero
		/// size and page become LineScroll for both.
		/// </summary>
		private int UpdateScrollSize(uint sbCode, int max, int page)
		{
			// use different modes
			bool bigScroll = this.ForceScrollBars;
			if(
				((!this.horizontalScrollBarVisible) && (sbCode == WinConst.SB_HORZ)) ||
				((!this.verticalScrollBarVisible) && (sbCode == WinConst.SB_VERT)))
			{
				max = 0;
				bigScroll = false;
			}
			if (bigScroll && max == 0 && page == 0)
				max = page = LineScroll;

			return Win32.UpdateScrollSize(Handle, sbCode, max, page, bigScroll);
		}
		#endregion
		#region Obsolete
		/// <summary>
		/// Gets or sets whether the control should scroll as the user drags the scrollbar thumb.
		/// </summary>
		[DefaultValue(true)]
		[Browsable(false)]
		[Obsolete("Use the ScrollOptions property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Behavior")]
		[C1Description("ScrollTrack", "Gets or sets whether the control should scroll as the user drags the scrollbar thumb.")]
		public bool ScrollTrack
		{
			get { return ScrollTrackEnabled; }
			set { ScrollTrackEnabled = value; }
		}

		/// <summary>
		/// Gets or sets whether the control should display tooltips as the user scrolls vertically.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		[Obsolete("Use the ScrollOptions property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Behavior")]
		[C1Description("ScrollTips", "Gets or sets whether the control should display tooltips as the user scrolls vertically.")]
		public bool ScrollTips
		{
			get { return ScrollTipsEnabled; }
			set { ScrollTipsEnabled = value;}
		}

		[Browsable(false)]
		[Obsolete("Use the ShowScrollTip event instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ScrollTipText
		{
			// Shares its field with ScrollTipMessage; ShowScrollTip reads it after OnScrollTip
			// runs.
			get { return scrollTipText; }
			set { scrollTipText = value;}
		}
		#endregion
	}
}
