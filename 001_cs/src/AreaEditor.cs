#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using System.Reflection;
using C1.Win.FlexGrid.Util.BaseControls;
using System.Runtime.InteropServices;
using IEmbeddedEditor = C1.Win.IEmbeddedEditor;
using Win32 = C1.Util.Win.Win32;

#endregion

/// <summary>
/// CellEditController manages in-place editing of grid cells.
/// </summary>
internal partial class CellEditController : IDisposable
{
    private bool disposed = false;
    internal C1FlexGridBase Grid;                // grid
    private int _r;                     // row we're editing
    private int _c;                     // col we're editing
    internal RowColEventArgs CellEventArgs;               // passed to external event

    internal ItemState EditorKindCurrent = ItemState.Idle;     // which editor we're about to create
    internal bool SkipKeyFinish = false;                  // flag: finish editing on key up instead of key down

    internal EditFlags EditOptions;           // edit flags

    internal GridEditorTextBox TextEditor;           // default grid textbox editor
    internal GridEditorComboBox ComboEditor;          // default grid combo editor
    internal GridEditorDatePicker DateEditor;        // default grid date time editor
    internal GridEditorNumericTextBox NumericEditor;    // default grid numeric text box editor

    internal Control EditorControl;              // active editor
    internal bool ReopenPending = false;              // flag: editing stayed open after failed validation
    internal bool KeyHandled = false;             // flag: the key that finished editing was handled
    internal bool FinishingEdit = false;              // flag: editing is being finished from the keyboard
    private System.Windows.Forms.ImeMode _imm;

    internal IEmbeddedEditor EmbeddedEditor = null;

    /// <summary>
    /// Creates an editor for the specified C1FlexGrid.
    /// </summary>
    /// <param name="g">C1FlexGrid to edit.</param>
    internal CellEditController(C1FlexGridBase g)
    {
        Grid = g;
        EditOptions = EditFlags.All;
    }

    ~CellEditController()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposed) return;
        
        if (disposing)
        {
            if (TextEditor != null) TextEditor.Dispose();
            if (ComboEditor != null) ComboEditor.Dispose();
            if (DateEditor != null) DateEditor.Dispose();
            if (NumericEditor != null) NumericEditor.Dispose();
        }

        disposed = true;
    }

    #region Public Properties

    /// <summary>
    /// Gets an active editor control.
    /// </summary>
    internal Control CurrentEditor
    {
        get { return EditorControl; }
        set { if (value != EditorControl) EditorControl = value; }
    }

    /// <summary>
    /// Gets which row is being edited.
    /// </summary>
    internal int EditRow
    {
        get { return _r; }
    }
    /// <summary>
    /// Gets which column is being edited.
    /// </summary>
    internal int EditCol
    {
        get { return _c; }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Starts editing at the specified position.
    /// </summary>
    /// <param name="row">Cell row index to edit.</param>
    /// <param name="col">Cell column index to edit.</param>
    /// <param name="charterCode">Character to provide to the control to use during editing.</param>
    /// <param name="forceEdit">Indicates whether to edit read only cells.</param>
    /// <param name="pt">A <see cref="System.Drawing.Point">Point</see> structure that represents the location of the mouse click.</param>
    /// <param name="firstCall">Indicates whether the editor has just been initializing.</param>
    /// <returns>true if editing began; otherwise, false.</returns>
    internal bool TryBeginEdit( int row, int col, char charterCode, bool forceEdit, Point pt, bool firstCall)
    {
        KeyHandled = false;

        if (EditorControl != null)
            return false;

        _r = row; _c = col;
        CellEventArgs = new RowColEventArgs(_r, _c);

        bool bAllowEditing = Grid.IsCellEditable(_r, _c); 

        if (!forceEdit && !bAllowEditing)
        {
            EditorControl = null;
            EmbeddedEditor = null;
            return false;
        }

        EditorKindCurrent = GetEditorKind(_r, _c);

        // if user clicked outside the button, don't edit
        if (charterCode == '\0' && !firstCall && EditorKindCurrent != ItemState.Cancelled)
        {               
            Rectangle rcArea = Grid.GetCellRectDisplay(row, col);
            rcArea = GetButtonRect(rcArea); // only the button
            
            if(!rcArea.Contains(pt))
                return false;
        }
        if (Grid.Cols[_c].GetVisibility() == 0)
            Grid.Invalidate(_r, _c);

        if (EditorKindCurrent != ItemState.Cancelled)
        {
            CellRange sel = Grid.Selection;
            if (!sel.Contains(_r, _c))
            {
                C1FlexGrid g1 = Grid as C1FlexGrid;
                if (g1 != null)
                {
                    if (!g1.GetMergedRange(_r, _c, false).IsInside(Grid.Selection))
                        Grid.Select(_r, _c, false);
                }
                else
                    Grid.Select(_r, _c, false);
            }
        }

        if (!Grid.IsCellValid(_r, _c))
            return false;

        if (EditorControl == null)
            EditorControl = CreateEditor(_r, _c);

        if (EditorControl == null)
        {
            if (!Grid.AddNewRowManager.BeginEdit(_r, _c))
            {
                EditorControl = null;
                return false;
            }

            try
            {
                // custom editing
                if (InitializeAndShowCustomEditor(charterCode, pt, firstCall))
                {
                    Grid.AddNewRowManager.EndEdit(_r, _c);
                    return true;
                }
            }
            catch
            {
                if (!Grid.IsCellValid(_r, _c))
                    return false;

                throw;
            }
        }

        if (EditorKindCurrent != ItemState.Saved)
            Grid.ShowCell(_r, _c);

        if (EditorControl == null && !InitiateEditorControl())
            return false;

        // the ShowingEditor handler may change the combo lists
        string comboList = Grid.ComboList;
        string colComboList = Grid.Cols[col].ComboList;
        string rowComboList = Grid.Rows[row].ComboList;

        Grid.OnShowingEditor(CellEventArgs);
        if (CellEventArgs.Cancel || EditorControl == null)
        {
            EditorControl = null;
            return false;
        }

        if (EditorControl is GridEditorTextBox && (comboList != Grid.ComboList|| colComboList != Grid.Cols[col].ComboList || rowComboList!=Grid.Rows[row].ComboList))
        {
            EditorKindCurrent = GetEditorKind(_r, _c);
            InitiateEditorControl();
        }

        InitializeAndShowEditor(charterCode, pt, firstCall);
        return (EditorControl != null);
    }

    /// <summary>
    /// Finalizes editing and passes the contents of the editor control.
    /// </summary>
    /// <param name="accept">true to discard the editor control's contents; false to update the grid with them.</param>
    /// <returns>true if editing is terminated; false otherwise.</returns>
    internal bool EndEdit(bool accept)
    {
        if (Grid==null || Grid.IsDisposed || Grid.AddNewRowManager == null || Grid.DataStore == null)
            return true;

        if (Grid.AddNewRowManager.AllowFinish)
            return true;

        ReopenPending = false;

        if (EditorControl == null)
            return true;

        if (Grid.DataStore.IsReadOnly(_r, _c))
            accept = true;

        if (!accept)
        {
            bool isValueValid = EmbeddedEditor != null ? EmbeddedEditor.IsValueValid() : true;

            // be sure the changed data has been validated!
            if (Grid.GetDataValidationResult(_r, _c, isValueValid))
            {
                // refresh editor
                Grid.ShowCell(_r, _c);
                ReopenPending = true;
                return false;
            }
        }

        if (EditorControl == null)
            return true;

        object dataEdit = null;
        if (EmbeddedEditor == null)
        {
            // if we don't have a way of getting the data, don't save it!
            accept = true;
        }
        else
        {
            dataEdit = EmbeddedEditor.GetValue();
        }

        HandleEditing(false);

        if (EditorControl != null)
        {
            EditorControl.Capture = false;

            // no need to explicitly set the focus if we have it
            if (EditorControl.ContainsFocus)
            {
                Grid.Focus();

                if (EditorControl is DateTimePicker || EditorControl is NumericUpDown)
                    dataEdit = EmbeddedEditor.GetValue();
            }
        }

        // the editor kept the focus, so stay in edit mode
        if (EditorControl != null && EditorControl.ContainsFocus)
        {
            HandleEditing(true);
            return false;
        }

        if (EditorControl != null)
        {
            EditorControl.Visible = false;
            EditorControl.ImeMode = _imm;
        }

        EditorControl = null;
        EmbeddedEditor = null;

        // Here's where we set the new cell,col value.
        if (!accept && Grid.SetDataEdit(_r, _c, dataEdit, true))
        {
            Grid.AddNewRowManager.EndEdit(_r, _c);

            Grid.OnAfterEdit(CellEventArgs);
        }
        else
        {
            Grid.OnLeaveEdit(CellEventArgs);
        }

        if (Grid.DataStore == null)
            return false;

        Grid.AddNewRowManager.CancelEdit(accept);

        if (!Grid.Focused && Grid.DataStore.IsBoundToList())
            Grid.DataStore.DataSource.Refresh();

        return true;
    }

    /// <summary>
    /// Starts editing the current cell if the grid allows editing and has the focus.
    /// </summary>
    /// <returns>true if editing began; otherwise, false.</returns>
    internal bool TryEditSelectedCell()
    {
        if (!Grid.AllowEditing || !Grid.Focused || !Grid.Selection.IsValid || Grid.IsCellFixed(Grid.Row, Grid.Col) || Grid.HasEditFlag(EditFlags.EditOnRequest))
            return false;

		switch (Grid.CellBuffer)
		{ 
			case FieldKind.Decimal:
			case FieldKind.Percent:
			case FieldKind.Date:
			case FieldKind.Time:
			case FieldKind.Enumeration:
				return false;
            default:
                {
                    int row = Grid.Row;
                    int col = Grid.Col;

                    if (!Grid.IsCellEditable(row, col))
                        return false;

                    if (Grid.Rows[row].IsNew)
                        return false;

                    if (Grid.Rows[row].IsNode)
                        return false;

                    switch (GetEditorKind(row, col))
                    {
                        case ItemState.Loading:
                        case ItemState.Loaded:
                        case ItemState.Editing:
                        case ItemState.Failed:
                            return TryBeginEdit(row, col, '\r', true, Point.Empty, false);
                        case ItemState.Saving:
                        case ItemState.Queued:
                        case ItemState.Paused:
                            return TryBeginEdit(row, col, ' ', true, Point.Empty, false);
                        default:
                            return false;
                    }
                }
		}
    }

    /// <summary>
    /// Control that is being used to edit a cell at the specified row and column indexes.
    /// </summary>
    /// <param name="row">Cell row index to retrieve a control for.</param>
    /// <param name="col">Cell column index to retrieve a control for.</param>
    /// <returns>The control used. If null, then no control specified for editing.</returns>
    internal Control CreateEditor(int row, int col)
    {
        return Grid.DataStore.GetEditor(row, col);
    }

    /// <summary>
    /// Returns the kind of editor that should be created for the cell.
    /// </summary>
    internal ItemState GetEditorKind(int row, int col)
    {
        // check for a user-defined editor
        Control ctl = CreateEditor(row, col);
        if (ctl != null)
        {
            EditorAdapter comboList = new EditorAdapter(ctl);
            UITypeEditorEditStyle style = comboList.C1EditorGetStyle();

            switch (style)
            {
                case UITypeEditorEditStyle.Modal:
                    return ItemState.Saved;

                case UITypeEditorEditStyle.DropDown:
                    return ItemState.Saving;
            }
            
            return ItemState.Loading;
        }

        // boolean handling
        if (Grid.GetCellCheck(row, col) != CheckEnum.None)
        {
			return ItemState.Cancelled;
        }

		// control overrides anything else

		String s = Grid.DataStore.GetControlType(row, col);
        if (s != null && s.Length > 0)
        {
            if (s == "...")
                return ItemState.Saved;

            if (s == "|...")
                return ItemState.Failed;
            return ItemState.Saving;
        }


		// have it so if there's a combolist in the grid, cell, or column, use combo style
		if (Grid.DataStore.GetComboList(row, col) != null)
		{
			return ItemState.Saving;
		}

		// is this an enumerated type?
		Type tType = Grid.DataStore.GetDataType(row, col);
        if (tType != null && tType.IsEnum)
			return ItemState.Saving;

        // ok, specifics done, now use defaults.
        string s1 = Grid.DataStore.GetMask(row, col);
        if (string.IsNullOrEmpty(s1))
            s1 = Grid.EditMask;

        if (Types.IsNumeric(tType) && Grid.HasEditFlag(EditFlags.UseNumericEditor))
        {
            // a bound column decides whether nulls are allowed
            System.Data.DataColumn dataColumn = Grid.Cols[col].GetDataColumn();
			if (dataColumn != null)
			{
				if (!dataColumn.AllowDBNull)
					return ItemState.Loaded;
				return ItemState.Editing;
			}
			if (Nullable.GetUnderlyingType(tType) != null)
				return ItemState.Editing;
			else
				return ItemState.Loaded;
        }

		if (string.IsNullOrEmpty(s1))
		{
			if (tType == typeof(DateTime))
			{
				Column col1 = Grid.Cols[col];
				System.Data.DataColumn datacol = col1.GetDataColumn();
				if (Grid.DataStore.IsBoundToList() || !col1.AllowNull)
				{
					if (datacol == null || !datacol.AllowDBNull)
						return ItemState.Queued;
				}
				return ItemState.Paused;
			}

			if (tType == typeof(Nullable<DateTime>))
				return ItemState.Paused;
		}
		
		if (tType == typeof(bool) && !string.IsNullOrEmpty(Grid.DataStore.GetFormat(row, col)))
			return ItemState.Completed;

		else
			return ItemState.Loading;
    }

    /// <summary>
    /// Returns the bounds of the drop-down button within a cell, one vertical scroll bar wide.
    /// </summary>
    /// <param name="rc">Primary cell rectangle.</param>
    /// <param name="s">Cell style.</param>
    /// <returns>Button rectangle, or an empty rectangle if there's not enough space.</returns>
    internal Rectangle GetButtonRectWithStyle(Rectangle rc, Style s)
    {
        rc = s.GetBounds(rc);
        int buttonWidth = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;

        // if there's not enough space, don't show it.
        if (rc.Width < buttonWidth || rc.Height < 5)
            return Rectangle.Empty;

        if(!Grid.IsRightToLeft)
            rc.X = rc.Right - buttonWidth;

        rc.Width = buttonWidth;
        return rc;
    }

    /// <summary>
    /// Returns the bounds of the drop-down button within a cell using the normal style.
    /// </summary>
    /// <param name="rc">Cell rectangle.</param>
    /// <returns>Button rectangle.</returns>
    internal Rectangle GetButtonRect(Rectangle rc)
    {
        return GetButtonRectWithStyle(rc, Grid.Styles.Normal.InnerStyle);
    }

    private Rectangle GetDropRect(int row, int col)
    {
        return GetButtonRect(Grid.GetCellRectDisplay(row, col));
    }

    /// <summary>
    /// Updates the editor, if in edit mode, with current bounds.
    /// </summary>
    internal void UpdateEditorBounds()
    {
        if (EmbeddedEditor != null)
        {
			if (Grid.DataStore.IsReadOnly(_r, _c))
				Grid.FinishEditing(true);
			else
			{
				Rectangle r = Grid.GetCellRectEditor(_r, _c);
				EmbeddedEditor.UpdateBounds(r);
			}
        }
    }
    #endregion

    #region Private Methods
    private bool InitializeAndShowCustomEditor(char charterCode, Point ptMouse, bool firstCall)
    {
        switch (EditorKindCurrent)
        {
            case ItemState.Cancelled:
                return CheckEdit(charterCode, ptMouse, firstCall);

            case ItemState.Completed:
                return BoolComboEdit(charterCode, ptMouse, firstCall);

            case ItemState.Saved:
            case ItemState.Failed:
                return SecondaryWindowEdit(charterCode, ptMouse, firstCall);
        }

        return false;
    }

    private bool SecondaryWindowEdit(char charterCode, Point ptMouse, bool firstCall)
    {
        if (charterCode == 0)
        {
            Rectangle r = Grid.GetCellRectDisplay(_r, _c);
            r = GetButtonRect(r);
            bool bPt = r.Contains(ptMouse);

            if (firstCall)
            {
                if (EditorKindCurrent == ItemState.Failed && !bPt)
                {
                    InitiateEditorControl();
                    return false;
                }
                else
                    return false;
            }

            if (!bPt)
                return false;

            if (!Grid.Selection.Contains(_r, _c))
                Grid.Select(_r, _c, false); // select this cell so the button acts on it

            Grid.Invalidate(_r, _c); // to remove drop down button for combo box style controls
            Grid.OnCellButtonClick(CellEventArgs);
            return true;
        }
        else
        {
            if (EditorKindCurrent == ItemState.Saved)
            {
                if (charterCode == ' ' || charterCode == '\r')
                {
                    Grid.Invalidate(_r, _c); // to remove drop down button for combo box style controls
                    Grid.OnCellButtonClick(CellEventArgs);
                    Grid.OnAfterEdit(CellEventArgs);
                    return true;
                }

                return false;
            }

            InitiateEditorControl();
            return false;
        }
    }

    // Check box cells
    private bool CheckEdit(char charterCode, Point ptMouse, bool firstCall)
    {
        switch (charterCode)
        {
            case '\0':
                if (firstCall)
                    return false;
                return CheckEdit_MouseClick(ptMouse);

            case '\r':
            case ' ':
                return CheckEdit(_r, _c);
            
            default:
                return false;
        }

    }

    // Check box cells clicked with the mouse
    private bool CheckEdit_MouseClick(Point ptMouse)
    {
        if (Grid.HitTest(ptMouse.X, ptMouse.Y).Type != HitTestTypeEnum.Checkbox)
            return false;

        if (!Grid.IsCellFixed(_r, _c))
        {
            if(!Grid.Selection.Contains(_r, _c) && !Grid.Rows[_r].Selected)
            {
                if (!(Grid.GetCellRectDisplay(Grid.Row, Grid.Col)).Contains(ptMouse))
                    Grid.Select(_r, _c, false); // select this cell so the check acts on it
            }
        }
        return CheckEdit(_r, _c);
    }

    // Boolean cells shown with a list
    private bool BoolComboEdit(char charterCode, Point ptMouse, bool firstCall)
    {
        switch (charterCode)
        {
            case '\0':
                if (!firstCall)
                    return false;
                return ButtonEdit(_r, _c);

            case '\r':
            case ' ':
                return ButtonEdit(_r, _c);

            default:
                return false;
        }
    }

    private bool CheckEdit(int r, int c)
    {
        CheckEnum se = Grid.GetToggledCheck(r, c);
        if (se == CheckEnum.None)
            return false;

        RowColEventArgs e;

        bool singleCheckEdit = (Grid.SelectionMode == SelectionModeEnum.CheckBox);
        if (Grid.HasEditFlag(EditFlags.MultiCheck) && !singleCheckEdit)
        {
            bool oneChecked = false;
            bool listBoxMode = (Grid.SelectionMode == SelectionModeEnum.ListBox);

            // in list box mode, apply the check to all selected rows
            if (listBoxMode && Grid.Rows[r].Selected)
            {
                for (int i = Grid.Rows.Count - 1; i >= Grid.Rows.Fixed; i--)
                {
                    if (Grid.Cols[c].AllowEditing && Grid.Rows[i].AllowEditing && Grid.Rows[i].Selected && Grid.GetCellCheck(i, c) != CheckEnum.None)
                    {
                        e = new RowColEventArgs(i, c);
                        if (Grid.OnCellBeforeEdit(e))
						{
                            oneChecked = true;
                            Grid.SetCellCheckEdit(i, c, se);
                            Grid.OnCellChecked(e);
                            Grid.OnAfterEdit(e);
						}
                    }
                }
                return oneChecked;
            }

            CellRange sel = Grid.Selection;

            if (sel.r2 != Grid.Row)
            {
                if (Grid.Rows[sel.r2].IsNew || Grid.Rows[sel.r2].IsLocked)
                    sel.r2 = sel.r2 - 1;
            }

            if (!listBoxMode && sel.Contains(r, c))
            {
                for (int row = sel.r2; row >= sel.r1; row--)
                {
                    for (int col = sel.c1; col <= sel.c2; col++)
                    {
                        if (Grid.CanEditCell(row, col))
                        {
                            CheckEnum sec = Grid.GetCellCheck(row, col);
                            if (sec != CheckEnum.None && sec != se)
                            {
                                e = new RowColEventArgs(row, col);
                                if (Grid.OnCellBeforeCheck(e, se))
                                {
									oneChecked = true;

                                    if (Grid.IsCellValid(row, col))
                                    {
                                        Grid.SetCellCheckEdit(row, col, se);
                                        Grid.OnCellChecked(e);
                                        Grid.OnAfterEdit(e);
                                    }
                                }
                            }
                        }
                    }
                }
                return oneChecked;
            }
        }

        e = new RowColEventArgs(r, c);
        if (!Grid.OnCellBeforeEdit(e))
            return false;

        if (Grid.IsCellValid(r, c))
        {
            Grid.SetCellCheckEdit(r, c, se);
            Grid.OnCellChecked(e);
            Grid.OnAfterEdit(e);
        }
        return true;
    }

    // toggles a boolean cell value
    private bool ButtonEdit(int r, int c)
    {
        RowColEventArgs e = new RowColEventArgs(r, c);
        if (!Grid.OnCellBeforeEdit(e))
            return false;

        object value = Grid.GetData(r, c);
        if (value == null || !(value is bool))
            value = false;

        Grid.SetDataEdit(r, c, !(bool)value, true);
        Grid.OnAfterEdit(e);
        return true;
    }

    #endregion

    #region Grid/Column/Cell editors

    // Create editors
    private bool InitiateEditorControl()
    {
        if (EditorKindCurrent == ItemState.Idle)
            return false;

        switch(EditorKindCurrent)
        {
            case ItemState.Loading:
            case ItemState.Failed:
                if(TextEditor == null)
                    TextEditor = new GridEditorTextBox(Grid);
                EditorControl = TextEditor;
                break;

            case ItemState.Loaded:
            case ItemState.Editing:
                if(NumericEditor == null)
                    NumericEditor = new GridEditorNumericTextBox(Grid);
                NumericEditor.AllowNulls = EditorKindCurrent==ItemState.Editing;
                EditorControl = NumericEditor;
                break;

            case ItemState.Saving:
                if(ComboEditor == null)
                    ComboEditor = new GridEditorComboBox(Grid);
                EditorControl = ComboEditor;
                break;

            case ItemState.Queued:
            case ItemState.Paused:
                if(DateEditor == null)
                    DateEditor = new GridEditorDatePicker(Grid);
                DateEditor.ShowCheckBox = EditorKindCurrent==ItemState.Paused;
                DateEditor.Checked = true;
                EditorControl = DateEditor;
                break;
        }

        if (EditorControl != null) EditorControl.Visible = false;
        return (EditorControl!=null);
    }

    // (all editors)
    private void InitializeAndShowEditor(char charterCode, Point ptMouse, bool firstCall)
    {
        EmbeddedEditor = new EditorAdapter(EditorControl);
        Rectangle r = Grid.GetCellRectEditor(_r, _c);
        EmbeddedEditor.UpdateBounds(r);

        EditorControl.Parent = Grid;

        _imm = EditorControl.ImeMode;
        EditorControl.ImeMode = System.Windows.Forms.ImeMode.Inherit;

        Grid.AddNewRowManager.BeginEdit(_r, _c);

        object oBind = Grid[_r, _c];

        // this hash table is passed to the editor's Initialize method
        _htParams.Clear();
        CellStyle cs = Grid.GetCellStyleDisplay(_r, _c);

        //add selectable properties that will go to the editor
        ProcessAttributes(cs, "DataType");
        ProcessAttributes(cs, "Font");
        ProcessAttributes(cs, "BackColor");
        ProcessAttributes(cs, "ForeColor");
        ProcessAttributes(cs, "Format");
        ProcessAttributes(cs, "Wrap", "WordWrap");
        ProcessAttributes(cs, "Padding", "Margins");

        string s = cs.EditMask;
        if (s == null || s.Length == 0) s = Grid.EditMask;
        if (s != null && s.Length > 0)
            _htParams["EditMask"] = s;
        _htParams["AcceptEscape"] = true;
        _htParams["AcceptReturn"] = true;
        _htParams["AcceptTab"] = true;
        _htParams["AcceptShiftTab"] = true;
        _htParams["AutoSize"] = false;

        string DataDisplay = Grid.GetDataDisplay(_r, _c);

        _htParams["ContentAlignment"] = cs.GetContentAlignment(Grid, DataDisplay);
        if (_htParams.Contains("EditMask"))
        {
            // if we're going to show a mask, we show the cell data
            if (!(oBind != null && Types.IsNumeric(oBind.GetType())
                && Grid.HasEditFlag(EditFlags.UseNumericEditor)))
                oBind = DataDisplay;
        }

        EmbeddedEditor.Initialize(oBind, _htParams);

        // If the value we just set caused the editor to be destroyed
        // we cancel the operation
        if (EmbeddedEditor == null)
            return;

        EmbeddedEditor.UpdateBounds(r);

		TextBoxBase tb = TbEditor(EditorControl);
		if (tb != null)
		{
			//add limitation for the number of editable characters
			Column grdCol = Grid?.Cols?[_c];
			if (grdCol != null)
			{
				int maxLength = grdCol.MaxLength;
				if (maxLength > -1)
					tb.MaxLength = maxLength;
			}
		}

        Grid.OnSetupEditor(CellEventArgs);
        if (EditorControl == null)
            return;

        HandleEditing(true);

        if (Grid.Capture)
            Grid.Capture = false;

        Grid.RefreshCellBuffer();

        EditorControl.Visible = true;
        EditorControl.Focus();

        Grid.Invalidate(_r, _c);

        if (firstCall && Grid.HasEditFlag(EditFlags.CycleOnDoubleClick))
        {
            ComboBox cb = EditorControl as ComboBox;
            if (cb != null && cb.Items.Count > 0)
            {
                int i = cb.SelectedIndex;
                if (i > -1 || cb.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    cb.SelectedIndex = (i + 1) % cb.Items.Count;
                    if (Grid.FinishEditing()) return;
                }
            }
        }
        TextBoxBase tb1 = TbEditor(EditorControl);
        if (tb1 != null)
        {
            if (!tb1.Focused)
                tb1.Focus();

            if (charterCode == ' ' | firstCall)
                tb1.Select(tb1.Text.Length, 0);
            else
                tb1.SelectAll();
        }

        // sending key must (!) be done after editor initalization
        if (EditorControl != null && charterCode != '\0' && EditorControl.ContainsFocus)
        {
            if (charterCode > ' ')
            {
				Control ListC = FindTextBox(EditorControl);
				if (ListC == null)
				{
					if (Win32.GetCapsLock())
						charterCode = Char.IsUpper(charterCode) ? Char.ToLower(charterCode) : Char.ToUpper(charterCode);
					Win32.SendKeyAsInput(charterCode);
				}
				else 
					Win32.PostMessageW(ListC, Win32.WM_CHAR, charterCode);
            }

            if (charterCode == '\n')
            {
				if (EditorControl is System.Windows.Forms.ComboBox)
					((System.Windows.Forms.ComboBox)EditorControl).DroppedDown = true;
				else if (EditorControl.GetType().GetProperty("DroppedDown") != null)
                    SendKeys.SendWait("%{down}");
            }
        }

        // if we have a location, it's from a MouseDown event, send it to the editor
        if (EditorControl != null && charterCode == '\0' && ptMouse != Point.Empty)
        {
            if (EditorControl is DateTimePicker)
            {
                Rectangle cellRect = GetDropRect(_r, _c);
                if (cellRect.Contains(ptMouse))
                {
                    // keep a click on the drop-down button inside the editor
                    if (EditorControl.Location.Y + EditorControl.Height < ptMouse.Y)
                    {
                        ptMouse.Y = EditorControl.Location.Y;
                    }
                }
            }

            Point ptDown = EditorControl.PointToClient(Grid.PointToScreen(ptMouse));

            // don't pass a click on the date picker's check box
            var datePicker = EditorControl as DateTimePicker;
            if (datePicker == null || !datePicker.ShowCheckBox || ptDown.X > datePicker.Height)
            {
                //here need to check if clicked location is contained
                //message position is relative to the control
                if (EditorControl.Bounds.Contains(ptMouse))
                {
                    Win32.PostMessage(EditorControl.Handle, Win32.WM_LBUTTONDOWN, 0, ptDown);
                    Win32.PostMessage(EditorControl.Handle, Win32.WM_LBUTTONUP, 0, ptDown);
                }
            }
        }
    }

    private bool IsDescendantOf(Control c1, string baseTypeString)
    {
        Type childType = c1.GetType();
        while (childType != typeof(Control))
        {
            if (childType.ToString() == baseTypeString)
                return true;
            childType = childType.BaseType;
        }

        return false;
    }

    private TextBoxBase TbEditor(Control c1)
    {
        TextBoxBase tb2 = c1 as TextBoxBase;
        if (tb2 != null)
            return tb2;
        if (c1 is IEmbeddedEditor && c1.Controls.Count > 0)
        {
            TextBoxBase tb3 = c1.Controls[0] as TextBoxBase;
            if (tb3 != null)
                return tb3;
        }
        return null;
    }

    private Control FindTextBox(Control CtlDE)
    {
        if (CtlDE is TextBoxBase || CtlDE is ListControl)
        {
            return CtlDE;
        }
        TextBoxBase tb = TbEditor(CtlDE);
        if (tb != null)
            return tb;

        List<IntPtr> list = new List<IntPtr>();
        var pinnedList = GCHandle.Alloc(list);
        var pinnedPtr = GCHandle.ToIntPtr(pinnedList);


        // this child enumeration finds the first text box or list control and appends its handle
        try
        {
            Win32.EnumWindowProc wnd = new Win32.EnumWindowProc(OnEnumC1Sub);
            Win32.EnumChildWindows(EditorControl, wnd, pinnedPtr);
        }
        finally
        {
            pinnedList.Free();
        }

        if (list.Count > 0)
        {
            return Control.FromHandle(list[0]);
        }

        if (IsDescendantOf(CtlDE, "GrapeCity.Win.Editors.EditBase"))
            return CtlDE;

        return null;
    }

    private bool OnEnumC1Sub(IntPtr hwnd, IntPtr lparam)
    {
        GCHandle pinnedList = GCHandle.FromIntPtr(lparam);
        if (pinnedList.Target == null) return false;
        var list = pinnedList.Target as List<IntPtr>;

        Control c1 = System.Windows.Forms.Control.FromHandle(hwnd);
        if (TbEditor(c1) != null || c1 is ListControl)
        {
            list.Add(hwnd);
            return false;
        }

        return true;
    }

    // this routine take a single editor property and stuffs it in the hash table
    // if it's there
    private void ProcessAttributes(CellStyle cs, string sAttr)
    {
        ProcessAttributes(cs, sAttr, sAttr);
    }
    private void ProcessAttributes(CellStyle cs, string sAttr, string sAttrHTable)
    {
        Object oAttr = cs.InnerStyle.GetAttribute(sAttr);

        // if it's not there, bail
        if (oAttr == null)
            return;

        // if it's a solid brush, change it to a fully opaque color
        if (oAttr is SolidBrush)
        {
            Color clr = ((SolidBrush)oAttr).Color;

            if (clr.A != 255)
                clr = Color.FromArgb(255, clr);

            oAttr = clr;
        }

        // save this attribute by name
        _htParams[sAttrHTable] = oAttr;
    }

    private void HandleEditing(bool eat)
    {
        if (EditorControl == null)
            return;

        if (eat)
        {
            EditorControl.Leave += new EventHandler(SubOnLostFocus);
            EditorControl.KeyDown += new System.Windows.Forms.KeyEventHandler(SubOnKeyDown);
            EditorControl.KeyUp += new System.Windows.Forms.KeyEventHandler(SubOnKeyUp);
            EditorControl.KeyPress += new KeyPressEventHandler(SubOnKeyPress);
            EditorControl.TextChanged += new EventHandler(SubOnTextChanged);
            return;
        }

        EditorControl.Leave -= new EventHandler(SubOnLostFocus);
        EditorControl.KeyDown -= new KeyEventHandler(SubOnKeyDown);
        EditorControl.KeyUp -= new KeyEventHandler(SubOnKeyUp);
        EditorControl.KeyPress -= new KeyPressEventHandler(SubOnKeyPress);
        EditorControl.TextChanged -= new EventHandler(SubOnTextChanged);
    }

    private void SubOnLostFocus(object sender, EventArgs e)
    {
        EndEdit(false);
    }

    // called on each keydown event of the text box
    private void SubOnKeyDown(object sender, KeyEventArgs e)
    {
        KeyHandled = false;
        if (e.Handled)
            return;

        KeyEditEventArgs ev = new KeyEditEventArgs(_r, _c, e);
        Grid.OnKeyDownEdit(ev);
        e.Handled = ev.Handled;
        if (ev.Handled)
            return;

        if (e.KeyCode == Keys.F2)
        {
            TextBoxBase tb1 = TbEditor(EditorControl);
            if (tb1 != null)
            {
                if (tb1.SelectionStart == 0 &&
                    tb1.SelectionLength == tb1.TextLength)
                    tb1.Select(tb1.TextLength, 0);
                else
                    tb1.SelectAll();
            }
        }

        if (!SkipKeyFinish)
            ExitOnKeyDown(e);

        HandleTabMove(e.KeyCode, Keys.Home, Grid.Cols.Fixed);
        HandleTabMove(e.KeyCode, Keys.End, Grid.Cols.Count - 1);
    }


    // moves to the given column when the key is pressed on an empty editor
    private void HandleTabMove(Keys KeyCode, Keys key, int iCol)
    {
        if (KeyCode == key && _c != iCol && EmbeddedEditor != null)
        {
            object obDel = EmbeddedEditor.GetValue();

            if ((obDel == null) || (obDel is DBNull) || ((obDel is string) && string.IsNullOrEmpty(obDel.ToString())))
            {
                object oBind = Grid[_r, _c];
                if (oBind == null || oBind is DBNull || oBind is string && string.IsNullOrEmpty(oBind.ToString()))
                    EndEdit(true);
                else
                    EndEdit(false);

                Grid.AddNewRowManager.SetMultiRowIndex(Grid.Rows.Count - 1, Grid.Col);
                Grid.Col = iCol;
            }
        }
    }

    // called on each keyup event of the text box
    private void SubOnKeyUp(object sender, KeyEventArgs e)
    {
        if (!e.Handled)
        {
            KeyEditEventArgs ev = new KeyEditEventArgs(_r, _c, e);
            Grid.OnKeyUpEdit(ev);
            e.Handled = ev.Handled;
        }

        if (SkipKeyFinish)
            ExitOnKeyDown(e);
    }

    // called on each keystroke of the text box
    private void SubOnKeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == 0x263B)
			e.Handled = true;

        // swallow the key press of the key that finished editing
        if (KeyHandled)
        {
            KeyHandled = false;
            e.Handled = true;
        }

        if (!e.Handled)
        {
            KeyPressEditEventArgs ev = new KeyPressEditEventArgs(_r, _c, e.KeyChar);
            Grid.OnKeyPressEdit(ev);
            e.Handled = ev.Handled;
        }
    }

    // called on each text change of the editor
    private void SubOnTextChanged(object sender, EventArgs e)
    {
        Grid.OnChangeEdit(e);
    }

    #endregion

    #region Key Handling
    // called by SubOnKeyDown and SubOnKeyUp
    private void ExitOnKeyDown(KeyEventArgs e)
    {
        if (EmbeddedEditor == null) return;

        Keys key = e.KeyCode;
        bool bDone = EmbeddedEditor.HandleFinishEdit(e);

        if ((key == Keys.Left || key == Keys.Right) && !Grid.HasEditFlag(EditFlags.ExitOnLeftRightKeys))
            bDone = false;

        if (bDone)
        {
            bool bAcceptAnyway = e.Handled || key == Keys.Escape;

            FinishingEdit = (EditorControl != null);
            if (EndEdit(bAcceptAnyway))
            {
                if (!e.Handled)
                    Grid.InputSettings.KeyDownEvent(e);
                e.Handled = true;
                KeyHandled = true;
            }
            FinishingEdit = false;
        }
    }

    private static Hashtable _htParams = new Hashtable();
    #endregion
}
