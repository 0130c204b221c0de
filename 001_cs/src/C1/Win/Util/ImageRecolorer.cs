using System;
using System.Drawing;

namespace C1.Win.Util
{
    internal class ImageRecolorer
    {
        public Color ChannelBlack { get; set; } = Color.Black;

        public Color IgnoreColor { get; set; }

        public int IgnoreColorTolerance { get; set; }

        public void MapPixels(Bitmap source, Bitmap target, int width, int height)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color pixel = source.GetPixel(x, y);
                    if (pixel.A == 0 || IsIgnored(pixel))
                    {
                        target.SetPixel(x, y, Color.Transparent);
                        continue;
                    }
                    int darkness = 255 - (pixel.R * 299 + pixel.G * 587 + pixel.B * 114) / 1000;
                    int alpha = darkness * pixel.A / 255;
                    target.SetPixel(x, y, Color.FromArgb(alpha, ChannelBlack.R, ChannelBlack.G, ChannelBlack.B));
                }
            }
        }

        public Bitmap BlendOverBackground(Bitmap source, Color ignoreColor, Color background)
        {
            Bitmap result = new Bitmap(source.Width, source.Height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.Clear(ignoreColor.IsEmpty || ignoreColor.A == 0 ? background : ignoreColor);
                graphics.DrawImageUnscaled(source, 0, 0);
            }
            return result;
        }

        private bool IsIgnored(Color pixel)
        {
            if (IgnoreColor.IsEmpty)
            {
                return false;
            }
            return Math.Abs(pixel.R - IgnoreColor.R) <= IgnoreColorTolerance
                && Math.Abs(pixel.G - IgnoreColor.G) <= IgnoreColorTolerance
                && Math.Abs(pixel.B - IgnoreColor.B) <= IgnoreColorTolerance;
        }
    }
}
