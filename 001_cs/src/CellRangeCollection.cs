using System.Collections;
using System.Collections.Generic;

namespace C1.Win.FlexGrid
{
    public class CellRangeCollection : IEnumerable
    {
        private readonly C1FlexGrid _grid;
        private readonly List<CellRange> _ranges = new List<CellRange>();

        internal CellRangeCollection(C1FlexGrid grid)
        {
            _grid = grid;
        }

        public int Count
        {
            get { return _ranges.Count; }
        }

        public CellRange this[int index]
        {
            get { return _ranges[index]; }
        }

        public int Add(CellRange range)
        {
            range.Normalize();
            _ranges.Add(range);
            _grid.Invalidate();
            return _ranges.Count - 1;
        }

        public void RemoveAt(int index)
        {
            _ranges.RemoveAt(index);
            _grid.Invalidate();
        }

        public void Clear()
        {
            _ranges.Clear();
            _grid.Invalidate();
        }

        internal CellRange? m_b(int row, int col)
        {
            foreach (CellRange range in _ranges)
            {
                if (range.Contains(row, col))
                {
                    return range;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return _ranges.GetEnumerator();
        }
    }
}
