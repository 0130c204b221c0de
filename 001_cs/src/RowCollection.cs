using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.FlexGrid.Localization;
using System.Linq;
using System.Collections.Generic;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a collection of <see cref="Row"/> objects.
    /// </summary>
    [TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public partial class RowCollection : RowColCollection
    {
        internal int MaxChangedLevel, MinChangedLevel;
        private int _glyphrow = -1;
        private bool _glyphVisible = true;

        internal RowCollection(GridEngine gss, int count, int fix, int size)
            : base()
        {
            Owner = gss;
            FixedCount = fix;
            FrozenCount = 0;
            ItemList = new ArrayList(count);

            C1FlexGridBase g = this.Grid;
            if (g != null && g.RowDetailProvider != null)
            {
                IList dataSource = this.GetDataSource();
                int index = 0;
                for (int i = 0; i < count; i++)
                {
                    // notify which detail source to use
                    object source = null;
                    if (dataSource != null && index < dataSource.Count)
                        source = dataSource[index];

                    // add new element depending on RowDetailsApplying
                    RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(source);
                    g.OnRowDetailsApplying(args);
                    if (!args.Cancel)
                    {
                        // add detailed row (with pull-down handler)
                        DetailRow dr = new DetailRow(this);
                        RowWithDetails rd = new RowWithDetails(this);
                        rd.DetailRow = dr;
                        if (Owner.IsBound())
                        {
                            rd.DataOrdinal = index;
                            dr.DataOrdinal = index;
                        }
                        ItemList.Add(rd);
                        ItemList.Add(dr);
                    }
                    else
                    {
                        // user chose not to show details row
                        ItemList.Add(new Row(this));
                    }
                    index++;
                }
            }
            else
            {
                // just add regular elements
                for (int i = 0; i < count; i++)
                    ItemList.Add(new Row(this));
            }
            // disable updates while changing default size
            Owner.Grid.UpdateDepth++;
            DefaultSize = size;
            Owner.Grid.UpdateDepth--;
            // update state after insertions
            ClampFixedAndFrozen();
        }
        #region object model
        /// <summary>
        /// Gets the element at a specific index into the collection.
        /// </summary>
        public Row this[int index]
        {
            get { return (Row)ItemList[index]; }
        }
        /// <summary>
        /// Gets or sets the number of rows in the grid.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RCR.Count", "Gets or sets the number of rows in the grid.")]
        [DefaultValue(50)]
        public override int Count
        {
            get { return ItemList.Count; }
            set
            {
                if (ItemList.Count == value) return;
                Owner.RefreshDataSource();
                SetCount(value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the row used to display the sorting and filtering glyphs.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RCR.GlyphRow", "Gets or sets the index of the row used to display the sorting and filtering glyphs.")]
        [DefaultValue(-1)]
        public int GlyphRow
        {
            get
            {
                return _glyphrow;
            }
            set
            {
                _glyphrow = value;
                RaiseGridChanged(GridChangedTypeEnum.RepaintGrid);
            }
        }
        internal int GetGlyphRowIndex()
        {
            return _glyphrow >= 0 ? _glyphrow : Fixed - 1;
        }

        /// <summary>
        /// Gets or sets a value indicating whether sort, filter, pin and expression editor glyphs are displayed.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RCR.GlyphVisible", "Gets or sets a value indicating whether sort, filter, pin and expression editor glyphs are displayed.")]
        [DefaultValue(true)]
        public bool GlyphVisible
        {
            get
            {
                return _glyphVisible;
            }
            set
            {
                _glyphVisible = value;
                RaiseGridChanged(GridChangedTypeEnum.RepaintGrid);
            }
        }

        /// <summary>
        /// Gets or sets the number of fixed rows.
        /// </summary>
        public override int Fixed
        {
            get
            {
                return FixedCount;
            }
            set
            {
                if (Owner.IsBound())
                {
                    while (value > FixedCount)
                        InsertRowAt(FixedCount++, false);
                    while (value < FixedCount)
                        RemoveRowAt(--FixedCount, false);
                }
                else
                    base.Fixed = value;
            }
        }
        /// <summary>
        /// Gets the selected rows as a RowCollection object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowCollection Selected
        {
            get
            {
                ArrayList l = new ArrayList();
                foreach (Row r in ItemList)
                {
                    if (r.Selected)
                        l.Add(r);
                }
                RowCollection c = new RowCollection(Owner, 0, 0, DefaultSize);
                c.ItemList = l;
                return c;
            }
        }
        /// <summary>
        /// Adds a new row at the end of the collection.
        /// </summary>
        /// <returns>A <see cref="Row" /> object that represents the new row.</returns>
        public Row Add()
        {
            return InsertRowAt(ItemList.Count, true);
        }
        /// <summary>
        /// Adds a range of new rows at the end of the collection.
        /// </summary>
        /// <param name="count">A number of rows to be added.</param>
        public void Add(int count)
        {
            InsertRange(ItemList.Count, count);
        }
        /// <summary>
        /// Inserts a new row into the collection.
        /// </summary>
        /// <param name="index">An integer indicating the position of the new row in the collection.</param>
        /// <returns>A <see cref="Row" /> object that represents the new row.</returns>
        public Row Insert(int index)
        {
            return InsertRowAt(index, true);
        }

        /// <summary>
        /// Inserts a new outline node into the collection at the specified position.
        /// </summary>
        /// <param name="index">Index to insert the node.</param>
        /// <param name="level">The outline level of the node.</param>
        /// <returns>The Node object that was inserted.</returns>
        public Node InsertNode(int index, int level)
        {
            Row r = InsertRowCore(ref index, false, ChangeFlags.Sorting, level);
            // add node to hierarchy
            if (r.CachedIndex() == 0)
            {
                r.SetCachedIndex(index);
            }
            r.Node.UpdateParentAt(index);
            // return node
            return r.Node;
        }

        /// <summary>
        /// Inserts a new outline node into the collection at the specified position.
        /// </summary>
        /// <param name="index">Index to insert the node.</param>
        /// <param name="collapsed">Determines whether to create the node as collapsed.</param>
        /// <param name="parentCollapsed">Determines whether to create the node as hidden.</param>
        /// <param name="level">The outline level of the node.</param>
        /// <returns>The Node object that was inserted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Node InsertNode(int index, bool collapsed, bool parentCollapsed, int level)
        {
            Row r;
            ChangeFlags ifNew = ChangeFlags.Sorting;
            if (collapsed)
                ifNew |= ChangeFlags.Filtering;
            if (parentCollapsed)
                ifNew |= ChangeFlags.Grouping;
            if (level <= 0)
                r = InsertRowCore(ref index, false, ifNew, level);
            else
                r = InsertRowCore(ref index, false, ifNew, level);

            // add node to hierarchy
            if (r.CachedIndex() == 0)
            {
                r.SetCachedIndex(index);
            }
            r.Node.UpdateParentAt(index);
            // return node
            return r.Node;
        }
        /// <summary>
        /// Adds a new outline node at the end of the collection.
        /// </summary>
        /// <param name="level">An integer indicating the outline level of the new node.</param>
        /// <returns>A <see cref="Node" /> object that represents the new node.</returns>
        public Node AddNode(int level)
        {
            return InsertNode(this.Count, level);
        }

        /// <summary>
        /// Inserts a range of new rows into the collection.
        /// </summary>
        /// <param name="index">An integer indicating the position of the new range in the collection.</param>
        /// <param name="count">A number of rows to be added.</param>
        public void InsertRange(int index, int count)
        {
            Owner.RefreshDataSource();

            // add (potentially detailed) rows
            int added = 0;
            C1FlexGridBase g = this.Grid;
            if (g != null && g.RowDetailProvider != null)
            {
                IList dataSource = this.GetDataSource();
                int ii = 0;
                if (this.Owner.IsBound())
                {
                    for (int i = index; 0 <= i && ii == 0; --i)
                    {
                        if (i < this.Count)
                        {
                            Row r = this[i];
                            if (r != null && r.DataIndex > 0)
                                ii = r.DataIndex + 1;
                        }
                    }
                }
                int pos = index;
                for (int i = 0; i < count; i++)
                {
                    // notify which detail source to use
                    object source = null;
                    if (dataSource != null && ii < dataSource.Count)
                        source = dataSource[ii];

                    // add new element depending on RowDetailsApplying
                    RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(source);
                    g.OnRowDetailsApplying(args);
                    if (!args.Cancel)
                    {
                        // add detailed row (with pull-down handler)
                        DetailRow dr = new DetailRow(this);
                        RowWithDetails rd = new RowWithDetails(this);
                        rd.DetailRow = dr;
                        if (Owner.IsBound())
                        {
                            rd.DataOrdinal = ii;
                            dr.DataOrdinal = ii;
                        }
                        this.ItemList.Insert(pos, rd);
                        pos++;
                        this.ItemList.Insert(pos, dr);
                        pos++;
                        added += 2;
                    }
                    else
                    {
                        // user chose not to show details row
                        this.ItemList.Insert(pos, new Row(this));
                        pos++;
                        added++;
                    }
                    ii++;
                }
            }
            else
            {
                // just add regular elements
                for (int i = 0; i < count; i++)
                {
                    this.ItemList.Insert(index, new Row(this));
                    added++;
                }
            }
            ClampFixedAndFrozen();
            RaiseGridChangedArea(GridChangedTypeEnum.RowAdded, index, -1, index + added - 1, -1);
        }

        /// <summary>
        /// Removes a row from the collection.
        /// </summary>
        /// <param name="index">An integer indicating the position of the row in the collection.</param>
        /// <returns>A <see cref="Row" /> object that represents the row that was removed.</returns>
        public Row Remove(int index)
        {
            Row r = this[index];
            if (r.IsLocked)
            {
                Grid.Footers.Descriptions.RemoveAt(Grid.Footers.List.IndexOf(r));
                return r;
            }
            return RemoveRowAt(index, true);
        }
        /// <summary>
        /// Removes a row from the collection.
        /// </summary>
        /// <param name="row">A <see cref="Row" /> object to be removed.</param>
        /// <returns>A <see cref="Row" /> object that represents the row that was removed.</returns>
        public Row Remove(Row row)
        {
            return Remove(row.Index);
        }

        /// <summary>
        /// Removes a range of rows.
        /// </summary>
        /// <param name="index">An integer that specifies the position of the first row in the range.</param>
        /// <param name="count">An integer that specifies the number of rows in the range.</param>
        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > this.Count)
                throw new IndexOutOfRangeException();

            Owner.RefreshDataSource();

            for (int i = 0; i < count; i++)
            {
                Row r = this[index];
                if (r.IsNew)
                    index++;
                else if (r.IsLocked)
                    Grid.Footers.Descriptions.RemoveAt(Grid.Footers.List.IndexOf(r));
                else
                {
                    // unbind details row (if any)
                    UnbindDetailRow(index);

                    this[index].parent = null;
                    this.ItemList.RemoveAt(index);
                }
            }
            ClampFixedAndFrozen();
            RaiseGridChangedRange(GridChangedTypeEnum.RowRemoved, index, -1);
        }

        /// <summary>
        /// Moves a row in the collection.
        /// </summary>
        /// <param name="indexOld">An integer indicating the index of the row to be moved.</param>
        /// <param name="indexNew">An integer indicating the index of the new row.</param>
        public override void Move(int indexOld, int indexNew)
        {
            MoveRowAt(indexOld, indexNew, true);
        }

        /// <summary>
        /// Moves range of rows in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the first row to move.</param>
        /// <param name="count">Number of rows to move.</param>
        /// <param name="indexNew">The zero-based index where the rows should be moved to.</param>
        public override void MoveRange(int index, int count, int indexNew)
        {
            Owner.RefreshDataSource();
            base.MoveRange(index, count, indexNew);
            RaiseGridChangedArea(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
        }
        #endregion

        #region implementation
        internal void SetCount(int v)
        {
            ResizeRows(v, true, false);
        }
        internal void ResizeRows(int v, bool fireEvent, bool clean = false)
        {
            if (v < 0)
                throw new ArgumentOutOfRangeException(Strings.Errors.RowsCountMustBePositive);

            // 1 for the NewRow
            int rows = v;
            bool hasNew = CanAddNewRow();
            if (hasNew && rows == 0)
                throw new ArgumentOutOfRangeException(Strings.Errors.RowsCountMustBeGreaterZero);
            if (hasNew) rows--;

            // clean footers
            if (clean)
                foreach (Row f in Grid.Footers.List)
                    ItemList.Remove(f);

            // check if we have the right number of rows
            int count = ItemList.Count;
            if (v > count)
            {
                if (ItemList.Capacity < v)
                    ItemList.Capacity = v;

                if (count > 0)
                {
                    // rows collection expanded, make sure new row is unstyled
                    Row newrow = GetLastDataRow();
                    if (newrow != null && newrow.IsNew)
                    {
                        newrow.Style = null;
                        newrow.SetFlag(ChangeFlags.Merging, false);
                    }
                }

                C1FlexGridBase g = this.Grid;
                if (g != null && g.RowDetailProvider != null)
                {
                    IList dataSource = this.GetDataSource();
                    int index = 0;
                    if (this.Owner.IsBound())
                    {
                        for (int i = count - 1; 0 <= i && index == 0; --i)
                        {
                            if (i < this.Count)
                            {
                                Row r = this[i];
                                if (r != null && r.DataIndex > 0)
                                    index = r.DataIndex + 1;
                            }
                        }
                    }
                    for (int i = count; i < rows; i++)
                    {
                        // notify which detail source to use
                        object source = null;
                        if (dataSource != null && index < dataSource.Count)
                            source = dataSource[index];

                        // add new element depending on RowDetailsApplying
                        RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(source);
                        g.OnRowDetailsApplying(args);
                        if (!args.Cancel)
                        {
                            // add detailed row (with pull-down handler)
                            DetailRow dr = new DetailRow(this);
                            RowWithDetails rd = new RowWithDetails(this);
                            rd.DetailRow = dr;
                            if (Owner.IsBound())
                            {
                                rd.DataOrdinal = index;
                                dr.DataOrdinal = index;
                            }
                            ItemList.Add(rd);
                            ItemList.Add(dr);
                        }
                        else
                        {
                            // user chose not to show details row
                            ItemList.Add(new Row(this));
                        }
                        index++;
                    }
                }
                else
                {
                    // just add regular elements
                    for (int i = count; i < rows; i++)
                        ItemList.Add(new Row(this));
                }
                ClampFixedAndFrozen();
                if (fireEvent)
                    RaiseGridChanged(GridChangedTypeEnum.RowAdded);
            }
            else if (v < count)
            {
                // remove (potentially detailed) rows at end of rows collection
                int target = count - rows;
                int max = count - (clean ? 0 : Owner.Grid.Footers.List.Count);

                int limit = Math.Max(0, max - target);
                // update binding
                for (int i = limit; i < max; i++)
                    UnbindDetailRow(i);

                // remove footers that fall into the removed range
                int rstrTo = Math.Max(0, target - max);
                for (int i = 0; i < rstrTo; i++)
                {
                    Owner.Grid.UpdateDepth++;
                    Owner.Grid.Footers.Descriptions.RemoveAt(0);
                    Owner.Grid.UpdateDepth--;
                }
                this.ItemList.RemoveRange(limit, target);
                ClampFixedAndFrozen();
                if (fireEvent)
                    RaiseGridChanged(GridChangedTypeEnum.RowRemoved);

            }
            // put the footers back so they stay at the end
            if (clean)
                foreach (Row f in Grid.Footers.List)
                    ItemList.Add(f);


            if (CanAddNewRow())
                Owner.Grid.AddNewRowManager.UpdateNewRow();
        }
        // remove optional details row (if any)
        private void RemoveDetailRow(DetailRow dr)
        {
            if (dr != null)
            {
                int index = dr.Index;
                if (this.Fixed <= index && index < this.Count)
                {
                    UnbindDetailRow(index);
                    ItemList.RemoveAt(index);
                    dr.parent = null;
                }
            }
        }
        private void UnbindDetailRow(int index)
        {
            DetailRow dr = ItemList[index] as DetailRow;
            if (dr == null) return;

            dr.UnbindRows();
        }
        internal Row GetLastDataRow()
        {
            int lno = this.Count - 1;
            while (lno >= 0 && this[lno].IsLocked) lno--;
            if (lno < 0) return null;
            return this[lno];
        }

        internal int GetNonFooterCount()
        {
            int lno = this.Count - 1;
            while (lno >= 0 && this[lno].IsLocked) lno--;
            return lno + 1;
        }
        private bool CanAddNewRow()
        {
            return Owner.Grid.AllowAddNew && !Owner.Grid.IsInDesignMode() && !Owner.Grid.IsEditing
                && !Owner.IsBound();
        }
        internal Row InsertRowAt(int index, bool fireEvent)
        {
            return InsertRowWithOptions(index, fireEvent, ChangeFlags.None, 0);
        }

        internal Row InsertRowWithOptions(int index, bool fireEvent, ChangeFlags ifNew, int outlineLevel)
        {
            return InsertRowCore(ref index, fireEvent, ifNew, outlineLevel);
        }

        internal Row InsertRowCore(ref int index, bool fireEvent, ChangeFlags ifNew, int outlineLevel)
        {
            if (fireEvent && Owner.IsBound())
            {
                Owner.DataSource.InsertElem(index - Fixed);

                if (index >= ItemList.Count)
                    return null;
                return this[index];
            }
            int rc = ItemList.Count;
            // inserting last? do it before new row
            if (index == ItemList.Count && (ifNew & ChangeFlags.Formatting) != ChangeFlags.Formatting)
                while (index > 0 && ((Row)ItemList[index - 1]).IsLocked)
                {
                    index--;
                    rc--;
                }
            if (index == rc && index > 0 && ((Row)ItemList[index - 1]).IsNew
                && (ifNew & ChangeFlags.Formatting) != ChangeFlags.Formatting)
            {
                index--;
            }

            // adding rows with details
            bool before = this.IsDirty;
            Row r = null;
            C1FlexGridBase g = this.Grid;
            if (g != null && 
                g.RowDetailProvider != null && 
                (ifNew & ChangeFlags.Formatting) != ChangeFlags.Formatting && 
                (ifNew & ChangeFlags.Sorting) != ChangeFlags.Sorting && 
                (ifNew & ChangeFlags.Merging) != ChangeFlags.Merging)
            {
                IList dataSource = this.GetDataSource();
                int ii = 0;
                if (this.Owner.IsBound())
                {
                    for (int i = index; 0 <= i && ii == 0; --i)
                    {
                        if (i < this.Count)
                        {
                            Row rTemp = this[i];
                            if (rTemp != null && rTemp.DataIndex > 0)
                                ii = rTemp.DataIndex + 1;
                        }
                    }
                }
                object source = null; // get detail source
                if (dataSource != null && ii < dataSource.Count)
                    source = dataSource[ii];

                // apply RowDetailsApplying
                RowDetailsApplyingEventArgs args = new RowDetailsApplyingEventArgs(source);
                g.OnRowDetailsApplying(args);
                if (!args.Cancel)
                {
                    // add detailed row
                    DetailRow dr = new DetailRow(this);
                    r = new RowWithDetails(this) { DetailRow = dr };
                    if (Owner.IsBound())
                    {
                        r.DataOrdinal = ii;
                        dr.DataOrdinal = ii;
                    }
                    ItemList.Insert(index, r);
                    ItemList.Insert(index + 1, dr);
                }
                else
                {
                    // no detail row
                    r = new Row(this);
                    ItemList.Insert(index, r);
                }
                ii++;
            }
            else
            {
                // add simple row
                r = new Row(this);
                ItemList.Insert(index, r);
            }
            this.ClampFixedAndFrozen();
            if (index > 0 && index == ItemList.Count - 1 && ItemList[index] == r                // ends with row
                && !before
                && ((ifNew & ChangeFlags.Sorting) != ChangeFlags.Sorting || this.Owner.UpdateLevel == 0))
                this.Update(index);

            bool fixNew = false;
            if (ifNew != ChangeFlags.None) 
            {
                r.NodeLevel = (short)outlineLevel;
                r.flags |= ifNew;
                fixNew = true;
            }
            if (this.Owner.UpdateLevel <= 0 && this.Owner.IsInCollapsedNode(r))
                fixNew = true;
            if (this.Owner.UpdateLevel <= 0)
                r.parent.Update();
            if (fixNew)
                this.ClampFixedAndFrozen();

            RaiseGridChangedRange(GridChangedTypeEnum.RowAdded, index, -1);
            // return object representing the row
            return r;
        }

        internal Row RemoveRowItem(Row r, bool fireEvent)
        {
            int i = ItemList.IndexOf(r);
            if (i == -1) return null;
            return RemoveRowAt(i, fireEvent);
        }
        
        internal Row RemoveRowAt(int index, bool fireEvent)
        {
            Row r = this[index];

            // expand node first
            if (r.IsNode)
            {
                r.Node.Collapsed = false;
                r.HasValueDataType();
                r.RemoveFromParent();
            }

            if (fireEvent && Owner.IsBound())
            {
                if (r.DataIndex > -1)
                {
                    Owner.DataSource.RemoveElem(r.DataIndex);
                    r.parent = null;
                    return r;
                }
                if (index < FrozenCount)
                {
                    FrozenCount--;
                }
                if (index < FixedCount)
                {
                    FixedCount--;
                }
            }

            // destroy details row (if any)
            RowWithDetails rw = r as RowWithDetails;
            if (rw != null) 
                RemoveDetailRow(rw.DetailRow);
            else
            {
                // parent row of detail row need to keep track to remove the parent
                DetailRow dr = r as DetailRow;
                if (dr != null)
                {
                    rw = dr.Parent;
                    if (rw != null) index = rw.Index;
                    RemoveDetailRow(dr);
                }
            }

            ItemList.RemoveAt(index);
            r.parent = null;

            ClampFixedAndFrozen();
            RaiseGridChangedRange(GridChangedTypeEnum.RowRemoved, index, -1);
            return r;
        }

        internal void MoveRowAt(int indexOld, int indexNew, bool fireEvent)
        {
            if (fireEvent && Owner.IsBound())
            {
                int i = this[indexOld].DataIndex;
                int j = this[indexNew].DataIndex;
                if (i > -1 && j > -1)
                {
                    Owner.DataSource.MoveElem(i, j);
                    RaiseGridChangedArea(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
                    return;
                }
                if (i > -1 || j > -1)
                    throw new ArgumentException(Strings.Errors.InvalidDataRowPos);

            }
            base.Move(indexOld, indexNew);
            RaiseGridChangedArea(GridChangedTypeEnum.RowMoved, indexOld, -1, indexNew, -1);
        }

        private IList GetDataSource()
        {
            return this.Owner?.DataSource?.Collection?.List;
        }
        #region layout

        internal void Update(int startRow)
        {
            if (!IsDirty) return;
            Update(startRow, ItemList.Count - 1);
            IsDirty = false;
            Owner.Painter.InvalidateLayout();
        }

        internal void Update(int startRow, int lastRow)
        {
            // fast update rows[0..1]
            int top = 0;
            int leaf = -1;

            bool isTotalRange = (startRow <= 0) && (lastRow == ItemList.Count - 1);

            if (startRow < 1)
            {
                startRow = 0;

                if (isTotalRange)
                {
                    MaxChangedLevel = -1;
                    MinChangedLevel = int.MaxValue;
                }
            }
            else
            {
                Row pr = (Row)ItemList[startRow - 1];
                top = pr.Position + ((RowCol)pr).DisplaySize;
                leaf = pr.DataOrdinal;
                if (leaf < 0)
                {
                    startRow = 0;
                    top = 0;
                    leaf = -1;

                    if (isTotalRange)
                    {
                        MaxChangedLevel = -1;
                        MinChangedLevel = int.MaxValue;
                    }
                }
            }
            MultiRowLayout.MultiRowCursor ra = new MultiRowLayout.MultiRowCursor(Layout, startRow - 1, leaf);

            for (int i = startRow; i <= lastRow; i++)
            {
                Row r = (Row)ItemList[i];
                r.SetCachedIndex(i);
                r.Position = top;
                top += ((RowCol)r).DisplaySize;
                if (r.IsNode || r.IsLocked)
                {
                    r.DataOrdinal = -1;
                    if (MaxChangedLevel < r.NodeLevel) MaxChangedLevel = r.NodeLevel;
                    if (MinChangedLevel > r.NodeLevel) MinChangedLevel = r.NodeLevel;
                    continue;
                }

                if (r.IsNew)
                {
                    if (r == GetLastDataRow())
                    {
                        r.DataOrdinal = -1;
                        continue;
                    }
                    if (r.Cells == null)
                    {
                        ItemList.Remove(r);
                        ClampFixedAndFrozen();
                        this.Update();
                        return;
                    }
                    r.SetFlag(ChangeFlags.Merging, false);
                }

                if (i < FixedCount)
                    r.DataOrdinal = -1;
                else
                {
                    // detail rows must be positioned as their parent rwd (no individual leaf number)
                    if (!(r is DetailRow))
                        ra.Advance();
                    r.DataOrdinal = ra.Position;
                }
            }
        }

        // fast update individual rows
        internal void RefreshRowIndexes(int i, int d)
        {
            if (i < 0)
                i = 0;
            for (int j = i; j <= d; j++)
            {
                Row dr = (Row)ItemList[j];
                dr.SetCachedIndex(j);
            }
        }

        protected internal override void Update()
        {
            this.Update(-1);
        }

        #endregion
        #endregion

        internal int MaxLevel
        {
            get
            {
                if (IsDirty)
                    Update();
                return MaxChangedLevel;
            }
        }

    }
}
