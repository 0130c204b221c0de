/*
 * Hosts a DateTimePicker as the in-place date editor of a grid cell. Both editor interfaces
 * forward to the same private Initialize, GetValue and UpdateBounds. Initialize records the edited
 * row and column from the grid's cellEditor, copies style attributes, resolves the format and
 * loads the value. Key, drop-down and close-up handlers then call back into the grid to finish
 * editing or to raise its combo notifications. A static table of standard format letters is built
 * from the current culture by the first instance and then shared by all instances.
 */
using C1.Framework;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using C1.Util.Localization;
using System.Drawing.Design;
using System.Drawing;
namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Subclass of <see cref="DateTimePicker"/> used for editing date columns in <see cref="C1FlexGrid"/>.
	/// </summary>
	internal class GridEditorDatePicker : DateTimePicker, IEmbeddedEditor, IC1EmbeddedEditor
	{
		// fields
		internal C1FlexGridBase _view;
		internal int _row, _col;
		/// <summary>
		/// Stays DateTime.MinValue when the cell value was not a DateTime; OnCloseUp compares Value
		/// against it.
		/// </summary>
		internal DateTime _originalValue;
		/// <summary>
		/// Maps one-letter standard specifiers to current-culture patterns; filled only while null,
		/// so every later instance reuses the first culture read.
		/// </summary>
		internal static Hashtable _format;

		// ctor
		internal GridEditorDatePicker(C1FlexGridBase view)
		{
			_view = view;
			// -1 means the editor is not yet tied to a cell; Initialize sets the real position.
			_row = _col = -1;

			// initialize editor format hashtable (once)
			if (_format == null)
			{
				_format = new Hashtable();
				DateTimeFormatInfo fmt = CultureInfo.CurrentCulture.DateTimeFormat;
				_format.Add("d", fmt.ShortDatePattern);
				_format.Add("D", fmt.LongDatePattern);
				_format.Add("t", fmt.ShortTimePattern);
				_format.Add("T", fmt.LongTimePattern);
				_format.Add("f", fmt.LongDatePattern + " " + fmt.ShortTimePattern);
				_format.Add("F", fmt.FullDateTimePattern);
				_format.Add("g", fmt.ShortDatePattern + " " + fmt.ShortTimePattern);
				_format.Add("G", fmt.ShortDatePattern + " " + fmt.LongTimePattern);
				_format.Add("M", fmt.MonthDayPattern);
				_format.Add("R", fmt.RFC1123Pattern);
				_format.Add("s", fmt.SortableDateTimePattern);
				_format.Add("u", fmt.UniversalSortableDateTimePattern);
				_format.Add("U", fmt.FullDateTimePattern);
			}
		}

		// IEmbeddedEditor
		void IEmbeddedEditor.Initialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}
		object IEmbeddedEditor.GetValue()
		{
			return GetValue();
		}
		bool IEmbeddedEditor.IsValueValid()
		{
			return true;
		}
		void IEmbeddedEditor.UpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}
		bool IEmbeddedEditor.HandleFinishEdit(KeyEventArgs e)
		{
			return GridEditorDatePicker.KeyDownFinishEdit(this, e);
		}
		void IEmbeddedEditor.SetFormat(string format)
		{
		}
		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}
		
		// IC1EmbeddedEditor
		void IC1EmbeddedEditor.C1EditorInitialize(object value, IDictionary atts)
		{
			Initialize(value, atts);
		}
		object IC1EmbeddedEditor.C1EditorGetValue()
		{
			return GetValue();
		}
		bool IC1EmbeddedEditor.C1EditorValueIsValid()
		{
			return true;
		}
		void IC1EmbeddedEditor.C1EditorUpdateBounds(Rectangle rc)
		{
			UpdateBounds(rc);
		}
		bool IC1EmbeddedEditor.C1EditorKeyDownFinishEdit(KeyEventArgs e)
		{
			return GridEditorDatePicker.KeyDownFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.C1EditorFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.C1EditorGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		// static helper to use in other embedded editors
		internal static bool KeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Tab:
				case Keys.Return:
					// for some reason, the dateTime editor does not let us tab out when display is open.
					ctl.ShowUpDown = !ctl.ShowUpDown;
					ctl.ShowUpDown = !ctl.ShowUpDown;
					// The two toggles leave ShowUpDown at its starting value; returning true tells
					// the caller the key ends the edit.
					return true;

				case Keys.Escape:
					// Escape is marked handled so the key goes no further, and it also ends the
					// edit.
					e.Handled = true;
					return true;
			}
			return false;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Claiming every key as input makes Tab, Enter and arrows reach OnKeyDown instead of
			// being used for dialog navigation.
			return true;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			// Tab and Return never reach the base handler; the grid's key command runs only if
			// FinishEditing succeeds.
			if (key == Keys.Tab || key == Keys.Return)
			{
				// Execute command after finishing cell edit (by pressing Enter)
				if (_view.FinishEditing())
				{
					_view.InputSettings.ExecuteKeyCommand(e);
				}
				return;
			}
			base.OnKeyDown(e);
		}
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			// notify the grid
			_view.OnComboDropDown(new RowColEventArgs(_row, _col));
		}
		protected override void OnCloseUp(EventArgs e)
		{
			base.OnCloseUp(e);
			_view.OnComboCloseUp(new RowColEventArgs(_row, _col));
			// If the left button is still down over the editor, the close-up came from a click
			// inside it, so the edit stays open.
			if ((Control.MouseButtons & MouseButtons.Left) != 0)
			{
				Point pt = PointToClient(Control.MousePosition);
				if (ClientRectangle.Contains(pt))
					return;
			}
			// The argument is true only when the picked date equals the value loaded in
			// Initialize.
			if (_view.FinishEditing(Value == _originalValue))
				_view.Focus();
		}

		// implementation
		private void Initialize(object value, IDictionary atts)
		{
			// get editor settings from the attributes
			_row = _view.cellEditor.Row; _col = _view.cellEditor.Col;
			ShowUpDown = false;

			// set appropriate colors for drop-down calendar title
			CellStyle cs = _view.Styles.Highlight;
			// Alpha is forced to 255 so the calendar title is opaque even if the highlight style
			// is translucent.
			CalendarTitleBackColor = Color.FromArgb(255, cs.BackColor);
			CalendarTitleForeColor = Color.FromArgb(255, cs.ForeColor);

			// use parent's font, colors, right-to-left
			Font = (Font)EditorAdapter.GetAttribute(atts, "Font", Parent.Font);
			CalendarMonthBackground = (Color)EditorAdapter.GetAttribute(atts, "BackColor", Parent.BackColor);
			CalendarForeColor = (Color)EditorAdapter.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			CalendarFont = this.Font;
			CalendarTrailingForeColor = CalendarForeColor;
			RightToLeft = (RightToLeft)EditorAdapter.GetAttribute(atts, "RightToLeft", Parent.RightToLeft);
			if (RightToLeft == RightToLeft.Yes)
				RightToLeftLayout = true;
			else
				RightToLeftLayout = false;

			// figure out format to use
			Format = DateTimePickerFormat.Short;
			// A one-letter format is replaced by its culture pattern, so "g" becomes
			// ShortDatePattern + " " + ShortTimePattern. Any other string is used as the custom
			// format unchanged.
			string fmt = (string)EditorAdapter.GetAttribute(atts, "Format", null);
			if (fmt != null)
			{
				// allow predefined formats
				if (_format.ContainsKey(fmt))
					fmt = (string)_format[fmt];

				// say what we want
				Format = DateTimePickerFormat.Custom;
				CustomFormat = fmt;

				// hack to handle "-" in times
				DateTimeFormatInfo fmtInfo = CultureInfo.CurrentCulture.DateTimeFormat;
				// Time-only patterns switch the picker to the up/down spinner instead of the
				// calendar.
				if (fmt == fmtInfo.ShortTimePattern || fmt == fmtInfo.LongTimePattern)
				{
					ShowUpDown = true;
				}
			}

			// set the date (avoid problems with minDate) 
			bool showCheckBox = ShowCheckBox;
			// The checkbox is hidden while Value is set and then restored to its earlier state.
			ShowCheckBox = false;
			_originalValue = DateTime.MinValue;
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				// Clamping keeps the Value setter from throwing on dates outside MinDate..MaxDate.
				if (dt < MinDate) dt = MinDate;
				if (dt > MaxDate) dt = MaxDate;
				Value = dt;
				_originalValue = Value;
			}
            else
            {
				// Null, DBNull or other non-date values show today, while _originalValue stays
				// MinValue.
				Value = DateTime.Today;
			}
			ShowCheckBox = showCheckBox;
		}
		/// <summary>
		/// With the checkbox shown and unchecked the result is null; otherwise it is the picker's
		/// Value.
		/// </summary>
		private object GetValue()
		{
			// handle nullables by checking whether the checkbox is checked
			if (ShowCheckBox && !Checked)
				return null;

			// return the true value
			return Value;
		}
		private void UpdateBounds(Rectangle rc)
		{
			if ((rc.Width > 0) && (rc.Height > 0))
			{
				// Grows the rectangle by 2 pixels on each side, so a 100x20 cell at (10,10)
				// becomes 104x24 at (8,8).
				rc.Inflate(2, 2);

				if (this.Bounds == rc) return;

				if ((rc.Width > 0) && (rc.Height > 0))
				{
					try
					{
						// The height is raised to the control's default so the text is not
						// clipped.
						if (rc.Height < this.DefaultSize.Height)
							rc.Height = this.DefaultSize.Height;
						this.Bounds = rc;
						return;
					}
					catch { }
				}
			}
			// An empty rectangle, or a failed Bounds assignment, parks the editor far off-screen
			// at 10x10.
			this.Bounds = new Rectangle(-32000, -32000, 10, 10);
		}
	}
}
