using System;

namespace C1.Framework
{
    public struct Corners : IEquatable<Corners>
    {
        public static readonly Corners Empty = new Corners(0, 0, 0, 0);

        public int LeftTop;
        public int RightTop;
        public int LeftBottom;
        public int RightBottom;

        public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
        {
            LeftTop = leftTop;
            RightTop = rightTop;
            LeftBottom = leftBottom;
            RightBottom = rightBottom;
        }

        public bool IsEmpty
        {
            get { return LeftTop == 0 && RightTop == 0 && LeftBottom == 0 && RightBottom == 0; }
        }

        public bool Equals(Corners other)
        {
            return LeftTop == other.LeftTop && RightTop == other.RightTop && LeftBottom == other.LeftBottom && RightBottom == other.RightBottom;
        }

        public override bool Equals(object obj)
        {
            return obj is Corners && Equals((Corners)obj);
        }

        public override int GetHashCode()
        {
            return LeftTop ^ (RightTop << 8) ^ (LeftBottom << 16) ^ (RightBottom << 24);
        }

        public static bool operator ==(Corners a, Corners b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Corners a, Corners b)
        {
            return !a.Equals(b);
        }

        public static explicit operator Corners(int radius)
        {
            return new Corners(radius, radius, radius, radius);
        }
    }
}
