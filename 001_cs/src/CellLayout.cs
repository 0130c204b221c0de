using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util.Styles;

internal static class CellLayout
{
    internal static Rectangle m_c(Style style, Rectangle rc, Image img, bool rightToLeft, Image img2)
    {
        int spacing = (int)style.GetAttribute("Spacing");
        foreach (Image image in new[] { img2, img })
        {
            if (image == null)
            {
                continue;
            }
            int used = Math.Min(rc.Width, image.Width + spacing);
            rc.Width -= used;
            if (!rightToLeft)
            {
                rc.X += used;
            }
        }
        return rc;
    }

    internal static Color m_o(Color color)
    {
        int level = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
        return Color.FromArgb(color.A, level, level, level);
    }

    internal static Brush m_m(Brush brush)
    {
        var solid = brush as SolidBrush;
        return new SolidBrush(m_o(solid == null ? Color.White : solid.Color));
    }

    internal static Brush GetGrayscaleBrush(Brush brush)
    {
        return m_m(brush);
    }

    internal static Brush ToGrayscaleBrush(Brush brush)
    {
        return m_m(brush);
    }

    internal static Pen ToGrayscalePen(Pen pen)
    {
        return new Pen(m_o(pen.Color), pen.Width) { DashStyle = pen.DashStyle };
    }

    internal static void DrawImage(Style style, Graphics g, Rectangle rc, Image img, DataKind align, bool rightToLeft)
    {
        Rectangle bounds = StyleContext.AlignImage(img, rc, Mirror((ImageAlignEnum)align, rightToLeft));
        if (bounds.Width > 0 && bounds.Height > 0)
        {
            g.DrawImage(img, bounds);
        }
    }

    internal static void DrawImageWithExtra(Style style, Graphics g, Rectangle rc, Image img, DataKind align, bool rightToLeft, Image extra)
    {
        DrawImage(style, g, m_c(style, rc, null, rightToLeft, extra), img, align, rightToLeft);
    }

    internal static Rectangle StackImageLayout(Style style, Rectangle rc, Image img, bool rightToLeft, Image extra)
    {
        return m_c(style, rc, img, rightToLeft, extra);
    }

    internal static bool IsDrawTextSupported(string text, SelectMode direction, bool useGdi)
    {
        return useGdi && (TextDirectionEnum)direction == TextDirectionEnum.Normal && text.IndexOf('\t') < 0;
    }

    internal static TextFormatFlags GetTextFormatFlags(Style style, IItemStyle formatting, string text, bool rightToLeft)
    {
        TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping;
        flags |= (bool)style.GetAttribute("Wrap") ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;
        if ((StringTrimming)style.GetAttribute("Trimming") != StringTrimming.None)
        {
            flags |= TextFormatFlags.EndEllipsis;
        }
        if (rightToLeft)
        {
            flags |= TextFormatFlags.RightToLeft;
        }
        ContentAlignment align = formatting != null && formatting.TextAlignment != 0 ? formatting.TextAlignment : 0;
        ViewMode horz = (ViewMode)style.GetAttribute("AlignHorz");
        ScrollMode vert = (ScrollMode)style.GetAttribute("AlignVert");
        if (align != 0)
        {
            horz = (align & (ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft)) != 0 ? ViewMode.Tree
                : (align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0 ? ViewMode.Outline : ViewMode.Preview;
            vert = (align & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? ScrollMode.Pixel
                : (align & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0 ? ScrollMode.Line : ScrollMode.Page;
        }
        double number;
        bool far = horz == ViewMode.Preview || horz == ViewMode.Grid && double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
        flags |= horz == ViewMode.Outline ? TextFormatFlags.HorizontalCenter : far ? TextFormatFlags.Right : TextFormatFlags.Left;
        flags |= vert == ScrollMode.Pixel ? TextFormatFlags.Top : vert == ScrollMode.Page ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
        return flags;
    }

    private static ImageAlignEnum Mirror(ImageAlignEnum align, bool rightToLeft)
    {
        int index = (int)align;
        if (!rightToLeft || index > 8)
        {
            return align;
        }
        return (ImageAlignEnum)((2 - index / 3) * 3 + index % 3);
    }
}
