using System.Drawing;
using C1.Win.FlexGrid;

internal class BorderAttribute
{
    internal BorderAttribute(BorderStyleEnum style, int width, Color color, BorderDirEnum direction)
    {
        Style = style;
        Width = width;
        Color = color;
        Direction = direction;
        HorizontalWidth = width;
        VerticalWidth = width;
        HorizontalColor = color;
        VerticalColor = color;
    }

    internal BorderStyleEnum Style { get; set; }

    internal int Width { get; set; }

    internal Color Color { get; set; }

    internal BorderDirEnum Direction { get; set; }

    internal int HorizontalWidth { get; set; }

    internal int VerticalWidth { get; set; }

    internal Color HorizontalColor { get; set; }

    internal Color VerticalColor { get; set; }

    internal Brush BorderBrush
    {
        get { return new SolidBrush(Color); }
    }

    internal BorderAttribute Clone()
    {
        return (BorderAttribute)MemberwiseClone();
    }

    private int BottomWidth
    {
        get
        {
            if (Style == BorderStyleEnum.None || Direction == BorderDirEnum.Vertical)
            {
                return 0;
            }
            return Direction == BorderDirEnum.BothDifferent ? HorizontalWidth : Width;
        }
    }

    private int SideWidth
    {
        get
        {
            if (Style == BorderStyleEnum.None || Direction == BorderDirEnum.Horizontal)
            {
                return 0;
            }
            return Direction == BorderDirEnum.BothDifferent ? VerticalWidth : Width;
        }
    }

    internal Rectangle CalculateContentRectangle(Rectangle rc, bool rightToLeft)
    {
        return GetNetRect(rc, rightToLeft);
    }

    internal Rectangle GetNetRect(Rectangle rc, bool rightToLeft)
    {
        int side = SideWidth;
        int bottom = BottomWidth;
        if (Style == BorderStyleEnum.Raised || Style == BorderStyleEnum.Inset || Style == BorderStyleEnum.Groove || Style == BorderStyleEnum.Double)
        {
            rc.Inflate(-side, -bottom);
            return rc;
        }
        if (rightToLeft)
        {
            rc.X += side;
        }
        rc.Width -= side;
        rc.Height -= bottom;
        return rc;
    }

    internal void Draw(Graphics g, Rectangle rc, bool rightToLeft, DrawColorMode colorMode)
    {
        if (Style == BorderStyleEnum.None)
        {
            return;
        }
        Color bottomColor = Direction == BorderDirEnum.BothDifferent ? HorizontalColor : Color;
        Color sideColor = Direction == BorderDirEnum.BothDifferent ? VerticalColor : Color;
        int bottom = BottomWidth;
        int side = SideWidth;
        if (Style == BorderStyleEnum.Raised || Style == BorderStyleEnum.Inset)
        {
            Color light = Style == BorderStyleEnum.Raised ? SystemColors.ControlLightLight : SystemColors.ControlDark;
            Color dark = Style == BorderStyleEnum.Raised ? SystemColors.ControlDark : SystemColors.ControlLightLight;
            Fill(g, light, colorMode, new Rectangle(rc.X, rc.Y, rc.Width, bottom));
            Fill(g, light, colorMode, new Rectangle(rc.X, rc.Y, side, rc.Height));
            Fill(g, dark, colorMode, new Rectangle(rc.X, rc.Bottom - bottom, rc.Width, bottom));
            Fill(g, dark, colorMode, new Rectangle(rc.Right - side, rc.Y, side, rc.Height));
            return;
        }
        Fill(g, bottomColor, colorMode, new Rectangle(rc.X, rc.Bottom - bottom, rc.Width, bottom));
        Fill(g, sideColor, colorMode, new Rectangle(rightToLeft ? rc.X : rc.Right - side, rc.Y, side, rc.Height));
    }

    private static void Fill(Graphics g, Color color, DrawColorMode colorMode, Rectangle rc)
    {
        if (rc.Width <= 0 || rc.Height <= 0)
        {
            return;
        }
        if (colorMode == DrawColorMode.Grayscale)
        {
            int level = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
            color = Color.FromArgb(color.A, level, level, level);
        }
        using (var brush = new SolidBrush(color))
        {
            g.FillRectangle(brush, rc);
        }
    }
}
