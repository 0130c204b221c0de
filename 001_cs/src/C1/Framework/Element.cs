using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Util;

namespace C1.Framework
{
    public class Element
    {
        private ElementFlags _flags = ElementFlags.Dirty;
        private Element _parent;
        private ElementList _children;
        private Style _style;
        private Rectangle _bounds;
        private IElementHost _host;

        public event EventHandler Click;

        public event EventHandler GotFocus;

        public event EventHandler LostFocus;

        public event EventHandler<BoundsChangedEventArgs> BoundsChanged;

        public event EventHandler EnabledChanged;

        public Element()
        {
        }

        public Element(Style style)
        {
            _style = style;
        }

        #region Tree

        public Element Parent
        {
            get { return _parent; }
        }

        public ElementList Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new ElementList(this);
                }
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        public IElementHost Host
        {
            get
            {
                Element e = this;
                while (e._parent != null)
                {
                    e = e._parent;
                }
                return e._host;
            }
            internal set { _host = value; }
        }

        public Control HostControl
        {
            get { return Host?.Control; }
        }

        public T GetParent<T>() where T : Element
        {
            for (Element p = _parent; p != null; p = p._parent)
            {
                T found = p as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void SetParent(Element parent)
        {
            _parent = parent;
        }

        #endregion

        #region Flags and state

        public ElementFlags Flags
        {
            get { return _flags; }
        }

        public void SetFlags(ElementFlags flags, bool value)
        {
            ElementFlags old = _flags;
            _flags = value ? _flags | flags : _flags & ~flags;
            if (old != _flags)
            {
                OnStateChanged(old);
            }
        }

        protected virtual void OnStateChanged(ElementFlags oldFlags)
        {
            const ElementFlags visual = ElementFlags.Hot | ElementFlags.Pressed | ElementFlags.Focused | ElementFlags.Disabled | ElementFlags.Checked;
            if (((oldFlags ^ _flags) & ElementFlags.Hidden) != 0 && _parent != null)
            {
                _parent.SetDirty();
            }
            if (((oldFlags ^ _flags) & ElementFlags.Disabled) != 0)
            {
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
            if (((oldFlags ^ _flags) & visual) != 0)
            {
                Invalidate();
            }
        }

        public bool IsHot
        {
            get { return (_flags & ElementFlags.Hot) != 0; }
            set { SetFlags(ElementFlags.Hot, value); }
        }

        public bool IsPressed
        {
            get { return (_flags & ElementFlags.Pressed) != 0; }
        }

        public bool IsFocused
        {
            get { return (_flags & ElementFlags.Focused) != 0; }
        }

        public bool Focused
        {
            get { return IsFocused; }
        }

        public bool IsDirty
        {
            get { return (_flags & ElementFlags.Dirty) != 0; }
        }

        public bool Enabled
        {
            get { return (_flags & ElementFlags.Disabled) == 0; }
            set { SetFlags(ElementFlags.Disabled, !value); }
        }

        public bool IsEnabled
        {
            get { return Enabled && (_parent == null || _parent.IsEnabled); }
        }

        public bool Visible
        {
            get { return (_flags & ElementFlags.Hidden) == 0; }
            set { SetFlags(ElementFlags.Hidden, !value); }
        }

        public bool IsVisible
        {
            get { return Visible && (_parent == null || _parent.IsVisible); }
        }

        public bool Focusable
        {
            get { return (_flags & ElementFlags.Focusable) != 0; }
            set { SetFlags(ElementFlags.Focusable, value); }
        }

        public bool AutoWidth
        {
            get { return (_flags & ElementFlags.AutoWidth) != 0; }
            set
            {
                SetFlags(ElementFlags.AutoWidth, value);
                SetDirty();
            }
        }

        public bool AutoHeight
        {
            get { return (_flags & ElementFlags.AutoHeight) != 0; }
            set
            {
                SetFlags(ElementFlags.AutoHeight, value);
                SetDirty();
            }
        }

        public bool ShowFocusRectangle
        {
            get { return (_flags & ElementFlags.ShowFocusRectangle) != 0; }
            set { SetFlags(ElementFlags.ShowFocusRectangle, value); }
        }

        public bool RightToLeft
        {
            get { return (_flags & ElementFlags.RightToLeft) != 0 || (_parent != null && _parent.RightToLeft); }
            set { SetFlags(ElementFlags.RightToLeft, value); }
        }

        public int TabIndex { get; set; }

        public object Tag { get; set; }

        public void SetDirty(bool dirty)
        {
            if (dirty)
            {
                SetDirty();
            }
            else
            {
                _flags &= ~ElementFlags.Dirty;
            }
        }

        public void SetDirty(bool layout, bool parents)
        {
            if (layout)
            {
                _flags |= ElementFlags.Dirty;
            }
            if (parents && _parent != null)
            {
                _parent.SetDirty();
            }
            Invalidate();
        }

        public void SetDirty()
        {
            _flags |= ElementFlags.Dirty;
            if (_parent != null && !_parent.IsDirty)
            {
                _parent.SetDirty();
            }
            Invalidate();
        }

        #endregion

        #region Geometry

        public Rectangle Bounds
        {
            get { return _bounds; }
            set
            {
                if (_bounds != value)
                {
                    Rectangle old = _bounds;
                    Invalidate();
                    _bounds = value;
                    if (old.Size != value.Size)
                    {
                        SetDirty();
                    }
                    Invalidate();
                    OnBoundsChanged(new BoundsChangedEventArgs(old, value));
                }
            }
        }

        public bool HitTestable { get; set; } = true;

        protected virtual void OnBoundsChanged(BoundsChangedEventArgs e)
        {
            BoundsChanged?.Invoke(this, e);
        }

        public Point Location
        {
            get { return _bounds.Location; }
            set { Bounds = new Rectangle(value, _bounds.Size); }
        }

        public Size Size
        {
            get { return _bounds.Size; }
            set { Bounds = new Rectangle(_bounds.Location, value); }
        }

        public int Left
        {
            get { return _bounds.X; }
        }

        public int Top
        {
            get { return _bounds.Y; }
        }

        public int Width
        {
            get { return _bounds.Width; }
            set
            {
                _flags &= ~ElementFlags.AutoWidth;
                Size = new Size(value, _bounds.Height);
            }
        }

        public int Height
        {
            get { return _bounds.Height; }
            set
            {
                _flags &= ~ElementFlags.AutoHeight;
                Size = new Size(_bounds.Width, value);
            }
        }

        public Rectangle ContentBounds
        {
            get
            {
                Style s = RenderStyle;
                Rectangle r = new Rectangle(Point.Empty, _bounds.Size);
                r = Deflate(r, s.Margins);
                r = Deflate(r, s.Border);
                return Deflate(r, s.Padding);
            }
        }

        public Rectangle HostBounds
        {
            get
            {
                Rectangle r = _bounds;
                for (Element p = _parent; p != null; p = p._parent)
                {
                    r.Offset(p._bounds.Location);
                    r.Offset(p.ChildOffset);
                }
                return r;
            }
        }

        protected virtual Point ChildOffset
        {
            get { return Point.Empty; }
        }

        internal static Rectangle Deflate(Rectangle r, Thickness t)
        {
            return new Rectangle(r.X + t.Left, r.Y + t.Top, Math.Max(0, r.Width - t.Width), Math.Max(0, r.Height - t.Height));
        }

        #endregion

        #region Style

        public Style Style
        {
            get
            {
                if (_style == null)
                {
                    _style = new Style();
                }
                return _style;
            }
            set
            {
                _style = value;
                SetDirty();
            }
        }

        public Style RenderStyle
        {
            get
            {
                Style result = Style.Clone();
                Style state = !IsEnabled ? Style.Disabled : IsPressed ? Style.Pressed ?? Style.Hot : IsHot ? Style.Hot : null;
                if (state != null)
                {
                    Style merged = state.Clone();
                    merged.Merge(result);
                    result = merged;
                }
                if (!string.IsNullOrEmpty(result.Name))
                {
                    DynamicStyle dynamicStyle = new DynamicStyle(result.Name);
                    for (Element e = this; e != null; e = e._parent)
                    {
                        if (e.UpdateStyle(dynamicStyle, this))
                        {
                            dynamicStyle.Merge(result);
                            result = dynamicStyle;
                            break;
                        }
                    }
                }
                if (result.Font == null)
                {
                    result.Font = InheritedFont;
                }
                return result;
            }
        }

        protected Font InheritedFont
        {
            get
            {
                for (Element e = this; e != null; e = e._parent)
                {
                    if (e._style != null && e._style.Font != null)
                    {
                        return e._style.Font;
                    }
                }
                IElementHost host = Host;
                return host != null ? host.Control.Font : Control.DefaultFont;
            }
        }

        protected virtual bool UpdateStyle(DynamicStyle dynamicStyle, Element targetElement)
        {
            return false;
        }

        #endregion

        #region DPI

        public int DeviceDpi
        {
            get
            {
                IElementHost host = Host;
                return host != null ? host.DeviceDpi : 96;
            }
        }

        public int ScaleToDeviceDPI(int value)
        {
            return LogicalToDeviceUnits(value);
        }

        public Thickness ScaleToDeviceDPI(Thickness value)
        {
            return new Thickness(LogicalToDeviceUnits(value.Left), LogicalToDeviceUnits(value.Top), LogicalToDeviceUnits(value.Right), LogicalToDeviceUnits(value.Bottom));
        }

        public void ScaleToDeviceDPI(Style style)
        {
            if (style == null)
            {
                return;
            }
            style.Padding = ScaleToDeviceDPI(style.Padding);
            style.Margins = ScaleToDeviceDPI(style.Margins);
            style.Border = ScaleToDeviceDPI(style.Border);
        }

        public int LogicalToDeviceUnits(int value)
        {
            return (int)Math.Round(value * DeviceDpi / 96.0);
        }

        protected virtual void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            if (_children != null)
            {
                foreach (Element child in _children)
                {
                    child.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
                }
            }
        }

        #endregion

        #region Layout

        public virtual void Layout(Graphics graphics)
        {
            Style s = RenderStyle;
            bool autoWidth = AutoWidth || _bounds.Width == 0;
            bool autoHeight = AutoHeight || _bounds.Height == 0;
            if (autoWidth || autoHeight)
            {
                Size content = Measure(graphics, s);
                int width = autoWidth ? s.InflateWidth(content.Width) : Width;
                int height = autoHeight ? s.InflateHeight(content.Height) : Height;
                _bounds.Size = new Size(width, height);
            }
            LayoutChildren(graphics, s);
            _flags &= ~ElementFlags.Dirty;
        }

        public void Layout()
        {
            Control control = HostControl;
            using (Graphics graphics = control != null && control.IsHandleCreated ? control.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero))
            {
                Layout(graphics);
            }
        }

        public void SizeToParent()
        {
            if (_parent != null)
            {
                Width = _parent.ContentBounds.Width;
            }
        }

        public void SizeToContent(Graphics graphics, bool layoutChildren, Size contentSize)
        {
            Style s = RenderStyle;
            _bounds.Size = new Size(s.InflateWidth(contentSize.Width), s.InflateHeight(contentSize.Height));
            if (layoutChildren)
            {
                LayoutChildren(graphics, s);
            }
            Invalidate();
        }

        public Size Measure(Graphics graphics, string text)
        {
            Style s = RenderStyle;
            Size size = TextRenderer.MeasureText(graphics, string.IsNullOrEmpty(text) ? " " : text, s.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine);
            return new Size(s.InflateWidth(size.Width), s.InflateHeight(size.Height));
        }

        protected virtual Size Measure(Graphics graphics, Style style)
        {
            Size size = Size.Empty;
            if (_children != null)
            {
                foreach (Element child in _children)
                {
                    if (child.Visible)
                    {
                        child.Layout(graphics);
                        size.Width = Math.Max(size.Width, child.Width);
                        size.Height = Math.Max(size.Height, child.Height);
                    }
                }
            }
            return size;
        }

        protected virtual void LayoutChildren(Graphics graphics, Style style)
        {
            if (_children == null)
            {
                return;
            }
            Rectangle content = ContentBounds;
            foreach (Element child in _children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                child.Layout(graphics);
                Point location = content.Location;
                if ((child._flags & ElementFlags.CenterHorizontally) != 0 || style.HorizontalAlignment == Alignment.Center)
                {
                    location.X += (content.Width - child.Width) / 2;
                }
                else if (style.HorizontalAlignment == Alignment.Far)
                {
                    location.X += content.Width - child.Width;
                }
                if ((child._flags & ElementFlags.CenterVertically) != 0 || style.VerticalAlignment == Alignment.Center)
                {
                    location.Y += (content.Height - child.Height) / 2;
                }
                else if (style.VerticalAlignment == Alignment.Far)
                {
                    location.Y += content.Height - child.Height;
                }
                if (style.HorizontalAlignment == Alignment.Stretch)
                {
                    child._bounds.Width = content.Width;
                }
                if (style.VerticalAlignment == Alignment.Stretch)
                {
                    child._bounds.Height = content.Height;
                }
                child._bounds.Location = location;
                child.Layout(graphics);
            }
        }

        #endregion

        #region Painting

        public void Invalidate(bool invalidateChildren)
        {
            Invalidate();
        }

        public void Invalidate()
        {
            IElementHost host = Host;
            if (host != null)
            {
                host.InvalidateElement(this);
            }
        }

        public virtual void Render(Graphics graphics)
        {
            if (!Visible || _bounds.Width <= 0 || _bounds.Height <= 0)
            {
                return;
            }
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(_bounds.X, _bounds.Y);
            Style s = RenderStyle;
            Rectangle box = Deflate(new Rectangle(Point.Empty, _bounds.Size), s.Margins);
            using (Brush back = s.GetBackBrush(box))
            {
                if (back != null)
                {
                    graphics.FillRectangle(back, box);
                }
            }
            DrawBorder(graphics, box, s);
            OnPaint(graphics, ContentBounds, s);
            if (_children != null)
            {
                RenderChildren(graphics);
            }
            if (IsFocused && ShowFocusRectangle)
            {
                ControlPaint.DrawFocusRectangle(graphics, Deflate(box, s.Border));
            }
            graphics.Restore(state);
        }

        protected virtual void OnPaint(Graphics graphics, Rectangle contentBounds, Style style)
        {
        }

        protected virtual void RenderChildren(Graphics graphics)
        {
            foreach (Element child in _children)
            {
                child.Render(graphics);
            }
        }

        private static void DrawBorder(Graphics graphics, Rectangle box, Style s)
        {
            Thickness b = s.Border;
            if (b.IsEmpty)
            {
                return;
            }
            Color color = s.BorderColor;
            BorderEdges edges = s.BorderEdges;
            Fill(graphics, edges.Left.IsEmpty ? color : edges.Left, new Rectangle(box.X, box.Y, b.Left, box.Height));
            Fill(graphics, edges.Top.IsEmpty ? color : edges.Top, new Rectangle(box.X, box.Y, box.Width, b.Top));
            Fill(graphics, edges.Right.IsEmpty ? color : edges.Right, new Rectangle(box.Right - b.Right, box.Y, b.Right, box.Height));
            Fill(graphics, edges.Bottom.IsEmpty ? color : edges.Bottom, new Rectangle(box.X, box.Bottom - b.Bottom, box.Width, b.Bottom));
        }

        private static void Fill(Graphics graphics, Color color, Rectangle r)
        {
            if (color.A == 0 || r.Width <= 0 || r.Height <= 0)
            {
                return;
            }
            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, r);
            }
        }

        #endregion

        #region Input

        public Element HitTest(Point point)
        {
            if (!Visible || !_bounds.Contains(point))
            {
                return null;
            }
            if (_children != null)
            {
                Point offset = ChildOffset;
                Point local = new Point(point.X - _bounds.X - offset.X, point.Y - _bounds.Y - offset.Y);
                for (int i = _children.Count - 1; i >= 0; i--)
                {
                    Element hit = _children[i].HitTest(local);
                    if (hit != null)
                    {
                        return hit;
                    }
                }
            }
            return HitTestable ? this : null;
        }

        public bool Focus()
        {
            IElementHost host = Host;
            if (host == null || !Focusable || !IsEnabled || !IsVisible)
            {
                return false;
            }
            host.FocusElement(this);
            return true;
        }

        public virtual void OnGotFocus(EventArgs e)
        {
            GotFocus?.Invoke(this, e);
        }

        public virtual void OnLostFocus(EventArgs e)
        {
            LostFocus?.Invoke(this, e);
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        public virtual bool OnMouseWheel(MouseEventArgs e)
        {
            return false;
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {
            if (!e.Handled && (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter) && Click != null)
            {
                OnClick(EventArgs.Empty);
                e.Handled = true;
            }
        }

        public virtual void OnKeyPress(KeyPressEventArgs e)
        {
        }

        public virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        public virtual bool HandleMnemonic()
        {
            return false;
        }

        public virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        public static IMnemonicElement FindMnemonic(Element root, char charCode)
        {
            if (root == null || !root.IsVisible || !root.IsEnabled)
            {
                return null;
            }
            IMnemonicElement mnemonic = root as IMnemonicElement;
            if (mnemonic != null && Control.IsMnemonic(charCode, mnemonic.Text))
            {
                return mnemonic;
            }
            if (root._children != null)
            {
                foreach (Element child in root._children)
                {
                    IMnemonicElement found = FindMnemonic(child, charCode);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        protected virtual void FinalizeUI()
        {
            if (_children != null)
            {
                foreach (Element child in _children)
                {
                    child.FinalizeUI();
                }
            }
        }

        internal void FinalizeTree()
        {
            FinalizeUI();
        }

        #endregion
    }
}
