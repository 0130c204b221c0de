using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace C1.Framework
{
    public class C1PathIcon
    {
        public C1PathIcon()
        {
            Color = SystemColors.ControlText;
        }

        public C1PathIcon(string name, Size size, Color color, string data)
        {
            Name = name;
            Size = size;
            Color = color;
            Data = data;
        }

        public string Name { get; set; }

        public string Data { get; set; }

        public Size Size { get; set; }

        public Color Color { get; set; }

        public Rectangle ViewBox { get; set; }

        public bool AllowSmoothing { get; set; }

        public void Draw(Graphics graphics, Rectangle bounds, Color color)
        {
            if (string.IsNullOrEmpty(Data) || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            using (GraphicsPath path = ParsePath(Data))
            {
                RectangleF view = ViewBox.IsEmpty ? new RectangleF(0, 0, Size.Width > 0 ? Size.Width : 16, Size.Height > 0 ? Size.Height : 16) : ViewBox;
                float scale = Math.Min(bounds.Width / view.Width, bounds.Height / view.Height);
                using (Matrix matrix = new Matrix())
                {
                    matrix.Translate(bounds.X + (bounds.Width - view.Width * scale) / 2, bounds.Y + (bounds.Height - view.Height * scale) / 2);
                    matrix.Scale(scale, scale);
                    matrix.Translate(-view.X, -view.Y);
                    path.Transform(matrix);
                }
                SmoothingMode old = graphics.SmoothingMode;
                graphics.SmoothingMode = AllowSmoothing ? SmoothingMode.AntiAlias : SmoothingMode.None;
                using (SolidBrush brush = new SolidBrush(color.IsEmpty ? Color : color))
                {
                    graphics.FillPath(brush, path);
                }
                graphics.SmoothingMode = old;
            }
        }

        private static GraphicsPath ParsePath(string data)
        {
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            List<string> tokens = Tokenize(data);
            PointF current = PointF.Empty;
            PointF start = PointF.Empty;
            char command = 'M';
            int i = 0;
            while (i < tokens.Count)
            {
                if (char.IsLetter(tokens[i][0]))
                {
                    command = tokens[i][0];
                    i++;
                    if (command == 'Z' || command == 'z')
                    {
                        path.CloseFigure();
                        current = start;
                        continue;
                    }
                }
                bool relative = char.IsLower(command);
                PointF origin = relative ? current : PointF.Empty;
                switch (char.ToUpperInvariant(command))
                {
                    case 'M':
                        current = Point(tokens, ref i, origin);
                        start = current;
                        path.StartFigure();
                        command = relative ? 'l' : 'L';
                        break;
                    case 'L':
                        PointF to = Point(tokens, ref i, origin);
                        path.AddLine(current, to);
                        current = to;
                        break;
                    case 'H':
                        PointF h = new PointF(Number(tokens, ref i) + (relative ? current.X : 0), current.Y);
                        path.AddLine(current, h);
                        current = h;
                        break;
                    case 'V':
                        PointF v = new PointF(current.X, Number(tokens, ref i) + (relative ? current.Y : 0));
                        path.AddLine(current, v);
                        current = v;
                        break;
                    case 'C':
                        PointF c1 = Point(tokens, ref i, origin);
                        PointF c2 = Point(tokens, ref i, origin);
                        PointF end = Point(tokens, ref i, origin);
                        path.AddBezier(current, c1, c2, end);
                        current = end;
                        break;
                    default:
                        i++;
                        break;
                }
            }
            return path;
        }

        private static PointF Point(List<string> tokens, ref int i, PointF origin)
        {
            float x = Number(tokens, ref i);
            float y = Number(tokens, ref i);
            return new PointF(origin.X + x, origin.Y + y);
        }

        private static float Number(List<string> tokens, ref int i)
        {
            if (i >= tokens.Count)
            {
                return 0;
            }
            return float.Parse(tokens[i++], CultureInfo.InvariantCulture);
        }

        private static List<string> Tokenize(string data)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < data.Length)
            {
                char c = data[i];
                if (char.IsLetter(c) && c != 'e' && c != 'E')
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else if (char.IsDigit(c) || c == '-' || c == '.' || c == '+')
                {
                    int begin = i++;
                    bool dot = c == '.';
                    bool exp = false;
                    while (i < data.Length)
                    {
                        char d = data[i];
                        if ((d == 'e' || d == 'E') && !exp)
                        {
                            exp = true;
                        }
                        else if (d == '.' && !dot && !exp)
                        {
                            dot = true;
                        }
                        else if ((d == '-' || d == '+') && (data[i - 1] == 'e' || data[i - 1] == 'E'))
                        {
                        }
                        else if (!char.IsDigit(d))
                        {
                            break;
                        }
                        i++;
                    }
                    tokens.Add(data.Substring(begin, i - begin));
                }
                else
                {
                    i++;
                }
            }
            return tokens;
        }
    }
}
