using System;
using System.Windows.Forms;

namespace C1.Framework
{
    public struct Thickness : IEquatable<Thickness>
    {
        public static readonly Thickness Empty = new Thickness(0);

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public Thickness(int all)
            : this(all, all, all, all)
        {
        }

        public Thickness(int horizontal, int vertical)
            : this(horizontal, vertical, horizontal, vertical)
        {
        }

        public Thickness(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Width
        {
            get { return Left + Right; }
        }

        public int Height
        {
            get { return Top + Bottom; }
        }

        public bool IsEmpty
        {
            get { return Left == 0 && Top == 0 && Right == 0 && Bottom == 0; }
        }

        public bool Equals(Thickness other)
        {
            return Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;
        }

        public override bool Equals(object obj)
        {
            return obj is Thickness && Equals((Thickness)obj);
        }

        public override int GetHashCode()
        {
            return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
        }

        public static bool operator ==(Thickness a, Thickness b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Thickness a, Thickness b)
        {
            return !a.Equals(b);
        }

        public static implicit operator Thickness(int all)
        {
            return new Thickness(all);
        }

        public static implicit operator Thickness(Padding p)
        {
            return new Thickness(p.Left, p.Top, p.Right, p.Bottom);
        }

        public static implicit operator Padding(Thickness t)
        {
            return new Padding(t.Left, t.Top, t.Right, t.Bottom);
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", Left, Top, Right, Bottom);
        }
    }
}
