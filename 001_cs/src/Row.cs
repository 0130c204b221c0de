/*
 * Row tracks one row's place in its owning RowCollection and in an outline tree, and forwards cell
 * reads and writes to the owning GridEngine by row index. Outline links are a parent reference
 * plus a child list. Appending a child marks the list dirty, and Size2 or EnsureSorted re-sort it
 * by Index lazily, but Size2 does so only while the grid's UpdateDepth is zero. The index is found
 * by scanning ItemList and kept in cachedIndex, which ResolveIndex returns while an update is in
 * progress. Selection, node and scrolling states are bits of the inherited flags, and changes are
 * reported through the base notification helpers.
 */
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util.BaseControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// <see cref="Row"/> class represents a row in a <see cref="C1FlexGrid.Rows">C1FlexGrid.Rows</see> or 
	/// <see cref="C1FlexGrid.FixedRows">C1FlexGrid.FixedRows</see> collections.
	/// </summary>
	public class Row : RowCol, ITypedList
	{
        internal ArrayList Cells;
        internal ArrayList CellCache;
        internal short NodeLevel;
        private int cachedIndex;
        private bool childrenDirty;
        private Row outlineParent;
		private bool position2Flag;
		private bool endPositionFlag;
		private List<Row> outlineChildren = new List<Row>();

		internal Row(RowCollection owner)
		{
			Size = -1;
			parent = owner;
		}

		#region private items

		/// <summary>
		/// Hides the flag-based IsLocked of RowCol; here it reports whether the outline children
		/// still await a re-sort.
		/// </summary>
		internal new bool IsLocked
		{
			get { return childrenDirty; }
		}

		#endregion

		#region outline

		// parent row in the outline
		internal new Row IsReadOnly
		{
			// Reading throws for a non-node row. The setter returns before its node check when the
			// value is unchanged, so setting null on a parentless non-node row does not throw.
			get
			{
				if (!IsNode)
					throw new Exception("This row is not node!");
				return outlineParent;
			}
			set
			{
				if (outlineParent == value)
					return;
                if (!IsNode)
                    throw new Exception("This row is not node!");
                outlineParent = value;
			}
		}

		// subnodes in an outline node
		internal new List<Row> Size2
		{
			get 
            {
                if (!IsNode)
                    throw new Exception("This row is not node!");
                // While an update is in progress (UpdateDepth not zero) the sort is deferred, and
                // callers get the list in insertion order.
                if (childrenDirty && ((ScrollableControl)Grid).UpdateDepth == 0)
                    EnsureSorted();
				return outlineChildren;
			}
		}

		// remove all outline children
		internal new void HasValueDataType()
		{
			// Iterates over a copy because RemoveChild removes from outlineChildren; enumerating
			// the live list while it changes would throw.
			foreach (Row row in outlineChildren.ToList())
			{
				RemoveChild(row);
			}
			childrenDirty = false;
		}

		// remove from parent outline
		internal void RemoveFromParent()
		{
			IsReadOnly?.RemoveChild(this);
		}

		internal void RemoveChild(Row row)
		{
			// The child's parent link is cleared even when the child is not in this list.
			row.IsReadOnly = null;
			if (outlineChildren.Remove(row))
			{
				childrenDirty = true;
			}
		}

		// append outline child
		internal void AddChild(Row row)
		{
			InsertChild(row, -1);
		}

		internal void InsertChild(Row row, int position)
		{
			row.IsReadOnly = this;
			// A negative position appends and marks the list for a lazy sort. An explicit position
			// inserts in place without setting the dirty mark.
			if (position < 0)
			{
				outlineChildren.Add(row);
				childrenDirty = true;
			}
			else
				outlineChildren.Insert(position, row);
		}

		// move under the given outline parent
		internal void ReparentTo(Row row)
		{
			// Detaching first keeps the row in at most one parent's child list.
			RemoveFromParent();
			row.AddChild(this);
		}

		internal void SortChildren(IComparer pComparer)
		{
			// Copied into an ArrayList because the comparer is the non-generic IComparer. The
			// result is in comparer order, so the dirty mark is cleared.
			ArrayList arOutline = new ArrayList(outlineChildren.ToArray());
			arOutline.Sort(pComparer);
			outlineChildren.Clear();
			outlineChildren.AddRange(arOutline.Cast<Row>());
			childrenDirty = false;
		}

		// perform a lazy sort
		internal void EnsureSorted()
		{
			if (!childrenDirty)
				return;
			// Orders children by their grid index, e.g. children at indexes 7, 3, 5 become 3, 5,
			// 7.
			outlineChildren.Sort((x, y) => { return  x.Index.CompareTo(y.Index);  });
			childrenDirty = false;
		}

		internal int CachedIndex()
		{
			return cachedIndex;
		}


		/// <summary>
		/// Outside an update, returns Index, or SafeIndex (which throws for a row not in the grid).
		/// During an update it returns the last cached value without scanning.
		/// </summary>
		internal int ResolveIndex(bool safeIndex = false)
		{
			if(((ScrollableControl)parent.Grid).UpdateDepth <= 0 
				&& !safeIndex)
				return Index;
			
			if(((ScrollableControl)parent.Grid).UpdateDepth <= 0 
				&& safeIndex)
				return SafeIndex;
			
			return CachedIndex();
		}

		internal void SetCachedIndex(int value)
		{
			cachedIndex = value;
		}

		#endregion

		#region indexers

		[Browsable(false)]
		public object this[int columnIndex]
		{
			get
			{
				return OwnerGrid.GetCellValue(Index, columnIndex);
			}
			set
			{
				OwnerGrid.SetCellValue(Index, columnIndex, value);
			}
		}

		[Browsable(false)]
		public object this[string columnName]
		{
			get
			{
				GridEngine owner = OwnerGrid;
				// The column is resolved by name through Columns.IndexOf before the cell is read
				// or written.
				int columnIndex = owner.Columns.IndexOf(columnName);
				return owner.GetCellValue(Index, columnIndex);
			}
			set
			{
				GridEngine owner = OwnerGrid;
				int columnIndex = owner.Columns.IndexOf(columnName);
				owner.SetCellValue(Index, columnIndex, value);
			}
		}

		#endregion

		#region public properties

		/// <summary>
		/// base. is needed here: this class hides Position2, EndPosition, Size2 and DisplaySize
		/// with its own members, so only base. reaches RowCol's pixel values.
		/// </summary>
		public int Top { get { return base.Position2; } }

		public int Bottom { get { return base.EndPosition; } }
        
		/// <summary>
		/// -1 means "use the collection's default size" when the display size is computed.
		/// </summary>
		[DefaultValue(-1)]
		public int Height
		{
			get { return base.Size2; }
			set { base.Size2 = value; }
		}

		public int HeightDisplay
		{
			get { return base.DisplaySize; }
			// Setting the display size also makes the row visible, through the base setter.
			set { base.DisplaySize = value; }
		}

		/// <summary>
		/// Refreshes positions first. ItemList is scanned only when the cache holds 0, so a row
		/// sitting at position 0 repeats the scan on every read.
		/// </summary>
		public override int Index
		{
			get
			{
				if (parent == null)
					return -1;

				// Ensure position info up-to-date:
				parent.Update();

				// look the index up only when it is not cached
				if (CachedIndex() == 0)
				{
					for (int i = 0; i < parent.ItemList.Count; i++)
					{
						if (parent.ItemList[i] == this)
						{
							SetCachedIndex(i);
							break;
						}
					}
				}
				return CachedIndex();
			}
		}

		public virtual int SafeIndex
		{
			get
			{
				int i = Index;
				if (i < 0)
					throw new InvalidOperationException(Strings.Errors.RowNotInGrid);
				else
					return i;
			}
		}

		/// <summary>
		/// Returns DataOrdinal after the collection update, or -1 for a row with no collection.
		/// </summary>
		public int DataIndex
		{
			get
			{
				if (parent == null)
					return -1;
				parent.Update();
				return DataOrdinal;
			}
		}

		[Browsable(false)]
		public string Caption
		{
			get
			{
				GridEngine gridPar = OwnerGrid;
				// Uses column 0 only when fixed columns exist. Otherwise the getter returns an
				// empty string and the setter does nothing.
				return (gridPar != null &&  gridPar.Columns.FixedCount > 0) ? gridPar.GetCellText(SafeIndex, 0) : string.Empty;
			}
			set
			{
				GridEngine gridPar = OwnerGrid;
				if (gridPar != null && gridPar.Columns.FixedCount > 0)
					gridPar.SetCellValue(SafeIndex, 0, value, false, true);
			}
		}

		[Browsable(false)]
		public bool IsNew
		{
			get { return (flags & ChangeFlags.Merging) != 0; }
		}
		public object DataSource
		{
			get
			{
				GridEngine flex = OwnerGrid;
				// An unbound grid yields null. A bound one returns the data item at this row's
				// index.
				if (!flex.IsBound())
					return null;
				return flex.DataSource.GetDataSourceItem(Index);
			}
		}

		#endregion end public properties

		#region methods

		[Browsable(false)]
		public override void Clear(ClearFlags clearFlags)
		{
			// The base clears user data, styles and size, and on Content keeps only the Merging
			// bit, so IsNew survives. Each cell of the row is then cleared.
			base.Clear(clearFlags);

			if ((clearFlags & ClearFlags.Content) != 0)
			{
				GridEngine owner = OwnerGrid;
				int row = Index;
				for (int col = 0; col < owner.Columns.Count; col++)
					owner.ClearCell(row, col, ClearFlags.Content);
			}
		}

		/// <summary>
		/// Moves the row to a new position within the collection.
		/// </summary>
		public override void Move(int indexNew)
		{
			// The old index is captured before the move so the RowMoved event can report both
			// positions. No event is raised when the index is unchanged.
			int index = Index;
			if (index != indexNew)
			{
				base.Move(indexNew);
				// Fire Row moved event
				NotifyGridChange(GridChangedTypeEnum.RowMoved, index, -1, indexNew, -1);
			}
		}

		#endregion

		#region node properties

		[DefaultValue(false)]
		public bool IsNode
		{
			get { return (flags & ChangeFlags.Sorting) != 0; }
			set
			{
				// Unchanged values do nothing. Turning off expands the node first; turning on
				// clears the Grouping bit (IsCollapsed). The outline tree is then told of the
				// change.
				if (IsNode == value)
					return;

				GridEngine flex = OwnerGrid;

				flex.RefreshDataSource();

				if (value == false)
					Node.Collapsed = false;
				else 
					SetFlag(ChangeFlags.Grouping, false);

				// Change the outline tree (Keep synchronized)
				flex.Tree.OnRowNodeChanged(this, value);
			}
		}

		internal new bool DisplaySize
		{
			get { return flags.HasFlag(ChangeFlags.Scrolling); }
			set
			{
				// Hides the int DisplaySize of RowCol with a bool kept in the Scrolling bit.
				if (DisplaySize == value)
					return;
				SetFlag(ChangeFlags.Scrolling, value);
			}
		}

		/// <summary>
		/// Gets the node object, allowing access to outline grid functionality for the row.
		/// </summary>
		public Node Node
		{
			get { return OwnerGrid.Tree.GetNode(this); }
		}
 
		[Browsable(false), DefaultValue(false)]
		public override bool Selected
		{
			get { return ((flags & ChangeFlags.Data) != 0); }
			set
			{
				// BeforeSelChange is raised before the bit changes, then RowSelected and
				// AfterSelChange for this row. Unlike the base, no Invalidate is called.
				if (Selected == value)
					return;

				this.NotifyChange(GridChangedTypeEnum.BeforeSelChange);
				SetFlag(ChangeFlags.Data, value);
				this.NotifyChangeRange(GridChangedTypeEnum.RowSelected, Index, -1);
				this.NotifyChangeRange(GridChangedTypeEnum.AfterSelChange, Index, -1);
			}
		}

		#endregion

		#region private methods
		// Just triggers row redraw, not a complete grid recalc...
		public override void Invalidate()
		{
			// Repaints only when the owner is not inside an update (UpdateLevel <= 0); during
			// batch updates nothing is raised.
			if(parent != null && parent.Owner!= null && parent.Owner.UpdateLevel <= 0)
			NotifyChangeRange(GridChangedTypeEnum.RepaintRange, 
				Index, -1);
		}
		#endregion

		#region "ITypedList Interface"
		string ITypedList.GetListName(System.ComponentModel.PropertyDescriptor[] listAccessors)
		{
			return "rows"; 
		}
		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// Column descriptors for this row come from the owner's Filter.
			return parent.Owner.Filter.GetProperties(this);
		}
		#endregion

		#region state flags

		/// <summary>
		/// Plain fields rather than flag bits, so setting them leaves flags and IsSortPending
		/// untouched.
		/// </summary>
		internal new bool Position2
		{
			get { return position2Flag; }
			set { position2Flag = value; }
		}

		internal new bool EndPosition
		{
			get { return endPositionFlag; }
			set { endPositionFlag = value; }
		}

		#endregion
	}
}
