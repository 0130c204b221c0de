using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Util.Styles
{
    public class StyleContext
    {
        internal static readonly SolidBrush _lightBrush = new SolidBrush(Color.White);
        internal static readonly SolidBrush _shadowBrush = new SolidBrush(Color.Gray);

        private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>(StringComparer.OrdinalIgnoreCase);
        private Brush _backgroundBrush;
        private Font _font;

        internal readonly Style c;
        internal StringFormat e = new StringFormat();
        internal bool p_c;
        internal bool p_d;

        internal event ItemActionHandler StyleChanged;

        public StyleContext()
        {
            c = new Style(this, "{Root}", null);
            c.SetAttribute("BackColor", SystemBrushes.Window, false);
            c.SetAttribute("ForeColor", SystemBrushes.WindowText, false);
            c.SetAttribute("SearchBackColor", new SolidBrush(Color.Yellow), false);
            c.SetAttribute("Padding", new Margins(2, 2, 1, 1), false);
            c.SetAttribute("Wrap", false, false);
            c.SetAttribute("Trimming", StringTrimming.None, false);
            c.SetAttribute("AlignHorz", ViewMode.Grid, false);
            c.SetAttribute("AlignVert", ScrollMode.Line, false);
            c.SetAttribute("AlignImage", (DataKind)ImageAlignEnum.LeftCenter, false);
            c.SetAttribute("TextEffect", LinkMode.Off, false);
            c.SetAttribute("Direction", (SelectMode)TextDirectionEnum.Normal, false);
            c.SetAttribute("Spacing", 2, false);
            c.SetAttribute("Display", (ZoomLevel)DisplayEnum.Stack, false);
            c.SetAttribute("Format", string.Empty, false);
            c.SetAttribute("EditMask", string.Empty, false);
            c.SetAttribute("ComboList", string.Empty, false);
            c.SetAttribute("DataType", typeof(object), false);
            c.SetAttribute("Border", new BorderAttribute(BorderStyleEnum.Flat, 1, SystemColors.ControlDark, BorderDirEnum.Both), false);
            c.SetAttribute("BackImageLayout", (DataKind)ImageAlignEnum.Tile, false);
            c.SetAttribute("Opaque", true, false);
        }

        internal Font p_b
        {
            get { return _font ?? Control.DefaultFont; }
            set { _font = value; }
        }

        internal bool RightToLeft
        {
            get { return p_c; }
            set { p_c = value; }
        }

        internal bool StringFormatUseModule { get; set; }

        internal bool m_rtl
        {
            get { return p_c; }
        }

        internal Style m_n()
        {
            return c;
        }

        internal Style m_j(string name)
        {
            var style = new Style(this, name, null);
            _styles[name] = style;
            return style;
        }

        internal bool m_p(string name)
        {
            return name != null && _styles.ContainsKey(name);
        }

        internal bool m_k(Style style, string newName)
        {
            if (m_p(newName))
            {
                return false;
            }
            string oldName = style.GetName();
            if (oldName != null)
            {
                _styles.Remove(oldName);
            }
            _styles[newName] = style;
            return true;
        }

        internal void RemoveStyle(string name)
        {
            _styles.Remove(name);
        }

        internal void m_g(Style style)
        {
            m_r();
            StyleChanged?.Invoke(this, new StyleChangedArgs(style));
        }

        internal Brush m_d()
        {
            return _backgroundBrush;
        }

        internal void m_c(Brush brush)
        {
            _backgroundBrush = brush;
        }

        internal void m_r()
        {
            _backgroundBrush = null;
        }

        internal void Reset()
        {
            m_r();
        }

        internal static Rectangle InnerRect(Rectangle rc, Margins margins, bool rightToLeft)
        {
            if (margins == null)
            {
                return rc;
            }
            int left = rightToLeft ? margins.Right : margins.Left;
            int right = rightToLeft ? margins.Left : margins.Right;
            return new Rectangle(rc.X + left, rc.Y + margins.Top, Math.Max(0, rc.Width - left - right), Math.Max(0, rc.Height - margins.Top - margins.Bottom));
        }

        internal Rectangle m_w(Style style, Rectangle rc)
        {
            var border = style.GetAttribute("Border") as BorderAttribute;
            return border == null ? rc : border.GetNetRect(rc, p_c);
        }

        internal Rectangle m_ai(Style style, Rectangle rc, Image img, Image img2)
        {
            rc = InnerRect(rc, (Margins)style.GetAttribute("Padding"), p_c);
            if (img2 != null)
            {
                Rectangle extra = AlignImage(img2, rc, ImageAlignEnum.LeftCenter);
                int used = extra.Width + (int)style.GetAttribute("Spacing");
                rc.Width -= used;
                if (!p_c)
                {
                    rc.X += used;
                }
            }
            if (img == null)
            {
                return Rectangle.Empty;
            }
            return AlignImage(img, rc, GetImageAlign(style));
        }

        internal void m_am(Style style, string text, bool measuring)
        {
            var format = new StringFormat(StringFormat.GenericDefault);
            bool wrap = (bool)style.GetAttribute("Wrap");
            if (!wrap || measuring && string.IsNullOrEmpty(text))
            {
                format.FormatFlags |= StringFormatFlags.NoWrap;
            }
            if (p_c)
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            format.Trimming = (StringTrimming)style.GetAttribute("Trimming");
            switch ((ViewMode)style.GetAttribute("AlignHorz"))
            {
                case ViewMode.Tree:
                    format.Alignment = StringAlignment.Near;
                    break;
                case ViewMode.Outline:
                    format.Alignment = StringAlignment.Center;
                    break;
                case ViewMode.Preview:
                    format.Alignment = StringAlignment.Far;
                    break;
                default:
                    format.Alignment = IsNumber(text) ? StringAlignment.Far : StringAlignment.Near;
                    break;
            }
            switch ((ScrollMode)style.GetAttribute("AlignVert"))
            {
                case ScrollMode.Pixel:
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case ScrollMode.Page:
                    format.LineAlignment = StringAlignment.Far;
                    break;
                default:
                    format.LineAlignment = StringAlignment.Center;
                    break;
            }
            e = format;
        }

        internal void m_ae(Style style, Graphics gr, Rectangle rc, string str, IList<CharacterRange> ranges, Image img, DrawColorMode cMode, Image pImg)
        {
            m_s(style, gr, rc, str, ranges, img, OptionFlags.All, null, false, cMode, pImg);
        }

        internal void m_s(Style style, Graphics gr, Rectangle rc, string str, IList<CharacterRange> ranges, Image img, OptionFlags flags, Sparkline sl, bool inRow, DrawColorMode cMode, Image pImg)
        {
            var drawFlags = (DrawCellFlags)flags;
            if ((drawFlags & DrawCellFlags.Background) != 0)
            {
                DrawBackground(style, gr, rc, cMode);
            }
            if ((drawFlags & DrawCellFlags.Border) != 0)
            {
                (style.GetAttribute("Border") as BorderAttribute)?.Draw(gr, rc, p_c, cMode);
            }
            if ((drawFlags & DrawCellFlags.Content) == 0)
            {
                return;
            }
            Rectangle content = m_w(style, rc);
            if (sl != null)
            {
                sl.Draw(gr, InnerRect(content, (Margins)style.GetAttribute("Padding"), p_c));
                return;
            }
            DisplayEnum display = (DisplayEnum)Convert.ToInt32(style.GetAttribute("Display"), CultureInfo.InvariantCulture);
            if (pImg != null)
            {
                DrawImage(gr, pImg, m_ai(style, content, pImg, null), cMode);
            }
            if (img != null && display != DisplayEnum.TextOnly && display != DisplayEnum.None)
            {
                DrawImage(gr, img, m_ai(style, content, img, pImg), cMode);
            }
            if (string.IsNullOrEmpty(str) || display == DisplayEnum.ImageOnly || display == DisplayEnum.None)
            {
                return;
            }
            Rectangle textRect = CellLayout.m_c(style, InnerRect(content, (Margins)style.GetAttribute("Padding"), p_c), display == DisplayEnum.Overlay ? null : img, p_c, pImg);
            DrawText(style, gr, textRect, str, ranges, cMode);
        }

        internal int m_t(Style style, Graphics gr, bool wordWrap, string str, Image img)
        {
            Margins margins = (Margins)style.GetAttribute("Padding");
            int width = margins.Left + margins.Right + BorderWidth(style);
            if (img != null)
            {
                width += img.Width + (string.IsNullOrEmpty(str) ? 0 : (int)style.GetAttribute("Spacing"));
            }
            if (!string.IsNullOrEmpty(str))
            {
                m_am(style, str, true);
                SizeF size = gr.MeasureString(str, (Font)style.GetAttribute("Font"), wordWrap ? 10000 : int.MaxValue, e);
                width += (int)Math.Ceiling(size.Width);
            }
            return width;
        }

        internal int m_u(Style style, Graphics gr, int width, string str, Image img)
        {
            int split;
            return m_v(style, gr, width, str, img, false, out split);
        }

        // measureSymbol: the caller also wants the line count (used to break ties between equally tall cells)
        internal int m_v(Style style, Graphics gr, int width, string str, Image img, bool measureSymbol, out int split)
        {
            bool wordWrap = (bool)style.GetAttribute("Wrap");
            Margins margins = (Margins)style.GetAttribute("Padding");
            int frame = margins.Top + margins.Bottom + BorderWidth(style);
            int height = img == null ? 0 : img.Height;
            split = 0;
            if (!string.IsNullOrEmpty(str))
            {
                int textWidth = Math.Max(1, width - margins.Left - margins.Right - BorderWidth(style) - (img == null ? 0 : img.Width));
                m_am(style, str, true);
                Font font = (Font)style.GetAttribute("Font");
                SizeF size = wordWrap ? gr.MeasureString(str, font, textWidth, e) : gr.MeasureString(str, font, int.MaxValue, e);
                if (measureSymbol)
                {
                    int lines;
                    int fitted;
                    gr.MeasureString(str, font, new SizeF(textWidth, int.MaxValue), e, out fitted, out lines);
                    split = lines;
                }
                height = Math.Max(height, (int)Math.Ceiling(size.Height));
            }
            return height + frame;
        }

        private static int BorderWidth(Style style)
        {
            var border = style.GetAttribute("Border") as BorderAttribute;
            return border == null || border.Style == BorderStyleEnum.None ? 0 : border.Width;
        }

        private static bool IsNumber(string text)
        {
            double value;
            return !string.IsNullOrEmpty(text) && double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out value);
        }

        internal static ImageAlignEnum GetImageAlign(Style style)
        {
            return (ImageAlignEnum)Convert.ToInt32(style.GetAttribute("AlignImage"), CultureInfo.InvariantCulture);
        }

        internal static Rectangle AlignImage(Image img, Rectangle rc, ImageAlignEnum align)
        {
            switch (align)
            {
                case ImageAlignEnum.Stretch:
                case ImageAlignEnum.Tile:
                    return rc;
                case ImageAlignEnum.Scale:
                    double scale = Math.Min((double)rc.Width / Math.Max(1, img.Width), (double)rc.Height / Math.Max(1, img.Height));
                    var size = new Size((int)(img.Width * scale), (int)(img.Height * scale));
                    return new Rectangle(rc.X + (rc.Width - size.Width) / 2, rc.Y + (rc.Height - size.Height) / 2, size.Width, size.Height);
                case ImageAlignEnum.Hide:
                    return Rectangle.Empty;
            }
            int index = (int)align;
            int x = index / 3 == 0 ? rc.X : index / 3 == 1 ? rc.X + (rc.Width - img.Width) / 2 : rc.Right - img.Width;
            int y = index % 3 == 0 ? rc.Y : index % 3 == 1 ? rc.Y + (rc.Height - img.Height) / 2 : rc.Bottom - img.Height;
            return new Rectangle(x, y, img.Width, img.Height);
        }

        private void DrawBackground(Style style, Graphics gr, Rectangle rc, DrawColorMode cMode)
        {
            var brush = style.GetAttribute("BackColor") as Brush;
            if (brush == null)
            {
                return;
            }
            if (cMode == DrawColorMode.Grayscale)
            {
                using (Brush gray = CellLayout.m_m(brush))
                {
                    gr.FillRectangle(gray, rc);
                }
            }
            else
            {
                gr.FillRectangle(brush, rc);
            }
            var backImage = style.GetAttribute("BackImage") as Image;
            if (backImage != null)
            {
                DrawImage(gr, backImage, AlignImage(backImage, rc, (ImageAlignEnum)Convert.ToInt32(style.GetAttribute("BackImageLayout"), CultureInfo.InvariantCulture)), cMode);
            }
        }

        private static void DrawImage(Graphics gr, Image img, Rectangle rc, DrawColorMode cMode)
        {
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return;
            }
            gr.DrawImage(img, rc);
        }

        private void DrawText(Style style, Graphics gr, Rectangle rc, string str, IList<CharacterRange> ranges, DrawColorMode cMode)
        {
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return;
            }
            m_am(style, str, false);
            Font font = (Font)style.GetAttribute("Font");
            if (ranges != null && ranges.Count > 0)
            {
                var searchBrush = style.GetAttribute("SearchBackColor") as Brush;
                CharacterRange[] all = ranges is CharacterRange[] array ? array : new List<CharacterRange>(ranges).ToArray();
                for (int start = 0; start < all.Length; start += 32)
                {
                    var chunk = new CharacterRange[Math.Min(32, all.Length - start)];
                    Array.Copy(all, start, chunk, 0, chunk.Length);
                    e.SetMeasurableCharacterRanges(chunk);
                    foreach (Region region in gr.MeasureCharacterRanges(str, font, rc, e))
                    {
                        gr.FillRegion(searchBrush ?? Brushes.Yellow, region);
                        region.Dispose();
                    }
                }
            }
            var foreBrush = style.GetAttribute("ForeColor") as Brush ?? SystemBrushes.WindowText;
            TextEffectEnum effect = (TextEffectEnum)Convert.ToInt32(style.GetAttribute("TextEffect"), CultureInfo.InvariantCulture);
            if (effect != TextEffectEnum.Flat)
            {
                var shifted = new Rectangle(rc.X + 1, rc.Y + 1, rc.Width, rc.Height);
                gr.DrawString(str, font, effect == TextEffectEnum.Raised ? _lightBrush : _shadowBrush, shifted, e);
            }
            if (cMode == DrawColorMode.Grayscale)
            {
                using (Brush gray = CellLayout.m_m(foreBrush))
                {
                    gr.DrawString(str, font, gray, rc, e);
                }
            }
            else
            {
                gr.DrawString(str, font, foreBrush, rc, e);
            }
        }
    }
}
