using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public enum AutoSizeElement
    {
        None,
        CurrentValue
    }

    public class XView : XViewLight
    {
        private BorderStyle _borderStyle;
        private Color _borderColor = SystemColors.ActiveBorder;

        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                PerformLayout();
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        public AutoSizeElement AutoSizeElement { get; set; }

        public ScrollBars ScrollBars { get; set; }

        protected override Rectangle ElementArea
        {
            get
            {
                Rectangle area = base.ElementArea;
                if (_borderStyle != BorderStyle.None)
                {
                    area.Inflate(-1, -1);
                }
                return area;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_borderStyle == BorderStyle.FixedSingle)
            {
                using (Pen pen = new Pen(_borderColor))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                }
            }
            else if (_borderStyle == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            }
        }
    }
}
