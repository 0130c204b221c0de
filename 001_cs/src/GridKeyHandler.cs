/*
 * Turns keyboard input on a grid into cursor movement, clipboard actions, cell editing and an
 * incremental type-ahead search. ShouldHandleKey picks which keys the grid keeps instead of
 * letting the form handle them. ProcessKeyDown runs a fixed chain of handlers, and the first
 * handler that claims the key ends the chain. ProcessKeyPress sends typed characters first to the
 * search and then to the cell editor. Search state is searchText plus searchTimer: each search
 * keystroke restarts the timer, and its Tick clears the text, so a pause of AutoSearchDelay
 * seconds starts a fresh search.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;

internal partial class GridKeyHandler : IDisposable
{
	/// <summary>
	/// Windows message number passed to the built-in text and combo editors when a character is
	/// forwarded to them.
	/// </summary>
	private const int WM_CHAR = 0x102;

	/// <summary>
	/// Makes Dispose run its cleanup at most once.
	/// </summary>
	bool _disposed;

	internal C1FlexGridBase grid;
	/// <summary>
	/// Only its Painter is used here, to give the active edit handler the first look at key-downs.
	/// </summary>
	internal GridEngine inputRouter;
	internal AutoSearchEnum autoSearchMode;
	internal double autoSearchDelayValue;
	internal Timer searchTimer;
	internal KeyActionEnum enterKeyAction;
	internal KeyActionEnum tabKeyAction;

	/// <summary>
	/// Set while SendKeys.SendWait delivers a Tab, so a nested TabOutOfGrid reached during that
	/// wait does not send another Tab.
	/// </summary>
	private bool _sendingTab;

	/// <summary>
	/// Prefix typed so far for auto-search; empty means no search is in progress.
	/// </summary>
	internal string searchText;

	internal const double DefaultAutoSearchDelay = 1.0d;

	internal GridKeyHandler(C1FlexGridBase flex)
	{
		grid = flex;
		inputRouter = flex.DataStore;
		// The timer must exist before AutoSearchDelay is assigned below, because that setter
		// writes its Interval.
		searchTimer = new Timer();
		searchTimer.Tick += new EventHandler(OnSearchTimerTick);
		enterKeyAction = KeyActionEnum.MoveDown;
		tabKeyAction = KeyActionEnum.None;
		searchText = string.Empty;
		// Goes through the property so the value is checked and the timer gets 1000 ms.
		AutoSearchDelay = DefaultAutoSearchDelay;
		ResetSearch();
	}

	/// <summary>
	/// Runs only if Dispose was never called; with disposing false, the timer is left alone.
	/// </summary>
	~GridKeyHandler()    
	{
		Dispose( false );
	}
	
	public void Dispose()
	{
		Dispose(true);
		// This object will be cleaned up by the Dispose method.
		// Therefore, you should call GC.SupressFinalize to
		// take this object off the finalization queue 
		// and prevent finalization code for this object
		// from executing a second time.
		GC.SuppressFinalize(this);
	}

	// If disposing equals true, the method has been called directly
	// or indirectly by a user's code. Managed and unmanaged resources
	// can be disposed.
	// If disposing equals false, the method has been called by the 
	// runtime from inside the finalizer and you should not reference 
	// other objects. Only unmanaged resources can be disposed.
	protected virtual void Dispose(bool disposing)
	{
		// Check to see if Dispose has already been called.
		if(!this._disposed)
		{
			// If disposing equals true, dispose all managed 
			// and unmanaged resources.
			if(disposing)
			{
				// Dispose managed resources.
				if (searchTimer != null)
					searchTimer.Dispose();
			}
			
			// Note disposing has been done.
			_disposed = true;
		}
	}

	internal AutoSearchEnum AutoSearchMode
	{
		get
		{
			return this.autoSearchMode;
		}

		set
		{
			// A mode change throws away any partial search text and stops the timer.
			if (value != this.autoSearchMode)
			{
				this.autoSearchMode = value;
				this.ResetSearch();
			}
		}
	}

	internal double AutoSearchDelay
	{
		get
		{
			return this.autoSearchDelayValue;
		}

		set
		{
			// Zero and negative delays are rejected, so only positive seconds reach the timer.
			if (value <= 0)
				throw new ArgumentOutOfRangeException(Strings.Errors.AutoSearchDelayMustBePositive);
			this.autoSearchDelayValue = Math.Max(0, value);
			// Converts seconds to whole milliseconds, truncating: 1.5 becomes 1500 and 0.25
			// becomes 250.
			this.searchTimer.Interval = (int)(this.autoSearchDelayValue * 1000d);
		}
	}

	internal bool ShouldHandleKey(Keys keyData)
	{
		bool oCtrl = (keyData & Keys.Control) == Keys.Control;
		bool oShift = (keyData & Keys.Shift) == Keys.Shift;
		bool oAlt = (keyData & Keys.Alt) == Keys.Alt;
		// Strips the modifiers so Ctrl+Down or Shift+Tab match the plain key cases below.
		keyData = keyData & ~(Keys.Control | Keys.Shift | Keys.Alt);
		switch (keyData)
		{
			case Keys.PageUp:
			case Keys.PageDown:
			case Keys.Left:
			case Keys.Up:
			case Keys.Right:
			case Keys.Down:
			case Keys.F2:
			case Keys.F4:
				return true;
			case Keys.Enter:
				return this.enterKeyAction != KeyActionEnum.None;
			case Keys.Tab:
				// Ctrl+Tab and Alt+Tab are always left to the form.
				if (oAlt || oCtrl) 
					return false;
				if (tabKeyAction == KeyActionEnum.MoveAcrossOut)
				{
					// A cursor on a fixed row or column, or no cursor at -1, lets Tab leave the
					// grid normally.
					if (grid.Row < grid.Rows.Fixed || grid.Col < grid.Cols.Fixed)
						return false;
				
					// At the first navigable cell Shift+Tab is released to the form, and at the
					// last cell Tab is; this moves focus out of the grid instead of wrapping.
					if (oShift && grid.Row == grid.Rows.GetFirstNavigable() && grid.Col == grid.Cols.GetFirstNavigable())
						return false;
					
					if (!oShift && grid.Row == grid.Rows.GetLastNavigable() && grid.Col == grid.Cols.GetLastNavigable())
						return false;
				}
				
				return this.tabKeyAction != KeyActionEnum.None;
		}
		return false;
	}

	internal bool ProcessKeyDown(KeyEventArgs e)
	{
		// An active edit handler that consumes the key stops all further processing.
		if (inputRouter.Painter.ProcessKeyEditKeyDown(this.grid, e))
			return true;

		if (!this.grid.HasSelection())
			return false;

		// Modifiers come from the live keyboard state, not from e.
		bool oShift = (Control.ModifierKeys & Keys.Shift) > 0;
		bool oCtrl = (Control.ModifierKeys & Keys.Control) > 0;
		bool oAlt = (Control.ModifierKeys & Keys.Alt) > 0;

		if (this.ProcessCopyPasteKey(e.KeyCode, oCtrl, oShift))
			return true;

		bool bUsed;
		// A true result means the F2/F4 handler decided the outcome, and bUsed becomes the return
		// value.
		if (this.ProcessF2F4Key(e.KeyCode, oAlt, out bUsed))
			return bUsed;

		// Down during an active search jumps to the next matching row instead of moving one cell.
		if (this.ProcessArrowDownInDropDownListKey(e.KeyCode))
			return true;

		if (this.ProcessEscapeKey(e.KeyCode))
			return true;

		MoveCursorEnum moveArea = this.GetMoveArea(e.KeyCode, oCtrl, oShift, oAlt);
		if (moveArea != MoveCursorEnum.None)
		{
			ResetSearch();
			// Shift extends the selection, except with Tab, where Shift only means "go back".
			bool extendSelection = oShift && this.grid.RequestedScrollPosition.CanExtendSelection() && (e.KeyCode != Keys.Tab);
			// In MultiRange mode, a move that neither extends nor holds Ctrl starts a new range,
			// so the old ranges stay as they were.
			if ((this.grid.SelectionMode == SelectionModeEnum.MultiRange) && !extendSelection && !oCtrl)
			{
				this.grid.RequestedScrollPosition.NewRange();
			}
			this.grid.MoveSelection(moveArea, extendSelection);
			// With PreserveEditMode, editing reopens in the new cell if an editor was open before
			// the move.
			if (this.grid.PreserveEditMode && this.grid.CellEditorHelper.WasEditing)
			{
				return StartEditWithChar('\r');
			}
			return true;
		}

		// Reached only when no earlier handler claimed the key; the result is always false.
		this.ProcessF3(e.KeyCode, e.Shift);

		return false;
	}

	private bool ProcessCopyPasteKey(Keys keyCode, bool hasCtrl, bool hasShift)
	{
		// With AutoClipboard off, no clipboard or Delete keys are claimed here.
		if (this.grid.AutoClipboard)
		{
			// Ctrl+Insert is tested before Shift+Insert, so Ctrl+Shift+Insert copies.
			if (hasCtrl && (keyCode == Keys.C || keyCode == Keys.Insert))
			{
				this.grid.Copy();
				return true;
			}

			if ((hasCtrl && keyCode == Keys.X) || (hasShift && keyCode == Keys.Delete))
			{
				this.grid.Cut();
				return true;
			}

			if ((hasCtrl && keyCode == Keys.V) || (hasShift && keyCode == Keys.Insert))
			{
				// The paste key is consumed even when editing is not allowed, so nothing else
				// reacts to it.
				if (this.grid.AllowEditing)
					this.grid.Paste();
					
				return true;
			}

			if (!hasCtrl && !hasShift && (keyCode == Keys.Delete))
			{
				CellRange rng = grid.Selection;
				// Delete clears the selection only if its top-left cell has no check box; the key
				// is consumed either way.
				if (grid.AllowEditing && rng.IsValid && grid.GetCellCheck(rng.TopRow, rng.LeftCol) == CheckEnum.None)
					this.grid.Selection.ClearData();

				return true;
			}
		}

		return false;
	}

	private bool ProcessF2F4Key(Keys keyCode, bool hasAlt, out bool bUsed)
	{
		if (keyCode == Keys.F2)
		{
			// F2 opens the editor with '\n', which StartEditWithChar accepts although it is a
			// control character.
			bUsed = this.StartEditWithChar('\n');
			return true;
		}

		if (((Control.ModifierKeys == Keys.None && keyCode == Keys.F4) ||
			(hasAlt && keyCode == Keys.Down)))
		{
			int r = this.grid.Row;
			int c = this.grid.Col;
			ItemState lst = this.grid.cellEditor.GetComboList(r, c);
			// F4 or Alt+Down opens the editor only for these three combo-list states; otherwise
			// the key falls through to the movement handling.
			if (lst == ItemState.Saving || lst == ItemState.Queued || lst == ItemState.Paused)
			{
				bUsed = this.StartEditWithChar('\n');
				return true;
			}
		}

		// Keys.ProcessKey is the key code Windows reports while an input method editor is handling
		// the keystroke.
		if (keyCode == Keys.ProcessKey)
		{
			if (grid.Editor == null)
			{
				// A negative GetKeyState means Space is held down, so editing starts with a space;
				// otherwise it starts with '\r'.
				bool bSpace = Win32.GetKeyState((int)Keys.Space) < 0;
				this.StartEditWithChar(bSpace ? ' ' : '\r');
			}
			bUsed = true;
			return true;
		}

		bUsed = false;
		return false;
	}

	private bool ProcessArrowDownInDropDownListKey(Keys keyCode)
	{
		if (keyCode == Keys.Down)
		{
			// '\0' asks ProcessSearchChar to find the next row with the same search text.
			if (this.HasSearchText() && this.ProcessSearchChar('\0'))
				return true;
		}

		return false;
	}

	private bool ProcessEscapeKey(Keys keyCode)
	{
		if (keyCode == Keys.Escape && grid.DataSource != null && grid.Row > -1)
		{
			// notify the data source that editing is cancelled
			IEditableObject iev = grid.Rows[grid.Row].DataSource as IEditableObject;
			// The key is claimed only when the current row's data item supports IEditableObject.
			if (iev != null)
			{
				iev.CancelEdit();
				// Repaints the current row so the values restored by CancelEdit show.
				grid.Invalidate(grid.Row, -1);
				return true;
			}
		}

		return false;
	}

	private MoveCursorEnum GetMoveArea(Keys keyCode, bool oCtrl, bool oShift, bool oAlt)
	{
		MoveCursorEnum moveArea = MoveCursorEnum.None;
		// Ctrl turns Up and Down into top and bottom, and Left and Right into home and end. In a
		// right-to-left grid, Left and Right swap. Unlisted keys give None, so the caller does not
		// move.
		switch (keyCode)
		{
			case Keys.Tab:
				moveArea = this.ProcessTabKey(oCtrl, oShift, oAlt);
				break;
			case Keys.Down:
				moveArea = oCtrl ? MoveCursorEnum.CellBottom : MoveCursorEnum.CellDown;
				break;
			case Keys.PageDown:
				moveArea = MoveCursorEnum.PageDown;
				break;
			case Keys.Up:
				moveArea = oCtrl ? MoveCursorEnum.CellTop : MoveCursorEnum.CellUp;
				break;
			case Keys.PageUp:
				moveArea = MoveCursorEnum.PageUp;
				break;
			case Keys.Right:
				moveArea = grid.IsRightToLeft ? (oCtrl ? MoveCursorEnum.CellHome : MoveCursorEnum.CellLeft) : (oCtrl ? MoveCursorEnum.CellEnd : MoveCursorEnum.CellRight);
				break;
			case Keys.Left:
				moveArea = grid.IsRightToLeft ? (oCtrl ? MoveCursorEnum.CellEnd : MoveCursorEnum.CellRight) : (oCtrl ? MoveCursorEnum.CellHome : MoveCursorEnum.CellLeft);
				break;
			case Keys.Home:
				moveArea = oCtrl ? MoveCursorEnum.CellTop : MoveCursorEnum.CellHome;
				break;
			case Keys.End:
				moveArea = oCtrl ? MoveCursorEnum.CellBottom : MoveCursorEnum.CellEnd;
				break;
			case Keys.Back:
				moveArea = MoveCursorEnum.None;
				break;
		}
		return moveArea;
	}

	private MoveCursorEnum ProcessTabKey(bool oCtrl, bool oShift, bool oAlt)
	{
		MoveCursorEnum moveArea = MoveCursorEnum.None;
		switch (this.tabKeyAction)
		{
			case KeyActionEnum.None:
				// Leaving the grid returns None, so the caller moves nothing.
				TabOutOfGrid(oCtrl, oAlt);
				break;
			case KeyActionEnum.MoveDown:
				moveArea = oShift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown;
				break;
			case KeyActionEnum.MoveAcross:
				moveArea = oShift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext;
				break;
			case KeyActionEnum.MoveAcrossOut:
				{
					// MoveAcrossOut moves from cell to cell until the first or last navigable
					// cell, then hands focus to the next control.
					bool atEdge = oShift
						? this.grid.Row == this.grid.Rows.GetFirstNavigable() && this.grid.Col == this.grid.Cols.GetFirstNavigable()
						: this.grid.Row == this.grid.Rows.GetLastNavigable() && this.grid.Col == this.grid.Cols.GetLastNavigable();
					if (atEdge)
						TabOutOfGrid(oCtrl, oAlt);
					else
						moveArea = oShift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext;
				}
				break;
		}
		return moveArea;
	}

	private void TabOutOfGrid(bool oCtrl, bool oAlt)
	{
		// let the form move the focus to the next control
		if (grid.Focused && Application.MessageLoop && !oCtrl && !oAlt && !_sendingTab)
		{
			_sendingTab = true;
			SendKeys.SendWait("{tab}");
			_sendingTab = false;
		}
	}

	private void ProcessF3(Keys keyCode, bool shift)
	{
		// F3 finds the next match, Shift+F3 the previous one
		if (keyCode == Keys.F3 &&
			grid.CurrentSearch != null)
		{
			// Cells are walked in row-major order over all rows and columns past the fixed ones,
			// with hidden ones included. From the last cell the walk wraps to the first and back
			// again.
			int startRow = grid.Row;
			int startCol = grid.Col;
			int currentRow = startRow;
			int currentCol = startCol;

			// Takes one step before the loop, so the starting cell is only the stop point and
			// never a match. Example with 1 fixed row and column in a 5×4 grid: from (2,3) the
			// walk goes to (3,1), and from (4,3) it wraps to (1,1).
			if (!shift)
			{
				if (currentCol == grid.Cols.Count - 1 && currentRow == grid.Rows.Count - 1)
				{
					currentRow = grid.Rows.Fixed;
					currentCol = grid.Cols.Fixed;
				}
				else if (currentCol == grid.Cols.Count - 1)
				{
					currentRow++;
					currentCol = grid.Cols.Fixed;
				}
				else
				{
					currentCol++;
				}
			}
			else
			{
				if (currentCol == grid.Cols.Fixed && currentRow == grid.Rows.Fixed)
				{
					currentRow = grid.Rows.Count - 1;
					currentCol = grid.Cols.Count - 1;
				}
				else if (currentCol == grid.Cols.Fixed)
				{
					currentRow--;
					currentCol = grid.Cols.Count - 1;
				}
				else
				{
					currentCol--;
				}
			}

			// Stops after a full circle back to the start; if no cell matches, the cursor stays
			// where it was.
			while (currentRow != startRow || currentCol != startCol)
			{
				// find next match
				string data = grid.GetDataDisplay(currentRow, currentCol);
				// A cell matches when the current search finds highlight ranges in its displayed
				// text.
				if (grid.GetSearchHighlightRanges(data, currentRow, currentCol).Count > 0)
				{
					// update current with new match
					grid.Row = currentRow;
					grid.Col = currentCol;
					grid.ShowCell(currentRow, currentCol);
					return;
				}

				if (!shift)
				{
					if (currentCol == grid.Cols.Count - 1 && currentRow == grid.Rows.Count - 1)
					{
						currentRow = grid.Rows.Fixed;
						currentCol = grid.Cols.Fixed;
					}
					else if (currentCol == grid.Cols.Count - 1)
					{
						currentRow++;
						currentCol = grid.Cols.Fixed;
					}
					else
					{
						currentCol++;
					}
				}
				else
				{
					if (currentCol == grid.Cols.Fixed && currentRow == grid.Rows.Fixed)
					{
						currentRow = grid.Rows.Count - 1;
						currentCol = grid.Cols.Count - 1;
					}
					else if (currentCol == grid.Cols.Fixed)
					{
						currentRow--;
						currentCol = grid.Cols.Count - 1;
					}
					else
					{
						currentCol--;
					}
				}
			}
		}
	}

	internal bool ProcessKeyPress(KeyPressEventArgs e)
	{
		if (!this.grid.HasSelection())
			return false;

		// Escape ends the auto-search and is consumed.
		if (e.KeyChar == (char)Keys.Escape)
		{
			ResetSearch();
			return true;
		}

		if (ProcessSearchChar(e.KeyChar == 0 ? '\0' : e.KeyChar))
			return true;

		// '\r' is accepted by StartEditWithChar, so Enter reaches the switch below only when
		// editing cannot start.
		if (StartEditWithChar(e.KeyChar))
			return true;
		
		if (e.KeyChar == (char)Keys.Enter)
		{
			switch (this.enterKeyAction)
			{
				case KeyActionEnum.MoveDown:
					grid.MoveSelection(MoveCursorEnum.CellDown, false);
					return true;
				case KeyActionEnum.MoveAcross:
				case KeyActionEnum.MoveAcrossOut:
					grid.MoveSelection(MoveCursorEnum.CellNext, false);
					return true;
			}	
		}
	
		return false;
	}

	internal bool StartEditWithChar(char keyChar)
	{
		// NOTE: do not process control characters here
		if (keyChar < ' ' && keyChar != '\r' && keyChar != '\n')
			return false;

		// The ideographic (full-width) space never starts or feeds an edit.
		if (keyChar == '　')
			return false;

		Control editor = grid.Editor;

		// already editing, return if no keypress
		if (editor != null)
		{
			// '\0' only reports that an editor is open; any other character goes to the editor as
			// a WM_CHAR.
			if (keyChar != '\0')
			{
				// redirect key to editor
				GridEditorTextBox et = editor as GridEditorTextBox;
				if (et != null)
					et.ProcessKeyMessage(WM_CHAR, keyChar);

				GridEditorComboBox ec = editor as GridEditorComboBox;
				if (ec != null)
					ec.ProcessKeyMessage(WM_CHAR, keyChar);

				// other controls just get the character appended to their text
				if (et == null && ec == null)
				{
					// Other editor controls get the character appended to their Text, and
					// exceptions from that are ignored.
					try { editor.Text = editor.Text + keyChar; }
					catch { }
				}
			}
			return true;
		}

		// start editing?
		if (!this.grid.AllowEditing || !this.grid.HasSelection())
			return false;

		// get current cell
		Point cellCursor = grid.RequestedScrollPosition.GetCellCursor();
		// X is the column and Y the row; a negative value means there is no current cell.
		if (cellCursor.X < 0 || cellCursor.Y < 0)
			return false;

		bool isColEditable = grid.Cols[cellCursor.X].AllowEditing;
		bool isRowEditable = grid.Rows[cellCursor.Y].AllowEditing;
		bool isColVisible  = grid.Cols[cellCursor.X].IsVisible;
		bool isRowVisible  = grid.Rows[cellCursor.Y].IsVisible;

		// Both the row and the column must allow editing and be visible.
		if (!isColEditable || !isRowEditable || !isColVisible || !isRowVisible)
			return false;

		// Clears the search so the rest of the typing goes to the editor.
		ResetSearch();

		// have the default editor start
		grid.StartEditing(cellCursor.Y, cellCursor.X, keyChar, false);

		return true;
	}

	internal void ProcessEnterKey(KeyEventArgs e)
	{
		// Return moves by enterKeyAction and Shift reverses the direction. With None it does
		// nothing, and the key is not sent to ProcessKeyDown.
		if (e.KeyCode == Keys.Return)
		{
			switch (this.enterKeyAction)
			{
				case KeyActionEnum.MoveDown:
					grid.MoveSelection(e.Shift ? MoveCursorEnum.CellUp : MoveCursorEnum.CellDown, false);
					return;
				case KeyActionEnum.MoveAcross:
				case KeyActionEnum.MoveAcrossOut:
					grid.MoveSelection(e.Shift ? MoveCursorEnum.CellPrev : MoveCursorEnum.CellNext, false);
					return;
			}
			return;
		}

		// Other keys go through the normal key-down chain, and its result is discarded.
		ProcessKeyDown(e);
	}

	internal bool HasSearchText()
	{
		return searchText.Length > 0;
	}

	internal bool ProcessSearchChar(char keyChar)
	{
		Point cellCursor = grid.RequestedScrollPosition.GetCellCursor();
		// '\0' is allowed through, while control characters 1 to 31 and mode None end the search.
		if (autoSearchMode == AutoSearchEnum.None ||
			(keyChar > 0 && keyChar < ' '))
		{
			// cancel auto-search mode
			ResetSearch();
			return false;
		}

		// if in autosearch mode, space selects. otherwise open dropdown
		if (keyChar == ' ' && !HasSearchText() && grid.AllowEditing &&
			grid.CellEditorHelper.GetComboList(cellCursor.Y, cellCursor.X) == ItemState.Cancelled)
		{
			return false;
		}

		if (!HasSearchText() && keyChar > ' ')
			ResetSearch();

		// Restarting the timer counts the delay from the most recent keystroke.
		searchTimer.Stop();
		searchTimer.Start();

		if (keyChar == (char)Keys.Back && searchText.Length > 0)
			searchText = searchText.Substring(0, searchText.Length - 1);

		// A leading space is not added to the text; spaces after the first character are.
		if (keyChar > ' ' || (keyChar == ' ' && searchText.Length > 0))
			searchText = searchText + keyChar.ToString();

		int startRow = cellCursor.Y;

		// The first character, or a "find next" ('\0'), searches from the row below the cursor so
		// the current row is not found again. Longer prefixes start at the cursor row, so it stays
		// selected if it still matches. Example: on row 3, "a" searches from row 4, and after a
		// match on row 5, "ab" searches from row 5.
		if (this.searchText.Length == 1 || keyChar == 0)
			startRow++;

		// FromTop restarts typed searches at the first non-fixed row, but '\0' still continues
		// below the cursor.
		if (autoSearchMode == AutoSearchEnum.FromTop && keyChar != 0)
			startRow = grid.Rows.Fixed;

		int index = grid.FindRow(
						this.searchText,
						startRow,
						cellCursor.X,
						false,
						false,
						true /*wrap*/,
						true /*match case*/);

		if (index >= 0)
		{
			grid.Select(index, cellCursor.X, true);
			return true;
		}

		// An unmatched space returns false, so ProcessKeyPress can use it to start editing.
		if (keyChar == ' ')
			return false;

		// start a new autosearch from scratch?
		if (keyChar > ' ' && searchText.Length > 1)
		{
			searchText = string.Empty;
			return ProcessSearchChar(keyChar);
		}

		// No match ends the search, but the key is still consumed.
		ResetSearch();
		return true;
	}

	internal void ResetSearch()
	{
		if (searchTimer.Enabled)
			searchTimer.Enabled = false;

		// The null check keeps this safe before the scroll position exists; the cursor cell is
		// repainted once the text is cleared.
		if (HasSearchText() && grid.RequestedScrollPosition != null)
		{
			searchText = string.Empty;
			Point cellCursor = grid.RequestedScrollPosition.GetCellCursor();
			grid.InvalidateCellAt(cellCursor);
		}
	}

	#region event handlers

	/// <summary>
	/// Fires after AutoSearchDelay seconds without a search keystroke and ends the search.
	/// </summary>
	internal void OnSearchTimerTick(object sender, EventArgs e)
	{
		ResetSearch();
	}

	#endregion
}
