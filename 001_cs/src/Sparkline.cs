using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.Sparkline;

namespace C1.Win.FlexGrid
{
    public class Sparkline
    {
        private readonly SparklineTheme _theme = new SparklineTheme();

        public Sparkline()
        {
            Styles = new SparklineStyles(_theme);
        }

        public object Data { get; set; }

        public SparklineStyles Styles { get; }

        internal void Draw(Graphics g, Rectangle bounds)
        {
            var values = new List<double>();
            foreach (object item in Data as IEnumerable ?? new object[0])
            {
                if (item is IConvertible && !(item is string) && !(item is DBNull))
                {
                    values.Add(Convert.ToDouble(item, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            if (values.Count < 2 || bounds.Width <= 2 || bounds.Height <= 2)
            {
                return;
            }
            double min = double.MaxValue, max = double.MinValue;
            foreach (double v in values)
            {
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            double range = max - min == 0 ? 1 : max - min;
            var points = new PointF[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                points[i] = new PointF(bounds.X + (float)i * (bounds.Width - 1) / (values.Count - 1), bounds.Bottom - 1 - (float)((values[i] - min) / range * (bounds.Height - 2)));
            }
            SmoothingMode mode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(_theme.SeriesColor, (float)_theme.LineWeight))
            {
                g.DrawLines(pen, points);
            }
            g.SmoothingMode = mode;
        }
    }
}
