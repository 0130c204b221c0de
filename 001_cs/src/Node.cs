using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid
{
	// Node class encapsulates most of the functionality of the row level.
	//
	// Each node has a level (indent). Nodes with higher level are subordinated
	// to nodes with lower level. Nodes with the same level are considered siblings.
	/// <summary>
	/// Node class represents tree node. Node is a special form of the Row class.
	/// </summary>
    public class Node
    {
		//
		//	member data
		//
        private Row _row;

        /// <summary>
        /// Wraps a row that must be a node, otherwise ArgumentException. GetNodeAt creates a new
        /// Node on every call, so two Node objects for one row are distinct objects. Index
        /// therefore matches nodes by Row.
        /// </summary>
        internal Node(Row row)
        {
            if (!row.IsNode)
            {
                throw new ArgumentException(Strings.Errors.SourceRowNotNode);
            }

            _row = row;
        }

		//
		//	properties
		//
		/// <summary>
		/// Gets or sets node level.
		/// </summary>
		[DefaultValue(0)]
        public int Level
        {
			get
			{
				return _row.NodeLevel;
			}
			set
			{
                // NodeLevel is a short, so values outside short range are truncated by the cast
                // before the comparison and the store.
                if (_row.NodeLevel == (short)value)
                {
                    return;
                }

                GridEngine g = _row.parent.Owner;
                // A negative level is only stored; no parent links are changed.
                if (value >= 0)
                {
                    // A top-level row that gets deeper is attached under an ancestor of the row
                    // above it when that row is a node. Otherwise the level is stored first, and
                    // the parent is then searched by position.
                    if (Row.NodeLevel == 0 && value > 0)
                    {
                        // adding child
                        Row aPrevRow = Row.Index > 0 ? g.Rows[Row.Index - 1] : null;
                        if (aPrevRow != null && aPrevRow.IsNode)
                        {
                            FindParent(aPrevRow, value)?.AddChild(Row);
                            _row.NodeLevel = (short)value;
                        }
                        else
                        {
                            _row.NodeLevel = (short)value;
                            UpdateParent();
                        }
                    }
                    else
                    {
                        // detach from the current parent
                        Row.RemoveFromParent();

                        // True when the row gets deeper. Its first Size2 entry is then reattached
                        // by position. The remaining entries move under that entry's new
                        // IsReadOnly row, or are simply detached when it has none.
                        bool childAdded = _row.NodeLevel < value;
                        _row.NodeLevel = (short)value;

                        if (childAdded && Row.Size2.Count > 0)
                        {
                            Row aFirstChildRow = Row.Size2.First();
                            // detach the first child and attach it to its new parent
                            Row.RemoveChild(aFirstChildRow);

                            aFirstChildRow.Node.UpdateParent();

                            // move node's children to the first child's new parent
                            if (aFirstChildRow.IsReadOnly != null)
                            {
                                foreach (Row it in Row.Size2.ToList())
                                {
                                    it.ReparentTo(aFirstChildRow.IsReadOnly);
                                }
                            }
                            else
                            {
                                // handle the root node case
                                foreach (Row it in Row.Size2.ToList())
                                {
                                    Row.RemoveChild(it);
                                }
                            }
                        }

                        // Reattach by position at the new level, then pull every node found under
                        // this row by position into its Size2 list.
                        UpdateParent();

                        foreach (var node in Row.Node.Nodes)
                        {
                            node.Row.ReparentTo(Row);
                        }
                    }
                }
                else
                {
                    _row.NodeLevel = (short)value;
                }

                // The Grouping flag follows the collapsed state of the row in IsReadOnly.
                if (Row.IsReadOnly != null)
                {
                    Row.SetFlag(ChangeFlags.Grouping, Row.IsReadOnly.Node.Collapsed);
                }

                // Skipped while UpdateLevel is positive.
                if (g.UpdateLevel <= 0)
                {
                    _row.parent.ClampFixedAndFrozen();
                    _row.parent.RaiseGridChanged(GridChangedTypeEnum.RepaintGrid);
                }
            }
		}

        internal void UpdateParent()
        {
            UpdateParentAt(Row.SafeIndex);
        }

		/// <summary>
		/// Links this row to the parent found by scanning positions from row. Nothing is linked
		/// when no parent exists. Sorting the parent is skipped while UpdateDepth is nonzero.
		/// </summary>
		internal void UpdateParentAt(int row)
		{
			Node node = GetNodeAt(NodeTypeEnum.Parent, row);
			if (node != null)
			{
				node.Row.AddChild(Row);

				if (((ScrollableControl)Row.Grid).UpdateDepth == 0)
					node.Row.EnsureSorted();
            }
        }

        // find the parent node suitable for a node at a certain level
        private Row FindParent(Row r, int level)
        {
            if (r.NodeLevel > level)
            {
                if (r.IsReadOnly == null)
                {
                    return null;
                }

                return FindParent(r.IsReadOnly, level);
            }

            if (r.NodeLevel == level)
            {
                return r.IsReadOnly;
            }

            return r;
        }

        /// <summary>
		/// Gets or sets whether node is collapsed.
		/// </summary>
		[DefaultValue(false)]
		public bool Collapsed
		{
			get 
			{
				// The collapsed state is kept in the Filtering flag of the row.
				return (_row.flags & ChangeFlags.Filtering) != 0;
			}
			set 
			{
				if (Collapsed == value)
					return;

				int index = _row.SafeIndex;
				GridEngine g = _row.parent.Owner;

				// BeforeCollapse handlers run first. If g.Tree.c is then true, nothing changes and
				// AfterCollapse is not raised.
				g.NotifyChanged(GridChangedTypeEnum.BeforeCollapse, index, -1);
				if (g.Tree.c)
					return;

				// get children ranges
				Point res = GetSubtreeRange();
				// A node with no rows under it cannot collapse. A collapsed flag left on it is
				// cleared and the grid repainted, without raising AfterCollapse.
				if (res.X < 0) 
				{
					if (Collapsed) 
					{
						_row.SetFlag(ChangeFlags.Filtering, false);
						g.NotifyChanged(GridChangedTypeEnum.RepaintGrid);
					}
					return;
                }

				_row.SetFlag(ChangeFlags.Filtering, value);

				RowCollection rows = _row.parent.Owner.Rows;
				// Children follow the node when AboveData and precede it otherwise, so the walk
				// runs in the matching direction.
				if (g.SubtotalPlacement == SubtotalPositionEnum.AboveData)
				{
					// children follow the node
					for (int r = res.X; r <= res.Y; r++) 
					{
						Row aRow = rows[r];
						// Locked rows and detail rows keep their state. Rows with details toggle
						// IsLocked instead of the Grouping flag.
						if (((RowCol)aRow).IsLocked)
							continue;

						if (aRow is DetailRow)
							continue;
						if (aRow is RowWithDetails)
							((RowWithDetails)aRow).IsLocked = value;
						else
							aRow.SetFlag(ChangeFlags.Grouping, value);

						// When expanding, a nested node that is still collapsed keeps its rows
						// hidden by jumping past its subtree. For example, expanding rows 5..20
						// where row 8 is collapsed over 9..12 resumes at 13.
						if (!value && aRow.IsNode && (aRow.flags & ChangeFlags.Filtering) != 0)
						{
							Point sub = aRow.Node.GetSubtreeRange();
							if(sub.Y > -1)
								r = sub.Y;
                        }
                    }
				}
				else
				{
					// children precede the node
					for (int r = res.Y; r >= res.X; r--) 
					{
						Row aRow = rows[r];
						if (((RowCol)aRow).IsLocked)
							continue;

						if (aRow is DetailRow)
							continue;
						if (aRow is RowWithDetails)
						{
							((RowWithDetails)aRow).IsLocked = value;
						}
						else
							aRow.SetFlag(ChangeFlags.Grouping, value);

						// Mirror of the skip above: r lands on the subtree start, so the walk
						// resumes just above it.
						if (!value && aRow.IsNode && (aRow.flags & ChangeFlags.Filtering) != 0)
						{
							Point sub = aRow.Node.GetSubtreeRange();
							if(sub.X > -1)
								r = sub.X;
                        }
                    }
				} 

				if (g.UpdateLevel <= 0)
					rows.ClampFixedAndFrozen();

				g.NotifyChanged(GridChangedTypeEnum.AfterCollapse, index, -1);
			}
		}

		/// <summary>
		/// Gets or sets whether node is expanded.
		/// </summary>
		/// <remarks>
		/// This property is created for your convenience and is equivalent to the negated value of the <see cref="Node.Collapsed">Collapsed</see> property.
		/// </remarks>
		public bool Expanded
		{
			get
			{
				return !Collapsed;
			}
			set
			{
				Collapsed = !value;
			}
		}

		/// <summary>
		/// Returns number of children for this node.
		/// </summary>
		public int Children
		{
			get
			{
				// Counts only nodes exactly one level deeper inside the subtree range. Deeper
				// nodes and non-node rows are not counted. Returns 0 when there is no range.
				Point aPos = GetOrderedSubtreeRange(true);
				if (aPos.X < 0 || aPos.Y < 0)
					return 0;

				int children = 0;
				int level = _row.NodeLevel + 1;
				RowCollection rr = _row.parent.Owner.Rows;
				for (int r = aPos.X; r <= aPos.Y; r++)
				{
					if (rr[r].IsNode && rr[r].NodeLevel == level)
						children++;
				}
				return children;
			}
		}

		/// <summary>
		/// Gets the image associated with the header cell for this row.
		/// </summary>
		public Image Image
		{
			get
			{
				GridEngine g = _row.parent.Owner;
				int r = _row.SafeIndex;
				int col = GetTreeColumn();
				CellRange rg = new CellRange(g, r, col);
				return rg.Image;
			}
			set
			{
				GridEngine g = _row.parent.Owner;
				int r = _row.SafeIndex;
				int col = GetTreeColumn();
				CellRange rg = new CellRange(g, r, col);
				rg.Image = value;
			}
		}

		/// <summary>
		/// Gets or sets key associated with the tree node.
		/// </summary>
		public object Key
		{
			get
			{
				return _row.UserData;
			}
			set
			{
				_row.UserData = value;
			}
        }

        /// <summary>
		/// Gets or sets text displayed in the tree node.
		/// </summary>
		public object Data
		{
			get
			{
				GridEngine g = _row.parent.Owner;
				int r = _row.SafeIndex;
				int col = GetTreeColumn();
				return g.GetCellValue(r, col);
			}
			set
			{
				GridEngine g = _row.parent.Owner;
				int r = _row.SafeIndex;
				int col = GetTreeColumn();
				g.SetCellValue(r, col, value);
			}
		}

		/// <summary>
		/// Gets or sets check box state for this <see cref="Node"/>.
		/// </summary>
		public CheckEnum Checked
		{
			get
			{
				GridEngine g = _row.parent.Owner;
				int r = _row.SafeIndex;
				int col = GetTreeColumn();
				return g.GetCheckState(r, col);
			}
			set
			{
				GridEngine g = _row.parent.Owner;
				int r = _row.SafeIndex;
				int col = GetTreeColumn();
				g.SetCheckState(r, col, value);
			}
		}

		/// <summary>
		/// Gets <see cref="Row"/> object with node data.
		/// </summary>
		public Row Row
        {
            get
            {
                return _row;
            }
        }

        /// <summary>
        /// Gets <see cref="CellRange"/> to access the collapse area.
        /// </summary>
        public CellRange GetCellRange()
        {
            GridEngine g = _row.parent.Owner;
            Point range = GetSubtreeRange();
            int row = _row.SafeIndex;
            // Spans the node row plus its subtree across all columns, or just the node row when
            // there is no subtree. For example, a node at 4 with subtree 5..9 gives rows 4..9, and
            // a node at 4 with subtree 1..3 gives rows 1..4.
            if (range.X < 0 || range.X > row)
                range.X = row;
            if (range.Y < 0 || range.Y < row)
                range.Y = row;
            return new CellRange(g, range.X, 0, range.Y, g.Columns.Count - 1);
        }
        /// <summary>
		/// Gets adjacent <see cref="Node"/> to the current node.
		/// </summary>
		public Node GetNode(NodeTypeEnum position)
		{
			return GetNodeAt(position, Row.SafeIndex);
		}

		internal Node GetNodeAt(NodeTypeEnum position, int row)
		{
			// Null when no row matches the position.
			int node = FindNodeIndex(position, row);
			if (node < 0)
				return null;

			return new Node(_row.parent.Owner.Rows[node]);
		}

		/// <summary>
		/// Returns the parent node of the current node.
		/// </summary>
		public Node Parent
		{
			get
			{
				return GetNode(NodeTypeEnum.Parent);
			}
		}

		/// <summary>
		/// Returns the previous node sibling of the current node.
		/// </summary>
		public Node PrevNode
		{
			get
			{
				return GetNode(NodeTypeEnum.PreviousSibling);
			}
		}

		/// <summary>
		/// Returns the previous visible node sibling of the current node.
		/// </summary>
		public Node PrevVisibleNode
		{
			get
			{
				return GetNode(NodeTypeEnum.PreviousVisibleSibling);
			}
		}

		/// <summary>
		/// Returns the next node sibling of the current node.
		/// </summary>
		public Node NextNode
		{
			get
			{
				return GetNode(NodeTypeEnum.NextSibling);
			}
		}

		/// <summary>
		/// Returns the next visible node sibling of the current node.
		/// </summary>
		public Node NextVisibleNode
		{
			get
			{
				return GetNode(NodeTypeEnum.NextVisibleSibling);
			}
		}

		/// <summary>
		/// Returns the first child of the current node.
		/// </summary>
		public Node FirstChild
		{
			get
			{
				return GetNode(NodeTypeEnum.FirstChild);
			}
		}

		/// <summary>
		/// Returns the first visible child of the current node.
		/// </summary>
		public Node FirstVisibleChild
		{
			get
			{
				return GetNode(NodeTypeEnum.FirstVisibleChild);
			}
		}

		/// <summary>
		/// Returns the last child of the current node.
		/// </summary>
		public Node LastChild
		{
			get
			{
				return GetNode(NodeTypeEnum.LastChild);
			}
		}

		/// <summary>
		/// Returns the first sibling node of the current node.
		/// </summary>
		public Node FirstSibling
		{
			get
			{
				return GetNode(NodeTypeEnum.FirstSibling);
			}
		}

		/// <summary>
		/// Returns the last sibling node of the current node.
		/// </summary>
		public Node LastSibling
		{
			get
			{
				return GetNode(NodeTypeEnum.LastSibling);
			}
		}

		/// <summary>
		/// Returns the index of the node in the collection of parent's child nodes.
		/// </summary>
		public int Index
		{
			get
			{
				// Top-level nodes are looked up among the grid's Nodes. Returns -1 when the row is
				// not found.
				Node[] nodes = (Parent != null) ? Parent.Nodes : _row.Grid.Nodes;

				for (int i = 0; i < nodes.Length; ++i)
					if (nodes[i].Row == Row)
						return i;

				return -1;
			}
		}

		/// <summary>
		/// Gets children nodes of this node.
		/// </summary>
		public Node[] Nodes
		{
			get
			{
				return GetChildNodes(Row.SafeIndex);
			}
		}

		internal Node[] GetChildNodes(int row)
		{
			ArrayList col = new ArrayList();
			Node n = GetNodeAt(NodeTypeEnum.FirstChild, row);
			if (n != null)
			{
				col.Add(n);
				// Each next sibling is searched from the row of the previous child.
				n = n.GetNodeAt(NodeTypeEnum.NextSibling, n.Row.ResolveIndex(true));
				while (n != null)
				{
					col.Add(n);
					n = n.GetNodeAt(NodeTypeEnum.NextSibling, n.Row.ResolveIndex(true));
				} 
			}
			return (Node[])col.ToArray(typeof(Node));
		}

		/// <summary>
		/// Gets whether this node has children with visible = true.
		/// </summary>
		public bool HasVisibleChildren
		{
			get
			{
				RowCollection rr = _row.Grid.Rows;
				CellRange rg = GetCellRange();
				for (int r = rg.r1; r <= rg.r2; r++)
				{
					if (_row.Index == r) continue; // skip the node itself
					if (rr[r].Visible)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Adds a child node to an existing tree node.
		/// </summary>
		public Node AddNode(NodeTypeEnum position, object data, object key, Image img, bool collapsed=false)
		{
			// Root and Parent cannot be insertion targets.
			if (position == NodeTypeEnum.Root || position == NodeTypeEnum.Parent)
				throw new ArgumentException(Strings.Errors.CannotAddParentNode);

			GridEngine g = _row.parent.Owner;
			int level = _row.NodeLevel;

			// update level of node who needs/gets child items
			if (position == NodeTypeEnum.LastChild || 
				position == NodeTypeEnum.FirstChild ||
				position == NodeTypeEnum.FirstVisibleChild)
			{
				// Child positions insert one level deeper; sibling positions insert at this node's
				// level.
				level++;
			}

			// NOTE: position is index of node where to insert new node after
			// but sometimes we want to insert node after it's children.
			// in this case we should correct position
			bool correctpos = false;

			// correctpos means the new row goes after the whole subtree of the found row instead
			// of right after that row.
			int row = GetNodeIndex(position);
			switch (position)
			{
				case NodeTypeEnum.FirstChild:
				case NodeTypeEnum.FirstVisibleChild:
					// if no child then do not need to correct position
					if (row < 0)
						correctpos = true;
					break;
				case NodeTypeEnum.LastChild:
					correctpos = true;
					break;
				case NodeTypeEnum.NextSibling:
				case NodeTypeEnum.NextVisibleSibling:
					// if no next sibling then insert after the node's children
					if (row < 0)
						correctpos = true;
					break;
				case NodeTypeEnum.PreviousSibling:
				case NodeTypeEnum.PreviousVisibleSibling:
					// if there is a previous sibling then insert after its children
					if (row >= 0)
						correctpos = true;
					break;
				case NodeTypeEnum.LastSibling:
				case NodeTypeEnum.LastVisibleSibling:
					correctpos = true;
					break;
			}

			// With no target row, next and previous sibling positions throw; the other positions
			// fall back to this node's own row.
			if (row < 0)
			{
                // if no sibling then try to move to parent
                switch (position)
				{
					case NodeTypeEnum.NextSibling:
					case NodeTypeEnum.PreviousSibling:
					case NodeTypeEnum.NextVisibleSibling:
					case NodeTypeEnum.PreviousVisibleSibling:
                        throw new ArgumentException(Strings.Errors.CannotFindVisibleNode);
                }
				row = this.Row.ResolveIndex(true);
			}

			if (row < 0)
				throw new ArgumentException(Strings.Errors.CannotFindNewNodeLocation);
				
			// if we want to insert child node but current node has no child
			// then locate on node which has child (let's play with siblings)
			if (correctpos)
			{
				// Follows the last Size2 entry down to the deepest one and inserts after it. With
				// no Size2 entries, inserts right after this row. For example, this row at 3, its
				// last entry at 7, and that entry's last at 9 give 10.
				if (position == NodeTypeEnum.LastChild)
				{
					Row r = g.Rows[row];					
					// if no child row then add it later
					if (r.Size2.Count == 0) ++row;
					else
					{
						// find last child
						while (r.Size2.Count > 0)
						{
							r = r.Size2.Last();
							row = r.ResolveIndex(false) + 1;
						}
					}
				}
				else
				{
					// step over node's all childs
					Point ptRange = FindSubtreeRange(g, row);
					row = (ptRange.Y > -1) ? ptRange.Y + 1 : row + 1;
				}
			}
				
			// insert new row
			ChangeFlags flags = ChangeFlags.Sorting;
			if (collapsed)
				flags |= ChangeFlags.Filtering;
			// row is passed by ref, and every later step uses the value left after the insert.
			Row r2 = g.Rows.InsertRowCore(ref row, false, flags, level);

			// update cached index
			if (r2.CachedIndex() == 0)
			{
				r2.SetCachedIndex(row);
			}

			// put node were user has wanted it
			switch (position)
			{
				case NodeTypeEnum.LastChild:
					this.Row.AddChild(r2);
					break;

				case NodeTypeEnum.FirstChild:
				case NodeTypeEnum.FirstVisibleChild:
					this.Row.InsertChild(r2, 0);
					break;

				case NodeTypeEnum.LastSibling:
				case NodeTypeEnum.NextSibling:
				case NodeTypeEnum.PreviousSibling:
				case NodeTypeEnum.NextVisibleSibling:
				case NodeTypeEnum.PreviousVisibleSibling:
				case NodeTypeEnum.FirstSibling:
				case NodeTypeEnum.FirstVisibleSibling:
				case NodeTypeEnum.LastVisibleSibling:
					Row parentRow = this.Row.IsReadOnly;
					if (parentRow != null)
					{
						parentRow.AddChild(r2);

						if (g.UpdateLevel == 0)
							parentRow.EnsureSorted();

					}
					break;
			}

			Node node = r2.Node;

			// fill row
			g.SetCellValue(row, g.Tree.Column, data);
			
			// set properties
			if (img != null)
				node.Image = img;
			if (key != null)
				node.Key = key;

			return node;
		}

        public Node AddNode(NodeTypeEnum position, object data, bool collapsed=false)
        {
            Node aNode = this.AddNode(position, data, null, null, collapsed);
            return aNode;
        }

		/// <summary>
		/// Deletes a tree node.
		/// </summary>
		public void RemoveNode()
		{
			// here we selecte child rows only, so we don't need to get other node's children
			CellRange rg = GetCellRange();
			// The node and its subtree form one block starting at TopRow. Each removal shifts the
			// next row up, so the same index is removed cnt times. UpdateLevel stays raised for
			// the loop and is restored even if a removal throws.
			int row = rg.TopRow;
			int cnt = rg.BottomRow - rg.TopRow + 1;
			GridEngine g = _row.parent.Owner;

			try
			{
				g.UpdateLevel++;

				// remove nodes 1 by 1
				for (int r = 0; r < cnt; r++)
				{
					g.Rows.RemoveRowAt(row, false);
				}

                this.Row.RemoveFromParent();
			}
			finally
			{
				g.UpdateLevel--;
			}
		}

		/// <summary>
		/// Moves current node next sibling.
		/// </summary>
		public bool Move(NodeMoveEnum moveTo, Node targetNode)
		{
			// Returns false when the needed sibling or parent is missing. Only ChildOf throws, and
			// only for a null target.
			Point r;
			int row, cnt;
			RowCollection rr = _row.parent.Owner.Rows;

			switch (moveTo)
			{
				case NodeMoveEnum.In:
					// In needs a previous sibling. Every node row in the subtree goes one level
					// deeper, then Level reattaches this node.
					row = GetNodeIndex(NodeTypeEnum.PreviousSibling);
					if (row < 0) return false;
					r = GetOrderedSubtreeRange(true);
					row = r.X;
					while (row <= r.Y && r.Y > -1)
					{
						if (rr[row].IsNode)
							rr[row].NodeLevel++;
						row++;
					}
					Level++;

					return true;

				case NodeMoveEnum.Out:
					// Out needs a parent and shifts the subtree one level shallower the same way.
					row = GetNodeIndex(NodeTypeEnum.Parent);
					if (row < 0) return false;
					r = GetOrderedSubtreeRange(true);
					row = r.X;
					while (row <= r.Y && r.Y > -1)
					{
						if (rr[row].IsNode)
							rr[row].NodeLevel--;
						row++;
					}
					Level--;
					return true;

				case NodeMoveEnum.Up:
				case NodeMoveEnum.First:
					row = moveTo == NodeMoveEnum.Up ? GetNodeIndex(NodeTypeEnum.PreviousSibling) : GetNodeIndex(NodeTypeEnum.FirstSibling);
					if (row < 0) return false;
					r = GetOrderedSubtreeRange(true);
					// The block is this row through the end of its subtree, moved to the target
					// sibling's row. For example, a node at 8 with subtree 9..10 and a previous
					// sibling at 5 moves 3 rows to 5.
					r.X = _row.SafeIndex;
					if (r.Y < 0) r.Y = r.X;

					cnt = r.Y - r.X + 1;		// # of rows to copy
					rr.MoveRange(r.X, cnt, row);

					if (((ScrollableControl)Row.Grid).UpdateDepth == 0)
						Row.IsReadOnly?.EnsureSorted();

					return true;

				case NodeMoveEnum.Down:
				case NodeMoveEnum.Last:
					row = moveTo == NodeMoveEnum.Down ? GetNodeIndex(NodeTypeEnum.NextSibling) : GetNodeIndex(NodeTypeEnum.LastSibling);
					if (row < 0) 
						return false;

					// The destination is just past the target sibling's subtree, minus the block
					// size, because the block itself lies before it. For example, a node 5..7 with
					// next sibling 8 and subtree 9..10 gives 11 - 3 = 8.
					r = rr[row].Node.GetSubtreeRange();
					row = (r.Y < 0) ? row + 1 : r.Y + 1;

					// get our range
					r = GetOrderedSubtreeRange(true);
					r.X = _row.SafeIndex;
					if (r.Y < 0) r.Y = r.X;

					cnt = r.Y - r.X + 1;		// # of rows to copy
					
					row -= cnt;					// locate back to correct row
					rr.MoveRange(r.X, cnt, row);

					if (((ScrollableControl)Row.Grid).UpdateDepth == 0)
						Row.IsReadOnly?.EnsureSorted();

					return true;

				case NodeMoveEnum.ChildOf:
					if (targetNode == null)
						throw new ArgumentException(Strings.Errors.NeedTargetNodeForMove);

					// Self, the current parent, or a target inside our own range are rejected.
					if (targetNode._row == _row)
						return false;

					// if target is our parent 
					if (targetNode == GetNode(NodeTypeEnum.Parent))
						return false;

					// get our range
					CellRange rg = GetCellRange();

					// target is inside our range
					if (rg.ContainsRow(targetNode.Row.Index))
						return false;

					// find last child
					r = GetOrderedSubtreeRange(true);
					r.X = _row.SafeIndex;
					if (r.Y < 0) r.Y = r.X;

					// target row
					row = targetNode._row.SafeIndex + 1;
					if (row > r.X && row <= r.Y)
						return false;

					// parent is OK
					Row.ReparentTo(targetNode.Row);

					if (((ScrollableControl)Row.Grid).UpdateDepth == 0)
						targetNode.Row.EnsureSorted();

					// fix levels and visibility
					short dlvl = (short)(targetNode.Level + 1 - Level);
					bool hide = targetNode.Collapsed || !targetNode.Row.IsVisible;
					for (int irow = r.X; irow <= r.Y; irow++)
					{
						// adjust levels
						if (rr[irow].IsNode)
							rr[irow].NodeLevel += dlvl;

						// adjust visibility
						rr[irow].SetFlag(ChangeFlags.Grouping, hide);
					}

					// move locations if necessary
					cnt = r.Y - r.X + 1;
					// When the block lies above the destination, taking it out shifts the
					// destination up by cnt.
					if (r.X < row)
						row -= cnt;

					rr.MoveRange(r.X, cnt, row);
					return true;
			}

			return true;
		}

        /// <summary>
        /// Moves current node next sibling.
        /// </summary>
        public bool Move(NodeMoveEnum moveTo)
        {
            return this.Move(moveTo, null);
        }

        /// <summary>
        /// Make sure that this node is visible.
        /// </summary>
        public void EnsureVisible()
        {
            _row.Visible = true;

            // Every collapsed ancestor up to the top is expanded before the grid is asked to
            // scroll.
            for (Node node = GetNode(NodeTypeEnum.Parent); node != null; node = node.GetNode(NodeTypeEnum.Parent))
            {
                if (node.Collapsed)
                {
                    node.Collapsed = false;
                }
            }

            GridEngine g = _row.parent.Owner;
            int r = _row.SafeIndex;
            int c = g.Tree.Column;
            g.NotifyChanged(GridChangedTypeEnum.EnsureVisible, r, c);
        }

        /// <summary>
        /// Selects specific <see cref="Node"/> in the <see cref="FlexGrid"/>.
        /// </summary>
        public void Select()
        {
            EnsureVisible();
            GridEngine g = _row.parent.Owner;
            int row = _row.SafeIndex;
            int col = g.Tree.Column;
            g.NotifyChanged(GridChangedTypeEnum.Select, row, col);
        }

        /// <summary>
        /// Sorts the child nodes of this node by the given range of columns.
        /// </summary>
        public void Sort(SortFlags order, int col1, int col2)
        {
            // Nothing happens when there is no first child.
            Node first = GetNode(NodeTypeEnum.FirstChild);
            if (first == null)
                return;

            SortSiblingsByColumns(first, order, col1, col2);
        }

        /// <summary>
        /// Sorts the child nodes of this node by the tree column.
        /// </summary>
        public void Sort(SortFlags order)
        {
            int col = _row.parent.Owner.Tree.Column;
            Sort(order, col, col);
        }

        /// <summary>
        /// Sorts the child nodes of this node using a custom comparer.
        /// </summary>
        public void Sort(IComparer comparer)
        {
            Node first = GetNode(NodeTypeEnum.FirstChild);
            if (first == null)
                return;

            SortSiblings(first, comparer);
        }

        // get the index of the tree column
        internal int GetTreeColumn()
        {
            GridEngine g = _row.parent.Owner;
            int col = g.Tree.Column;
            // Throws when the tree column is outside the column range.
            if(col < 0 || col >= g.Columns.Count)
                throw new ArgumentException(Strings.Errors.InvalidTreeColumnIndex);

            return col;
        }

        // get the range of possible children rows for the node at the row position
        internal Point GetSubtreeRange()
        {
            return FindSubtreeRange(_row.parent.Owner, _row.SafeIndex);
        }

        // get the range of children rows with its bounds in ascending order
        internal Point GetOrderedSubtreeRange(bool prepend)
        {
            Point range = GetSubtreeRange();
            // Bounds are put in ascending order for loops. A range with a -1 bound is returned
            // unchanged.
            if (range.X > range.Y && range.Y > -1)
            {
                int t = range.X;
                range.X = range.Y;
                range.Y = t;
            }
            return range;
        }

        // get the range of possible children rows for the node at the row position
        internal static Point FindSubtreeRange(GridEngine g, int row)
        {
            // Returns (-1,-1) when row is not a node or has nothing under it. The scan stops at
            // the first node at the same or a shallower level, and non-node rows in between are
            // included. For example, levels 0,1,2,1,0 at rows 1..5 give 2..4 from row 1 with
            // AboveData.
            Point ptRange = new Point(-1, -1);
            RowCollection rr = g.Rows;
            if (!rr[row].IsNode)
                return ptRange;

            if (g.SubtotalPosition == SubtotalPositionEnum.AboveData)
            {
                if (row >= rr.Count - 1) // last row
                    return ptRange;
                int nlevel = rr[row].NodeLevel;
                if (rr[row + 1].IsNode && rr[row + 1].NodeLevel <= nlevel)
                    return ptRange;
                ptRange.X = ptRange.Y = row + 1;
                for (int r = ptRange.X; r < rr.Count; r++)
                {
                    // if bumped into the node of the same level, quit
                    if (rr[r].IsNode && rr[r].NodeLevel <= nlevel)
                        return ptRange; // don't insert into the list

                    // extend the range
                    ptRange.Y = r;
                }
            }
            else
            {
                // Scanning up stops at rr.Fixed, so fixed rows never belong to a subtree.
                if (row <= rr.Fixed) // first row
                    return ptRange;
                int nlevel = rr[row].NodeLevel;
                if (rr[row - 1].IsNode && rr[row - 1].NodeLevel <= nlevel)
                    return ptRange;
                ptRange.X = ptRange.Y = row - 1;
                for (int r = ptRange.X; r >= rr.Fixed; r--)
                {
                    // if bumped into the node of the same level, quit
                    if (rr[r].IsNode && rr[r].NodeLevel <= nlevel)
                        return ptRange; // don't insert into the list

                    // extend the range
                    ptRange.X = r;
                }
            }

            return ptRange;
        }

        // get the row index of the parent node
        // exclude == true - return only a node on the top level
        // exclude == false - return the nearest node on a lower level
        internal int GetParentIndex(bool exclude)
        {
            return FindParentIndex(exclude, _row.SafeIndex);
        }

        /// <summary>
        /// Scans toward where parents lie: upward when children follow. With exclude, only a
        /// shallower node at rr.MinChangedLevel qualifies. Returns -1 when none is found.
        /// </summary>
        internal int FindParentIndex(bool exclude, int row)
        {
            GridEngine g = _row.parent.Owner;
            RowCollection rr = g.Rows;
            int level = _row.NodeLevel;

            if (g.SubtotalPlacement == SubtotalPositionEnum.AboveData)
            {
                for (int r = row - 1; r >= 0; r--)
                {
                    if (rr[r].IsNode)
                    {
                        int nn_level = rr[r].NodeLevel;
                        if (nn_level < level)
                        {
                            if (!exclude)
                                return r;

                            if (nn_level == rr.MinChangedLevel)
                                return r;
                        }
                    }
                }
            }
            else
            {
                for (int r = row + 1; r < rr.Count; r++)
                {
                    if (rr[r].IsNode)
                    {
                        int nn_level = rr[r].NodeLevel;
                        if (nn_level < level)
                        {
                            if (!exclude)
                                return r;

                            if (nn_level == rr.MinChangedLevel)
                                return r;
                        }
                    }
                }
            }

            return -1;
        }

        internal int GetChildIndex(int n, bool visible)
        {
            return FindNthChildIndex(n, visible, Row.SafeIndex);
        }

        // returns row index of the n-th child
        internal int FindNthChildIndex(int n, bool visible, int row)
        {
            RowCollection rr = _row.parent.Owner.Rows;
            int level = _row.NodeLevel + 1;

            Point range = FindSubtreeRange(_row.OwnerGrid, row);
            if (range.X < 0)
                return -1;

            for (int r = range.X; r <= range.Y; r++)
            {
                // Every node in the subtree is deeper than this one, so this test matches direct
                // children only. With visible set, hidden children are not counted. For example, n
                // = 1 returns the second child.
                if (rr[r].IsNode && rr[r].NodeLevel <= level)
                {
                    if (!visible || rr[r].IsVisible)
                    {
                        if (n == 0)
                            return r;
                        n--;
                    }
                }
            }


            return -1;
        }


        internal int GetSiblingIndex(NodeTypeEnum nodeType, bool visible)
        {
            return FindSiblingIndex(nodeType, visible, Row.SafeIndex);
        }

        // flags:
        //  false - do not check visibility
        //  true  - match only visible nodes
        internal int FindSiblingIndex(NodeTypeEnum nodeType, bool visible, int row)
        {
            RowCollection rr = _row.parent.Owner.Rows;
            int level = _row.NodeLevel;
            int r = row;
            int result = -1;

            switch (nodeType)
            {
                case NodeTypeEnum.NextSibling:
                    r++;
                    while (r < rr.Count)
                    {
                        if (rr[r].IsNode)
                        {
                            int rrlevel = rr[r].NodeLevel;
                            if (rrlevel <= level)
                            {
                                if (rrlevel < level)
                                    return -1;

                                if (visible == false || rr[r].IsVisible)
                                {
                                    result = r;
                                    break;
                                }
                            }
                        }
                        ++r;
                    }
                    break;

                case NodeTypeEnum.PreviousSibling:
                    r--;
                    while (r >= 0)
                    {
                        if (rr[r].IsNode)
                        {
                            int rrlevel = rr[r].NodeLevel;
                            if (rrlevel <= level)
                            {
                                if (rrlevel < level)
                                    return -1;

                                if (visible == false || rr[r].IsVisible)
                                {
                                    result = r;
                                    break;
                                }
                            }
                        }
                        --r;
                    }
                    break;

                case NodeTypeEnum.FirstSibling:
                    while (r >= 0)
                    {
                        if (rr[r].IsNode)
                        {
                            int rrlevel = rr[r].NodeLevel;
                            if (rrlevel <= level)
                            {
                                if (rrlevel < level) break;
                                if (visible == false || rr[r].IsVisible)
                                    result = r;
                            }
                        }
                        --r;
                    }
                    break;

                case NodeTypeEnum.LastSibling:
                    while (r < rr.Count)
                    {
                        if (rr[r].IsNode)
                        {
                            int rrlevel = rr[r].NodeLevel;
                            if (rrlevel <= level)
                            {
                                if (rrlevel < level) break;
                                if (visible == false || rr[r].IsVisible)
                                    result = r;
                            }
                        }
                        ++r;
                    }
                    break;
            }

            if (result > -1 && visible && !rr[result].IsVisible)
                result = -1;

            return result;
        }

        // get the index of the row that adjacent node in relation to current point
        internal int GetNodeIndex(NodeTypeEnum position)
        {
            // LastChild comes from the Size2 list, so no row position is used.
            if (position == NodeTypeEnum.LastChild)
                return FindNodeIndex(position, -1);

            return FindNodeIndex(position, this.Row.SafeIndex);
        }

        internal int FindNodeIndex(NodeTypeEnum position, int row)
        {
            switch (position)
            {
                case NodeTypeEnum.Root: // top-level node
                    return FindParentIndex(true, row);
                case NodeTypeEnum.Parent: // nearest parent
                    return FindParentIndex(false, row);
                case NodeTypeEnum.FirstChild:
                    return FindNthChildIndex(0, false, row);
                case NodeTypeEnum.FirstVisibleChild:
                    return FindNthChildIndex(0, true, row);
                case NodeTypeEnum.LastChild:
                    if (this.Row.Size2.Count <= 0)
                        return -1;
                    Row lastChildRow = this.Row.Size2.Last();
                    return lastChildRow.ResolveIndex(false);
                case NodeTypeEnum.FirstSibling:
                    return FindSiblingIndex(position, false, row);
                case NodeTypeEnum.LastSibling:
                    return FindSiblingIndex(position, false, row);
                case NodeTypeEnum.NextSibling:
                    return FindSiblingIndex(position, false, row);
                case NodeTypeEnum.PreviousSibling:
                    return FindSiblingIndex(position, false, row);
                case NodeTypeEnum.FirstVisibleSibling:
                    return FindSiblingIndex(NodeTypeEnum.FirstSibling, true, row);
                case NodeTypeEnum.LastVisibleSibling:
                    return FindSiblingIndex(NodeTypeEnum.LastSibling, true, row);
                case NodeTypeEnum.NextVisibleSibling:
                    return FindSiblingIndex(NodeTypeEnum.NextSibling, true, row);
                case NodeTypeEnum.PreviousVisibleSibling:
                    return FindSiblingIndex(NodeTypeEnum.PreviousSibling, true, row);
            }

            return -1;
        }

        #region Sort code
        // sorts the given node and its following siblings, moving each
        // sibling together with the rows of its subtree.

        internal static void SortSiblings(Node node, IComparer aCmp)
        {
            // Sorts the IsReadOnly row's Size2 list, then rebuilds the row list. It copies the
            // rows before the first sibling, each sibling's block in sorted order, and then the
            // rest. Blocks must be contiguous from rg.TopRow, so the tail copy from newList.Count
            // starts right after the last block.
            GridEngine g = node.Row.parent.Owner;
            g.RefreshDataSource();

            node.Row.IsReadOnly?.SortChildren(aCmp);

            CellRange rg = node.GetCellRange();
            ArrayList rws = new ArrayList();

            // collect the sibling rows
            for (; node != null; node = node.GetNode(NodeTypeEnum.NextSibling))
            {
                rws.Add(node.Row);
            }

            Row lastRow = (Row)rws[rws.Count - 1];
            Node aNd = lastRow.Node;
            CellRange aTRg = aNd.GetCellRange();

            // sort the copy
            rws.Sort(aCmp);

            // now copy sorted rows
            ArrayList newList = new ArrayList();
            for (int i = 0; i < rg.TopRow; i++)
            {
                Row f = g.Rows[i];
                newList.Add(f);
            }

            for (int i = 0; i < rws.Count; i++)
            {
                node = ((Row)rws[i]).Node;
                rg = node.GetCellRange();
                for (int j = rg.TopRow; j <= rg.BottomRow; j++)
                {
                    newList.Add(g.Rows[j]);
                }
            }

            // copy rest (scrollable area below)
            for (int i = newList.Count; i < g.Rows.Count; ++i)
            {
                Row r = g.Rows[i];
                newList.Add(r);
            }

            g.Rows.ItemList = newList;
            g.Rows.ClampFixedAndFrozen();
            g.NotifyChanged(GridChangedTypeEnum.RowMoved);
        }

        internal static void SortSiblingsByColumns(Node node, SortFlags order, int col1, int col2)
        {
            GridEngine g = node.Row.parent.Owner;
            g.RefreshDataSource();

            // Inclusive column list; for example, 2 and 4 give 2,3,4. col2 equal to col1 - 1 gives
            // an empty list, and a smaller col2 makes Range throw.
            List<int> cols = Enumerable.Range(col1, (col2 - col1) + 1).ToList();
            RowComparer myCmp = new RowComparer(g, order, cols);
            SortSiblings(node, myCmp);
        }
        #endregion
    }
}
