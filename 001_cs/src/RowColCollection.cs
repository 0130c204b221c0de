using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Base class for <see cref="RowCollection"/> and <see cref="ColCollection"/>.
    /// </summary>
    public abstract class RowColCollection : IEnumerable
    {
        // logical elements (may be hidden or collapsed)
        private ArrayList _RCs;
        internal int FixedCount, FrozenCount;
        internal bool IsDirty;
        private int _defSize;
        private int _defSizeDisp;
        internal int MinSizeValue;
        internal int MaxSizeValue;
        internal GridEngine Owner;
        internal bool IsLayoutSuspended;
        internal bool IsSortPending;

        #region object model
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _RCs.GetEnumerator();
        }

        /// <summary>
        /// Gets or sets the number of rows in the grid.
        /// </summary>
        public virtual int Count
        {
            get { return _RCs.Count; }
            set
            {
                throw new NotImplementedException("Cannot set in base class.");
            }
        }

        /// <summary>
        /// Gets or sets the number of fixed elements in the collection.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RC.Fixed", "Gets or sets the number of fixed elements in the collection.")]
        [DefaultValue(1)]
        public virtual int Fixed
        {
            get { return FixedCount; }
            set
            {
                if (FixedCount == value) return;
                FixedCount = value;
                ClampFixedAndFrozen();
                RaiseGridChanged(GridChangedTypeEnum.LayoutChanged);
            }
        }

        /// <summary>
        /// Gets or sets the number of frozen elements in the collection.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RC.Frozen", "Gets or sets the number of frozen elements in the collection.")]
        [DefaultValue(0)]
        public virtual int Frozen
        {
            get { return FrozenCount; }
            set
            {
                SetFrozen(value, true);
            }
        }
        internal void SetFrozen(int value, bool fireEvent)
        {
            if (FrozenCount == value) return;
            FrozenCount = value;
            ClampFixedAndFrozen();
            if (fireEvent)
                RaiseGridChangedRange(GridChangedTypeEnum.LayoutChanged, 0, 0);
        }
        /// <summary>
        /// Moves a row or a column in the collection.
        /// </summary>
        /// <param name="indexOld">An integer indicating the index of the element to be moved.</param>
        /// <param name="indexNew">An integer indicating the index of the new element.</param>
        public virtual void Move(int indexOld, int indexNew)
        {
            if (indexNew == indexOld)
                return;
            if (indexNew < 0 || indexNew >= _RCs.Count)
                throw new IndexOutOfRangeException(Strings.Errors.CannotMoveRowCol);

            RowCol rc = (RowCol)this[indexOld];
            DetailRow dr = null;

            RowWithDetails rwd = rc as RowWithDetails;
            if (rwd != null && rwd.DetailRow != null)
            {
                // for RowWithDetails, we need to keep the order: Row && DetailRow, i.e. we need to
                // move all group together: shift target by one row
                RowWithDetails rwdTarget = this[indexNew] as RowWithDetails;
                if (rwdTarget != null && rwdTarget.DetailRow != null)
                {
                    if (indexNew > indexOld)
                        indexNew++;
                    dr = rwd.DetailRow;
                }
            }

            // remove and insert in new location
            _RCs.RemoveAt(indexOld);
            _RCs.Insert(indexNew, rc);

            // remove/insert detail row (if any) after RWD
            if (dr != null)
            {
                _RCs.RemoveAt(indexNew < indexOld ? indexOld + 1 : indexOld);
                _RCs.Insert(indexNew < indexOld ? indexNew + 1 : indexNew, dr);
            }
            ClampFixedAndFrozen();
        }
        /// <summary>
        /// Moves range of rows or columns in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the first element to move.</param>
        /// <param name="count">The number of elements to move.</param>
        /// <param name="indexNew">The zero-based index where the elements should be moved to.</param>
        public virtual void MoveRange(int index, int count, int indexNew)
        {
            if (index == indexNew || count < 1) return;
            if (index + count > _RCs.Count)
                throw new ArgumentException(Strings.Errors.MoveRangeTooManyItems);
            if (indexNew < 0 || indexNew > _RCs.Count - count)
                throw new ArgumentException(Strings.Errors.MoveRangeIndexOutOfRange);
            ArrayList rcs = new ArrayList(count);
            for (int i = 0; i < count; i++)
                rcs.Add(_RCs[index + i]);
            _RCs.RemoveRange(index, count);
            _RCs.InsertRange(indexNew, rcs);
            ClampFixedAndFrozen();
        }
        /// <summary>
        /// Determines whether a RowCol belongs to the collection.
        /// </summary>
        /// <param name="item">The RowCol you need to check for.</param>
        /// <returns>A value indicating whether the item belongs to the collection.</returns>
        public bool Contains(RowCol item)
        {
            return _RCs.Contains(item);
        }

        [C1Category("Layout")]
        [C1Description("RC.MinSize", "Gets or sets the minimum size for this row or column.")]
        [DefaultValue(0)]
        /// <summary>
        /// Gets or sets the minimum size for this row or column.
        /// </summary>
        public int MinSize
        {
            get { return MinSizeValue; }
            set
            {
                if (MinSizeValue == value) return;
                if (value < 0) value = 0;
                MinSizeValue = value;
                ClampFixedAndFrozen();
                RaiseGridChanged(GridChangedTypeEnum.GridChanged);
            }
        }

        [C1Category("Layout")]
        [C1Description("RC.MaxSize", "Gets or sets the maximum size for rows and columns in the collection.")]
        [DefaultValue(0)]
        /// <summary>
        /// Gets or sets the maximum size for rows and columns in the collection.
        /// </summary>
        public int MaxSize
        {
            get { return MaxSizeValue; }
            set
            {
                if (MaxSizeValue == value) return;
                if (value < 0) value = 0;
                MaxSizeValue = value;
                ClampFixedAndFrozen();
                RaiseGridChanged(GridChangedTypeEnum.GridChanged);
            }
        }

        [C1Category("Layout")]
        [C1Description("RC.DefaultSize", "The default size of the rows or columns in the collection (in pixels).")]
        [DefaultValue(-1)]
        /// <summary>
        /// The default size of the rows or columns in the collection (in pixels).
        /// </summary>
        public int DefaultSize
        {
            get { return _defSize; }
            set
            {
                if (_defSize == value) return;
                if (value < -1) value = -1;
                _defSize = value;
                if (_defSize == -1)//default size
                    Grid.UpdateDefaultSizes();
                else
                    DefaultSizeDisplay = _defSize;
            }
        }
        /// <summary>
        /// Gets or sets the default size from the designer.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DefaultSizeDisplay
        {
            get { return _defSizeDisp; }
            internal set
            {
                if (_defSizeDisp == value) return;
                if (value < 0) value = 0;
                _defSizeDisp = value;
                ClampFixedAndFrozen();
                if (Owner.Grid.UpdateDepth <= 0)
                    RaiseGridChanged(GridChangedTypeEnum.GridChanged);
            }
        }
        /// <summary>
        /// Gets the parent grid.
        /// </summary>
        [Browsable(false)]
        public C1FlexGridBase Grid
        {
            get { return Owner == null ? null : Owner.Grid; }
        }

        /// <summary>
        /// Gets the index of the previously visible element in the collection.
        /// </summary>
        /// <param name="item">The current element index.</param>
        /// <returns>Index of the previous element.</returns>
        public int GetPrevious(int item)
        {
            if (item < -1)
                return item;
            for (int i = item - 1; i >= this.Fixed; i--)
            {
                if (this[i].DisplaySize > 0)
                    return i;
            }
            return item;
        }
        /// <summary>
        /// Gets the index of the next visible element in the collection.
        /// </summary>
        /// <param name="item">The current element index.</param>
        /// <returns>Index of the next element.</returns>
        public int GetNext(int item)
        {
            if (item < -1)
                return item;
            for (int i = item + 1; i < _RCs.Count; i++)
            {
                if (this[i].DisplaySize > 0)
                    return i;
            }
            return item;
        }
        #endregion

        #region implementation
        internal RowCol this[int index]
        {
            get { return (RowCol)_RCs[index]; }
        }
        internal int FindFirstSized()
        {
            int i = Fixed;
            for (; i < _RCs.Count - 1 && this[i].DisplaySize == 0; i++) ;
            return i;
        }
        internal int FindLastSized()
        {
            int i = _RCs.Count - 1;
            for (; i > Fixed && this[i].DisplaySize == 0; i--) ;
            return i;
        }
        internal int GetRowAtPosition(int position)
        {
            int i = 0;
            int j = FindLastSized() + 1;
            // index out of range?
            if (position < 0 || j == 0)
                return -1;
            RowCol rc = this[j - 1];
            // between last element and grid end?
            if (position > rc.EndPosition)
                return -100;
            // last element?
            if (position >= rc.Position2)
            {
                j--;
                if (j < 0 || this[j].DisplaySize <= 0)
                    return -1;
                return j;
            }
            // binary search
            while (i < j)
            {
                int mid = (i + j) / 2;
                rc = this[mid];
                int start = rc.Position;
                // trim search range
                if (start > position) j = mid;
                else if (i < mid) i = mid;
                else if (i == mid) break;
                if (start <= position && start + rc.DisplaySize > position)
                {
                    i = mid;
                    break;
                }
            }
            // go back to nearest visible element
            while (i > 0 && this[i].DisplaySize == 0)
                i--;
            return i;
        }
       
        internal void ClampFixedAndFrozen()
        {
            if (FixedCount < 0) FixedCount = 0;
            if (FixedCount > _RCs.Count) FixedCount = _RCs.Count;
            if (FrozenCount < 0) FrozenCount = 0;
            if (FrozenCount > _RCs.Count - FixedCount) FrozenCount = _RCs.Count - FixedCount;
            IsDirty = true;
        }
        internal bool IsFixedIndex(int index)
        {
            return index < FixedCount;
        }
        internal bool IsFrozenIndex(int index)
        {
            return index < FixedCount + FrozenCount;
        }
        #endregion

        #region internal

        internal C1.Win.FlexGrid.Util.Styles.Style GetDefaultStyle()
        {
            return Owner.CellStyles.GetNormalStyle();
        }
        internal C1.Win.FlexGrid.Util.Styles.Style GetCellStyle(CellStyleEnum tsIndex)
        {
            return Owner.CellStyles[tsIndex].Style;
        }

        internal void RaiseGridChangedArea(GridChangedTypeEnum t, int c1, int r1, int c2, int r2)
        {
            if (Owner != null)
                Owner.NotifyChanged(t, c1, r1, c2, r2);
        }
        internal virtual void RaiseGridChangedRange(GridChangedTypeEnum t, int row, int col)
        {
            RaiseGridChangedArea(t, row, col, row, col);
        }
        internal void RaiseGridChanged(GridChangedTypeEnum t)
        {
            RaiseGridChangedArea(t, -1, -1, -1, -1);
        }
        /// <summary>
        /// Updates specified rows if required
        /// </summary>
        protected internal virtual void Update()
        {
            if (!IsDirty) return;
            int start = 0;
            foreach (RowCol rc in _RCs)
            {
                rc.Position = start;
                start += rc.DisplaySize;
            }
            IsDirty = false;
        }
        internal ArrayList ItemList
        {
            get { return _RCs; }
            set { _RCs = value; }
        }
        internal MultiRowLayout Layout { get { return Owner.Binder; } }

        /// <summary>
        /// Initializes a new instance of the collection.
        /// </summary>
        protected RowColCollection()
        {
        }
        #endregion
    }
}
