using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.Themes.Shared
{
    public class ThemeScrollBars : IDisposable
    {
        private const int HTHSCROLL = 6;

        private static readonly bool _managedOnly = Environment.OSVersion.Platform != PlatformID.Win32NT;
        private static readonly MethodInfo _wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly Control _owner;
        private readonly bool _nonClientArea;
        private readonly List<ScrollBarAnnotation> _annotations = new List<ScrollBarAnnotation>();
        private VScrollBar _vertical;
        private HScrollBar _horizontal;
        private bool _use;
        private ScrollBars _scrollBars = ScrollBars.Both;
        private bool _forceVertical, _forceHorizontal;
        private bool _verticalVisible, _horizontalVisible;
        private Size _scrollSize;
        private int _verticalPosition, _horizontalPosition;
        private int _verticalTrack, _horizontalTrack;
        private bool _updating;
        private Color? _backColor;

        public ThemeScrollBars(Control owner, bool nonClientArea)
        {
            _owner = owner;
            _nonClientArea = nonClientArea;
            _owner.Resize += (s, e) => SetScrollSize(_scrollSize);
            _owner.LocationChanged += (s, e) => LayoutBars();
            _owner.VisibleChanged += (s, e) => LayoutBars();
            _owner.ParentChanged += (s, e) => LayoutBars();
            _owner.Disposed += (s, e) => Dispose();
            Use = false;
        }

        public List<ScrollBarAnnotation> Annotations
        {
            get { return _annotations; }
        }

        public bool Use
        {
            get { return _use; }
            set
            {
                bool use = value || _managedOnly;
                if (use != _use)
                {
                    _use = use;
                    if (!_use)
                    {
                        _verticalVisible = _horizontalVisible = false;
                    }
                    LayoutBars();
                }
            }
        }

        public ScrollBars ScrollBars
        {
            get { return _scrollBars; }
            set
            {
                _scrollBars = value;
                SetScrollSize(_scrollSize);
            }
        }

        public bool ForceVerticalScrollBar
        {
            get { return _forceVertical; }
            set
            {
                _forceVertical = value;
                SetScrollSize(_scrollSize);
            }
        }

        public bool ForceHorizontalScrollBar
        {
            get { return _forceHorizontal; }
            set
            {
                _forceHorizontal = value;
                SetScrollSize(_scrollSize);
            }
        }

        public bool VerticalScrollBarIsVisible
        {
            get { return _use && _verticalVisible; }
        }

        public bool HorizontalScrollBarIsVisible
        {
            get { return _use && _horizontalVisible; }
        }

        public int VerticalScrollBarWidth
        {
            get { return SystemInformation.VerticalScrollBarWidth; }
        }

        public int VerticalPosition
        {
            get { return _verticalPosition; }
            set
            {
                _verticalPosition = _verticalTrack = Clamp(value, MaxPosition(true));
                SyncBar(_vertical, _verticalPosition);
            }
        }

        public int HorizontalPosition
        {
            get { return _horizontalPosition; }
            set
            {
                _horizontalPosition = _horizontalTrack = Clamp(value, MaxPosition(false));
                SyncBar(_horizontal, _horizontalPosition);
            }
        }

        public int VerticalTrackPosition
        {
            get { return _verticalTrack; }
        }

        public int HorizontalTrackPosition
        {
            get { return _horizontalTrack; }
        }

        public void SetScrollSize(Size scrollSize)
        {
            _scrollSize = scrollSize;
            if (!_use)
            {
                return;
            }
            int barWidth = SystemInformation.VerticalScrollBarWidth;
            int barHeight = SystemInformation.HorizontalScrollBarHeight;
            Size client = _owner.ClientSize;
            Size full = new Size(client.Width + (_verticalVisible ? barWidth : 0), client.Height + (_horizontalVisible ? barHeight : 0));
            bool allowVertical = _scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.Both;
            bool allowHorizontal = _scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.Both;
            bool vertical = allowVertical && (_forceVertical || scrollSize.Height > full.Height);
            bool horizontal = allowHorizontal && (_forceHorizontal || scrollSize.Width > full.Width - (vertical ? barWidth : 0));
            if (horizontal && !vertical)
            {
                vertical = allowVertical && scrollSize.Height > full.Height - barHeight;
            }
            bool changed = vertical != _verticalVisible || horizontal != _horizontalVisible;
            _verticalVisible = vertical;
            _horizontalVisible = horizontal;
            EnsureBars();
            _updating = true;
            try
            {
                SetRange(_vertical, scrollSize.Height, full.Height - (horizontal ? barHeight : 0));
                SetRange(_horizontal, scrollSize.Width, full.Width - (vertical ? barWidth : 0));
            }
            finally
            {
                _updating = false;
            }
            VerticalPosition = _verticalPosition;
            HorizontalPosition = _horizontalPosition;
            if (changed && _owner.IsHandleCreated)
            {
                Win32.FrameChanged(_owner.Handle);
            }
            LayoutBars();
        }

        public void ApplyScrollBarsStyle(object theme, string path, bool forceVertical, bool forceHorizontal)
        {
            if (theme == null)
            {
                ResetScrollBarsStyle();
                return;
            }
            ReflectiveThemeReader reader = new ReflectiveThemeReader(theme);
            if (reader.HasValue(path + "\\BackColor"))
            {
                _backColor = reader.GetColor(path + "\\BackColor");
            }
            _forceVertical = forceVertical;
            _forceHorizontal = forceHorizontal;
            Use = true;
            ApplyColors();
            SetScrollSize(_scrollSize);
        }

        public void ResetScrollBarsStyle()
        {
            _backColor = null;
            ApplyColors();
            Use = false;
        }

        public void ApplyAnnotationStyle(object theme, string path, ScrollBarAnnotation annotation)
        {
            ReflectiveThemeReader reader = new ReflectiveThemeReader(theme);
            if (reader.HasValue(path + "\\Color"))
            {
                annotation.Color = reader.GetColor(path + "\\Color");
            }
            if (reader.HasValue(path + "\\Width"))
            {
                annotation.Width = reader.GetInt(path + "\\Width");
            }
            if (reader.HasValue(path + "\\Height"))
            {
                annotation.Height = reader.GetInt(path + "\\Height");
            }
            LayoutAnnotations();
        }

        #region Non-client messages

        public void NcCalcSize(ref Message m)
        {
            if (!_use || !_nonClientArea || m.LParam == IntPtr.Zero)
            {
                return;
            }
            Win32.RECT rc = (Win32.RECT)Marshal.PtrToStructure(m.LParam, typeof(Win32.RECT));
            if (_verticalVisible)
            {
                if (_owner.RightToLeft == RightToLeft.Yes)
                {
                    rc.left += SystemInformation.VerticalScrollBarWidth;
                }
                else
                {
                    rc.right -= SystemInformation.VerticalScrollBarWidth;
                }
            }
            if (_horizontalVisible)
            {
                rc.bottom -= SystemInformation.HorizontalScrollBarHeight;
            }
            rc.right = Math.Max(rc.left, rc.right);
            rc.bottom = Math.Max(rc.top, rc.bottom);
            Marshal.StructureToPtr(rc, m.LParam, false);
        }

        public void NcHitTest(ref Message m)
        {
        }

        public void NcPaint(IntPtr hdc)
        {
            LayoutBars();
        }

        public void NcMouseHover(ref Message m)
        {
        }

        public void NcMouseMove(ref Message m)
        {
        }

        public void NcMouseLeave(ref Message m)
        {
        }

        public void NcLButtonDown(ref Message m)
        {
        }

        public void LButtonUp(ref Message m)
        {
        }

        public void MouseMove(ref Message m)
        {
        }

        public void ShowScrollbarContextMenu(int hitTest, Point location)
        {
            bool vertical = hitTest != HTHSCROLL;
            ScrollBar bar = vertical ? (ScrollBar)_vertical : _horizontal;
            if (!_use || bar == null || !bar.Visible)
            {
                return;
            }
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(vertical ? "Top" : "Left Edge", null, (s, e) => Scroll(vertical, WinConst.SB_LEFT));
            menu.Items.Add(vertical ? "Bottom" : "Right Edge", null, (s, e) => Scroll(vertical, WinConst.SB_RIGHT));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(vertical ? "Page Up" : "Page Left", null, (s, e) => Scroll(vertical, WinConst.SB_PAGELEFT));
            menu.Items.Add(vertical ? "Page Down" : "Page Right", null, (s, e) => Scroll(vertical, WinConst.SB_PAGERIGHT));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(vertical ? "Scroll Up" : "Scroll Left", null, (s, e) => Scroll(vertical, WinConst.SB_LINELEFT));
            menu.Items.Add(vertical ? "Scroll Down" : "Scroll Right", null, (s, e) => Scroll(vertical, WinConst.SB_LINERIGHT));
            menu.Closed += (s, e) => _owner.BeginInvoke((MethodInvoker)menu.Dispose);
            menu.Show(_owner, location);
        }

        #endregion

        public void Dispose()
        {
            _vertical?.Dispose();
            _horizontal?.Dispose();
            _vertical = null;
            _horizontal = null;
        }

        private void EnsureBars()
        {
            if (_vertical == null && _verticalVisible)
            {
                _vertical = new VScrollBar { Visible = false, TabStop = false };
                _vertical.Scroll += (s, e) => OnBarScroll(true, e);
            }
            if (_horizontal == null && _horizontalVisible)
            {
                _horizontal = new HScrollBar { Visible = false, TabStop = false };
                _horizontal.Scroll += (s, e) => OnBarScroll(false, e);
            }
            ApplyColors();
        }

        private void ApplyColors()
        {
            foreach (ScrollBar bar in new ScrollBar[] { _vertical, _horizontal })
            {
                if (bar != null)
                {
                    bar.BackColor = _backColor ?? SystemColors.Control;
                }
            }
        }

        private void LayoutBars()
        {
            Control parent = _owner.Parent;
            Rectangle client = Rectangle.Empty;
            if (parent != null && _owner.IsHandleCreated)
            {
                client = parent.RectangleToClient(_owner.RectangleToScreen(_owner.ClientRectangle));
            }
            bool show = _use && parent != null && _owner.Visible;
            bool rtl = _owner.RightToLeft == RightToLeft.Yes;
            int barWidth = SystemInformation.VerticalScrollBarWidth;
            int barHeight = SystemInformation.HorizontalScrollBarHeight;
            PlaceBar(_vertical, show && _verticalVisible, parent, new Rectangle(rtl ? client.Left - barWidth : client.Right, client.Top, barWidth, client.Height));
            PlaceBar(_horizontal, show && _horizontalVisible, parent, new Rectangle(client.Left, client.Bottom, client.Width, barHeight));
            LayoutAnnotations();
        }

        private void PlaceBar(ScrollBar bar, bool visible, Control parent, Rectangle bounds)
        {
            if (bar == null)
            {
                return;
            }
            if (visible)
            {
                if (bar.Parent != parent)
                {
                    bar.Parent = parent;
                }
                bar.Bounds = bounds;
                bar.BringToFront();
            }
            bar.Visible = visible;
        }

        private void LayoutAnnotations()
        {
            if (_vertical == null || !_vertical.Visible)
            {
                foreach (ScrollBarAnnotation annotation in _annotations)
                {
                    annotation.ClientBounds = Rectangle.Empty;
                }
                return;
            }
            Rectangle bar = _owner.RectangleToClient(_vertical.Parent.RectangleToScreen(_vertical.Bounds));
            int arrow = SystemInformation.VerticalScrollBarArrowHeight;
            int track = Math.Max(0, bar.Height - 2 * arrow);
            foreach (ScrollBarAnnotation annotation in _annotations)
            {
                int width = Math.Max(1, bar.Width * Math.Max(0, Math.Min(100, annotation.Width)) / 100);
                int x = bar.Left;
                if (annotation.Alignment == HorizontalAlignment.Center)
                {
                    x += (bar.Width - width) / 2;
                }
                else if (annotation.Alignment == HorizontalAlignment.Right)
                {
                    x += bar.Width - width;
                }
                int y = bar.Top + arrow + (int)(track * Math.Max(0, Math.Min(100, annotation.Position)) / 100d);
                annotation.ClientBounds = new Rectangle(x, y, width, Math.Max(1, annotation.Height));
            }
        }

        private void SetRange(ScrollBar bar, int max, int page)
        {
            if (bar == null)
            {
                return;
            }
            page = Math.Max(1, page + 1);
            max = Math.Max(0, max);
            bar.Minimum = 0;
            bar.Maximum = max;
            bar.LargeChange = Math.Min(page, max + 1);
            bar.SmallChange = 10;
        }

        private int MaxPosition(bool vertical)
        {
            ScrollBar bar = vertical ? (ScrollBar)_vertical : _horizontal;
            if (bar == null || !(vertical ? _verticalVisible : _horizontalVisible))
            {
                return 0;
            }
            return Math.Max(0, bar.Maximum - bar.LargeChange + 1);
        }

        private static int Clamp(int value, int max)
        {
            return Math.Max(0, Math.Min(value, max));
        }

        private void SyncBar(ScrollBar bar, int value)
        {
            if (bar == null || _updating)
            {
                return;
            }
            _updating = true;
            try
            {
                bar.Value = Math.Max(bar.Minimum, Math.Min(value, bar.Maximum));
            }
            finally
            {
                _updating = false;
            }
        }

        private void OnBarScroll(bool vertical, ScrollEventArgs e)
        {
            if (_updating)
            {
                return;
            }
            if (vertical)
            {
                _verticalTrack = e.NewValue;
            }
            else
            {
                _horizontalTrack = e.NewValue;
            }
            Scroll(vertical, ToScrollCode(e.Type));
            e.NewValue = vertical ? _verticalPosition : _horizontalPosition;
        }

        private void Scroll(bool vertical, uint code)
        {
            Message m = Message.Create(_owner.Handle, vertical ? WinConst.WM_VSCROLL : WinConst.WM_HSCROLL, (IntPtr)code, IntPtr.Zero);
            _wndProc.Invoke(_owner, new object[] { m });
        }

        private static uint ToScrollCode(ScrollEventType type)
        {
            switch (type)
            {
                case ScrollEventType.SmallDecrement:
                    return WinConst.SB_LINELEFT;
                case ScrollEventType.SmallIncrement:
                    return WinConst.SB_LINERIGHT;
                case ScrollEventType.LargeDecrement:
                    return WinConst.SB_PAGELEFT;
                case ScrollEventType.LargeIncrement:
                    return WinConst.SB_PAGERIGHT;
                case ScrollEventType.ThumbPosition:
                    return WinConst.SB_THUMBPOSITION;
                case ScrollEventType.ThumbTrack:
                    return WinConst.SB_THUMBTRACK;
                case ScrollEventType.First:
                    return WinConst.SB_LEFT;
                case ScrollEventType.Last:
                    return WinConst.SB_RIGHT;
                default:
                    return WinConst.SB_ENDSCROLL;
            }
        }
    }
}
