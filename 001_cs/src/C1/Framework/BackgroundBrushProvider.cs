using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    public class BackgroundBrushProvider
    {
        public Color BackColor { get; set; }

        public Color GradientColor { get; set; }

        public GradientMode GradientMode { get; set; }

        public ColorBlend InterpolationColors { get; set; }

        public Blend Blend { get; set; }

        public Point Center { get; set; } = new Point(50, 50);

        public bool GammaCorrection { get; set; } = true;

        public bool IsGradient
        {
            get { return GradientMode != GradientMode.None; }
        }

        public Brush GetBrush(Rectangle bounds)
        {
            if (!IsGradient || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return new SolidBrush(BackColor);
            }
            if (GradientMode == GradientMode.Path)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddEllipse(bounds);
                PathGradientBrush radial = new PathGradientBrush(path);
                radial.CenterPoint = new PointF(bounds.X + bounds.Width * Center.X / 100f, bounds.Y + bounds.Height * Center.Y / 100f);
                radial.CenterColor = BackColor;
                radial.SurroundColors = new[] { GradientColor };
                if (HasColors())
                {
                    radial.InterpolationColors = InterpolationColors;
                }
                else if (Blend != null)
                {
                    radial.Blend = Blend;
                }
                return radial;
            }
            LinearGradientBrush linear = new LinearGradientBrush(bounds, BackColor, GradientColor, Angle());
            linear.GammaCorrection = GammaCorrection;
            if (HasColors())
            {
                linear.InterpolationColors = InterpolationColors;
            }
            else if (Blend != null)
            {
                linear.Blend = Blend;
            }
            return linear;
        }

        public BackgroundBrushProvider Clone()
        {
            return (BackgroundBrushProvider)MemberwiseClone();
        }

        private bool HasColors()
        {
            return InterpolationColors != null && InterpolationColors.Colors.Length > 1;
        }

        private float Angle()
        {
            switch (GradientMode)
            {
                case GradientMode.Vertical:
                    return 90f;
                case GradientMode.DiagonalUp:
                    return -45f;
                case GradientMode.DiagonalDown:
                    return 45f;
                default:
                    return 0f;
            }
        }
    }
}
