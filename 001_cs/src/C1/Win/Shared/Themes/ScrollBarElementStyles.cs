using System.Drawing;
using C1.Framework;

namespace C1.Win.Shared.Themes
{
    internal class ScrollBarElementStyles
    {
        private Color? _backColor;
        private Color? _thumbColor;
        private Color? _buttonColor;

        public void StoreScrollBarElementStyles(object theme, string path)
        {
            ReflectiveThemeReader reader = new ReflectiveThemeReader(theme);
            _backColor = Read(reader, path + "\\Background\\BackColor") ?? Read(reader, path + "\\BackColor");
            _thumbColor = Read(reader, path + "\\Thumb\\Default\\BackColor") ?? Read(reader, path + "\\ThumbColor");
            _buttonColor = Read(reader, path + "\\Buttons\\Default\\BackColor") ?? Read(reader, path + "\\ButtonColor");
        }

        public void ApplyScrollBarElementStyles(ScrollBarElement scrollBar, bool horizontal)
        {
            if (scrollBar == null)
            {
                return;
            }
            if (_backColor.HasValue)
            {
                scrollBar.Style.BackColor = _backColor.Value;
            }
            for (int i = 0; i < scrollBar.Children.Count; i++)
            {
                Element child = scrollBar.Children[i];
                Color? color = child is ButtonElement ? _buttonColor : _thumbColor;
                child.Style = new Style { BackColor = color ?? (child is ButtonElement ? Color.Transparent : SystemColors.ControlDark) };
            }
            scrollBar.Invalidate();
        }

        private static Color? Read(ReflectiveThemeReader reader, string path)
        {
            return reader.HasValue(path) ? reader.GetColor(path) : (Color?)null;
        }
    }
}
