#nullable disable
using System;

using C1.Win.FlexGrid;

using System.Windows.Forms;
using System.Drawing;


#region ** class DropHandler (internal)

// class that provides default handling for drop operations on the grid
internal partial class DropHandler
{
	#region ** fields

	C1FlexGridBase _g;
	DropModeEnum _dropMode;

	// for autoscroll during drag-drop operations
	long _lastScrollTicks;
	int _delay = 500;
	int _interval = 50;
	long _current = 500;
	int _scrollCount;
	Point _scrollRate;
	
	#endregion ** fields

	#region ** ctor

	// ctor
	internal DropHandler(C1FlexGridBase g)
	{
		_g = g;
		_dropMode = DropModeEnum.None;
		_scrollRate = new Point(0, 0);
	}

	#endregion ** ctor

	#region ** object model/properties

	// gets/sets the DropModeEnum
	public DropModeEnum DropMode
	{
		get { return _dropMode; }
		set
		{
			_dropMode = value;
			_g.AllowDrop = _dropMode != DropModeEnum.None;
		}
	}

	#endregion ** object model/properties

	#region ** drag/drop helpers

	// DragEventHandler that provides default handling to DragEnter operations
	// this gets called automatically by the grid.
	public void OnDragEnter(DragEventArgs e)
	{
		if (_dropMode != DropModeEnum.Automatic)
		{
			return;
		}

		// by default we don't allow drops
		e.Effect = DragDropEffects.None;

		// grab it as a string and check it
		string s = GetDataString(e.Data);
		if (!string.IsNullOrEmpty(s))
		{
			// tell the grid what it is that we want to do
			e.Effect = GetDropEffect(e);
		}
	}

	// DragEventHandler that provides default handling to DragOver operations
	// this gets called automatically by the grid.
	public void OnDragOver(DragEventArgs e)
	{
		if (_dropMode != DropModeEnum.Automatic)
		{
			return;
		}

		// allow/disallow/change operation
		if (e.Effect != DragDropEffects.None)
		{
			e.Effect = GetDropEffect(e);
		}

		// if we're allowing drops, provide scrolling
		if (e.Effect != DragDropEffects.None)
		{
			HandleAutoScroll(e);
		}
	}

	// DragEventHandler that provides default handling to DragDrop operations
	// this gets called automatically by the grid.
	public void OnDragDrop(DragEventArgs e)
	{
		if (_dropMode != DropModeEnum.Automatic || e.AllowedEffect == DragDropEffects.None)
		{
			return;
		}

		// assume dropping a text block at mouse position
		HitTestInfo ht = _g.HitTest();
		CellRange cr = _g.GetCellRange(ht.Row, ht.Column);
		if (cr.r1 < _g.Rows.Fixed || cr.c1 < _g.Cols.Fixed)
		{
			return;
		}
		cr.r2 = _g.Rows.Count - 1;
		cr.c2 = _g.Cols.Count - 1;

		// when the source and destination are the same grid and the
		// selection mode is ListBox, drop at the first scrollable column instead of mouse pos
		if (Object.Equals(e.Data.GetData(DragStarter.SourceTag), _g.DataStore) &&
			_g.SelectionMode == SelectionModeEnum.ListBox)
		{
			cr.c1 = _g.Cols.Fixed;
		}

		// get dragged text and adjust range to make some room for it
		string s = GetDataString(e.Data);
		if (string.IsNullOrEmpty(s))
		{
			return;
		}
		Size sz = _g.PasteClipData(cr, s, true, false, true, true);
		cr.c2 = cr.c1 + sz.Width - 1;
		cr.r2 = cr.r1 + sz.Height - 1;

		// and select it (no events)
		_g.Select(cr, false);

		// save drag-drop selections in data object
		// (so other grids can confirm selection of dragged data)
		try
		{
			e.Data.SetData(DragStarter.DestTag, _g.DataStore);
		}
		catch { /* ignore */ }
	}

	// adds or removes the scroll flag and scrolls the grid while dragging near its edges
	void HandleAutoScroll(DragEventArgs e)
	{
		// get scroll direction (or none)
		Keys dir = GetScrollDirection(e);

		// no scroll: remove scroll effect and timer
		if (dir == Keys.None)
		{
			e.Effect &= ~DragDropEffects.Scroll;
			_lastScrollTicks = 0;
			return;
		}

		// ok to scroll: set scroll flag,
		e.Effect |= DragDropEffects.Scroll;

		// check whether we should scroll now (or later)
		long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		if (_lastScrollTicks == 0)
		{
			_scrollCount = 0;
			_scrollRate.X = _g.Cols.DefaultSizeDisplay / 3;
			_scrollRate.Y = _g.Rows.DefaultSizeDisplay / 2;
			_lastScrollTicks = now;
			_current = _delay;
			return;
		}
		if (now - _lastScrollTicks < _current)
		{
			return;
		}
		_lastScrollTicks = now;
		_current = _interval;

		// yes, we're scrolling:
		// first time is slow, then scroll faster
		_scrollCount++;
		if (_scrollCount % 20 == 0 && _scrollRate.Y < 10 * _g.Rows.DefaultSizeDisplay)
		{
			_scrollRate.Y += _g.Rows.DefaultSizeDisplay / 2;
		}

		// do the scroll
		Point pt = _g.ScrollPosition;
		switch (dir)
		{
			case Keys.Left:
				pt.X += _scrollRate.X;
				break;
			case Keys.Right:
				pt.X -= _scrollRate.X;
				break;
			case Keys.Up:
				pt.Y += _scrollRate.Y;
				break;
			case Keys.Down:
				pt.Y -= _scrollRate.Y;
				break;
		}
		_g.ScrollPosition = pt;
	}

	// Returns the scroll direction required when drag-dropping at the given point,
	// or Keys.None if no scrolling is necessary.
	// 
	// Keys.Up means "scroll up" (show things above),
	// Keys.Down means "scroll down" (show things below),
	// Keys.Left means "scroll left" (show things at the left),
	// Keys.Right means "scroll right" (show things at the right)
	Keys GetScrollDirection(DragEventArgs e)
	{
		int sens = 10; // pixels before edge to start scrolling
		Rectangle rc = _g.ScrollableRectangle;
		rc.Inflate(1, 1);
		Point pt = new Point(e.X, e.Y);
		pt = _g.PointToClient(pt);
		if (rc.Contains(pt))
		{
			if (pt.X <= rc.Left + sens)
			{
				return Keys.Left;
			}
			if (pt.X >= rc.Right - sens)
			{
				return Keys.Right;
			}
			if (pt.Y <= rc.Top + sens)
			{
				return Keys.Up;
			}
			if (pt.Y >= rc.Bottom - sens)
			{
				return Keys.Down;
			}
		}
		return Keys.None;
	}

	// gets the DragDropEffects that represent what we want to do
	DragDropEffects GetDropEffect(DragEventArgs e)
	{
		// assume intention based on modifier key pressed on drop
		DragDropEffects ddeff = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;

		// operations not allowed get replaced by Copy
		if (ddeff == DragDropEffects.Move && (ddeff & e.AllowedEffect) == 0)
		{
			ddeff = DragDropEffects.Copy;
		}

		// can't move remote files
		if (ddeff == DragDropEffects.Move && e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			ddeff = DragDropEffects.Copy;
		}
		return ddeff;
	}

	#endregion

	#region ** data object helpers

	// by default, we accept files or string data
	string GetDataString(IDataObject o)
	{
		// get data object as a string
		if (o.GetDataPresent(DataFormats.Text))
		{
			return (string)o.GetData(DataFormats.Text);
		}

		// format a list of file names
		if (o.GetDataPresent(DataFormats.FileDrop))
		{
			string[] files = (string[])o.GetData(DataFormats.FileDrop);
			string fileNames = String.Empty;
			for (int i = 0; i < files.Length; i++)
			{
				if (i > 0)
				{
					fileNames += "\r\n";
				}
				fileNames += files[i];
			}
			return fileNames;
		}

		return null;
	}

	#endregion ** data object helpers
}

#endregion ** class DropHandler (internal)

#region ** class DragStarter (internal)

// class with functions to manage drag-source functions in the grid
internal partial class DragStarter
{
	internal const int DragMargin = 3;
	internal const string SourceTag = "c1fg_src";
	internal const string DestTag = "c1fg_dst";

	C1FlexGridBase _g;
	DragModeEnum _dragMode;

	// ctor
	internal DragStarter(C1FlexGridBase g)
	{
		_g = g;
		_dragMode = DragModeEnum.Manual;
	}

	#region ** object model

	// gets or sets the drag mode (manual/automatic)
	public DragModeEnum DragMode
	{
		get
		{
			return _dragMode;
		}
		set
		{
			_dragMode = value;
		}
	}

	// checks whether the grid supports a drag operation starting at the given point.
	public bool IsDragStart(MouseEventArgs e)
	{
		// before anything else: return false if the user didn't ask for this
		if (_dragMode == DragModeEnum.Manual)
		{
			return false;
		}

		// if the grid doesn't have the focus, don't do this
		if (!_g.Focused)
		{
			return false;
		}

		// let's see if the mouse is over a valid cell range (no fixed cells)
		Point pt = _g.GetCellFromPoint(e.X, e.Y);
		if (pt.Y < _g.Rows.Fixed || pt.X < _g.Cols.Fixed)
		{
			return false;
		}

		// get the rectangle of the selection
		// to see if the mouse is over a selected cell
		Rectangle rcSel = new Rectangle(-100, -100, -100, -100);
		if (_g.SelectionMode == SelectionModeEnum.ListBox)
		{
			if (_g.Rows[pt.Y].Selected)
			{
				rcSel = _g.GetCellRect(pt.Y, pt.X, false);
			}
		}
		else
		{
			CellRange rg = _g.Selection;
			Rectangle rc1 = _g.GetCellRect(rg.r1, rg.c1, false);
			Rectangle rc2 = _g.GetCellRect(rg.r2, rg.c2, false);
			rcSel = Rectangle.Union(rc1, rc2);
		}

		// over a selected cell?
		if (!rcSel.Contains(e.X, e.Y))
		{
			return false;
		}

		// remove the delta rectangle from the selection
		// don't allow if mouse is beyond the deltas
		rcSel.Inflate(-DragMargin, -DragMargin);
		if (rcSel.Contains(e.X, e.Y))
		{
			return false;
		}

		// passed all tests: OK to start drag operation
		return true;
	}

	// initiates a drag operation by calling the DoDragDrop method.
	public void StartDrag(MouseEventArgs e)
	{
		// build DragDropEffects mask
		DragDropEffects de = DragDropEffects.None;
		switch (_dragMode)
		{
			case DragModeEnum.Manual:
				return;
			case DragModeEnum.Automatic:
				de = DragDropEffects.Move | DragDropEffects.Copy;
				break;
			case DragModeEnum.AutomaticCopy:
				de = DragDropEffects.Copy;
				break;
			case DragModeEnum.AutomaticMove:
				de = DragDropEffects.Move;
				break;
		}

		// get text version of the selection for drag-drop
		// and keep track of the current selection
		CellRange rg = _g.Selection;

		IDataObject iDataObj = new DataObject(_g.SelectionMode == SelectionModeEnum.ListBox
			? _g.DataStore.GetClipText(ClipboardCopyModeEnum.DataOnly, true)	// list box mode
			: _g.DataStore.GetRangeClipText(rg, ClipboardCopyModeEnum.DataOnly, true, true)); // cell mode, single-cell copy ok

		// fire DragSetData to allow other formats to be placed in the data object
		_g.m_ao(iDataObj, ref de);

		// time to drag-drop
		if (de != DragDropEffects.None)
		{
			// save grid in data object (so other grids can confirm drop operation)
			iDataObj.SetData(SourceTag, _g.DataStore);

			// initiate drag-drop
			if ((_g.DoDragDrop(iDataObj, de) & DragDropEffects.Move) != 0)
			{
				// after drag-drop, check whether the data has been dropped in the
				// same grid - if not, pass an empty range as the target
				CellRange rgTarget = _g.GetCellRange(-1, -1);
				if (Object.Equals(iDataObj.GetData(DestTag), _g.DataStore))
				{
					rgTarget = _g.Selection;
				}

				// let the range handle the move
				rg.m_a(rgTarget);
			}
		}
	}
	#endregion
}

#endregion
