/*
 * Provides a drop-down cell editor for a grid. The grid calls Initialize through either of two
 * editor interfaces. Initialize reads the cell's row and column, fills the list from the cell's
 * pipe-separated combo list, its data map or its enum type, sizes the drop-down, and selects the
 * entry matching the cell value. GetContent turns the selected index back into the stored value,
 * using a reverse map from display text and item index to data-map key. Opening and closing are
 * reported to the grid, and committing a selection from an open list ends editing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win;
using C1.Win.FlexGrid.Util;
using C1.Util.Win;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
	#region Internal editor controls

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class GridEditorComboBox : MaskedComboBox, IEmbeddedEditor, IC1EmbeddedEditor
	{
		/// <summary>
		/// Set once in the static constructor when the runtime version is below the version given
		/// there; it adds the static caret flags to the edge checks in KeyDownFinishEdit and turns
		/// off PreProcessMessage handling.
		/// </summary>
		static bool _dotNet10;
		/// <summary>
		/// Upper bound in pixels for the drop-down height; UpdateDropDownHeight also caps it at
		/// half the screen height.
		/// </summary>
		private const int MaxDropDownHeight = 500;
		/// <summary>
		/// Drop-down height used when the list has no items.
		/// </summary>
		private const int EmptyDropDownHeight = 30;
		/// <summary>
		/// Added to the summed item heights when the drop-down height is set.
		/// </summary>
		private const int DropDownVerticalBorder = 2;
		/// <summary>
		/// MaxDropDownItems at the last height calculation; OnDropDown recalculates only when the
		/// property has changed since.
		/// </summary>
		private int _lastMaxDropDownItems;

		internal C1FlexGridBase _view;
		/// <summary>
		/// _initializing is a nesting counter raised for the duration of Initialize, so OnLeave
		/// doesn't end editing while the editor is being set up.
		/// </summary>
		internal int _row, _col, _initializing;
		/// <summary>
		/// _wasDown is true once the list has been dropped and not yet reported closed;
		/// _keyDownFinish holds the last key-finish result, so a selection commit caused by that
		/// key doesn't finish editing a second time.
		/// </summary>
		internal bool _wasDown, _keyDownFinish;
		/// <summary>
		/// Maximum text width per display column, with column 0 also widened for images; rebuilt by
		/// PopulateList and when the rendering mode changes.
		/// </summary>
		private int[] _colWidths;
		internal IDictionary _map;
		/// <summary>
		/// Display text to (item index to data-map key); several keys can share one display text,
		/// so the item index tells them apart.
		/// </summary>
		internal Dictionary<string, Dictionary<int, object>> _reverseMap;
		/// <summary>
		/// Set only when the list was filled from enum values; GetContent returns such items
		/// unchanged.
		/// </summary>
		internal Type _enumType;
		internal bool _composingIme;
		private bool _useCompatibleTextRendering;
		private int _itemsTotalHeight;

		static GridEditorComboBox()
		{
			// The comparison result is stored in a static field, so it is fixed for the life of
			// the process.
			Version v = new Version(1, 0, 3705, 6018);
			_dotNet10 = Environment.Version < v;
		}

		/// <summary>
		/// Only the owning grid is kept here; row, column and items are set by Initialize.
		/// </summary>
		internal GridEditorComboBox(C1FlexGridBase view)
		{
			_view = view;
		}

		#region IEmbeddedEditor implementation

		void IEmbeddedEditor.Initialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}

		/// <summary>
		/// The value comes from the selected index rather than the text; with no selection
		/// GetContent falls back to the formatted text.
		/// </summary>
		object IEmbeddedEditor.GetValue()
		{
			return GetContent(this.SelectedIndex);
		}

		bool IEmbeddedEditor.IsValueValid()
		{
			return IsValueComplete();
		}

		void IEmbeddedEditor.UpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}

		bool IEmbeddedEditor.HandleFinishEdit(KeyEventArgs e)
		{
			// Stored so OnSelectionChangeCommitted can tell that a key has already ended editing.
			_keyDownFinish = KeyDownFinishEdit(this, e);
			return _keyDownFinish;
		}

		void IEmbeddedEditor.SetFormat(string format)
		{
			// don't care..
		}

		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion IEmbeddedEditor

		#region IC1EmbeddedEditor implementation
		void IC1EmbeddedEditor.C1EditorInitialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}

		object IC1EmbeddedEditor.C1EditorGetValue()
		{
			return GetContent(this.SelectedIndex);
		}

		bool IC1EmbeddedEditor.C1EditorValueIsValid()
		{
			return IsValueComplete();
		}

		void IC1EmbeddedEditor.C1EditorUpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}

		bool IC1EmbeddedEditor.C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
			_keyDownFinish = KeyDownFinishEdit(this, e);
			return _keyDownFinish;
		}

		string IC1EmbeddedEditor.C1EditorFormat(object value, string mask)
		{
			return value.ToString();
		}

		UITypeEditorEditStyle IC1EmbeddedEditor.C1EditorGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}
		#endregion IC1EmbeddedEditor

		/// <summary>
		/// Tab, Next, Prior, unmodified Enter and Escape always end editing; Left and Right do so
		/// in a DropDownList, or in an editable box only at the matching text edge with nothing
		/// selected. E.g. text "abc" with the caret at 3: Right returns true; with the caret at 1
		/// it returns false and the caret flags are refreshed.
		/// </summary>
		internal static bool KeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
		{
			bool dropdownList = ctl.DropDownStyle == ComboBoxStyle.DropDownList;
			int sel = ctl.SelectionStart;
			int selLen = ctl.SelectionLength;
			Keys key = e.KeyCode;
			// In right-to-left layout the arrows are swapped, so Left still means towards the
			// start of the text.
			if (ctl.RightToLeft == RightToLeft.Yes)
			{
				switch (key)
				{
					case Keys.Left: key = Keys.Right; break;
					case Keys.Right: key = Keys.Left; break;
				}
			}
			switch (key)
			{
				case Keys.Tab:
				case Keys.Next:
				case Keys.Prior:
					return true;

				case Keys.Enter:
					// Enter with Shift, Ctrl or Alt stays in the editor.
					return e.Modifiers == Keys.None;

				case Keys.Escape:
					// Marked handled so the combo itself doesn't act on Escape as well.
					e.Handled = true;
					return true;

				case Keys.Left:
					if (dropdownList) return true;
					// With the _dotNet10 flag set, the caret must also have been at the start
					// before this key, as recorded by SelectionChanged after the previous key or
					// mouse event.
					if (sel == 0 && selLen == 0 && (!_dotNet10 || _atStart)) return true;
					break;
				case Keys.Right:
					if (dropdownList) return true;
					if (sel >= ctl.Text.Length && selLen == 0 && (!_dotNet10 || _atEnd)) return true;
					break;
			}
			// Records the caret position so the next arrow key is checked against it.
			SelectionChanged(ctl);
			return false;
		}

		/// <summary>
		/// Static, so one pair of flags serves every instance; Initialize clears both each time an
		/// edit starts.
		/// </summary>
		static bool _atEnd;
		static bool _atStart;

		private static void SelectionChanged(ComboBox ctl)
		{
			_atStart = ctl.SelectionLength == 0 && ctl.SelectionStart == 0;
			// Also true when SelectionStart lies past the end of the text.
			_atEnd = ctl.SelectionLength == 0 && !(ctl.SelectionStart < ctl.Text.Length);
		}

		private int ScreenHeight
		{
			get
			{
				if (_view != null)
				{
					// With no grid the height is 0, which makes the height limit in
					// UpdateDropDownHeight 0.
					return Screen.FromControl(_view).Bounds.Height;
				}
				return 0;
			}
		}

		internal bool UseCompatibleTextRendering
		{
			get
			{
				return _useCompatibleTextRendering;
			}
			set
			{
				// Widths are recalculated because the two measuring paths in MeasureText can give
				// different sizes.
				if (this._useCompatibleTextRendering != value)
				{
					_useCompatibleTextRendering = value;
					_colWidths = CalculateColWidths();
				}
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// In a non-editable list the text follows the selection, so selection changes are also
			// raised as text changes.
			if (!IsEditable)
				OnTextChanged(e);
		}

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			// The height is recalculated only when MaxDropDownItems changed since the last
			// calculation; _wasDown then lets a later close be reported.
			if (_lastMaxDropDownItems != MaxDropDownItems)
			{
				UpdateDropDownHeight(ScreenHeight);
			}
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
			_wasDown = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Close-up is detected here: the list was down and is no longer dropped, so the grid
			// gets OnComboCloseUp once and _wasDown is cleared.
			if (this.Visible && _wasDown && !DroppedDown && !IsUpdatingText())
			{
				_wasDown = false;
				RowColEventArgs args = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(args);
			}
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			if (!IsEditable)
				OnTextChanged(e);
			// Only a commit from an open list that no finishing key or IME composition caused
			// copies the item text into an editable box, reports close-up and finishes editing.
			if (this.Visible && _wasDown && !IsUpdatingText() && !_keyDownFinish && !_composingIme)
			{
				if (IsEditable && SelectedItem != null)
					this.Text = SelectedItem.ToString();
				_wasDown = false;
				RowColEventArgs args = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(args);
				_view.FinishEditing();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			SelectionChanged(this);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			SelectionChanged(this);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// Item width is the drop-down width and height at least the grid's default row height,
			// both via MeasureItemWithText.
			if (e.Index >= 0)
			{
				string s = Items[e.Index].ToString();
				Size sz = MeasureItemWithText(s);
				e.ItemWidth = sz.Width;
				e.ItemHeight = sz.Height;
			}
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Items are drawn while the list is open, so this keeps _wasDown in step with the
			// drop-down state.
			_wasDown = DroppedDown;
			if (e.Index < 0 || !_view.IsCellValid(_row, _col))
			{
				return;
			}
			Style style = _view.GetCellStyleDisplay(_row, _col).Current;
			if ((e.State & DrawItemState.Selected) != 0)
			{
				// The highlight style is layered over the cell style, so attributes it doesn't set
				// come from the cell.
				style = new Style(_view.DataStore.GetCellStyle(CellStyleEnum.Highlight), style);
			}
			Brush br = (Brush)style.GetAttribute("BackColor");
			e.Graphics.FillRectangle(br, e.Bounds);
			SolidBrush sb = br as SolidBrush;
			// A transparent back color paints nothing visible, so the standard background is drawn
			// instead.
			if (sb != null && sb.Color == Color.Transparent)
			{
				e.DrawBackground();
			}
			object val = GetContent(e.Index);
			Image img = null;
			IDictionary imgs = _view.DataStore.GetImageMap(_row, _col);
			if (imgs != null && val != null && val != System.DBNull.Value)
			{
				// The image is looked up by the item's stored value, not its display text.
				img = (Image)imgs[val];
			}
			Graphics gr = e.Graphics;
			Rectangle rc = e.Bounds;
			// The edit area shows the single display value, while list rows draw each column at
			// its width from _colWidths, separated by light gray lines.
			if (_map is IC1MultiColumnDictionary)
			{
				IC1MultiColumnDictionary mcd = (IC1MultiColumnDictionary)_map;
				if ((e.State & DrawItemState.ComboBoxEdit) != 0)
				{
					string s = mcd.GetDisplayValue(val);
					style.PaintCell(e.Graphics, rc, s, img);
				}
				else
				{
					string[] items = ((MultiColumnItem)Items[e.Index]).Items;
					for (int i = 0; i < items.Length; i++)
					{
						if (i > 0)
						{
							gr.DrawLine(Pens.LightGray, rc.X, rc.Top, rc.X, rc.Bottom);
						}
						rc.X += 2;
						rc.Width = _colWidths[i];
						style.PaintCell(gr, rc, items[i], img);
						rc.X += rc.Width;
						// Cleared so only the first column gets the image.
						img = null;
					}
				}
			}
			else
			{
				// List rows are indented by 2 pixels; the edit area keeps the full bounds.
				if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				{
					rc.X += 2;
					rc.Width -= 2;
				}
				style.PaintCell(e.Graphics, rc, Items[e.Index].ToString(), img);
			}
			if ((e.State & DrawItemState.Focus) != 0)
			{
				ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			}
			base.OnDrawItem(e);
			this.Update();
		}

		protected override void OnLeave(EventArgs e)
		{
			if (_wasDown)
			{
				_wasDown = false;
				RowColEventArgs args = new RowColEventArgs(_row, _col);
				_view.OnComboCloseUp(args);
			}
			// A non-editable list left with nothing selected, outside Initialize, calls
			// FinishEditing(true) instead of the base leave handling.
			if (!IsEditable && this.SelectedIndex < 0 && _initializing == 0)
			{
				_view.FinishEditing(true);
			}
			else
			{
				base.OnLeave(e);
			}
		}

		/// <summary>
		/// Returning true for every key sends arrows to OnKeyDown, where KeyDownFinishEdit decides
		/// whether they leave the editor.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			// Tell .NET: Yes, we do want your arrow-keys, thank you very much.
			return true;
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			switch (m.Msg)
			{
				// On the primary screen, if the list would run past the working area's right edge,
				// the window in LParam is moved so its left edge is at working-area width minus
				// drop-down width, keeping its size.
				case 308:
					Screen screen = Screen.FromControl(this);
					if (screen.Equals(Screen.PrimaryScreen))
					{
						Rectangle rect = Screen.PrimaryScreen.WorkingArea;
						if (this.PointToScreen(Point.Empty).X + this.DropDownWidth > rect.Width)
						{
							Win32.RECT r = new Win32.RECT();
							Win32.GetWindowRect(m.LParam, ref r);
							r.left = rect.Width - DropDownWidth;
							Win32.SetWindowPos(m.LParam, IntPtr.Zero, r.left, r.top, 0, 0, Win32.SWP_NOSIZE);
						}

					}
					break;
				case 641: // WM_IME_SETCONTEXT
					_composingIme = m.Result != IntPtr.Zero;
					break;
			}
		}

		/// <summary>
		/// Row and column must be read first, since PopulateList, UpdateDropDownHeight and the
		/// value lookup all use them; DrawMode stays Normal while filling and becomes
		/// OwnerDrawVariable afterwards.
		/// </summary>
		private void Initialize(object value, IDictionary atts)
		{
			_initializing++;
			_wasDown = false;
			_atStart = _atEnd = false;
			_keyDownFinish = false;
			_composingIme = false;
			_row = _view.cellEditor.Row;
			_col = _view.cellEditor.Col;
			Font = (Font)EditorAdapter.GetAttribute(atts, "Font", this.Parent != null ? this.Parent.Font : Font);
			this.BackColor = (Color)EditorAdapter.GetAttribute(atts, "BackColor", this.Parent != null ? this.Parent.BackColor : BackColor);
			this.ForeColor = (Color)EditorAdapter.GetAttribute(atts, "ForeColor", this.Parent != null ? this.Parent.ForeColor : ForeColor);
			EditMask = (string)EditorAdapter.GetAttribute(atts, "EditMask", null);
			this.DrawMode = DrawMode.Normal;
			UseCompatibleTextRendering = _view.UseCompatibleTextRendering;
			this.BeginUpdate();
			PopulateList();
			this.EndUpdate();

			// Append autocomplete only for editable lists (a combo list starting with '|') when
			// the grid has the AutoSearch flag.
			this.AutoCompleteMode = DropDownStyle == ComboBoxStyle.DropDown && _view.HasEditFlag(EditFlags.AutoSearch) ? AutoCompleteMode.Append : AutoCompleteMode.None;
			this.AutoCompleteSource = this.AutoCompleteMode != AutoCompleteMode.None ? AutoCompleteSource.ListItems : AutoCompleteSource.None;

			this.DrawMode = DrawMode.OwnerDrawVariable;
			UpdateDropDownHeight(ScreenHeight);
			// For a multi-column map the index is the item whose key equals value, falling back to
			// the display text when no item matches; for a plain map the reverse-map entry for the
			// value's display text gives it. Any exception leaves index at -1.
			int index = -1;
			try
			{
				if (value != null && _map != null)
				{
					IC1MultiColumnDictionary mcd = _map as IC1MultiColumnDictionary;
					if (mcd != null)
					{
						if (mcd.Contains(value))
						{
							index = GetMultiColumnItemIndex(value);
							if (index < 0)
							{
								value = mcd.GetDisplayValue(value);
							}
						}
					}
					else if (_map.Contains(value))
					{
						index =
							
						_reverseMap[_map[value].ToString()].First(x => x.Value.Equals(value)).Key;
					}
				}
			}
			catch
			{
			}
			if (index < 0)
			{
				// With no matching item the value's text is shown, or empty text for null.
				this.Text = value != null ? value.ToString() : string.Empty;
			}
			else
			{
				this.SelectedIndex = index;
			}
			_initializing--;
		}

		/// <summary>
		/// Sums item heights over the first min(MaxDropDownItems, item count) items. Under the
		/// limit the height is that sum plus the border; otherwise items are counted back from the
		/// last one while they fit. E.g. a 1080-pixel screen gives a limit of min(500, 540) = 500;
		/// thirty 20-pixel items sum to 600, the backward count stops at 480, and the height is
		/// 482.
		/// </summary>
		internal void UpdateDropDownHeight(int screenHeight)
		{
			int halfScreenHeight = screenHeight / 2;
			int maxHeight = Math.Min(MaxDropDownHeight, halfScreenHeight);
			_itemsTotalHeight = 0;
			_lastMaxDropDownItems = MaxDropDownItems;
			int itemsCount = Math.Min(_lastMaxDropDownItems, Items.Count);
			if (itemsCount == 0)
			{
				DropDownHeight = EmptyDropDownHeight;
				return;
			}
			for (int i = 0; i < itemsCount; i++)
			{
				string s = Items[i].ToString();
				Size size = MeasureItemWithText(s);
				_itemsTotalHeight += size.Height;
				if (i == itemsCount - 1 && _itemsTotalHeight >= maxHeight)
				{
					int localTotalHeight = size.Height;
					int localCurrectHeight = 0;
					int j = itemsCount - 1;
					while (localTotalHeight + localCurrectHeight < maxHeight && j >= 0)
					{
						localTotalHeight += localCurrectHeight;
						s = Items[j].ToString();
						localCurrectHeight = MeasureItemWithText(s).Height;
						j--;
					}
					maxHeight = localTotalHeight + DropDownVerticalBorder;
				}
				else if (i == itemsCount - 1)
				{
					maxHeight = _itemsTotalHeight + DropDownVerticalBorder;
				}
			}
			DropDownHeight = maxHeight;
		}

		private void UpdateBounds(Rectangle rc)
		{
			// Grows the rectangle by 2 on each side, keeps the height at least DefaultSize, and
			// sets ItemHeight to height minus 6 (at least 3); an empty rectangle or a failure
			// parks the control at -32000,-32000, sized 10 by 10.
			if (rc.Width > 0 && rc.Height > 0)
			{
				// inflate bounds a bit: combobox takes space for borders
				rc.Inflate(2, 2);
				if (this.Bounds == rc)
					return;

				if (rc.Width > 0 && rc.Height > 0)
				{
					try
					{
						if (rc.Height < DefaultSize.Height)
							rc.Height = DefaultSize.Height;
						this.Bounds = rc;
						this.ItemHeight = Math.Max(3, rc.Height - 6);
						return;
					}
					catch {}
				}
			}

			this.Bounds = new Rectangle(-32000, -32000, 10, 10);
		}

		private int GetMultiColumnItemIndex(object key)
		{
			// Linear search by key; returns -1 when no multi-column item matches.
			for (int i = 0; i < Items.Count; i++)
			{
				MultiColumnItem mci = Items[i] as MultiColumnItem;
				if (mci != null && object.Equals(mci.Key, key))
				{
					return i;
				}
			}
			return -1;
		}

		protected override void RefreshItems()
		{
			base.RefreshItems();
			// Sorting moves item indices, so a sorted list rebuilds the reverse map whenever items
			// refresh.
			if (Sorted && _map != null)
			{
				SyncReverseMap();
			}
		}

		// Dynamically sorted drop-down lists no longer sync their content
		// with original value maps, so we have to do this manually now...
		private void SyncReverseMap()
		{
			// Rebuilds display text to index to key from the current item order; for plain maps
			// each entry takes the highest index whose item is the same object as the entry's
			// value and isn't yet claimed under that text.
			var map = new Dictionary<string, Dictionary<int, object>>();
			
			if (_map is IC1MultiColumnDictionary)
			{
				for (int i = 0; i < Items.Count; i++)
				{
					string s = Items[i].ToString();
					if (!map.ContainsKey(s))
					{
						map.Add(s, new Dictionary<int,object>());
					}
					map[s].Add(i, ((MultiColumnItem)Items[i]).Key);
				}
			}
			else
			{
				foreach (System.Collections.DictionaryEntry kv in _map)
				{
					for (int i = Items.Count - 1; i >= 0; i--)
					{
						if (Items[i] == kv.Value)
						{
							string s = Items[i].ToString();
							if (!map.ContainsKey(s))
							{
								map.Add(s, new Dictionary<int,object>());
							}
							var colMap = map[s];
							if (!colMap.ContainsKey(i))
							{
								colMap.Add(i, kv.Key);
								break;
							}
						}
					}
				}
			}
			_reverseMap = map;
		}

		/// <summary>
		/// Sources are tried in order: combo list string, data map, enum values of the cell's data
		/// type, each only if the earlier ones gave no items. E.g. "|Red|Green" gives Red and Green
		/// in an editable DropDown, and "Red||Green" gives Red and Green in a DropDownList, since
		/// empty pieces are skipped.
		/// </summary>
		private void PopulateList()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			_wasDown = false;
			_map = _reverseMap = null;
			_enumType = null;
			Items.Clear();
			string items = _view.DataStore.GetComboList(_row, _col);
			if (items != null && items.Length > 0)
			{
				string[] itemsArray = items.Split('|');
				foreach (string s in itemsArray)
				{
					if (s.Length > 0)
					{
						Items.Add(s);
					}
				}
				if (items[0] == '|')
				{
					DropDownStyle = ComboBoxStyle.DropDown;
				}
			}
			if (Items.Count == 0)
			{
				_map = _view.DataStore.GetDataMap(_row, _col);
				if (_map != null)
				{
					_reverseMap = GetReverseMap(_map);
					if (Sorted)
					{
						SyncReverseMap();
					}
				}
			}
			if (Items.Count == 0)
			{
				Type et = _view.DataStore.GetDataType(_row, _col);
				if (et != null && et.IsEnum)
				{
					_enumType = et;
					foreach (object s in Enum.GetValues(et))
					{
						Items.Add(s);
					}
				}
			}
			_colWidths = CalculateColWidths();
			IDictionary imgs = _view.DataStore.GetImageMap(_row, _col);
			if (imgs != null)
			{
				int wImages = 0;
				foreach (Image img in imgs.Values)
				{
					// Column 0 grows by the widest image plus 2 pixels.
					wImages = Math.Max(wImages, img.Width + 2);
				}
				_colWidths[0] += wImages;
			}
			int dropWidth = 0;
			// Width is each column plus 2, plus a scroll bar when items exceed MaxDropDownItems;
			// e.g. widths 80 and 40 with three items give 124.
			for (int i = 0; i < _colWidths.Length; i++)
			{
				dropWidth += _colWidths[i] + 2;
			}
			if (Items.Count > MaxDropDownItems)
			{
				dropWidth += SystemInformation.VerticalScrollBarWidth;
			}
			DropDownWidth = dropWidth;
		}

		private Dictionary<string, Dictionary<int, object>> GetReverseMap(IDictionary map)
		{
			// Adds one item per non-null map value, or a MultiColumnItem for multi-column maps;
			// two keys displayed as "Red" share one entry holding both item indexes.
			var reverseMap = new Dictionary<string, Dictionary<int, object>>();
			IC1MultiColumnDictionary mcd = map as IC1MultiColumnDictionary;
			foreach (object key in map.Keys)
			{
				object val = map[key];
				if (val != null)
				{
					object item;
					string display;
					if (mcd == null)
					{
						item = val;
						display = val.ToString();
					}
					else
					{
						item = new MultiColumnItem(mcd, key);
						display = mcd.GetDisplayValue(key);
					}
					int i = Items.Add(item);
					Dictionary<int, object> values;
					if (!reverseMap.TryGetValue(display, out values))
					{
						values = new Dictionary<int, object>();
					}
					values[i] = key;
					reverseMap[display] = values;
				}
			}
			return reverseMap;
		}

		/// <summary>
		/// Always returns at least one width, 0 for an empty list; column j holds the widest j-th
		/// part across all multi-column items.
		/// </summary>
		internal int[] CalculateColWidths()
		{
			List<int> widths = new List<int>();
			widths.Add(0);
			if (_map != null && _map is IC1MultiColumnDictionary)
			{
				for (int i = 0; i < Items.Count && i < Int32.MaxValue; i++)
				{
					string[] items = ((MultiColumnItem)Items[i]).Items;
					for (int j = 0; j < items.Length; j++)
					{
						Size size = MeasureText(items[j]);
						if (j >= widths.Count)
						{
							widths.Add(0);
						}
						if (size.Width > widths[j])
						{
							widths[j] = size.Width;
						}
					}
				}
			}
			else
			{
				for (int i = 0; i < Items.Count && i < Int32.MaxValue; i++)
				{
					object obj = Items[i];
					Size size = MeasureText(obj.ToString());
					if (widths.Count == 0)
					{
						widths.Add(0);
					}
					if (size.Width > widths[0])
					{
						widths[0] = size.Width;
					}
				}
			}
			return widths.ToArray();
		}

		private Size MeasureItemWithText(string s)
		{
			Size sz = MeasureText(s);
			// Width is replaced by the drop-down width, so only the height depends on the text.
			sz.Width = DropDownWidth;
			sz.Height = Math.Max(_view.Rows.DefaultSizeDisplay, sz.Height);
			return sz;
		}

		private Size MeasureText(string s)
		{
			Size sz;
			// TextRenderer measures by default; with compatible rendering MeasureString is used
			// and rounded up to whole pixels.
			if (!_useCompatibleTextRendering)
			{
				sz = TextRenderer.MeasureText(s, this.Font);
			}
			else
			{
				using (Graphics gr = this.CreateGraphics())
				{
					sz = Size.Ceiling(gr.MeasureString(s, this.Font));
				}
			}
			return sz;
		}

		/// <summary>
		/// Enum items come back as enum values and multi-column items as their key. Reverse-mapped
		/// items give the key stored for this index under their display text, or else the last key
		/// recorded for that text; any other item gives its display text.
		/// </summary>
		private object GetContent(int index)
		{
			if (index < 0)
			{
				return GetFormattedText();
			}
			object val = Items[index];
			if (_enumType != null && val.GetType() == _enumType)
			{
				return val;
			}
			MultiColumnItem mci = val as MultiColumnItem;
			if (mci != null)
			{
				return mci.Key;
			}
			string display = val.ToString();
			if (_reverseMap != null)
			{
				var values = _reverseMap[display];
				object res;
				if (values.TryGetValue(index, out res))
				{
					return res;
				}
				else
				{
					return values.Last().Value;
				}
			}
			return display;
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			if (_dotNet10)
			{
				return false;
			}
			// Return, Escape and Tab are taken before normal processing: a pending close-up is
			// reported, the key goes to OnKeyDown, and true marks it processed.
			if (msg.Msg == 0x0100) // WM_KEYDOWN
			{
				// The key code comes from WParam combined with the current modifier keys.
				var keyData = new KeyEventArgs((Keys)msg.WParam.ToInt32() | ModifierKeys);
				switch (keyData.KeyCode)
				{
					case Keys.Return:
					case Keys.Escape:
					case Keys.Tab:
						if (this.Visible && _wasDown && !IsUpdatingText())
						{
							// force drop-down list to trigger the end of cell editing
							RowColEventArgs args = new RowColEventArgs(_row, _col);
							_view.OnComboCloseUp(args);
						}
						OnKeyDown(keyData);
						return true;
				}
			}
			return false;
		}

		// helper class for combo items that contain multiple columns
		internal class MultiColumnItem
		{
			private IC1MultiColumnDictionary _mcd;
			private object _key;
			private string[] _items;

			/// <summary>
			/// Column texts come from GetRowColumns for a MultiColumnDictionary, otherwise from the
			/// map value split on tabs; ToString gives the display value that the list and reverse
			/// map use.
			/// </summary>
			public MultiColumnItem(IC1MultiColumnDictionary mcd, object key)
			{
				_mcd = mcd;
				_key = key;
				if (mcd is MultiColumnDictionary)
				{
					_items = ((MultiColumnDictionary)mcd).GetRowColumns(key);
				}
				else
				{
					_items = ((string)mcd[key]).Split('\t');
				}
			}

			public override string ToString()
			{
				return _mcd.GetDisplayValue(_key);
			}

			public string[] Items
			{
				get { return _items; }
			}

			internal object Key
			{
				get { return _key; }
			}
		}
	}
	#endregion
}
