/*
 * Provides a checklist editor for a grid column's value filter. Initialize reads localized labels
 * and the column's type and format. It then collects the raw values of rows that pass the other
 * columns' active filters and adds one check item per formatted text, checked when the filter
 * currently shows any value behind it. ApplyChanges maps the checked texts back to raw values and
 * writes them into the ValueFilter, or clears it when everything is checked. ApplyStyle and
 * ApplyTheme set the look of items and the scroll bar, while OnItemChecked and UpdateStyle keep
 * each item's look in step with its checked and hot state.
 */
namespace C1.Win.FlexGrid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;
	using System.Data;
	using System.Diagnostics.CodeAnalysis;
	using System.Xml.Serialization;
	using System.Reflection;
	using System.Drawing.Drawing2D;
	using C1.Framework;
	using C1.Win.FlexGrid.Util;

	[ToolboxItem(false)]
	public class GridValueFilterEditor : ListBoxElement, IC1ColumnFilterEditor
	{
		#region Fields
		/// <summary>
		/// The filter being edited; Initialize casts the passed filter to ValueFilter and uses it
		/// at once, so it must be one.
		/// </summary>
		private ValueFilter _filter;
		private Type _type;
		private string _format;
		/// <summary>
		/// Raw values gathered by the last Initialize; null when the column went past the filter's
		/// ValuesLimit.
		/// </summary>
		private ObjectSorter _uniqueValues;
		private string _nullText;
		private C1FlexGridBase _grid;
		private Style _defaultItemStyle;
		private Style _selectedItemStyle;
		#endregion

		#region Constructors
		public GridValueFilterEditor()
		{
		}
		#endregion

		#region Display Logic
		void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			CheckAll.Text = C1.Win.Localization.StringsManager.GetString(
				typeof(C1.Win.FlexGrid.Localization.Strings),
				"Forms.ValueFilterEditor._lbSelectAll.Text",
				"(Select All)",
				C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid));
			_nullText = C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "Forms.ValueFilterEditor._lblNull.Text", "(null)", C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid));
			RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			this._grid = grid;
			Column col = grid.Cols[columnIndex];
			this._type = ColumnFilterManager.GetColumnDataType(col);
			this._format = col.Format;
			_filter = filter as ValueFilter;
			_filter.isDirty = false;
			// When the grid still has the declared default NullEmptyString, localized null and
			// empty texts replace its two ';'-separated parts, each falling back to the matching
			// part; a custom value is passed through unchanged.
			DefaultValueAttribute attr = typeof(C1FlexGridBase).GetProperty("NullEmptyString").GetCustomAttribute(typeof(DefaultValueAttribute)) as DefaultValueAttribute;
			if (attr != null && (string)attr.Value == grid.NullEmptyString)
			{
				base.NullEmptyString = string.Join(";",
					C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "NullString", grid.NullEmptyString.Split(';')[0], C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid)),
					C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "EmptyString", grid.NullEmptyString.Split(';')[1], C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid)));
			}
			else
			{
				base.NullEmptyString = grid.NullEmptyString;
			}

			// GetUniqueValues may flag the filter dirty and return null when over the limit;
			// GetListBoxValues then yields no items.
			_uniqueValues = GetUniqueValues(grid, columnIndex);
			var listBoxValues = GetListBoxValues();

			UpdateCheckList = true;
			ClearItems();
			foreach (string value in listBoxValues.Keys)
			{
				bool show = listBoxValues[value];
				AddItem(value, show);
			}
			UpdateCheckList = false;

			UpdateSelectAllCheckState();

			Invalidate();
		}

		void IC1ColumnFilterEditor.ApplyChanges()
		{
			// All items are selected, no need in filtering.
			if (AreAllItemsChecked(true))
			{
				_filter.ShowValues = null;
				return;
			}

			// Raw values are matched through the same formatting that built the items, so every
			// value whose text is checked is kept; with format "yyyy", two dates shown as "2020"
			// are kept or dropped together.
			var values = new List<object>();
			foreach (var key in _uniqueValues)
			{
				string value = GetFormattedValue(key);
				if (IsItemChecked(value))
				{
					values.Add(key);
				}
			}
			_filter.ShowValues = values.ToArray();
		}

		bool IC1ColumnFilterEditor.KeepFormOpen
		{
			get { return false; }
		}

		private string GetFormattedValue(object value)
		{
			string result = null;
			// The format applies only to IFormattable values; a format the value rejects falls
			// through to the plain text below.
			if (!string.IsNullOrEmpty(_format))
			{
				var formattable = value as IFormattable;
				if (formattable != null)
				{
					try
					{
						return formattable.ToString(_format, CultureInfo.CurrentCulture);
					}
					catch
					{
						// ignored
					}
				}
			}
			if (value == null || value == DBNull.Value)
			{
				if (!string.IsNullOrEmpty(NullString))
					return NullString;
				return _nullText;
			}
			// Line breaks are removed so each value shows on a single item line.
			result = value.ToString().Replace("\r", string.Empty).Replace("\n", string.Empty);
			if (string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(EmptyString))
			{
				return this.EmptyString;
			}
			return result;
		}

		internal Dictionary<string, bool> GetListBoxValues()
		{
			Dictionary<string, bool> values = new Dictionary<string, bool>();

			// Items members
			if (_uniqueValues != null)
			{
				foreach (object data in _uniqueValues)
				{
					// Add new values, keep current items checked state.
					string value = GetFormattedValue(data);

					bool show;
					// TryGetValue leaves show false for a text not seen yet, and the OR below
					// checks a text when any raw value behind it passes the filter; under "yyyy",
					// 2020-01-01 rejected and 2020-06-01 accepted gives "2020" checked.
					values.TryGetValue(value, out show);

					// Check item, if any value it will be displayed is present.
					show |= _filter.Apply(data);

					values[value] = show;
				}
			}

			return values;
		}
		#endregion

		#region Cached values
		internal ObjectSorter GetUniqueValues(C1FlexGridBase grid, int columnIndex)
		{
			bool needSort = true;
			var values = new ObjectSorter();

			Column col = grid.Cols[columnIndex];

			// Bool and enum columns list every possible value up front in declared order and skip
			// sorting; row values are still added after them.
			if (_type == typeof(bool))
			{
				needSort = false;
				values.Add(true);
				values.Add(false);
			}
			else if (_type != null && _type.IsEnum)
			{
				needSort = false;
				foreach (object val in Enum.GetValues(_type))
				{
					values.Add(val);
				}
			}

			// Unique values member
			int rowCount = grid.Rows.Count;

			// Create list storing avaliablity values form columns bounded to this filter editor
			// Values will be busy during first use.
			var initFilters = new List<bool>();
			// One flag per column, so each other column's filter cache is cleared only the first
			// time it is consulted in this pass.
			for (int c = 0; c < grid.Cols.Count; c++)
			{
				initFilters.Add(true);
			}

			// Browse filters
			for (int r = grid.Rows.Fixed; r < rowCount; r++)
			{
				// Node rows are skipped, as are fixed rows by the loop start.
				if (grid.Rows[r].IsNode)
					continue;

				bool isVisible = false;
				for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
				{
					IC1ColumnFilter colFilter = grid.Cols[c].Filter;
					// Only other columns' active filters are tested; a row that any of them
					// rejects sets isVisible and adds nothing, so the list holds values from rows
					// the other filters still show.
					if (colFilter != null && colFilter.IsActive && c != columnIndex)
					{
						if (initFilters[c])
						{
							// We ovreride filter cache by clear values
							if (colFilter is ConditionFilter filter)
							{
								filter.ValueSet?.Clear();
							}
							else if (colFilter is ColumnFilter)
							{
								(colFilter as ColumnFilter).ConditionFilter.ValueSet?.Clear();
							}

							initFilters[c] = false;
						}

						object cellValue = GetMappedCellValue(grid, r, c);
						if (!colFilter.Apply(cellValue))
						{
							isVisible = true;
							break;
						}
					}
				}

				if (!isVisible)
				{
					object val = GetMappedCellValue(grid, r, columnIndex);

					// Count includes the preset bool or enum entries; once it reaches a positive
					// ValuesLimit, the next qualifying row flags the filter dirty and the whole
					// collection is abandoned with null.
					if (_filter.ValuesLimit > 0)
					{
						if (values.Count < _filter.ValuesLimit)
						{
							values.Add(val);
						}
						else
						{
							_filter.isDirty = true;
							return null;
						}
					}
					else
					{
						values.Add(val);
					}
				}
			}

			if (needSort)
			{
				try
				{
					// Sort receives true unless the column is sorted descending; a sort that
					// throws leaves the values in row order.
					bool reverseOrder = col.Sort != SortFlags.Descending;
					values.Sort(reverseOrder);
				}
				catch
				{
					// ignored
				}
			}

			return values;
		}

		private object GetMappedCellValue(C1FlexGridBase grid, int row, int col)
		{
			object result = grid.GetData(row, col, true);

			IDictionary map = grid.Cols[col].DataMap;

			// Null values and columns without a DataMap pass through; otherwise the map entry for
			// the raw value is what the filter and the list see.
			if (result == null || map == null)
			{
				return result;
			}

			return map[result];
		}
		#endregion

		#region Item check logic
		protected override void OnItemChecked(C1ItemCheckEventArgs e)
		{
			base.OnItemChecked(e);

			// Index -1 stands for the Select All item; other indexes outside the range are
			// ignored.
			if (e.Index > Items.Count || e.Index < -1)
				return;

			CheckBoxButtonElement item = null;
			// We check a specific item
			if (e.Index >= 0)
				item = Items[e.Index] as CheckBoxButtonElement;
			else // check all is checked
				item = CheckAll;

			// Update item style
			switch (e.NewValue)
			{
				// Checked and partly checked items share the selected style.
				case CheckState.Checked:
				case CheckState.Indeterminate:
					item.Style = _selectedItemStyle;
					break;
				default:
					item.Style = _defaultItemStyle;
					break;
			}
		}
		#endregion

		#region StyleLayout/Theme Layout
		protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
		{
			if (ds.Name == "ListItemDefault" || ds.Name == "ListItemHot" || ds.Name == "ListItemSelected")
			{
				Style style;

				CheckBoxButtonElement item = targetElement as CheckBoxButtonElement;
				// Hot wins over checked, so hovering over a checked item shows the hot colors; all
				// colors come from the grid's ScrollTrackEnabled style set.
				if (item.IsHot)
					style = _grid.ScrollTrackEnabled.GetStyle("ListItemHot");
				else if (item.Checked)
					style = _grid.ScrollTrackEnabled.GetStyle("ListItemSelected");
				else
					style = _grid.ScrollTrackEnabled.GetStyle("ListItemDefault");

				ds.BackBrushProvider = style.BackBrushProvider;
				ds.BorderBrush = style.BorderBrush;
				ds.ForeColor = style.ForeColor;

				// Returning true marks the dynamic style as handled; names not matched here go to
				// the base.
				return true;
			}
			else if (ds.Name == "ListArea")
			{
				Style style = _grid.ScrollTrackEnabled.GetStyle(ds.Name);

				ds.BackBrushProvider = style.BackBrushProvider;
				ds.ForeColor = style.ForeColor;

				return true;
			}
			else if (ds.Name == "ConditionArea")
			{
				Style style = _grid.ScrollTrackEnabled.GetStyle(ds.Name);

				ds.BackBrushProvider = style.BackBrushProvider;
				ds.BorderBrush = style.BorderBrush;
				ds.ForeColor = style.ForeColor;

				return true;
			}

			return base.UpdateStyle(ds, targetElement);
		}

		internal void ApplyStyle(StyleSheet styleSet, StyleManager colorSet)
		{
			// Each style starts as a clone from styleSet, takes its font and non-empty geometry
			// from colorSet, and is scaled to the device DPI.
			Style s = styleSet.GetStyle("ListArea").Clone();
			Style c = colorSet.GetStyle("ListArea");
			UpdateGeometry(s, c);
			Style = s;

			ScaleToDeviceDPI(Style);

			_defaultItemStyle = styleSet.GetStyle("ListItemDefault").Clone();
			Style ds = colorSet.GetStyle("ListItemDefault");
			_defaultItemStyle.Font = ds.Font;
			UpdateGeometry(_defaultItemStyle, ds);
			ScaleToDeviceDPI(_defaultItemStyle);

			Style lh = styleSet.GetStyle("ListItemHot").Clone();
			Style ch = colorSet.GetStyle("ListItemHot");
			lh.Font = ch.Font;
			UpdateGeometry(lh, ch);
			ScaleToDeviceDPI(lh);

			_selectedItemStyle = styleSet.GetStyle("ListItemSelected").Clone();
			Style cs = colorSet.GetStyle("ListItemSelected");
			_selectedItemStyle.Font = cs.Font;
			UpdateGeometry(_selectedItemStyle, cs);
			ScaleToDeviceDPI(_selectedItemStyle);

			// Both item styles share one hot style, so hovering looks the same whether or not the
			// item is checked.
			_defaultItemStyle.Hot = lh;
			_selectedItemStyle.Hot = lh;

			// Update checked state style
			if (CheckAll.Checked)
				CheckAll.Style = _selectedItemStyle;
			else
				CheckAll.Style = _defaultItemStyle;

			// Existing items are restyled to their current checked state, as Select All is just
			// above, so a new style shows without waiting for a check change.
			foreach (CheckBoxButtonElement item in Items)
			{
				if (item.Checked)
					item.Style = _selectedItemStyle;
				else
					item.Style = _defaultItemStyle;
			}

			s.Dispose();
			lh.Dispose();
		}

		private void UpdateGeometry(Style dest, Style source)
		{
			// Only non-empty padding, margins and corners and a non-zero border override, so zeros
			// in colorSet keep the styleSet geometry.
			if (source.Padding != Thickness.Empty)
				dest.Padding = source.Padding;
			if (source.Margins != Thickness.Empty)
				dest.Margins = source.Margins;
			if (source.Corners != Corners.Empty)
				dest.Corners = source.Corners;
			if (source.Border != 0)
				dest.Border = source.Border;
		}

		internal void ApplyTheme(object theme)
		{
			if (theme == null)
				return;

			var styles = new ReflectiveThemeReader(theme);
			if (styles == null || ScrollableCheckList.ContentElement == null)
				return;

			// The old scroll bar part styles are disposed before the theme's scroll bar styles
			// replace them.
			foreach (Element element in ScrollableCheckList.ScrollBarVertical.Children.Cast<Element>().ToList())
			{
				element.Style?.Dispose();
			}

			var scrollBarStyles = new C1.Win.Shared.Themes.ScrollBarElementStyles();
			scrollBarStyles.StoreScrollBarElementStyles(theme, "BaseThemeProperties\\ScrollBars");
			scrollBarStyles.ApplyScrollBarElementStyles(ScrollableCheckList.ScrollBarVertical, false);
		}
		#endregion
	}
}
