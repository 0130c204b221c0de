using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class ThemeBrush
{
    public abstract bool IsGradient();

    public abstract Brush CreateBrush(Rectangle bounds);

    protected abstract bool EqualsCore(ThemeBrush other);

    public static bool AreEqual(ThemeBrush a, ThemeBrush b)
    {
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        if (a == null || b == null || a.GetType() != b.GetType())
        {
            return false;
        }
        return a.EqualsCore(b);
    }

    protected static bool BlendEquals(Blend a, Blend b)
    {
        if (a == null || b == null)
        {
            return a == b;
        }
        return ArrayEquals(a.Factors, b.Factors) && ArrayEquals(a.Positions, b.Positions);
    }

    protected static bool ColorBlendEquals(ColorBlend a, ColorBlend b)
    {
        if (a == null || b == null)
        {
            return a == b;
        }
        return ArrayEquals(a.Colors, b.Colors) && ArrayEquals(a.Positions, b.Positions);
    }

    private static bool ArrayEquals<T>(T[] a, T[] b)
    {
        if (a == null || b == null)
        {
            return a == b;
        }
        if (a.Length != b.Length)
        {
            return false;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (!Equals(a[i], b[i]))
            {
                return false;
            }
        }
        return true;
    }
}

internal class ThemeSolidBrush : ThemeBrush
{
    public Color Color { get; set; }

    public override bool IsGradient()
    {
        return false;
    }

    public override Brush CreateBrush(Rectangle bounds)
    {
        return new SolidBrush(Color);
    }

    protected override bool EqualsCore(ThemeBrush other)
    {
        return Color == ((ThemeSolidBrush)other).Color;
    }
}

internal abstract class ThemeLinearGradientBrushBase : ThemeBrush
{
    public float Angle { get; set; }

    public bool GammaCorrection { get; set; } = true;

    public override bool IsGradient()
    {
        return true;
    }

    public override Brush CreateBrush(Rectangle bounds)
    {
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return null;
        }
        LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.Black, Color.White, Angle);
        brush.GammaCorrection = GammaCorrection;
        Setup(brush);
        return brush;
    }

    protected abstract void Setup(LinearGradientBrush brush);

    protected override bool EqualsCore(ThemeBrush other)
    {
        ThemeLinearGradientBrushBase o = (ThemeLinearGradientBrushBase)other;
        return Angle == o.Angle && GammaCorrection == o.GammaCorrection;
    }
}

internal class ThemeTwoColorLinearBrush : ThemeLinearGradientBrushBase
{
    public Color StartColor { get; set; }

    public Color EndColor { get; set; }

    public Blend Blend { get; set; }

    public new Color GammaCorrection
    {
        get { return StartColor; }
        set { StartColor = value; }
    }

    public new Color Angle
    {
        get { return EndColor; }
        set { EndColor = value; }
    }

    protected override void Setup(LinearGradientBrush brush)
    {
        brush.LinearColors = new[] { StartColor, EndColor };
        if (Blend != null)
        {
            brush.Blend = Blend;
        }
    }

    protected override bool EqualsCore(ThemeBrush other)
    {
        ThemeTwoColorLinearBrush o = (ThemeTwoColorLinearBrush)other;
        return base.EqualsCore(other) && StartColor == o.StartColor && EndColor == o.EndColor && BlendEquals(Blend, o.Blend);
    }
}

internal class ThemeMultiColorLinearBrush : ThemeLinearGradientBrushBase
{
    public ColorBlend InterpolationColors { get; set; }

    public new ColorBlend GammaCorrection
    {
        get { return InterpolationColors; }
        set { InterpolationColors = value; }
    }

    protected override void Setup(LinearGradientBrush brush)
    {
        if (InterpolationColors != null && InterpolationColors.Colors.Length > 1)
        {
            brush.InterpolationColors = InterpolationColors;
        }
    }

    protected override bool EqualsCore(ThemeBrush other)
    {
        return base.EqualsCore(other) && ColorBlendEquals(InterpolationColors, ((ThemeMultiColorLinearBrush)other).InterpolationColors);
    }
}

internal abstract class ThemeRadialGradientBrushBase : ThemeBrush
{
    public Point CenterPoint { get; set; } = new Point(50, 50);

    public override bool IsGradient()
    {
        return true;
    }

    public override Brush CreateBrush(Rectangle bounds)
    {
        if (bounds.Width <= 0 || bounds.Height <= 0)
        {
            return null;
        }
        GraphicsPath path = new GraphicsPath();
        path.AddEllipse(bounds);
        PathGradientBrush brush = new PathGradientBrush(path);
        brush.CenterPoint = new PointF(bounds.X + bounds.Width * CenterPoint.X / 100f, bounds.Y + bounds.Height * CenterPoint.Y / 100f);
        Setup(brush);
        return brush;
    }

    protected abstract void Setup(PathGradientBrush brush);

    protected override bool EqualsCore(ThemeBrush other)
    {
        return CenterPoint == ((ThemeRadialGradientBrushBase)other).CenterPoint;
    }
}

internal class ThemeTwoColorRadialBrush : ThemeRadialGradientBrushBase
{
    public Color CenterColor { get; set; }

    public Color SurroundColor { get; set; }

    public Blend Blend { get; set; }

    public new Color CenterPoint
    {
        get { return CenterColor; }
        set { CenterColor = value; }
    }

    protected override void Setup(PathGradientBrush brush)
    {
        brush.CenterColor = CenterColor;
        brush.SurroundColors = new[] { SurroundColor };
        if (Blend != null)
        {
            brush.Blend = Blend;
        }
    }

    protected override bool EqualsCore(ThemeBrush other)
    {
        ThemeTwoColorRadialBrush o = (ThemeTwoColorRadialBrush)other;
        return base.EqualsCore(other) && CenterColor == o.CenterColor && SurroundColor == o.SurroundColor && BlendEquals(Blend, o.Blend);
    }
}

internal class ThemeMultiColorRadialBrush : ThemeRadialGradientBrushBase
{
    public ColorBlend InterpolationColors { get; set; }

    public new ColorBlend CenterPoint
    {
        get { return InterpolationColors; }
        set { InterpolationColors = value; }
    }

    protected override void Setup(PathGradientBrush brush)
    {
        if (InterpolationColors != null && InterpolationColors.Colors.Length > 1)
        {
            brush.InterpolationColors = InterpolationColors;
        }
    }

    protected override bool EqualsCore(ThemeBrush other)
    {
        return base.EqualsCore(other) && ColorBlendEquals(InterpolationColors, ((ThemeMultiColorRadialBrush)other).InterpolationColors);
    }
}
