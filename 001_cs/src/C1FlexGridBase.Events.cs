using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Linq;
using C1.Win.FlexGrid.Localization;
using Row = C1.Win.FlexGrid.Row;
using Column = C1.Win.FlexGrid.Column;
using System.Reflection.Emit;
using System.Security;

namespace C1.Win.FlexGrid
{
	#region C1FlexGridBase

	/// <summary>
	/// Provides properties and methods to define fields that are common to all C1FlexGrid controls.
	/// </summary>
	public abstract partial class C1FlexGridBase
	{
		#region events
		/// <summary>
		/// Occurs after the user freezes more rows by dragging the divider in the grid.
		/// </summary>
		[C1Description("AfterFreezeRow", "Fires after rows are frozen by dragging the frozen row divider.")]
		public event RowColEventHandler? AfterFreezeRow;

		/// <summary>
		/// Raises the <see cref="AfterFreezeRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterFreezeRow(RowColEventArgs e)
		{
			if (AfterFreezeRow != null)
				AfterFreezeRow(this, e);
		}

		/// <summary>
		/// Occurs before the user freezes more columns by dragging the divider in the grid.
		/// </summary>
		[C1Description("BeforeFreezeColumn", "Fires before columns are frozen by dragging the frozen column divider.")]
		public event RowColEventHandler? BeforeFreezeColumn;

		/// <summary>
		/// Raises the <see cref="BeforeFreezeColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeFreezeColumn(RowColEventArgs e)
		{
			if (BeforeFreezeColumn != null)
				BeforeFreezeColumn(this, e);
		}

		/// <summary>
		/// Occurs after the user freezes more columns by dragging the divider in the grid.
		/// </summary>
		[C1Description("AfterFreezeColumn", "Fires after columns are frozen by dragging the frozen column divider.")]
		public event RowColEventHandler? AfterFreezeColumn;

		/// <summary>
		/// Raises the <see cref="AfterFreezeColumn"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterFreezeColumn(RowColEventArgs e)
		{
			if (AfterFreezeColumn != null)
				AfterFreezeColumn(this, e);
		}

		/// <summary>
		/// Occurs when the mouse enters or leaves a cell.
		/// </summary>
		[C1Description("MouseHoverCell", "Fires when the mouse enters or leaves a cell.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
		public event EventHandler? MouseHoverCell;

		/// <summary>
		/// Raises the <b>MouseHoverCell</b> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use OnMouseLeaveCell and OnMouseEnterCell instead.")]
		protected internal virtual void OnMouseHoverCell(EventArgs e)
		{
			if (MouseHoverCell != null)
				MouseHoverCell(this, e);
		}

		/// <summary>
		/// Occurs when the mouse enters a cell.
		/// </summary>
		[C1Description("MouseEnterCell", "Fires when the mouse enters a cell.")]
		public event RowColEventHandler? MouseEnterCell;

		/// <summary>
		/// Raises the <b>MouseEnterCell</b> event.
		/// </summary>
		/// <param name="e">An <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseEnterCell(RowColEventArgs e)
		{
			if (MouseEnterCell != null)
				MouseEnterCell(this, e);
		}

		/// <summary>
		/// Occurs when the mouse leaves a cell.
		/// </summary>
		[C1Description("MouseLeaveCell", "Fires when the mouse leaves a cell.")]
		public event RowColEventHandler? MouseLeaveCell;

		/// <summary>
		/// Raises the <b>MouseLeaveCell</b> event.
		/// </summary>
		/// <param name="e">An <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected virtual void OnMouseLeaveCell(RowColEventArgs e)
		{
			if (MouseLeaveCell != null)
				MouseLeaveCell(this, e);
		}


		/// <summary>
		/// Occurs before the grid scrolls.
		/// </summary>
		[C1Description("BeforeScroll", "Fires before the grid scrolls.")]
		public event RangeEventHandler? BeforeScroll;

		/// <summary>
		/// Raises the <see cref="BeforeScroll"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeScroll(RangeEventArgs e)
		{
			if (BeforeScroll != null)
				BeforeScroll(this, e);
		}

		/// <summary>
		/// Occurs after the grid scrolls.
		/// </summary>
		[C1Description("AfterScroll", "Fires after the grid scrolls.")]
		public event RangeEventHandler? AfterScroll;

		/// <summary>
		/// Raises the <see cref="AfterScroll"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterScroll(RangeEventArgs e)
		{
			if (AfterScroll != null)
				AfterScroll(this, e);
		}

		/// <summary>
		/// Occurs before the vertical ScrollTip is displayed.
		/// </summary>
		[C1Description("ShowScrollTip", "Fires before the vertical ScrollTip is displayed.")]
		public event RowColToolTipEventHandler? ShowScrollTip;

		/// <summary>
		/// Raises the <see cref="ShowScrollTip"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ToolTipEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnShowScrollTip(ToolTipEventArgs e)
		{
			if (ShowScrollTip != null)
				ShowScrollTip(this, e);
		}

		/// <summary>
		/// Occurs before the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("BeforeRowColChange", "Fires before the current cell changes (Row and Col properties).")]
		public event RangeEventHandler? BeforeRowColChange;

		/// <summary>
		/// Raises the <see cref="BeforeRowColChange"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeRowColChange(RangeEventArgs e)
		{
			// Handlers are skipped while isAutoSizing is set.
			if (BeforeRowColChange != null && !isAutoSizing)
				BeforeRowColChange(this, e);
		}

		/// <summary>
		/// Occurs after the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("AfterRowColChange", "Fires after the current cell changes (Row and Col properties).")]
		public event RangeEventHandler? AfterRowColChange;

		/// <summary>
		/// Raises the <see cref="AfterRowColChange"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterRowColChange(RangeEventArgs e)
		{
			// Handlers are skipped while isAutoSizing is set.
			if (AfterRowColChange != null && !isAutoSizing)
				AfterRowColChange(this, e);
		}

		/// <summary>
		/// Occurs before the selection range changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		[C1Description("BeforeSelChange", "Fires before the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event RangeEventHandler? BeforeSelChange;

		/// <summary>
		/// Raises the <see cref="BeforeSelChange"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeSelChange(RangeEventArgs e)
		{
			// Takes a snapshot of the selection before the handlers run. Comparing it afterwards
			// shows whether a BeforeSelChange handler moved the selection itself.
			int oldc1 = Selection.c1;
			int oldc2 = Selection.c2;
			int oldr1 = Selection.r1;
			int oldr2 = Selection.r2;

			// Handlers are skipped while isAutoSizing is set. The snapshot comparison below still
			// runs, so in that case the flag is simply computed as false.
			if (BeforeSelChange != null && !isAutoSizing)
				BeforeSelChange(this, e);

			// The flag is reset on every call, so it only ever describes the most recent
			// BeforeSelChange. It becomes true if any of the four bounds differ, for example when
			// a handler changes r2 from 5 to 7.
			selChangedBeforeEvent = false;
			if (oldc1 != Selection.c1 || oldc2 != Selection.c2 || oldr1 != Selection.r1 || oldr2 != Selection.r2)
				selChangedBeforeEvent = true;
		}

		/// <summary>
		/// Occurs after the selection range changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		[C1Description("AfterSelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event RangeEventHandler? AfterSelChange;

		/// <summary>
		/// Raises the <see cref="AfterSelChange"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RangeEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterSelChange(RangeEventArgs e)
		{
			int oldc1 = Selection.c1;
			int oldc2 = Selection.c2;
			int oldr1 = Selection.r1;
			int oldr2 = Selection.r2;

			// Detail rows are updated before the handlers run, so AfterSelChange handlers already
			// see the old range collapsed and the new range expanded.
			UpdateDetailRowsForSelection(e.OldRange, e.NewRange);

			if (AfterSelChange != null && !isAutoSizing)
				AfterSelChange(this, e);

			isHovering = false;
			if (oldc1 != Selection.c1 || oldc2 != Selection.c2 || oldr1 != Selection.r1 || oldr2 != Selection.r2)
				isHovering = true;
		}

		/// <summary>
		/// Keeps row details in step with the selection. This only happens when a detail provider
		/// is set and the mode is VisibleWhenSelected. In every other mode the selection leaves
		/// Collapsed untouched.
		/// </summary>
		private void UpdateDetailRowsForSelection(CellRange old, CellRange @new)
		{
			if (detailProvider != null)
			{
				if (rowDetailsVisibility == RowDetailsVisibilityMode.VisibleWhenSelected)
				{
					// BeginUpdate and EndUpdate wrap both passes, so the collapse and the expand
					// are applied as one batch rather than as two separate visual changes.
					BeginUpdate();
					// The old range is collapsed before the new one is expanded. Rows in both
					// ranges therefore end up expanded. Reversing the two calls would collapse the
					// overlap.
					SetRangeCollapsed(old, true);
					SetRangeCollapsed(@new, false);
					EndUpdate();
				}
			}
		}

		/// <summary>
		/// Sets Collapsed on every row in the range's row span that has details, and on the parent
		/// of every detail row in that span. Rows of other types are skipped.
		/// </summary>
		private void SetRangeCollapsed(CellRange range, bool collapsed)
		{
			var rows = Rows;
			if (rows != null)
			{
				// When TopRow exceeds BottomRow the loop body never runs and nothing changes.
				for (int r = range.TopRow; r <= range.BottomRow; ++r)
				{
					// Indexes outside the scrollable rows are skipped, so fixed rows, negative
					// indexes and indexes past the end cause no exception. For example, with Fixed
					// = 1 and Count = 10, a range of rows 0 to 12 touches only rows 1 to 9.
					if (Rows.Fixed <= r && r < Rows.Count)
					{
						var currentRow = rows[r];
						if (currentRow != null)
						{
							// A DetailRow is mapped to its Parent, so selecting a detail row
							// changes the collapsed state of the row that owns it.
							var rowWithDetails = currentRow as RowWithDetails ?? (currentRow as DetailRow)?.Parent;
							if (rowWithDetails != null)
								rowWithDetails.Collapsed = collapsed;
						}
					}
				}
			}
		}

		/// <summary>
		/// Occurs after the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("RowColChange", "Fires after the current cell changes (Row and Col properties).")]
		public event EventHandler? RowColChange;

		/// <summary>
		/// Raises the <see cref="RowColChange"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnRowColChange(EventArgs e)
		{
			int oldc1 = Selection.c1;
			int oldc2 = Selection.c2;
			int oldr1 = Selection.r1;
			int oldr2 = Selection.r2;

			// Handlers are skipped while isAutoSizing is set.
			if (RowColChange != null && !isAutoSizing)
				RowColChange(this, e);

			IsAutoSizing = false;
			if (oldc1 != Selection.c1 || oldc2 != Selection.c2 || oldr1 != Selection.r1 || oldr2 != Selection.r2)
				IsAutoSizing = true;

		}

		/// <summary>
		/// Occurs after the selection changes (Row, Col, RowSel, ColSel properties).
		/// </summary>
		[C1Description("SelChange", "Fires after the selection changes (Row, Col, RowSel, ColSel properties).")]
		public event EventHandler? SelChange;

		/// <summary>
		/// Raises the <see cref="SelChange"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSelChange(EventArgs e)
		{
			// Handlers are skipped while isAutoSizing is set. The accessibility calls below run
			// either way.
			if (SelChange != null && !isAutoSizing)
				SelChange(this, e);
			accessibilityProvider?.DisplayToolTip(this.Row, Col);
            accessibilityProvider?.HideToolTip();
        }

		/// <summary>
		/// Occurs before the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("LeaveCell", "Fires before the current cell changes (Row and Col properties).")]
		public event EventHandler? LeaveCell;

		/// <summary>
		/// Raises the <see cref="LeaveCell"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnLeaveCell(EventArgs e)
		{
			// Takes a snapshot of the selection so the code can tell whether a LeaveCell handler
			// moved it.
			int oldc1 = Selection.c1;
			int oldc2 = Selection.c2;
			int oldr1 = Selection.r1;
			int oldr2 = Selection.r2;

			// Unlike the RowColChange and SelChange events, LeaveCell and EnterCell are raised
			// even while isAutoSizing is set.
			if (LeaveCell != null)
				LeaveCell(this, e);

			isResizing2 = false;
			if (oldc1 != Selection.c1 || oldc2 != Selection.c2 || oldr1 != Selection.r1 || oldr2 != Selection.r2)
				isResizing2 = true;
		}

		/// <summary>
		/// Occurs after the current cell changes (Row and Col properties).
		/// </summary>
		[C1Description("EnterCell", "Fires after the current cell changes (Row and Col properties).")]
		public event EventHandler? EnterCell;

		/// <summary>
		/// Raises the <see cref="EnterCell"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnEnterCell(EventArgs e)
		{
			// Takes a snapshot of the selection so the code can tell whether an EnterCell handler
			// moved it.
			int oldc1 = Selection.c1;
			int oldc2 = Selection.c2;
			int oldr1 = Selection.r1;
			int oldr2 = Selection.r2;

			if (EnterCell != null)
				EnterCell(this, e);

			// The flag is reset on each call and becomes true only if an EnterCell handler changed
			// any selection bound.
			enterCellChanged = false;
			if (oldc1 != Selection.c1 || oldc2 != Selection.c2 || oldr1 != Selection.r1 || oldr2 != Selection.r2)
				enterCellChanged = true;
		}

		/// <summary>
		/// Occurs after an editable cell is selected.
		/// </summary>
		[C1Description("BeforeEdit", "Fires after an editable cell is selected.")]
		public event RowColEventHandler? BeforeEdit;

		/// <summary>
		/// Raises the <see cref="BeforeEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeEdit(RowColEventArgs e)
		{
			// inBeforeEdit is true only while BeforeEdit handlers are running, so other code can
			// detect that it is being reached from inside one.
			inBeforeEdit = true;
			if (BeforeEdit != null)
				BeforeEdit(this, e);
			inBeforeEdit = false;
		}

		/// <summary>
		/// Occurs before the control enters cell edit mode.
		/// </summary>
		[C1Description("StartEdit", "Fires before the control enters edit mode.")]
		public event RowColEventHandler? StartEdit;

		/// <summary>
		/// Raises the <see cref="StartEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnStartEdit(RowColEventArgs e)
		{
			if (StartEdit != null)
				StartEdit(this, e);
		}

		/// <summary>
		/// Occurs after a cell has been edited.
		/// </summary>
		[C1Description("AfterEdit", "Fires after a cell has been edited.")]
		public event RowColEventHandler? AfterEdit;

		/// <summary>
		/// Raises the <see cref="AfterEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterEdit(RowColEventArgs e)
		{
			if (AfterEdit != null)
				AfterEdit(this, e);
		}

		/// <summary>
		/// Occurs after the control leaves cell edit mode.
		/// </summary>
		[C1Description("LeaveEdit", "Fires after the control leaves edit mode.")]
		public event RowColEventHandler? LeaveEdit;

		/// <summary>
		/// Raises the <see cref="LeaveEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnLeaveEdit(RowColEventArgs e)
		{
			// The combo list visibility is updated for the cell before LeaveEdit handlers run.
			SetComboListVisibility(e.Row, e.Col);
			if (LeaveEdit != null)
				LeaveEdit(this, e);
		}

		/// <summary>
		/// Occurs after the user clicks a cell button.
		/// </summary>
		[C1Description("CellButtonClick", "Fires after the user clicks a cell button.")]
		public event RowColEventHandler? CellButtonClick;

		/// <summary>
		/// Raises the <see cref="CellButtonClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellButtonClick(RowColEventArgs e)
		{
			if (CellButtonClick != null)
				CellButtonClick(this, e);
		}

		/// <summary>
		/// Occurs after a cell editor has been initialized by the grid, to
		/// allow additional custom initialization.
		/// </summary>
		[C1Description("SetupEditor", "Fires after a cell editor has been initialized by the grid, to allow additional custom initialization.")]
		public event RowColEventHandler? SetupEditor;

		/// <summary>
		/// Raises the <see cref="SetupEditor"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSetupEditor(RowColEventArgs e)
		{
			if (SetupEditor != null)
				SetupEditor(this, e);
		}

		/// <summary>
		/// Occurs before the control exits cell edit mode, while the editor still active.
		/// </summary>
		[C1Description("ValidateEdit", "Fires before the control exits cell edit mode, while the editor is still active.")]
		public event ValidateEditEventHandler? ValidateEdit;

		/// <summary>
		/// Raises the <see cref="ValidateEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ValidateEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnValidateEdit(ValidateEditEventArgs e)
		{
			if (showGroupHeaders && ValidateEdit != null)
				ValidateEdit(this, e);
			// When e.Cancel is set on return, LeaveEdit is not raised from here.
			if (!e.Cancel)
			{
				// Only Row and Col are carried over to the LeaveEdit arguments. Any other data a
				// handler put into e is not passed on.
				OnLeaveEdit(new RowColEventArgs(e.Row, e.Col));
			}
		}

		/// <summary>
		/// Occurs after a checkbox in a cell is checked or unchecked by the user.
		/// </summary>
		[C1Description("CellChecked", "Fires after a checkbox in a cell is checked or unchecked by the user.")]
		public event RowColEventHandler? CellChecked;

		/// <summary>
		/// Raises the <see cref="CellChecked"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellChecked(RowColEventArgs e)
		{
			if (CellChecked != null)
				CellChecked(this, e);
		}

		/// <summary>
		/// Occurs after the contents of the editor change.
		/// </summary>
		[C1Description("ChangeEdit", "Fires in edit mode, after the contents of the editor change.")]
		public event EventHandler? ChangeEdit;

		/// <summary>
		/// Raises the <see cref="ChangeEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected internal virtual void OnChangeEdit(EventArgs e)
		{
			if (ChangeEdit != null)
				ChangeEdit(this, e);
		}

		/// <summary>
		/// Occurs after the dropdown portion of a <b>ComboBox</b> or <b>DropDownControl</b> 
		/// editor opens.
		/// </summary>
		[C1Description("ComboDropDown", "Fires in edit mode, when the dropdown portion of an editor opens.")]
		public event RowColEventHandler? ComboDropDown;

		/// <summary>
		/// Raises the <see cref="ComboDropDown"/> event for the specialized editor.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnComboDropDown(RowColEventArgs e)
		{
			if (ComboDropDown != null)
				ComboDropDown(this, e);
		}

		/// <summary>
		/// Occurs after the dropdown portion of a <b>ComboBox</b> or <b>DropDownControl</b> 
		/// editor closes.
		/// </summary>
		[C1Description("ComboCloseUp", "Fires in edit mode, when the dropdown portion of an editor closes.")]
		public event RowColEventHandler? ComboCloseUp;

		/// <summary>
		/// Raises the <see cref="ComboCloseUp"/> event for the specialized editor.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnComboCloseUp(RowColEventArgs e)
		{
			if (ComboCloseUp != null)
				ComboCloseUp(this, e);
		}

		/// <summary>
		/// Raises the <see cref="GridError"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridErrorEventArgs"/> that contains the event data.</param>
		public void RaiseGridError(GridErrorEventArgs e)
		{
			// This mirrors OnGridError but does not go through it. Overrides of OnGridError are
			// not invoked when the event is raised here.
			if (GridError != null)
			{
				GridError(this, e);
			}
		}

		/// <summary>
		/// Occurs when the user has pressed a key, while editing.
		/// </summary>
		[C1Description("KeyDownEdit", "Fires in edit mode, when the user presses a key.")]
		public event KeyEditEventHandler? KeyDownEdit;

		/// <summary>
		/// Raises the <see cref="KeyDownEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnKeyDownEdit(KeyEditEventArgs e)
		{
			if (KeyDownEdit != null)
				KeyDownEdit(this, e);
		}

		/// <summary>
		/// Occurs when the user has released a key, while editing.
		/// </summary>
		[C1Description("KeyUpEdit", "Fires in edit mode, when the user releases a key.")]
		public event KeyEditEventHandler? KeyUpEdit;

		/// <summary>
		/// Raises the <see cref="KeyUpEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnKeyUpEdit(KeyEditEventArgs e)
		{
			if (KeyUpEdit != null)
				KeyUpEdit(this, e);

			// ReopenPending is cleared only after the handlers return, so KeyUpEdit handlers still
			// see the pending value. It is skipped when no cell editor exists.
			if (cellEditor != null)
				cellEditor.ReopenPending = false;
		}

		/// <summary>
		/// Occurs when the user has pressed a press character key, while editing.
		/// </summary>
		[C1Description("KeyPressEdit", "Fires in edit mode, when the user presses a character key.")]
		public event KeyPressEditEventHandler? KeyPressEdit;

		/// <summary>
		/// Raises the <see cref="KeyPressEdit"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyPressEditEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnKeyPressEdit(KeyPressEditEventArgs e)
		{
			if (KeyPressEdit != null)
				KeyPressEdit(this, e);
		}

		/// <summary>
		/// Occurs after the contents of a cell have changed.
		/// </summary>
		[C1Description("CellChanged", "Fires after the contents of a cell have changed.")]
		public event RowColEventHandler? CellChanged;

		/// <summary>
		/// Raises the <see cref="CellChanged"/> event for the specialized editor.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCellChanged(RowColEventArgs e)
		{
			// Subtotals are re-evaluated for the row only when the column is not read-only. e.Col
			// must be a valid column index for the indexer. Re-evaluation happens before handlers
			// run, so CellChanged handlers see updated totals.
			if (!Cols[e.Col].IsReadOnly)
				styleSet.Subtotals.Evaluate(e.Row);
			if (CellChanged != null)
				CellChanged(this, e);
		}

		/// <summary>
		/// Occurs after any data source change notifications of the data source.
		/// </summary>
		[C1Description("AfterDataRefresh", "Fires after any data source change notifications.")]
		public event ListChangedEventHandler? AfterDataRefresh;

		/// <summary>
		/// Raises the <see cref="AfterDataRefresh"/> event.
		/// </summary>
		/// <param name="e">A <see cref="ListChangedEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDataRefresh(ListChangedEventArgs e)
		{
			// The order matters. The list change is handled first, data-changed listeners are told
			// next, then subtotals, then layout. AfterDataRefresh handlers run last, against the
			// refreshed state.
			HandleListChanged(e);
			RaiseDataChanged(e);
			styleSet.Subtotals.OnDataRefresh(e);
			DataRefresh.RefreshLayout();

			if (AfterDataRefresh != null)
				AfterDataRefresh(this, e);
		}

		/// <summary>
		/// Occurs after the data source reports an error condition.
		/// </summary>
		[C1Description("GridError", "Fires after the data source reports an error condition.")]
		public event GridErrorEventHandler? GridError;

		/// <summary>
		/// Raises the <see cref="GridError"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GridErrorEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGridError(GridErrorEventArgs e)
		{
			if (GridError != null)
			{
				GridError(this, e);
			}
		}

		/// <summary>
		/// Occurs when the grid needs to retrieve data for an unbound cell.
		/// </summary>
		[C1Description("GetUnboundValue", "Fires when the grid needs to retrieve data for an unbound cell.")]
		public event UnboundValueEventHandler? GetUnboundValue;

		/// <summary>
		/// Raises the <see cref="GetUnboundValue"/> event.
		/// Note: use this event only to retrieve data for an unbound cell.
		/// </summary>
		/// <param name="e">An <see cref="UnboundValueEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetUnboundValue(UnboundValueEventArgs e)
		{
			// The cast throws if Subtotals is not an ExpressionBinding. A value is computed only
			// when that binding has a target.
			if (((ExpressionBinding)styleSet.Subtotals).HasTarget)
			{
				var col = Cols[e.Col];
				// Only read-only columns get their value from the subtotal expressions. Other
				// columns are left to the handlers.
				if (col.IsReadOnly)
				{
					// The expression value is looked up by column name, not by index, so columns
					// without a matching name rely on whatever the lookup returns.
					e.Value = styleSet.Subtotals.GetCellValueForUnboundColumn(e.Row, col.Name);
				}
			}
			// Handlers run after the expression value is assigned, so they can still replace
			// e.Value.
			GetUnboundValue?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs when the grid needs to store data in an unbound cell.
		/// </summary>
		[C1Description("SetUnboundValue", "Fires when the grid needs to store data in an unbound cell.")]
		public event UnboundValueEventHandler? SetUnboundValue;

		/// <summary>
		/// Raises the <see cref="SetUnboundValue"/> event.
		/// </summary>
		/// <param name="e">An <see cref="UnboundValueEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnSetUnboundValue(UnboundValueEventArgs e)
		{
			if (SetUnboundValue != null)
				SetUnboundValue(this, e);
		}

		/// <summary>
		/// Occurs after a data-binding operation has finished.
		/// </summary>
		[C1Description("DataBindingComplete", "Fires after a data-binding operation has finished.")]
		public event EventHandler? DataBindingComplete;

		/// <summary>
		/// Raises the <see cref="DataBindingComplete"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataBindingComplete(EventArgs e)
		{
			// Add-new-row bindings are reset before handlers run, so DataBindingComplete handlers
			// see the reset state.
			AddNewRowManager.ResetBindings();
			if (DataBindingComplete != null)
				DataBindingComplete(this, e);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="DataSource"/> property changes.
		/// </summary>
		[C1Description("DataSourceChanged", "Fires when the value of the DataSource property changes.")]
		public event EventHandler? DataSourceChanged;


		/// <summary>
		/// Occurs when the value of the <see cref="DataSource"/> property changes.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			((ExpressionBinding)styleSet.Subtotals).TryUpdateDataSource();
			// TryUpdateDataSource on the subtotal binding has already run, so handlers observe
			// subtotals updated for the new source.
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="DataMember"/> property changes.
		/// </summary>
		[C1Description("DataMemberChanged", "Fires when the value of the DataMember property changes.")]
		public event EventHandler? DataMemberChanged;

		/// <summary>
		/// Raises the <see cref="DataMemberChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnDataMemberChanged(EventArgs e)
		{
			// The subtotal binding is updated for the new DataMember before handlers run.
			styleSet.Subtotals.TryUpdateDataMember();
			if (DataMemberChanged != null)
				DataMemberChanged(this, e);
		}


		/// <summary>
		/// Generated before a node row is collapsed or expanded.
		/// </summary>
		[C1Description("BeforeCollapse", "Fires before a node row is collapsed or expanded.")]
		public event RowColEventHandler? BeforeCollapse;

		/// <summary>
		/// Raises the <see cref="BeforeCollapse"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeCollapse(RowColEventArgs e)
		{
			if (BeforeCollapse != null)
				BeforeCollapse(this, e);
		}

		/// <summary>
		/// Occurs after a node row is collapsed or expanded.
		/// </summary>
		[C1Description("AfterCollapse", "Fires after a node row is collapsed or expanded.")]
		public event RowColEventHandler? AfterCollapse;

		/// <summary>
		/// Raises the <see cref="AfterCollapse"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterCollapse(RowColEventArgs e)
		{
			if (AfterCollapse != null)
				AfterCollapse(this, e);
		}

		/// <summary>
		/// Occurs before the grid draws a cell, when the <see cref="DrawMode"/> property 
		/// is set to <b>OwnerDraw</b>.
		/// </summary>
		[C1Description("OwnerDrawCell", "Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.")]
		public event OwnerDrawCellEventHandler? OwnerDrawCell;

		/// <summary>
		/// Raises the <see cref="OwnerDrawCell"/> event.
		/// </summary>
		/// <param name="e">An <see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			if (OwnerDrawCell != null)
				OwnerDrawCell(this, e);
		}

		/// <summary>
		/// This method call <see cref="OnOwnerDrawCell(C1.Win.FlexGrid.OwnerDrawCellEventArgs)"/>. Crafted to use in nested classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RiseOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			// Calls go through the virtual OnOwnerDrawCell, so overrides in derived grids still
			// apply when nested classes raise the event.
			OnOwnerDrawCell(e);
		}

		/// <summary>
		/// Occurs before the grid draws a tree outline button, when the <see cref="DrawMode"/> property 
		/// is set to <b>OwnerDraw</b>.
		/// </summary>
		[C1Description("OwnerDrawOutlineButton", "Fires before the grid draws a tree outline button, when the DrawMode property is set to OwnerDraw.")]
		public event EventHandler<OwnerDrawOutlineButtonEventArgs>? OwnerDrawOutlineButton;

		/// <summary>
		/// Raises the <see cref="OwnerDrawOutlineButton"/> event.
		/// </summary>
		/// <param name="e">An <see cref="OwnerDrawOutlineButtonEventArgs"/> that contains the event data.</param>
		protected virtual void OnOwnerDrawOutlineButton(OwnerDrawOutlineButtonEventArgs e)
		{
			OwnerDrawOutlineButton?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs while the control is being printed to provide control over page breaks.
		/// </summary>
		[C1Description("BeforePageBreak", "Fires while the control is being printed to provide control over page breaks.")]
		public event RowColEventHandler? BeforePageBreak;

		/// <summary>
		/// Raises the <see cref="BeforePageBreak"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforePageBreak(RowColEventArgs e)
		{
			if (BeforePageBreak != null)
				BeforePageBreak(this, e);
		}

		/// <summary>
		/// Occurs before the grid starts printing.
		/// </summary>
		[C1Description("BeginPrint", "Fires before the grid starts printing.")]
		public event PrintEventHandler? BeginPrint;

		/// <summary>
		/// Raises the <see cref="BeginPrint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrintEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeginPrint(PrintEventArgs e)
		{
			if (BeginPrint != null)
				BeginPrint(this, e);
		}

		/// <summary>
		/// Occurs after the grid finishes printing.
		/// </summary>
		[C1Description("EndPrint", "Fires after the grid finishes printing.")]
		public event PrintEventHandler? EndPrint;

		/// <summary>
		/// Raises the <see cref="EndPrint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrintEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnEndPrint(PrintEventArgs e)
		{
			if (EndPrint != null)
				EndPrint(this, e);
		}

		/// <summary>
		/// Occurs after the grid finishes printing a page.
		/// </summary>
		[C1Description("PrintPage", "Fires after the grid finishes printing a page.")]
		public event PrintPageEventHandler? PrintPage;

		/// <summary>
		/// Raises the <see cref="PrintPage"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrintPageEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnPrintPage(PrintPageEventArgs e)
		{
			if (PrintPage != null)
				PrintPage(this, e);
		}

		/// <summary>
		/// Occurs before the grid starts an automatic OLE drag operation.
		/// </summary>
		[C1Description("StartDrag", "Fires before the grid starts an automatic OLE drag operation.")]
		public event DragEventHandler? StartDrag;

		/// <summary>
		/// Raises the <see cref="StartDrag"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnStartDrag(DragEventArgs e)
		{
			if (StartDrag != null)
				StartDrag(this, e);
		}

		/// <summary>
		/// Occurs before a new row is added by the user.
		/// </summary>
		[C1Description("BeforeAddRow", "Fires before a new row is added by the user.")]
		public event RowColEventHandler? BeforeAddRow;

		/// <summary>
		/// Raises the <see cref="BeforeAddRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeAddRow(RowColEventArgs e)
		{
			if (BeforeAddRow != null)
				BeforeAddRow(this, e);
		}

		/// <summary>
		/// Occurs after a new row is added by the user.
		/// </summary>
		[C1Description("AfterAddRow", "Fires after a new row is added by the user.")]
		public event RowColEventHandler? AfterAddRow;

		/// <summary>
		/// Raises the <see cref="AfterAddRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterAddRow(RowColEventArgs e)
		{
			if (AfterAddRow != null)
				AfterAddRow(this, e);
		}

		/// <summary>
		/// Occurs when the user moves the cursor off the new row without making any changes.
		/// </summary>
		[C1Description("CancelAddRow", "Fires when the cursor leaves the new row without making any changes to it.")]
		public event RowColEventHandler? CancelAddRow;

		/// <summary>
		/// Raises the <see cref="CancelAddRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnCancelAddRow(RowColEventArgs e)
		{
			if (CancelAddRow != null)
				CancelAddRow(this, e);
		}

		/// <summary>
		/// Occurs before a row is deleted by the user.
		/// </summary>
		[C1Description("BeforeDeleteRow", "Fires before a row is deleted by the user.")]
		public event RowColEventHandler? BeforeDeleteRow;

		/// <summary>
		/// Raises the <see cref="BeforeDeleteRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnBeforeDeleteRow(RowColEventArgs e)
		{
			if (BeforeDeleteRow != null)
				BeforeDeleteRow(this, e);
		}

		/// <summary>
		/// Occurs after one or more rows are deleted by the user.
		/// </summary>
		[C1Description("AfterDeleteRow", "Fires after one or more rows are deleted by the user.")]
		public event RowColEventHandler? AfterDeleteRow;

		/// <summary>
		/// Raises the <see cref="AfterDeleteRow"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RowColEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnAfterDeleteRow(RowColEventArgs e)
		{
			if (AfterDeleteRow != null)
				AfterDeleteRow(this, e);
		}

		/// <summary>
		/// Occurs when ShowErrors is set to True and the control needs to display error information for a cell.
		/// </summary>
		[C1Description("GetCellErrorInfo", "Fires when ShowErrors is true and the control needs error information for a cell.")]
		public event GetErrorInfoEventHandler? GetCellErrorInfo;

		/// <summary>
		/// Raises the <see cref="GetCellErrorInfo"/> event.
		/// </summary>
		/// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetCellErrorInfo(GetErrorInfoEventArgs e)
		{
			if (GetCellErrorInfo != null)
				GetCellErrorInfo(this, e);
		}

		/// <summary>
		/// Occurs when ShowErrors is set to True and the control needs to display error information for a row.
		/// </summary>
		[C1Description("GetRowErrorInfo", "Fires when ShowErrors is true and the control needs error information for a row.")]
		public event GetErrorInfoEventHandler? GetRowErrorInfo;

		/// <summary>
		/// Raises the <b>GetRowErrorInfo</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetRowErrorInfo(GetErrorInfoEventArgs e)
		{
			if (GetRowErrorInfo != null)
				GetRowErrorInfo(this, e);
		}

		/// <summary>
		/// Occurs when ShowErrors is set to True and the editor validation failed.
		/// </summary>
		[C1Description("GetEditorErrorInfo", "Fires when ShowErrors is set to true and the editor validation failed.")]
		public event EventHandler<GetErrorInfoEventArgs>? GetEditorErrorInfo;

		/// <summary>
		/// Raises the <b>GetEditorErrorInfo</b> event.
		/// </summary>
		/// <param name="e">A <see cref="GetErrorInfoEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnGetEditorErrorInfo(GetErrorInfoEventArgs e)
		{
			GetEditorErrorInfo?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs when Subtotal is called on the grid and before a subtotal row is added to the grid.
		/// </summary>
		[C1Description("BeforeSubtotal", "Fires before a subtotal row is added to the grid.")]
		public event SubtotalEventHandler? BeforeSubtotal;

		/// <summary>
		/// Raises the <see cref="BeforeSubtotal"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
		protected internal void OnBeforeSubtotal(SubtotalEventArgs e)
		{
			if (BeforeSubtotal != null)
				BeforeSubtotal(this, e);
		}

		/// <summary>
		/// Occurs when Subtotal is called on the grid and after a subtotal row has been added to the grid.
		/// </summary>
		[C1Description("AfterSubtotal", "Fires after a subtotal row has been added to the grid.")]
		public event SubtotalEventHandler? AfterSubtotal;

		/// <summary>
		/// Raises the <see cref="AfterSubtotal"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SubtotalEventArgs"/> that contains the event data.</param>
		protected internal void OnAfterSubtotal(SubtotalEventArgs e)
		{
			if (AfterSubtotal != null)
				AfterSubtotal(this, e);
		}

		/// <summary>
		/// Fires before creating value editor of condition filter.
		/// </summary>
		[C1Description("CustomizeFilterEditor", "Fires before creating value editor of condition filter.")]
		public event CustomizeFilterEditorEventHandler? CustomizeFilterEditor;
		/// <summary>
		/// Raises CustomizeFilterEditor event.
		/// </summary>
		protected virtual void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
		{
			CustomizeFilterEditor?.Invoke(this, e);
		}
		/// <summary>
		/// Raises OnCustomizeFilterEditor. Used to share event invocation between FilterCondition and FlexGrid
		/// </summary>
		internal void RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
		{
			// Calls go through the virtual method, so derived overrides apply whether the request
			// comes from the grid or from a filter condition.
			OnCustomizeFilterEditor(e);
		}

		/// <summary>
		/// Fires before the column filters are applied to the grid.
		/// </summary>
		[C1Description("BeforeFilter", "Fires before the column filters are applied to the grid.")]
		public event CancelEventHandler? BeforeFilter;
		/// <summary>
		/// Raises BeforeFilter event.
		/// </summary>
		protected virtual void OnBeforeFilter(CancelEventArgs e)
		{
			BeforeFilter?.Invoke(this, e);
		}


		/// <summary>
		/// Fires after the column filters have been applied to the grid.
		/// </summary>
		[C1Description("AfterFilter", "Fires after the column filters have been applied to the grid.")]
		public event EventHandler? AfterFilter;
		/// <summary>
		/// Raises AfterFilter event.
		/// </summary>
		protected virtual void OnAfterFilter(EventArgs e)
		{
			// Subtotals are refreshed before handlers run, so AfterFilter handlers read totals
			// that match the filtered rows.
			styleSet.Subtotals.Refresh();
			AfterFilter?.Invoke(this, e);
		}

		/// <summary>
		/// Fires before the search operation.
		/// </summary>
		[C1Description("SearchApplying", "Fires before the search operation.")]
		public event EventHandler<SearchApplyingEventArgs>? SearchApplying;
		/// <summary>
		/// Raises SearchApplying event.
		/// </summary>
		protected virtual void OnSearchApplying(SearchApplyingEventArgs e)
		{
			SearchApplying?.Invoke(this, e);
		}

		/// <summary>
		/// Fires after the search operation.
		/// </summary>
		[C1Description("SearchApplied", "Fires after the search operation.")]
		public event EventHandler<SearchAppliedEventArgs>? SearchApplied;
		/// <summary>
		/// Raises SearchApplied event.
		/// </summary>
		protected virtual void OnSearchApplied(SearchAppliedEventArgs e)
		{
			SearchApplied?.Invoke(this, e);
		}

		/// <summary>
		/// Fires before the column context menu opens.
		/// </summary>
		[C1Description("ColumnContextMenuOpening", "Fires before the column context menu opens.")]
		public event EventHandler<ColumnContextMenuOpeningEventArgs>? ColumnContextMenuOpening;
		/// <summary>
		/// Raises ColumnContextMenuOpening event.
		/// </summary>
		protected virtual void OnColumnContextMenuOpening(ColumnContextMenuOpeningEventArgs e)
		{
			ColumnContextMenuOpening?.Invoke(this, e);
		}

		/// <summary>
		/// Fires after the column context menu opens.
		/// </summary>
		[C1Description("ColumnContextMenuOpened", "Fires after the column context menu opens.")]
		public event EventHandler<ColumnContextMenuOpenedEventArgs>? ColumnContextMenuOpened;
		/// <summary>
		/// Raises ColumnContextMenuOpened event.
		/// </summary>
		protected virtual void OnColumnContextMenuOpened(ColumnContextMenuOpenedEventArgs e)
		{
			ColumnContextMenuOpened?.Invoke(this, e);
		}

		/// <summary>
		/// Fires before the column picker window opens.
		/// </summary>
		[C1Description("ColumnPickerShowing", "Fires before the column picker window opens.")]
		public event EventHandler<ColumnPickerShowingArgs>? ColumnPickerShowing;
		/// <summary>
		/// Raises ColumnPickerShowing event.
		/// </summary>
		protected virtual void OnColumnPickerShowing(ColumnPickerShowingArgs e)
		{
			ColumnPickerShowing?.Invoke(this, e);
		}

		/// <summary>
		/// Fires after the column picker window opens.
		/// </summary>
		[C1Description("ColumnPickerShown", "Fires after the column picker window opens.")]
		public event EventHandler<ColumnPickerShownArgs>? ColumnPickerShown;
		/// <summary>
		/// Raises ColumnPickerShown event.
		/// </summary>
		protected virtual void OnColumnPickerShown(ColumnPickerShownArgs e)
		{
			ColumnPickerShown?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs, in edit mode, when the editor applies format.
		/// </summary>
		[C1Description("EditorFormatApplying", "Fires in edit mode, when the editor applies format.")]
		public event EventHandler<CancelEventArgs>? EditorFormatApplying;
		/// <summary>
		/// Fires when editor format apply.
		/// </summary>
		internal virtual void RaiseEditorFormatApplying(CancelEventArgs e)
		{
			EditorFormatApplying?.Invoke(this, e);
		}

		#endregion

		/// <summary>
		/// Occurs before the scrollbar annotations are updated.
		/// </summary>
		[C1Description("ScrollBarAnnotationsUpdating", "Fires before the scrollbar annotations are updated.")]
		public event EventHandler<ScrollBarAnnotationsUpdatingArgs>? ScrollBarAnnotationsUpdating;
		/// <summary>
		/// Raise ScrollBarAnnotationsUpdating event.
		/// </summary>
		protected virtual void OnScrollBarAnnotationsUpdating(ScrollBarAnnotationsUpdatingArgs e)
		{
			ScrollBarAnnotationsUpdating?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs after the scrollbar annotations are updated.
		/// </summary>
		[C1Description("ScrollBarAnnotationsUpdated", "Fires after the scrollbar annotations are updated.")]
		public event EventHandler<ScrollBarAnnotationsUpdatedArgs>? ScrollBarAnnotationsUpdated;
        /// <summary>
        /// Publishes the current themed scroll bar annotations through ScrollBarAnnotationsUpdated.
        /// Args.Annotations holds whatever ThemeScrollBars.Annotations holds at the moment of the
        /// call.
        /// </summary>
        private protected virtual void ApplyScrollBarAnnotations()
        {
            ScrollBarAnnotationsUpdatedArgs args = new ScrollBarAnnotationsUpdatedArgs()
            {
                Annotations = ThemeScrollBars.Annotations
            };
            OnScrollBarAnnotationsUpdated(args);
        }
        /// <summary>
        /// Raise ScrollBarAnnotationsUpdated event.
        /// </summary>
        protected virtual void OnScrollBarAnnotationsUpdated(ScrollBarAnnotationsUpdatedArgs e)
		{
			ScrollBarAnnotationsUpdated?.Invoke(this, e);
		}

		/// <summary>
		/// Reacts to property changes on the scroll bar annotation settings. The property is
		/// identified by the string name carried in PropertyChangedEventArgs.
		/// </summary>
		private void OnScrollBarInfoPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// Only a change to "Enabled" switches themed scroll bars on or off. Any other property
			// name skips the Use and Tree changes below.
			bool fireScrollBarAnnotationsUpdated = e.PropertyName == "Enabled";  
			// Enabling annotations turns themed scroll bars on if they are not already in use.
			if (fireScrollBarAnnotationsUpdated && ScrollBarAnnotationsInfo.Enabled && !ThemeScrollBars.Use)
			{
				ThemeScrollBars.Use = true;
			}
			else if (fireScrollBarAnnotationsUpdated && !ScrollBarAnnotationsInfo.Enabled && CustomPaintState == null)
			{
				// Disabling annotations turns themed scroll bars off only when CustomPaintState is
				// null. The scroll size is then recalculated for the plain scroll bars.
				ThemeScrollBars.Use = false;
				UpdateScrollSize(true);
			}
			if (fireScrollBarAnnotationsUpdated && ScrollBarAnnotationsInfo.Enabled)
			{
				// Whenever annotations are enabled, the tree column is reset to -1 and Transposed
				// is cleared, even if themed scroll bars were already in use.
				Tree.Column = -1;
				Transposed = false;
			}
			// Annotation refreshes are chosen per property. Errors are refreshed on Enabled or
			// ShowErrors, and highlights on Enabled or ShowHighlightedRows.
			bool fireScrollambarThemedStateUseUpdate = e.PropertyName == nameof(ShowErrors);
			bool fireScrollambarHighligthedRowUpdated = e.PropertyName == "ShowHighlightedRows";
			bool updateErrors = fireScrollBarAnnotationsUpdated | fireScrollambarThemedStateUseUpdate;
			bool updateHighlights = fireScrollBarAnnotationsUpdated | fireScrollambarHighligthedRowUpdated;
			// This is called for every property change. For an unrelated property both arguments
			// are false.
			UpdateScrollBarAnnotations(updateErrors, updateHighlights);
		}
	}

	#endregion
}
