using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class DropDownFormBase : Form, IDropDownForm
    {
        private static readonly bool _nativeActivation = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private readonly IDropDownOwner _owner;
        private Color _borderColor = SystemColors.ControlDark;

        public DropDownFormBase(IDropDownOwner owner)
        {
            _owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ControlBox = false;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        public IDropDownOwner DropDownOwner
        {
            get { return _owner; }
        }

        public bool PlainBorders { get; set; }

        public FormSizingMode FormSizingMode { get; set; }

        public bool Focusable { get; set; }

        public bool NoPostOnEnter { get; set; }

        public bool ClosingUp { get; set; }

        public Corners Corners { get; set; }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        public virtual void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi)
        {
        }

        protected virtual Size GetContentSize()
        {
            return Size;
        }

        protected virtual Rectangle GetOwnerBounds()
        {
            Control host = _owner.HostControl;
            return host != null ? host.ClientRectangle : Rectangle.Empty;
        }

        public void OpenForm()
        {
            Control host = _owner.HostControl;
            Size size = GetContentSize();
            Rectangle anchor = GetOwnerBounds();
            if (host != null)
            {
                anchor = host.RectangleToScreen(anchor);
            }
            AutoSize = false;
            Size = size;
            Location = GetLocation(anchor, size);
            if (host != null)
            {
                Form ownerForm = host.FindForm();
                if (ownerForm != null && ownerForm != this)
                {
                    Owner = ownerForm;
                }
            }
            Show();
            if (Focusable)
            {
                Activate();
                if (!_nativeActivation && ActiveForm != this)
                {
                    OnActivated(EventArgs.Empty);
                }
            }
            _owner.HandleDropDownOpened();
        }

        public void CloseForm()
        {
            if (!IsDisposed && Visible)
            {
                Close();
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return !Focusable; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (PlainBorders)
            {
                using (Pen pen = new Pen(_borderColor))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            _owner.IsClosing = true;
            try
            {
                _owner.HandleDropDownClosed();
                Control focus = _owner.GetFocusableControl();
                if (focus != null && !focus.IsDisposed && focus.CanFocus)
                {
                    focus.Focus();
                }
            }
            finally
            {
                _owner.IsClosing = false;
            }
        }

        private Point GetLocation(Rectangle anchor, Size size)
        {
            bool rightAligned = _owner.DropDownAlign == DropDownAlignment.Right
                || (_owner.DropDownAlign != DropDownAlignment.Left && _owner.IsRightToLeft);
            int x = rightAligned ? anchor.Right - size.Width : anchor.Left;
            int y = anchor.Bottom + _owner.GapHeight;
            Rectangle screen = Screen.FromRectangle(anchor).WorkingArea;
            if (FormSizingMode == FormSizingMode.AdjustPosition || _owner.DropDownAlign == DropDownAlignment.Auto)
            {
                if (y + size.Height > screen.Bottom && anchor.Top - _owner.GapHeight - size.Height >= screen.Top)
                {
                    y = anchor.Top - _owner.GapHeight - size.Height;
                }
                if (_owner.StickDropDownToSideBorder)
                {
                    x = rightAligned ? screen.Right - size.Width : screen.Left;
                }
                x = Math.Max(screen.Left, Math.Min(x, screen.Right - size.Width));
                y = Math.Max(screen.Top, Math.Min(y, screen.Bottom - size.Height));
            }
            return new Point(x, y);
        }
    }
}
