using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Drawing
{
    internal static class StringRendererGDI
    {
        public static void HighlightSubstring(Graphics graphics, Font font, TextFormatFlags flags, Color foreColor, Rectangle bounds, string text, Color highlightColor, IList<CharacterRange> ranges)
        {
            if (ranges != null && ranges.Count > 0 && (flags & TextFormatFlags.WordBreak) == 0)
            {
                TextFormatFlags measure = (flags & ~(TextFormatFlags.HorizontalCenter | TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.Bottom)) | TextFormatFlags.NoPadding;
                Size proposed = new Size(int.MaxValue, bounds.Height);
                int total = TextRenderer.MeasureText(graphics, text, font, proposed, measure).Width;
                int x = bounds.X;
                if ((flags & TextFormatFlags.HorizontalCenter) != 0)
                {
                    x += (bounds.Width - total) / 2;
                }
                else if ((flags & TextFormatFlags.Right) != 0)
                {
                    x = bounds.Right - total;
                }
                using (SolidBrush brush = new SolidBrush(highlightColor))
                {
                    foreach (CharacterRange range in ranges)
                    {
                        if (range.First < 0 || range.Length <= 0 || range.First + range.Length > text.Length)
                        {
                            continue;
                        }
                        int start = range.First == 0 ? 0 : TextRenderer.MeasureText(graphics, text.Substring(0, range.First), font, proposed, measure).Width;
                        int width = TextRenderer.MeasureText(graphics, text.Substring(range.First, range.Length), font, proposed, measure).Width;
                        Rectangle r = Rectangle.Intersect(bounds, new Rectangle(x + start, bounds.Y, width, bounds.Height));
                        graphics.FillRectangle(brush, r);
                    }
                }
            }
            TextRenderer.DrawText(graphics, text, font, bounds, foreColor, flags);
        }
    }

    internal static class StringRendererGDIPlus
    {
        private const int MaxRanges = 32;

        public static void HighlightSubstring(Graphics graphics, Font font, StringFormat format, Brush foreground, Rectangle bounds, string text, Brush highlight, IList<CharacterRange> ranges)
        {
            if (ranges != null && ranges.Count > 0 && highlight != null)
            {
                using (StringFormat measure = (StringFormat)format.Clone())
                {
                    for (int i = 0; i < ranges.Count; i += MaxRanges)
                    {
                        List<CharacterRange> chunk = new List<CharacterRange>();
                        for (int j = i; j < Math.Min(ranges.Count, i + MaxRanges); j++)
                        {
                            if (ranges[j].First >= 0 && ranges[j].Length > 0 && ranges[j].First + ranges[j].Length <= text.Length)
                            {
                                chunk.Add(ranges[j]);
                            }
                        }
                        if (chunk.Count == 0)
                        {
                            continue;
                        }
                        measure.SetMeasurableCharacterRanges(chunk.ToArray());
                        foreach (Region region in graphics.MeasureCharacterRanges(text, font, bounds, measure))
                        {
                            graphics.FillRegion(highlight, region);
                            region.Dispose();
                        }
                    }
                }
            }
            graphics.DrawString(text, font, foreground, bounds, format);
        }
    }
}
