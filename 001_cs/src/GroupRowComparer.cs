using System.Collections;
using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    internal class GroupRowComparer : IComparer
    {
        private readonly C1FlexGridBase _grid;

        internal GroupRowComparer(C1FlexGridBase grid)
        {
            _grid = grid;
        }

        public int Compare(object x, object y)
        {
            var row1 = (Row)x;
            var row2 = (Row)y;
            foreach (GroupDescription group in _grid.GroupDescriptions)
            {
                Column col = _grid.Cols[group.PropertyName];
                if (col == null || !group.SortDirection.HasValue)
                {
                    continue;
                }
                int result = CompareValues(Normalize(row1[col.Index]), Normalize(row2[col.Index]));
                if (result != 0)
                {
                    return group.SortDirection == ListSortDirection.Descending ? -result : result;
                }
            }
            return row1.Index.CompareTo(row2.Index);
        }

        private static object Normalize(object value)
        {
            return value == System.DBNull.Value ? null : value;
        }

        private static int CompareValues(object a, object b)
        {
            if (a != null && b != null && a.GetType() != b.GetType())
            {
                return string.CompareOrdinal(a.GetType().FullName, b.GetType().FullName);
            }
            return Comparer.Default.Compare(a, b);
        }
    }
}
