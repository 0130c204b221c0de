using System;
using System.Drawing;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Immutable hit-test result that only internal code constructs.
    /// </summary>
    public struct HitTestInfo
    {
        #region ** constructor
        internal HitTestInfo(int x, int y, int row, int col, HitTestTypeEnum type, bool isFooter = false)
        {
            // Any negative index becomes -1, so callers test for a missing row or column by
            // comparing with -1 only. For example, an index of -5 is stored as -1.
            Row = row < 0 ? -1 : row;
            Column = col < 0 ? -1 : col;
            Point = new Point(x, y);
            Type = type;
            IsFooter = isFooter;
        }
        #endregion ** constructor

        #region ** object model
        /// <summary>
        /// Gets the row index of the location (-1 if no row).
        /// </summary>
        public int Row { get; }
        /// <summary>
        /// Gets the column index of the location (-1 if no column).
        /// </summary>
        public int Column { get; }
        /// <summary>
        /// Gets the exact point checked in test.
        /// </summary>
        public Point Point { get; }
        /// <summary>
        /// Gets the X-coord of the point checked in test.
        /// </summary>
        public int X
        {
            get { return Point.X; }
        }
        /// <summary>
        /// Gets the Y-coord of the point checked in test.
        /// </summary>
        public int Y
        {
            get { return Point.Y; }
        }
        /// <summary>
        /// Gets the location type represented by this HitTestInfo object.
        /// </summary>
        public HitTestTypeEnum Type { get; }
        /// <summary>
        /// Gets whether location is in the footer.
        /// </summary>
        public bool IsFooter { get; }
        #endregion ** object model
    }
}
