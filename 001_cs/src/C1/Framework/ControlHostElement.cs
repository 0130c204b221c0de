using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class ControlHostElement : Element
    {
        private Control _control;

        public ControlHostElement()
        {
        }

        public ControlHostElement(Control control)
        {
            Control = control;
        }

        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control == value)
                {
                    return;
                }
                if (_control != null && _control.Parent != null)
                {
                    _control.Parent.Controls.Remove(_control);
                }
                _control = value;
                SetDirty();
            }
        }

        public override void Layout(Graphics graphics)
        {
            base.Layout(graphics);
            UpdateControlBounds();
        }

        public override void Render(Graphics graphics)
        {
            base.Render(graphics);
            UpdateControlBounds();
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (_control != null && _control.CanFocus && !_control.Focused)
            {
                _control.Focus();
            }
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            return _control != null ? _control.PreferredSize : base.Measure(graphics, style);
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            base.OnStateChanged(oldFlags);
            UpdateControlBounds();
        }

        protected override void FinalizeUI()
        {
            if (_control != null && _control.Parent != null)
            {
                _control.Parent.Controls.Remove(_control);
            }
            base.FinalizeUI();
        }

        public void SetWidth(int width)
        {
            Width = Style.InflateWidth(width);
        }

        public void SetHeight(int height)
        {
            Height = Style.InflateHeight(height);
        }

        public void ApplyStyle()
        {
            if (_control == null)
            {
                return;
            }
            Style style = RenderStyle;
            if (style.Font != null)
            {
                _control.Font = style.Font;
            }
            if (style.ForeColor.A != 0)
            {
                _control.ForeColor = style.ForeColor;
            }
            if (style.BackColor.A == 255)
            {
                _control.BackColor = style.BackColor;
            }
        }

        protected void UpdateControlBounds()
        {
            IElementHost host = Host;
            if (_control == null || host == null)
            {
                return;
            }
            if (_control.Parent != host.Control)
            {
                host.Control.Controls.Add(_control);
            }
            Rectangle content = ContentBounds;
            Rectangle bounds = HostBounds;
            Rectangle target = new Rectangle(bounds.X + content.X, bounds.Y + content.Y, content.Width, content.Height);
            if (_control.Bounds != target)
            {
                _control.Bounds = target;
            }
            _control.Visible = IsVisible;
            _control.Enabled = IsEnabled;
        }
    }
}
