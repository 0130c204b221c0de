using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class XViewLight : Control, IElementHost
    {
        private Element _element;
        private Element _hotElement;
        private Element _pressedElement;
        private Element _focusedElement;
        private int _dpi = 96;
        private bool _dpiKnown;
        private bool _painting;

        public XViewLight()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        public Element Element
        {
            get { return _element; }
            set
            {
                if (_element != null)
                {
                    _element.Host = null;
                }
                _element = value;
                _hotElement = _pressedElement = _focusedElement = null;
                if (_element != null)
                {
                    _element.Host = this;
                    _element.SetDirty();
                }
                Invalidate();
            }
        }

        public bool HandleElementFocus { get; set; }

        protected virtual Rectangle ElementArea
        {
            get { return ClientRectangle; }
        }

        public Element FocusedElement
        {
            get { return _focusedElement; }
        }

        Control IElementHost.Control
        {
            get { return this; }
        }

        int IElementHost.DeviceDpi
        {
            get { return GetDeviceDpi(); }
        }

        public int GetDeviceDpi()
        {
            if (!_dpiKnown && IsHandleCreated)
            {
                using (Graphics g = CreateGraphics())
                {
                    _dpi = (int)g.DpiX;
                }
                _dpiKnown = true;
            }
            return _dpi;
        }

        public new int LogicalToDeviceUnits(int value)
        {
            return (int)Math.Round(value * GetDeviceDpi() / 96.0);
        }

        public new Size LogicalToDeviceUnits(Size value)
        {
            return new Size(LogicalToDeviceUnits(value.Width), LogicalToDeviceUnits(value.Height));
        }

        public void InvalidateElement(Element element)
        {
            if (IsHandleCreated)
            {
                Rectangle r = element.HostBounds;
                r.Inflate(1, 1);
                Invalidate(r);
            }
        }

        public void FocusElement(Element element)
        {
            if (element == _focusedElement)
            {
                return;
            }
            Element old = _focusedElement;
            _focusedElement = element;
            if (old != null)
            {
                old.SetFlags(ElementFlags.Focused, false);
                old.OnLostFocus(EventArgs.Empty);
            }
            if (element != null)
            {
                if (!Focused && CanFocus && !(element is ControlHostElement))
                {
                    Focus();
                }
                element.SetFlags(ElementFlags.Focused, true);
                element.OnGotFocus(EventArgs.Empty);
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (_element == null)
            {
                return base.GetPreferredSize(proposedSize);
            }
            using (Graphics g = CreateLayoutGraphics())
            {
                _element.Layout(g);
            }
            return _element.Size;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_element == null || _painting || (e.AffectedControl != null && e.AffectedControl != this))
            {
                return;
            }
            using (Graphics g = CreateLayoutGraphics())
            {
                LayoutElement(g);
            }
            Invalidate();
        }

        private Graphics CreateLayoutGraphics()
        {
            return IsHandleCreated ? CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero);
        }

        private void LayoutElement(Graphics graphics)
        {
            Rectangle area = ElementArea;
            if (!_element.AutoWidth && !_element.AutoHeight)
            {
                _element.Bounds = area;
            }
            else
            {
                _element.Location = area.Location;
            }
            _element.Layout(graphics);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_element == null)
            {
                return;
            }
            _painting = true;
            try
            {
                Rectangle area = ElementArea;
                bool moved = !_element.AutoWidth && !_element.AutoHeight ? _element.Bounds != area : _element.Location != area.Location;
                if (moved || _element.IsDirty)
                {
                    LayoutElement(e.Graphics);
                }
                _element.Render(e.Graphics);
            }
            finally
            {
                _painting = false;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_pressedElement != null)
            {
                _pressedElement.OnMouseMove(Translate(e, _pressedElement));
                return;
            }
            Element hit = HitTest(e.Location);
            if (hit != _hotElement)
            {
                SetHot(_hotElement, false);
                _hotElement = hit;
                SetHot(_hotElement, true);
            }
            _hotElement?.OnMouseMove(Translate(e, _hotElement));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            for (Element p = HitTest(e.Location) ?? _focusedElement; p != null; p = p.Parent)
            {
                if (p.OnMouseWheel(Translate(e, p)))
                {
                    return;
                }
                ScrollBarPanel panel = p as ScrollBarPanel;
                if (panel != null && panel.ScrollBarVertical.Visible)
                {
                    panel.ScrollBarVertical.Value -= e.Delta / 120 * panel.ScrollBarVertical.SmallChange * SystemInformation.MouseWheelScrollLines;
                    return;
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHot(_hotElement, false);
            _hotElement = null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Element hit = HitTest(e.Location);
            if (hit == null || !hit.IsEnabled)
            {
                return;
            }
            _pressedElement = hit;
            for (Element p = hit; p != null; p = p.Parent)
            {
                if (p.Focusable)
                {
                    p.Focus();
                    break;
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                SetPressed(hit, true);
            }
            hit.OnMouseDown(Translate(e, hit));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Element pressed = _pressedElement;
            _pressedElement = null;
            if (pressed == null)
            {
                return;
            }
            SetPressed(pressed, false);
            pressed.OnMouseUp(Translate(e, pressed));
            Element hit = HitTest(e.Location);
            if (e.Button == MouseButtons.Left && hit != null)
            {
                Element target = pressed;
                for (Element p = pressed; p != null; p = p.Parent)
                {
                    if (p.Focusable || p is ButtonElement)
                    {
                        target = p;
                        break;
                    }
                }
                if (hit == target || IsAncestor(target, hit))
                {
                    Clicked(pressed);
                }
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Enter:
                case Keys.Space:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && _focusedElement != null)
            {
                _focusedElement.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && _focusedElement != null)
            {
                _focusedElement.OnKeyPress(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab && (keyData & (Keys.Control | Keys.Alt)) == 0 && HandleElementFocus && _element != null)
            {
                bool forward = (keyData & Keys.Shift) == 0;
                Element next = GetNextElement(_focusedElement, forward, true, true, false);
                if (next != null)
                {
                    next.Focus();
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            IMnemonicElement found = Element.FindMnemonic(_element, charCode);
            if (found == null || !CanSelect)
            {
                return base.ProcessMnemonic(charCode);
            }
            Element element = found as Element;
            if (element != null && element.Focusable)
            {
                element.Focus();
            }
            return found.HandleMnemonic();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (HandleElementFocus && _focusedElement == null)
            {
                Element first = GetNextElement(null, (ModifierKeys & Keys.Shift) == 0, true, true, false);
                first?.Focus();
            }
            _focusedElement?.Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            _focusedElement?.Invalidate();
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            if (_element != null)
            {
                _element.RightToLeft = RightToLeft == RightToLeft.Yes;
                _element.SetDirty();
                PerformLayout();
            }
        }

        protected virtual Element GetNextElement(Element element, bool forward, bool focusableOnly, bool nested, bool wrap)
        {
            List<Element> list = new List<Element>();
            Collect(_element, list, focusableOnly, nested);
            list.Sort((a, b) => a.TabIndex.CompareTo(b.TabIndex));
            if (list.Count == 0)
            {
                return null;
            }
            int index = element == null ? -1 : list.IndexOf(element);
            if (index < 0)
            {
                return forward ? list[0] : list[list.Count - 1];
            }
            index += forward ? 1 : -1;
            if (index < 0 || index >= list.Count)
            {
                return wrap ? list[(index + list.Count) % list.Count] : null;
            }
            return list[index];
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _element != null)
            {
                _element.FinalizeTree();
            }
            base.Dispose(disposing);
        }

        private static void Collect(Element root, List<Element> list, bool focusableOnly, bool nested)
        {
            if (root == null || !root.Visible || !root.Enabled)
            {
                return;
            }
            if (!focusableOnly || root.Focusable)
            {
                list.Add(root);
                if (!nested)
                {
                    return;
                }
            }
            if (root.HasChildren)
            {
                foreach (Element child in root.Children)
                {
                    Collect(child, list, focusableOnly, nested);
                }
            }
        }

        private Element HitTest(Point point)
        {
            return _element?.HitTest(point);
        }

        private static bool IsAncestor(Element ancestor, Element element)
        {
            for (Element p = element.Parent; p != null; p = p.Parent)
            {
                if (p == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Clicked(Element element)
        {
            for (Element p = element; p != null; p = p.Parent)
            {
                if (p.IsEnabled && (p.Focusable || p is ButtonElement))
                {
                    p.OnClick(EventArgs.Empty);
                    return;
                }
            }
            element.OnClick(EventArgs.Empty);
        }

        private static void SetHot(Element element, bool value)
        {
            for (Element p = element; p != null; p = p.Parent)
            {
                p.SetFlags(ElementFlags.Hot, value);
            }
        }

        private static void SetPressed(Element element, bool value)
        {
            for (Element p = element; p != null; p = p.Parent)
            {
                p.SetFlags(ElementFlags.Pressed, value);
                if (p.Focusable || p is ButtonElement)
                {
                    break;
                }
            }
        }

        private static MouseEventArgs Translate(MouseEventArgs e, Element element)
        {
            Rectangle r = element.HostBounds;
            return new MouseEventArgs(e.Button, e.Clicks, e.X - r.X, e.Y - r.Y, e.Delta);
        }
    }
}
