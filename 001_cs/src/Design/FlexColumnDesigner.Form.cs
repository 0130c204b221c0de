/*
 * Edits the columns of the user's grid through a local grid, _flex, shown beside a property grid
 * and toolbars. On Load the two grids are bound to each other, the column and row settings are
 * recorded for undo, and designer mode is switched on. The selected column range lives in _col1,
 * _col2 and _cnt; UpdateSelection recomputes it and pushes it to the status bar, the property
 * grid, the toolbar buttons and the column combo. Toolbar clicks go through toolStrip_ItemClicked
 * into HandleButton, with _freezeUpdate set so selection events fired by the edit are ignored
 * until one final UpdateSelection. Style edits read a column's display style and write its
 * editable style, choosing the fixed or scrollable pair with a toggle button. Cancel runs Undo,
 * and Closing restores the row settings and gives _flex a fresh empty grid as its data source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Globalization;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util;
using System.Drawing.Design;

namespace C1.Win.FlexGrid.Design
{
	#region GridColumnEditorForm
	partial class GridColumnEditorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static, so one brush is shared by every instance; it is created once in the constructor
		/// and tints the header cells of the selected columns.
		/// </summary>
		private static System.Drawing.Brush _brush;
		/// <summary>
		/// Grid being edited; the constructor only stores it, and the binding happens in Load.
		/// </summary>
		private C1FlexGridBase _flexUser;
		/// <summary>
		/// First and last selected column and their count, set only by UpdateSelection; _cnt is 0
		/// when either end is negative, e.g. a selection of columns 2..4 gives _cnt = 3.
		/// </summary>
		private int _col1, _col2, _cnt;
		/// <summary>
		/// True while HandleButton runs from a toolbar click, so _flex_SelChange skips
		/// UpdateSelection until the action ends.
		/// </summary>
		private bool _freezeUpdate;
		/// <summary>
		/// Column settings serialized at Load by BuildString(true); Undo reapplies them with
		/// ParseString.
		/// </summary>
		private string _originalInfo;
		private int _originalCount;
		/// <summary>
		/// Column count, fixed and frozen values are restored by Undo; row count, row frozen,
		/// AllowAddNew, AllowDelete and sorting are restored by Closing.
		/// </summary>
		private int _originalFixed, _originalFrozen;
		private int _originalRowCount, _originalRowFrozen;
		private bool _originalAddNew, _originalDelete;
		private AllowSortingEnum _originalSorting;
		/// <summary>
		/// Created in the constructor from a FontNameToolStripHost and placed first on the text
		/// toolbar.
		/// </summary>
		private FontComboBox _comboFontName;
		/// <summary>
		/// Drop-downs inserted right after the two color buttons; their changes go through
		/// SyncColor and then HandleButton.
		/// </summary>
		private ColorDropDownButton _pickerBack, _pickerFore;

		#region ** Windows Form Designer generated code
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ToolStrip toolStripCol;
		private System.Windows.Forms.ToolStripComboBox comboColumns;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton _btnInsertBefore;
		private System.Windows.Forms.ToolStripButton _btnDeleteColumn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton _btnColSameSize;
		private System.Windows.Forms.ToolStripButton _btnColWider;
		private System.Windows.Forms.ToolStripButton _btnColNarrower;
		private System.Windows.Forms.ToolStrip toolStripText;
		private System.Windows.Forms.ToolStripComboBox _comboFontSize;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton _btnBold;
		private System.Windows.Forms.ToolStripButton _btnItalics;
		private System.Windows.Forms.ToolStripButton _btnUnderline;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton _btnAlignLeft;
		private System.Windows.Forms.ToolStripButton _btnAlignCenter;
		private System.Windows.Forms.ToolStripButton _btnAlignRight;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton _btnAlignTop;
		private System.Windows.Forms.ToolStripButton _btnAlignMiddle;
		private System.Windows.Forms.ToolStripButton _btnAlignBottom;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.PropertyGrid _ppg;
		private C1FlexGrid _flex;
		private System.Windows.Forms.ToolStripButton _btnInsertAfter;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton _btnVisToggle;
		private System.Windows.Forms.ToolStripButton _btnVisShowAll;
		private System.Windows.Forms.ToolStripButton _btnVisShowHidden;
		private System.Windows.Forms.ToolStrip toolStripGeneral;
		private System.Windows.Forms.ToolStripButton _btnAutoSize;
		private System.Windows.Forms.ToolStripButton _btnDataRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripButton _btnUndo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private System.Windows.Forms.ToolStripButton _btnToggleFixedScrollable;
		private System.Windows.Forms.ToolStripButton _btnBackColor;
		private System.Windows.Forms.ToolStripButton _btnForeColor;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
		private System.Windows.Forms.ToolStripButton _btnHelp;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripButton btnHeader2;
		private System.Windows.Forms.ToolStripButton btnHeader1;
		private System.Windows.Forms.ToolStripButton _btnAlignGeneral;
		private System.Windows.Forms.ToolStripStatusLabel _statusLabel;
		#endregion

		public GridColumnEditorForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent because the controls must exist before their texts
			// can be localized.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.DesignStrings), this, typeof(GridColumnEditorForm));
		}
		public GridColumnEditorForm(C1FlexGridBase flex)
			: this()
		{
			ShowInTaskbar = false;
			// The combo item index stands for the column index, so after a column is dragged to a
			// new position the combo is refilled.
			_flex.AfterDragColumn += delegate(object s, DragRowColEventArgs e)
			{
				SyncColumnCombo(true);
			};
			// add font name combo control
			FontNameToolStripHost host = new FontNameToolStripHost();
			_comboFontName = host.FontCombo;
			toolStripText.Items.Insert(0, host);
			// add color pickers to toolbar
			_pickerBack = new ColorDropDownButton();
			_pickerFore = new ColorDropDownButton();
			// The index is looked up again after each insert because every insert shifts the
			// positions of the items after it.
			int i = toolStripText.Items.IndexOf(_btnBackColor);
			toolStripText.Items.Insert(i + 1, _pickerBack);
			i = toolStripText.Items.IndexOf(_btnForeColor);
			toolStripText.Items.Insert(i + 1, _pickerFore);
			// update buttons based on current color
			Color back = _flex.Styles.Normal.BackColor;
			Color fore = _flex.Styles.Normal.ForeColor;
			_pickerBack.SelectedColor = back;
			_pickerFore.SelectedColor = fore;
			// SyncColor paints the color strip on each button image and stores the color in the
			// button's Tag, which HandleButton later reads.
			SyncColor(back, true);
			SyncColor(fore, false);
			if (_brush == null)
				_brush = new SolidBrush(Color.FromArgb(40, SystemColors.Highlight));
			_flexUser = flex;
		}
		private void GridColumnEditorForm_Load(object sender, EventArgs e)
		{
			// set dummy grid datasource to our grid
			_flex.DataSource = _flexUser;
			_flexUser.DataSource = _flex;
			// undo support
			_originalCount = _flex.Cols.Count;
			_originalFixed = _flex.Cols.Fixed;
			_originalFrozen = _flex.Cols.Frozen;
			_originalInfo = _flex.Cols.BuildString(true);
			_originalAddNew = _flex.AllowAddNew;
			_originalDelete = _flex.AllowDelete;
			_originalSorting = _flex.AllowSorting;
			_originalRowCount = _flex.Rows.Count;
			_originalRowFrozen = _flex.Rows.Frozen;
			// set designer mode and dummy grid rows count
			_flex.DesignerActive = true;
			FillColumnCombo();
			_flex.Rows.Frozen = 0;
			_flex.Rows.Count = _flex.Rows.Fixed + 12;
			_btnAutoSize.Checked = _flexUser.AutoResize;
			_btnHelp.Checked = _ppg.HelpVisible;
			// Auto-size and data refresh only work on a bound user grid, so both buttons are
			// disabled when it has no data source.
			bool hasData = _flexUser.DataSource != null;
			_btnAutoSize.Enabled = hasData;
			_btnDataRefresh.Enabled = hasData;
			// disallow these behaviors,
			// since they are not supposed to
			// work within the designer (scrollbars)
			_flex.AllowAddNew = false;
			_flex.AllowDelete = false;
			_flex.AllowSorting = AllowSortingEnum.None;
			// setup toolbar
			UpdateSelection();
			// hook-up events
			_pickerBack.ColorValueChanged += new EventHandler(_OnBackColorChanged);
			_pickerFore.ColorValueChanged += new EventHandler(_OnForeColorChanged);
			_comboFontName.SelectedIndexChanged += new EventHandler(comboFontName_SelectedIndexChanged);
			_comboFontSize.KeyPress += new KeyPressEventHandler(comboFontSize_KeyPress);
			_comboFontSize.SelectedIndexChanged += new EventHandler(comboFontSize_SelectedIndexChanged);
			// Losing focus also applies a typed font size, so pressing Enter is not required.
			_comboFontSize.LostFocus += new EventHandler(comboFontSize_SelectedIndexChanged);
		}
		private void GridColumnEditorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// unhook events
			_pickerBack.ColorValueChanged -= new EventHandler(_OnBackColorChanged);
			_pickerFore.ColorValueChanged -= new EventHandler(_OnForeColorChanged);
			_comboFontName.SelectedIndexChanged -= new EventHandler(comboFontName_SelectedIndexChanged);
			_comboFontSize.KeyPress -= new KeyPressEventHandler(comboFontSize_KeyPress);
			_comboFontSize.SelectedIndexChanged -= new EventHandler(comboFontSize_SelectedIndexChanged);
			// restore grid
			_flex.AllowAddNew = _originalAddNew;
			_flex.AllowDelete = _originalDelete;
			_flex.AllowSorting = _originalSorting;
			_flex.Rows.Frozen = _originalRowFrozen;
			_flex.Rows.Count = _originalRowCount;
			// unset designer mode
			_flex.DesignerActive = false;
			// Replaces the user grid as _flex's data source with a new empty grid.
			_flex.DataSource = new C1FlexGrid();
		}
		private void UpdateSelection()
		{
			CellRange cr = _flex.Selection;
			_col1 = cr.c1;
			_col2 = cr.c2;
			bool isRange = _col1 >= 0 && _col2 >= 0;
			_cnt = isRange ? (cr.c2 - cr.c1 + 1) : 0;
			// Picks one of three status messages by count: none, a single column, or a range with
			// its count.
			_statusLabel.Text = (_cnt == 0) ? Localization.DesignStrings.NoColumnSelected :
				(_cnt == 1) ? string.Format(
					CultureInfo.CurrentCulture,
					Localization.DesignStrings.OneColumnSelectedFmt,
					new object[] { _col1 }) :
				string.Format(
					CultureInfo.CurrentCulture,
					Localization.DesignStrings.FewColumnsSelectedFmt,
					new object[] { _col1, _col2, _cnt });
			// The property grid gets the Column objects of the selected range, or null, which
			// leaves it with nothing selected.
			object[] cols = null;
			if (_cnt > 0)
			{
				cols = new object[_cnt];
				for (int i = 0; i < _cnt; i++)
					cols[i] = _flex.Cols[_col1 + i];
			}
			_ppg.SelectedObjects = cols;
			// Repaints so _flex_OwnerDrawCell tints the headers of the new range.
			_flex.Invalidate();
			SyncButtonState();
			SyncColumnCombo(false);
		}
		private void Undo()
		{
			ColumnCollection coll = _flex.Cols;
			// The count is restored first; then every column's style, name and caption are cleared
			// so ParseString rebuilds them from a blank state.
			coll.Count = _originalCount;
			coll.Fixed = _originalFixed;
			coll.Frozen = _originalFrozen;
			foreach (Column col in coll)
			{
				col.Clear(ClearFlags.Style);
				col.Name = col.Caption = null;
			}
			coll.ParseString(_flexUser, _originalInfo);
			// The width list is refreshed only when DataRefresh exists and handles column
			// resizing.
			if (_flex.DataRefresh != null && _flex.DataRefresh.ColumnResize)
				_flex.DataRefresh.UpdateWidthList();
		}
		private void _flex_SelChange(object sender, EventArgs e)
		{
			if (!_freezeUpdate)
				UpdateSelection();
		}
		private void _flex_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			// Draws the cell normally, then tints fixed-row cells of the selected columns;
			// zero-width (hidden) cells are skipped.
			e.DrawCell();
			if (e.Row < (_flex.Rows.Fixed) && e.Col >= _col1 && e.Col <= _col2)
				if (e.Bounds.Width > 0)
					e.Graphics.FillRectangle(_brush, e.Bounds);
		}
		private void _flex_DoubleClick(object sender, EventArgs e)
		{
			HitTestInfo ht = _flex.HitTest();
			int r = ht.Row;
			int c = ht.Column;
			// Only row 0 of a real column starts an edit, and only when fixed rows exist.
			if (r == 0 && c > -1 && _flex.Rows.Fixed > 0)
			{
				Rectangle rc = _flex.GetCellRect(r, c, true);
				// Shrinks the cell by 5 pixels on each side, e.g. a cell from x=0, 100 wide,
				// accepts only x 5..94, so double-clicks near a column edge do not start editing.
				rc.Inflate(-5, 0);
				Point pt = _flex.PointToClient(Control.MousePosition);
				if (rc.Contains(pt))
					_flex.StartEditing(r, c);
			}
		}
		private void _flex_BeforeMouseDown(object sender, BeforeMouseDownEventArgs e)
		{
			HitTestInfo ht = _flex.HitTest(e.X, e.Y);
			// Only clicks on column headers are handled; Shift extends the selection from the
			// current column to the clicked one.
			if (ht.Type != HitTestTypeEnum.ColumnHeader)
				return;
			if ((Control.ModifierKeys & Keys.Shift) != 0)
				_flex.Select(-1, _flex.Col, -1, ht.Column, true);
			else
				_flex.Select(-1, ht.Column, true);
			// On a fixed column the selection is made here and the grid's own mouse handling is
			// cancelled.
			if (ht.Column < _flex.Cols.Fixed)
				e.Cancel = true;
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel also closes the dialog through its DialogResult, so the columns are reverted
			// first.
			Undo();
		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			_flex.FinishEditing();
		}
		private void toolStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Ends any cell edit before the toolbar action changes columns.
			_flex.FinishEditing(true);
			// freeze update selection
			_freezeUpdate = true;
			HandleButton(e.ClickedItem);
			// unfreeze and update selection
			_freezeUpdate = false;
			// One selection update after the action replaces any skipped while _freezeUpdate was
			// set; the property grid is refreshed to show the changed values.
			UpdateSelection();
			_ppg.Refresh();
		}
		private void HandleButton(ToolStripItem item)
		{
			// Shift makes the width buttons reset columns to the default width of -1.
			bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
			// The fixed/scrollable toggle changes which styles are read, so the buttons are
			// resynced from the other style.
			if (item == _btnToggleFixedScrollable)
				this.SyncButtonState();
			else if (item == _btnInsertBefore)
			{
				// An empty grid gets one column, which is then selected.
				if (_flex.Cols.Count == 0)
				{
					_flex.Cols.Add();
					_flex.Col = 0;
				}
				else
				{
					// Inserting _cnt times at _col1 adds that many columns before the selection,
					// e.g. selection 2..3 adds two new columns at 2..3, moves the old ones to 4..5
					// and sets Col to 2.
					int c = _col1;
					for (int i = 0; i < _cnt; i++)
						_flex.Cols.Insert(_col1);
					_flex.Col = c;
				}
				SyncColumnCombo(true);
			}
			else if (item == _btnInsertAfter)
			{
				if (_flex.Cols.Count == 0)
				{
					_flex.Cols.Add();
					_flex.Col = 0;
				}
				else
				{
					// Selection 2..3 inserts two columns at 4 and sets Col to 4, the first new
					// column.
					int c = _col2 + 1;
					for (int i = 0; i < _cnt; i++)
						_flex.Cols.Insert(_col2 + 1);
					_flex.Col = c;
				}
				SyncColumnCombo(true);
			}
			else if (item == _btnDeleteColumn)
			{
				// Removing at the same index each time deletes the whole run; c is then clamped to
				// the last column, and if no column remains (c = -1) Col is not set.
				int c = _col1;
				for (int i = 0; i < _cnt; i++)
					_flex.Cols.Remove(c);
				if (c >= _flex.Cols.Count)
					c = _flex.Cols.Count - 1;
				if (c >= 0)
					_flex.Col = c;
				SyncColumnCombo(true);
			}
			else if (item == _btnBold)
				ToggleFontStyle(FontStyle.Bold);
			else if (item == _btnItalics)
				ToggleFontStyle(FontStyle.Italic);
			else if (item == _btnUnderline)
				ToggleFontStyle(FontStyle.Underline);
			else if (item == _btnAlignGeneral)
				ChangeHorzAlign(0);
			else if (item == _btnAlignLeft)
				ChangeHorzAlign(1);
			else if (item == _btnAlignCenter)
				ChangeHorzAlign(2);
			else if (item == _btnAlignRight)
				ChangeHorzAlign(3);
			else if (item == _btnAlignTop)
				ChangeVertAlign(0);
			else if (item == _btnAlignMiddle)
				ChangeVertAlign(1);
			else if (item == _btnAlignBottom)
				ChangeVertAlign(2);
			else if (item == _btnBackColor)
			{
				// Tag holds the color last stored by SyncColor.
				if (_btnBackColor.Tag != null)
					ChangeColor((Color)_btnBackColor.Tag, true);
			}
			else if (item == _btnForeColor)
			{
				if (_btnForeColor.Tag != null)
					ChangeColor((Color)_btnForeColor.Tag, false);
			}
			else if (item == _btnColSameSize)
			{
				// Copies the first selected column's Width to every selected column; with Shift
				// the width becomes -1.
				int width = (_cnt == 0 || shift) ? -1 : _flex.Cols[_col1].Width;
				for (int i = 0; i < _cnt; i++)
					_flex.Cols[_col1 + i].Width = width;
			}
			else if (item == _btnColWider)
			{
				// Uses the first column's displayed width plus one for all, e.g. WidthDisplay 60
				// sets every selected column to 61.
				int width = (_cnt == 0 || shift) ? -1 : _flex.Cols[_col1].WidthDisplay + 1;
				for (int i = 0; i < _cnt; i++)
					_flex.Cols[_col1 + i].Width = width;
			}
			else if (item == _btnColNarrower)
			{
				// A result of 0 stops the action, so a column shown 1 pixel wide is not narrowed
				// further.
				int width = (_cnt == 0 || shift) ? -1 : _flex.Cols[_col1].WidthDisplay - 1;
				if (width == 0)
					return;
				for (int i = 0; i < _cnt; i++)
					_flex.Cols[_col1 + i].Width = width;
			}
			else if (item == _btnVisToggle)
			{
				if (_col1 < 0 || _col1 >= _flex.Cols.Count)
					return;
				// toggle visibility: use ShowHiddenColumns to get original state of the Visible prop:
				bool old = _flex.ShowHiddenColumns;
				_flex.ShowHiddenColumns = false;
				// The new state comes from the first selected column and is applied to every
				// column in the range.
				bool visible = !_flex.Cols[_col1].Visible;
				_flex.ShowHiddenColumns = old;	
				for (int i = 0; i < _cnt; i++)
					_flex.Cols[_col1 + i].Visible = visible;
				// select next visible column if column was hidden and ShowHiddenColumns is false:
				if (!visible && !_flex.ShowHiddenColumns)
					TrySelNextCol();
			}
			else if (item == _btnVisShowAll)
			{
				for (int c = 0; c < _flex.Cols.Count; c++)
					_flex.Cols[c].Visible = true;
				// Scrolls so the current column is in view after all columns are shown.
				_flex.ShowCell(0, _flex.Col);
			}
			else if (item == _btnVisShowHidden)
			{
				_flex.ShowHiddenColumns = !_flex.ShowHiddenColumns;
				SyncButtonState();
			}
			else if (item == _btnAutoSize)
			{
				_flexUser.AutoResize = !_btnAutoSize.Checked;
			}
			else if (item == _btnDataRefresh)
			{
				// Reloads the user grid by clearing its data source and binding the same source
				// and member again.
				object dsrc = _flexUser.DataSource;
				string dmember = _flexUser.DataMember;
				_flexUser.DataSource = null;
				_flexUser.SetDataBinding(dsrc, dmember);
			}
			else if (item == _btnUndo)
			{
				Undo();
			}
			else if (item == _btnHelp)
			{
				_ppg.HelpVisible = !_btnHelp.Checked;
			}
		}
		/// <summary>
		/// disp true returns the display style used for reading, false the editable style used for
		/// writing; the toggle button picks the fixed-row pair.
		/// </summary>
		private CellStyle GetColumnStyle(int col, bool disp)
		{
			bool fx = _btnToggleFixedScrollable.Checked;
			if (disp)
				return fx ? _flex.Cols[col].StyleFixedDisplay : _flex.Cols[col].StyleDisplay;
			else
				return fx ? _flex.Cols[col].StyleFixedNew : _flex.Cols[col].StyleNew;
		}
		private void ToggleFontStyle(FontStyle fs)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			for (int i = 0; i < _cnt; i++)
			{
				CellStyle disp = GetColumnStyle(_col1 + i, true);
				FontStyle fontStyle = disp.Font.Style;
				// Flips one bit, e.g. Bold|Italic toggled with Bold gives Italic.
				if ((fontStyle & fs) != 0)
					fontStyle &= ~fs;
				else
					fontStyle |= fs;
				Font f = new Font(disp.Font, fontStyle);
				// The font is only written when it differs from the one shown.
				if (!f.Equals(disp.Font))
					GetColumnStyle(_col1 + i, false).Font = new Font(disp.Font, fontStyle);
			}
			SyncButtonState();
		}
		private void comboFontName_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			for (int i = 0; i < _cnt; i++)
			{
				CellStyle disp = GetColumnStyle(_col1 + i, true);
				float size = disp.Font.Size;
				FontStyle fontStyle = disp.Font.Style;
				// Keeps each column's size and style and changes only the family name.
				Font f = new Font(_comboFontName.SelectedItem.ToString(), size, fontStyle);
				if (!f.Equals(disp.Font))
					GetColumnStyle(_col1 + i, false).Font = f;
			}
		}
		private void ChangeColor(Color color, bool back)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			for (int i = 0; i < _cnt; i++)
			{
				CellStyle cs = GetColumnStyle(_col1 + i, false);
				if (back)
					cs.BackColor = color;
				else
					cs.ForeColor = color;
			}
		}
		private void ChangeFontSize()
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			// Fallback size from the first column's scrollable display font; if the typed text
			// does not convert, the catch puts this value back into the combo.
			float size = _flex.Cols[_col1].StyleDisplay.Font.Size;
			try
			{
				size = (float)Convert.ToDouble(_comboFontSize.Text);
				for (int i = 0; i < _cnt; i++)
				{
					CellStyle disp = GetColumnStyle(_col1 + i, true);
					FontStyle fontStyle = disp.Font.Style;
					Font f = new Font(disp.Font.FontFamily, size, fontStyle);
					if (!f.Equals(disp.Font))
						GetColumnStyle(_col1 + i, false).Font = f;
				}
			}
			catch { _comboFontSize.Text = size.ToString(); }
			finally { _flex.Focus(); }
		}
		private void comboFontSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			ChangeFontSize();
		}
		private void comboFontSize_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter applies the typed size.
			if (e.KeyChar == (char)Keys.Enter)
				ChangeFontSize();
		}
		private void comboColumns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int sel = comboColumns.SelectedIndex;
			if (sel < 0) return;
			// Combo items follow column order, so the index is the column; setting Col raises
			// SelChange, which updates the selection.
			_flex.Col = sel;
			SyncColumnCombo(false);
			_flex.Focus();
		}
		private void _OnBackColorChanged(object sender, EventArgs e)
		{
			ColorDropDownButton cp = sender as ColorDropDownButton;
			if (cp != null)
			{
				// The color is stored in Tag before HandleButton reads it; this path bypasses
				// toolStrip_ItemClicked and so does not run UpdateSelection.
				SyncColor(cp.SelectedColor, true);
				HandleButton(_btnBackColor);
			}
		}
		private void _OnForeColorChanged(object sender, EventArgs e)
		{
			ColorDropDownButton cp = sender as ColorDropDownButton;
			if (cp != null)
			{
				SyncColor(cp.SelectedColor, false);
				HandleButton(_btnForeColor);
			}
		}
		private void SyncColor(Color color, bool back)
		{
			Image image = back ? _btnBackColor.Image : _btnForeColor.Image;
			// Paints a 4-pixel strip along the bottom of the button image inset 2 pixels each
			// side, e.g. a 16x16 image gets a strip at x=2, y=12, 12 wide.
			Rectangle rc = new Rectangle(0, 0, image.Width, image.Height);
			rc.Width -= 4; rc.X = 2;
			rc.Y = rc.Bottom - 4; rc.Height = 4;
			Graphics g = Graphics.FromImage(image);
			SolidBrush br = new SolidBrush(color);
			g.FillRectangle(br, rc);
			br.Dispose();
			g.Dispose();
			if (back)
			{
				_btnBackColor.Tag = color;
				_btnBackColor.Invalidate();
			}
			else
			{
				_btnForeColor.Tag = color;
				_btnForeColor.Invalidate();
			}
		}
		private void FillColumnCombo()
		{
			comboColumns.Items.Clear();
			comboColumns.BeginUpdate();
			for (int i = 0; i < _flex.Cols.Count; i++)
			{
				string hdr = _flex.Cols[i].Caption;
				// Columns without a caption get a "[Col-i]" placeholder.
				if (hdr == null || hdr.Length == 0)
					hdr = "[Col-" + i + "]";
				comboColumns.Items.Add(hdr);
				// Stops after index 1000, so at most 1001 items; later columns have no entry and
				// SyncColumnCombo selects nothing for them.
				if (i >= 1000)
					break;
			}
			comboColumns.EndUpdate();
		}
		private void SyncColumnCombo(bool reset)
		{
			if (reset)
				FillColumnCombo();
			// An index outside the combo clears its selection with -1.
			comboColumns.SelectedIndex =
				(_col1 > -1 && _col1 < comboColumns.Items.Count) ? _col1 : -1;
		}
		private void SyncButtonState()
		{
			// Delete depends only on the count, so it is updated before the range check.
			_btnDeleteColumn.Enabled = _cnt > 0;
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			CellStyle disp = GetColumnStyle(_col1, true);
			// The toolbar reflects only the first selected column.
			_comboFontName.SelectedItem = disp.Font.Name;
			_comboFontSize.Text = disp.Font.Size.ToString();
			_btnBold.Checked = disp.Font.Bold;
			_btnItalics.Checked = disp.Font.Italic;
			_btnUnderline.Checked = disp.Font.Underline;
			// Index 0..3 for general, left, center, right and 0..2 for top, middle, bottom,
			// matching the values HandleButton passes in.
			int horz = CellAlignmentHelper.GetHorizontalAlignIndex(disp);
			_btnAlignGeneral.Checked = horz == 0;
			_btnAlignLeft.Checked = horz == 1;
			_btnAlignCenter.Checked = horz == 2;
			_btnAlignRight.Checked = horz == 3;
			int vert = CellAlignmentHelper.GetVerticalAlignIndex(disp);
			_btnAlignTop.Checked = vert == 0;
			_btnAlignMiddle.Checked = vert == 1;
			_btnAlignBottom.Checked = vert == 2;
			_btnVisShowHidden.Checked = _flex.ShowHiddenColumns;
		}
		private void ChangeHorzAlign(int ha)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			for (int i = 0; i < _cnt; i++)
			{
				// Keeps each column's current vertical alignment and combines it with the new
				// horizontal one into one TextAlignEnum value.
				int va = CellAlignmentHelper.GetVerticalAlignIndex(GetColumnStyle(_col1 + i, true));
				TextAlignEnum ta = CellAlignmentHelper.GetTextAlignment(ha, va);
				GetColumnStyle(_col1 + i, false).TextAlign = ta;
			}
		}
		private void ChangeVertAlign(int va)
		{
			if (_col1 < 0 || _col1 >= _flex.Cols.Count)
				return;
			for (int i = 0; i < _cnt; i++)
			{
				int ha = CellAlignmentHelper.GetHorizontalAlignIndex(GetColumnStyle(_col1 + i, true));
				TextAlignEnum ta = CellAlignmentHelper.GetTextAlignment(ha, va);
				GetColumnStyle(_col1 + i, false).TextAlign = ta;
			}
		}
		private void TrySelNextCol()
		{
			if (_flex.Cols.Count == 0)
				return;
			// When no next column exists (the same index is returned), the previous one is tried;
			// if neither moves, Col is left unchanged.
			int next = _flex.Cols.GetNext(_col2);
			if (next == _col2)
				next = _flex.Cols.GetPrevious(_col2);
			if (next != _col2)
				_flex.Col = next;
		}
		private void _ppg_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// A caption change refreshes the combo texts, hiding a column moves the selection on,
			// and any other property resyncs the toolbar.
			if (e.ChangedItem.Label == "Caption")
			{
				SyncColumnCombo(true);
			}
			else if (e.ChangedItem.Label == "Visible")
			{
				// select next visible column if column was hidden:
				bool visible = (bool)e.ChangedItem.Value;
				if (!visible)
					TrySelNextCol();
			}
			else
			{
				SyncButtonState();
			}
		}
		private void btnHeader_CheckStateChanged(object sender, EventArgs e)
		{
			// Swaps the toggle image between the two hidden buttons' images according to the check
			// state.
			_btnToggleFixedScrollable.Image = _btnToggleFixedScrollable.Checked ? btnHeader1.Image : btnHeader2.Image;
		}
	}
	#endregion
}
