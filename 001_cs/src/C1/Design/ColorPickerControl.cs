using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Design
{
    internal class ColorPickerControl : ComboBox
    {
        private static readonly Color[] Palette =
        {
            Color.Transparent, Color.Black, Color.White, Color.DimGray, Color.Gray, Color.LightGray, Color.Red,
            Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Navy, Color.Purple, Color.Empty
        };

        private Color _color = Color.Transparent;
        private bool _updating;

        public ColorPickerControl()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                _updating = true;
                try
                {
                    int index = Array.IndexOf(Palette, value);
                    SelectedIndex = Items.Count == 0 ? -1 : Math.Min(index < 0 ? Palette.Length - 1 : index, Items.Count - 1);
                }
                finally
                {
                    _updating = false;
                }
                Invalidate();
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!_updating && SelectedIndex >= 0)
            {
                Color color = SelectedIndex < Palette.Length ? Palette[SelectedIndex] : Color.Empty;
                if (color.IsEmpty && DroppedDown == false)
                {
                    using (ColorDialog dialog = new ColorDialog { Color = _color, FullOpen = true })
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            color = dialog.Color;
                        }
                        else
                        {
                            color = _color;
                        }
                    }
                }
                if (!color.IsEmpty)
                {
                    _color = color;
                }
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Color color = e.Index < Palette.Length && !Palette[e.Index].IsEmpty ? Palette[e.Index] : (e.Index == SelectedIndex ? _color : Color.Empty);
                Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
                if (!color.IsEmpty)
                {
                    using (SolidBrush brush = new SolidBrush(color))
                    {
                        e.Graphics.FillRectangle(brush, swatch);
                    }
                }
                e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
                string text = color.IsEmpty ? "Custom..." : color.IsNamedColor ? color.Name : ColorTranslator.ToHtml(color);
                TextRenderer.DrawText(e.Graphics, text, e.Font, new Point(swatch.Right + 4, e.Bounds.Y + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
