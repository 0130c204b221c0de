/*
 * Exposes grid rows and tree outline buttons to UI Automation clients as fragments of a provider
 * tree rooted at an AccessibilityProvider. A RowAutomationProvider stands for one row index: it
 * answers name, class, control type and enabled queries, navigates to its parent and neighbouring
 * rows through the owner, and builds a CellAutomationProvider per column as its children. An
 * OutlineButtonProvider belongs to one cell provider, navigates only up to it, and toggles the row
 * node's expansion when invoked. Both hold only indexes and read the grid on every query,
 * returning null, false or an empty rectangle when no grid is reachable.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Automation.Provider;
using C1.Win.FlexGrid;

#region RowAutomationProvider

/// <summary>
/// Row fragment that is also a fragment root, so hit-testing and focus queries can descend into its
/// cells.
/// </summary>
class RowAutomationProvider : System.Windows.Automation.Provider.IRawElementProviderFragmentRoot
{
	internal RowAutomationProvider(AccessibilityProvider owner, int rowIndex)
	{
		_owner = owner;
		_row = rowIndex;
	}

	#region IRawElementProviderSimple
	/// <summary>
	/// Rows offer no control patterns.
	/// </summary>
	object System.Windows.Automation.Provider.IRawElementProviderSimple.GetPatternProvider(int patternId)
	{
		return null;
	}

	object System.Windows.Automation.Provider.IRawElementProviderSimple.GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.NameProperty.Id)
		{
			return Name;
		}
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ClassNameProperty.Id)
		{
			var nodes = Grid?.Rows;
			if (nodes == null)
				return string.Empty;
			// Class name is the runtime type name of the row object at this index.
			return nodes[_row].GetType().ToString();
		}
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return System.Windows.Automation.ControlType.Custom.Id;
		}
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.IsEnabledProperty.Id)
		{
			var base_ = Grid;
			if (base_ == null)
				return false;
			return base_.Enabled;
		}
		return null;
	}

	System.Windows.Automation.Provider.ProviderOptions System.Windows.Automation.Provider.IRawElementProviderSimple.ProviderOptions
	{
		get 
		{
			// Server-side provider whose calls follow COM threading rules.
			return System.Windows.Automation.Provider.ProviderOptions.ServerSideProvider | System.Windows.Automation.Provider.ProviderOptions.UseComThreading;
		}
	}

	System.Windows.Automation.Provider.IRawElementProviderSimple System.Windows.Automation.Provider.IRawElementProviderSimple.HostRawElementProvider
	{
		// Null because the row has no window of its own.
		get { return null; }
	}
	#endregion IRawElementProviderSimple

	#region IRawElementProviderFragment
	/// <summary>
	/// Parent is the owning root, siblings are the rows above and below obtained from the owner,
	/// children are the first and last column cells; other directions give null.
	/// </summary>
	System.Windows.Automation.Provider.IRawElementProviderFragment System.Windows.Automation.Provider.IRawElementProviderFragment.Navigate(System.Windows.Automation.Provider.NavigateDirection direction)
	{
		switch (direction)
		{
			case System.Windows.Automation.Provider.NavigateDirection.Parent:
				return _owner;
			case System.Windows.Automation.Provider.NavigateDirection.PreviousSibling:
				return GetPreviousSibling();
			case System.Windows.Automation.Provider.NavigateDirection.NextSibling:
				return GetNextSibling();
			case System.Windows.Automation.Provider.NavigateDirection.FirstChild:
				return GetFirstChild();
			case System.Windows.Automation.Provider.NavigateDirection.LastChild:
				return GetLastChild();
		}

		return null;
	}

	int[] System.Windows.Automation.Provider.IRawElementProviderFragment.GetRuntimeId()
	{
		// Pairs the fixed value 3 with the row index, so rows differ by index.
		return new int[2] { 3, _row };
	}

	System.Windows.Automation.Provider.IRawElementProviderSimple[] System.Windows.Automation.Provider.IRawElementProviderFragment.GetEmbeddedFragmentRoots()
	{
		// One new cell provider per column, in column order; null when no grid is reachable.
		var cols = Grid?.Cols;
		if (cols == null)
			return null;
		IRawElementProviderSimple[] ret = new IRawElementProviderSimple[cols.Count];
		for (int i = 0; i < cols.Count; i++)
			ret[i] = GetCell(i);
		return ret;
	}

	void System.Windows.Automation.Provider.IRawElementProviderFragment.SetFocus()
	{
		var base_ = Grid;
		if (base_ == null)
			return;
		base_.Focus();
		// The current row changes only if it differs from this one.
		if (base_.Row != _row)
			base_.Row = _row;
	}

	System.Windows.Rect System.Windows.Automation.Provider.IRawElementProviderFragment.BoundingRectangle
	{
		get
		{
			var base_ = Grid;
			if (base_ == null)
				return Rect.Empty;
			var cols = base_.Cols;
			if (cols == null)
				return Rect.Empty;
			// Spans from the client left edge to the right edge of the last column. Example: last
			// column at X 300, width 80, gives X 0, width 380, then converted to screen
			// coordinates.
			Rectangle rectDev = base_.GetCellRectDisplay(_row, cols.Count - 1);
			rectDev.Width = rectDev.Right;
			rectDev.X = 0;
			Rectangle rect = base_.RectangleToScreen(rectDev);
			return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}
	}
	System.Windows.Automation.Provider.IRawElementProviderFragmentRoot System.Windows.Automation.Provider.IRawElementProviderFragment.FragmentRoot
	{
		get { return _owner; }
	}
	#endregion IRawElementProviderFragment

	#region IRawElementProviderFragmentRoot
	System.Windows.Automation.Provider.IRawElementProviderFragment System.Windows.Automation.Provider.IRawElementProviderFragmentRoot.ElementProviderFromPoint(double x, double y)
	{
		var cols = Grid?.Cols;
		if (cols == null)
			return null;
		for (int i = 0; i < cols.Count; i++)
		{
			System.Windows.Automation.Provider.IRawElementProviderFragmentRoot el = GetCell(i);
			if (el != null)
			{
				// Returns the deepest element under the point: the cell's own child if one
				// contains it, else the cell; null when no cell contains the point.
				if (el.BoundingRectangle.Contains(x, y))
				{
					var retChild = el.ElementProviderFromPoint(x, y);
					if (retChild != null)
						return retChild;
					return el;
				}
			}
		}
		return null;
	}

	System.Windows.Automation.Provider.IRawElementProviderFragment System.Windows.Automation.Provider.IRawElementProviderFragmentRoot.GetFocus()
	{
		return GetFocusFragment();
	}
	#endregion IRawElementProviderFragmentRoot

	#region implementation
	/// <summary>
	/// Grid reached through the owner; null when the owner is null.
	/// </summary>
	internal C1FlexGridBase Grid { get { return _owner?.p_a; } }
	internal AccessibilityProvider Root { get { return _owner; } }
	string Name
	{
		get
		{
			return $"Row {_row}";
		}
	}

	RowAutomationProvider GetPreviousSibling()
	{
		// For row 0 this asks the owner for index -1.
		return _owner?.m_c(_row - 1);
	}

	RowAutomationProvider GetNextSibling()
	{
		return _owner?.m_c(_row + 1);
	}

	int CountCells()
	{
		var cols = Grid?.Cols;
		if (cols == null)
			return 0;
		return cols.Count;
	}

	/// <summary>
	/// Null for an index outside the column range, so with no columns both first and last child are
	/// null, the last asking for -1.
	/// </summary>
	internal CellAutomationProvider GetCell(int col)
	{
		var cols = Grid?.Cols;
		if (cols == null)
			return null;
		if (col < 0 || col >= cols.Count)
			return null;
		return new CellAutomationProvider(this, _row, col);
	}

	CellAutomationProvider GetFirstChild()
	{
		return GetCell(0);
	}

	CellAutomationProvider GetLastChild()
	{
		return GetCell(CountCells() - 1);
	}

	CellAutomationProvider GetCurrentCellFragmentRoot()
	{
		var base_ = Grid;
		if (base_ == null)
			return null;
		if (base_.Row != _row)
			return null;
		if (base_.Col < 0)
			return null;
		return GetCell(base_.Col);
	}

	/// <summary>
	/// Focus lies in this row only when the grid is focused, its current row is this row and a
	/// column is current; the result is that column's cell.
	/// </summary>
	CellAutomationProvider GetFocusFragment()
	{
		var base_ = Grid;
		if (base_ == null)
			return null;
		if (!base_.Focused)
			return null;
		return GetCurrentCellFragmentRoot();
	}
	#endregion implementation

	#region fields
	AccessibilityProvider _owner;
	int _row;
	#endregion fields
}

#endregion RowAutomationProvider

#region OutlineButtonProvider

/// <summary>
/// Outline button inside a tree cell, exposed as an invokable fragment.
/// </summary>
class OutlineButtonProvider : System.Windows.Automation.Provider.IRawElementProviderFragment, System.Windows.Automation.Provider.IInvokeProvider
{
	internal OutlineButtonProvider(CellAutomationProvider owner, int rowIndex, int columnIndex)
	{
		_owner = owner;
		_row = rowIndex;
		_col = columnIndex;
	}

	#region IRawElementProviderSimple
	object System.Windows.Automation.Provider.IRawElementProviderSimple.GetPatternProvider(int patternId)
	{
		return null;
	}

	object System.Windows.Automation.Provider.IRawElementProviderSimple.GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.NameProperty.Id)
		{
			return Name;
		}
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return System.Windows.Automation.ControlType.Custom.Id;
		}
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.IsEnabledProperty.Id)
		{
			var base_ = owner;
			if (base_ == null)
				return false;
			return base_.Enabled;
		}
		return null;
	}

	System.Windows.Automation.Provider.ProviderOptions System.Windows.Automation.Provider.IRawElementProviderSimple.ProviderOptions
	{
		get 
		{
			return System.Windows.Automation.Provider.ProviderOptions.ServerSideProvider | System.Windows.Automation.Provider.ProviderOptions.UseComThreading;
		}
	}

	System.Windows.Automation.Provider.IRawElementProviderSimple System.Windows.Automation.Provider.IRawElementProviderSimple.HostRawElementProvider
	{
		get { return null; }
	}
	#endregion IRawElementProviderSimple

	#region IRawElementProviderFragment
	System.Windows.Automation.Provider.IRawElementProviderFragment System.Windows.Automation.Provider.IRawElementProviderFragment.Navigate(System.Windows.Automation.Provider.NavigateDirection direction)
	{
		switch (direction)
		{
			// Only the parent direction is answered; the button has no siblings or children.
			case System.Windows.Automation.Provider.NavigateDirection.Parent:
				return _owner;
		}

		return null;
	}

	int[] System.Windows.Automation.Provider.IRawElementProviderFragment.GetRuntimeId()
	{
		// The owner cell's runtime id with one extra element appended, left at its default 0.
		int[] ownerId = ((IRawElementProviderFragment)_owner).GetRuntimeId();
		int[] ret = new int[ownerId.Length + 1];
		ownerId.CopyTo(ret, 0);
		return ret;
	}

	System.Windows.Automation.Provider.IRawElementProviderSimple[] System.Windows.Automation.Provider.IRawElementProviderFragment.GetEmbeddedFragmentRoots()
	{
		return null;
	}

	/// <summary>
	/// Focuses the grid and makes this button's cell current, changing row and column only where
	/// they differ.
	/// </summary>
	void System.Windows.Automation.Provider.IRawElementProviderFragment.SetFocus()
	{
		var base_ = owner;
		if (base_ == null)
			return;
		base_.Focus();
		if (base_.Row != _row)
			base_.Row = _row;
		if (base_.Col != _col)
			base_.Col = _col;
	}

	System.Windows.Rect System.Windows.Automation.Provider.IRawElementProviderFragment.BoundingRectangle
	{
		get
		{
			var base_ = owner;
			if (base_ == null)
				return Rect.Empty;
			var gridTree = base_.Tree;
			if (gridTree == null)
				return Rect.Empty;
			// Rectangle the tree gives for this row and column, converted to screen coordinates.
			Rectangle rectDev = gridTree.m_g(_row, _col);
			Rectangle rect = base_.RectangleToScreen(rectDev);
			return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
		}
	}
	public System.Windows.Automation.Provider.IRawElementProviderFragmentRoot FragmentRoot
	{
		get { return _owner; }
	}
	#endregion IRawElementProviderFragment

	#region IInvokeProvider
	void System.Windows.Automation.Provider.IInvokeProvider.Invoke()
	{
		// Each invoke flips the expanded state of the row's node; nothing happens when the grid,
		// row or node is missing.
		Node node = currentNode;
		if (node == null)
			return;
		node.Expanded = !node.Expanded;
	}
	#endregion IInvokeProvider

	#region implementation
	/// <summary>
	/// Grid reached through the owning cell provider; null when that provider is null.
	/// </summary>
	C1FlexGridBase owner { get { return _owner?.p_c; } }
	string Name
	{
		get
		{
			return $"Row {_row} outline button";
		}
	}
	Node currentNode
	{
		get
		{
			var rows = owner?.Rows;
			if (rows == null)
				return null;
			var row = rows[_row];
			if (row == null)
				return null;
			return row.Node;
		}
	}
	#endregion implementation

	#region fields
	CellAutomationProvider _owner;
	int _row, _col;
	#endregion fields
}

#endregion OutlineButtonProvider
