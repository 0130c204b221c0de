/*
 * Edits a date in a grid cell as a row of segments. Key, mouse and wheel input goes to the segment
 * list, which changes the shared DateValueState. ParseText then rebuilds the text box text from
 * every segment and selects the active segment's span. SetFormat must run first to build the
 * segments; until then the text is empty. Setting Value stores only the date part in the state and
 * refreshes, and reading it first pushes any pending segment edit into the state.
 */
using System;
using System.Text;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;

internal class DateGridEditor : TextEditorElement
{
	/// <summary>
	/// Set on mouse down and cleared on every mouse up, so a left-button release refreshes the text
	/// only after a press this editor saw.
	/// </summary>
	private bool _readFullValue;
	/// <summary>
	/// Starts false, so the first SetFormat call always builds segments, even when the format
	/// equals the initial empty mask.
	/// </summary>
	private bool _needsParse;

	private readonly DateEditorPanel _dropdown;
	private readonly DateValueState _dateState;
	private readonly DateSegmentList _textParser;

	private string _editMask = string.Empty;
	private DateTime _value = DateTime.Now.Date;

	public DateGridEditor(DateEditorPanel dropdown, C1FlexGridBase gridView)
		: base(gridView)
	{
		_dropdown = dropdown;
		_textParser = new DateSegmentList();
		// The list raises this after increment, decrement, click selection and format rebuild, so
		// the shown text follows the state.
		_textParser.TextUpdateRequested += (s, e) => ParseText();
		_dateState = new DateValueState();
	}

	#region Event processing
	public override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);

		if (e.Handled == false)
		{
			switch (e.KeyData)
			{
				case Keys.Return:
					_textParser.EndEdit(true);
					e.Handled = true;
					break;

				// Ctrl+A ends segment editing and selects the whole text; ParseText is not called,
				// so the full selection stays.
				case Keys.A | Keys.Control:
					_textParser.EndEdit(true);
					TextBox.SelectAll();
					e.Handled = true;
					break;

				// F4 and Alt+Down open the dropdown but leave the key unhandled.
				case Keys.F4:
				case Keys.Down | Keys.Alt:
					_dropdown.DroppedDown = true;
					break;

				// If no segment is active, the first selectable one is changed; the list's update
				// event refreshes the text.
				case Keys.Up:
					_textParser.IncrementSegment();
					e.Handled = true;
					break;

				case Keys.Down:
					_textParser.DecrementSegment();
					e.Handled = true;
					break;

				// Left and Right commit the current segment, move, and wrap at the ends because
				// confirm is true; ParseText then selects the new span.
				case Keys.Left:
					_textParser.MovePrevious(true);
					ParseText();
					e.Handled = true;
					break;

				case Keys.Right:
					_textParser.MoveNext(true);
					ParseText();
					e.Handled = true;
					break;

				case Keys.Home:
					_textParser.EndEdit(true);
					_textParser.MoveToFirst();
					ParseText();
					e.Handled = true;
					break;

				case Keys.End:
					_textParser.EndEdit(true);
					_textParser.MoveToLast();
					ParseText();
					e.Handled = true;
					break;
			}
		}
	}

	public override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);

		if (!e.Handled)
		{
			// Compared numerically: 1 is Ctrl+A and 0x1b is Escape.
			int keyChar = e.KeyChar;

			// ctrl+a, enter and esc are swallowed
			if (keyChar == 1 || keyChar == '\r' || keyChar == 0x1b)
			{
				e.Handled = true;
				return;
			}

			// Ignore control characters
			if ((keyChar == 3) || char.IsControl(e.KeyChar))
			{
				return;
			}

			// Move to the first editable field if editing hasn't started yet
			if (_textParser.IsNotEditing)
			{
				_textParser.MoveToFirst();
			}

			// Validate input
			if (!_textParser.IsNotEditing)
			{
				// The segment answers with a TextAlignment code: Center means the key was taken,
				// Right means taken and move on without wrapping, and Left (the base default)
				// means rejected.
				var result = _textParser.ProcessKey(e);

				switch (result)
				{
					case TextAlignment.Center:
						_dateState.IsModified = true;
						e.Handled = true;
						break;

					case TextAlignment.Right:
						_dateState.IsModified = true;
						_textParser.MoveNext(false);
						e.Handled = true;
						break;

					default:
						if (char.IsControl(e.KeyChar))
						{
							if (keyChar == 0x08)
							{
								e.Handled = true;
							}
							return;
						}
						else
						{
							// A rejected printable key that the next segment accepts jumps ahead
							// to the next selectable segment and is swallowed. For example, typing
							// '.' in the day part of "dd.MM.yyyy" is accepted by the literal "."
							// segment, so editing moves on.
							if (((_textParser.CurrentIndex + 1) < _textParser.Count) && (_textParser[_textParser.CurrentIndex + 1].Accepts(e.KeyChar)))
							{
								_textParser.MoveNext(false);
								e.Handled = true;
							}
						}
						break;
				}
			}

			// Runs after every non-control key, including rejected ones, to restore the segment
			// selection.
			ParseText();
		}
	}


	public override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);

		// Left button selects the field at the caret, or everything on a double click
		if (e.Button == MouseButtons.Left)
		{
			if (e.Clicks > 1)
			{
				_textParser.EndEdit(true);
				TextBox.SelectAll();
			}
			else
			{
				// Activates the first selectable segment whose end is at or after the caret; the
				// list's update event reselects its span.
				_textParser.SelectAtPosition(TextBox.SelectionStart);
			}
		}

		// Refresh the text when the button is released
		_readFullValue = true;
	}

	/// <summary>Updates the editor when the mouse button is released.</summary>
	/// <param name="e">Event arguments.</param>
	public override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);

		// Update whenever the left mouse button released
		if (_readFullValue && (e.Button == MouseButtons.Left))
		{
			ParseText();
		}
		_readFullValue = false;
	}

	/// <summary>Handles wheel events by decrementing (wheel down) or incrementing (wheel up) the current field value.</summary>
	/// <param name="e">Event arguments.</param>
	public override bool OnMouseWheel(MouseEventArgs e)
	{
		// A positive delta increments the segment; zero or negative decrements it. Every wheel
		// event is reported as consumed.
		if (e.Delta > 0)
		{
			_textParser.IncrementSegment();
		}
		else
		{
			_textParser.DecrementSegment();
		}
		return true;
	}
	#endregion

	#region TextBox Create Control
	protected override TextBox CreateTextBoxControl()
	{
		return new DateTextBox(this);
	}
	#endregion

	#region Public members

	public void SetFormat(string dateFormat)
	{
		// For example, SetFormat("d") called twice rebuilds only once.
		if (_editMask != dateFormat || !_needsParse)
		{
			// fields only get rebuilt for a new format
			_needsParse = true;
			_editMask = dateFormat;
			// BuildSegments reapplies the current culture, clears the active segment and raises
			// its own text update.
			_textParser.BuildSegments(_dateState, dateFormat);
			ParseText();
		}
	}

	public DateTime Value
	{
		get
		{
			// Commits the active segment's edit without deactivating it; ToDateTime then builds
			// midnight of Year/Month/Day in the culture's calendar.
			_textParser.UpdateCurrent();
			return _dateState.ToDateTime();
		}

		set
		{
			// Drops the active segment without committing, so a half-typed segment cannot
			// overwrite the new date.
			_textParser.EndEdit(false);

			_value = value.Date;
			// SetDate also clears IsModified.
			_dateState.SetDate(_value);

			ParseText();
		}
	}

	#endregion

	/// <summary>
	/// The selection uses the active segment's StartPosition and Length.
	/// </summary>
	private void ParseText()
	{
		StringBuilder sb = new StringBuilder();

		// build the text and set it to the textbox
		for (int i = 0; i < _textParser.Count; i++)
		{
			_textParser[i].AppendTo(sb);
		}
		Text = sb.ToString();

		if (!_textParser.IsNotEditing)
		{
			TextBox.Select(_textParser.EditStart, _textParser.EditLength);
		}
		else
		{
			TextBox.Select(0, 0);
		}
	}

	#region DateTextBox Class
	/// <summary>
	/// Gives IConditionValueEditor callers the date value by delegating to the owning editor.
	/// </summary>
	private class DateTextBox : TextBoxElement.TextBoxWithTabHandling, IConditionValueEditor
	{
		private DateGridEditor _fullTextSearch;

		public DateTextBox(DateGridEditor fullTextSearch)
		{
			_fullTextSearch = fullTextSearch;
		}

		public DateTime Value
		{
			get
			{
				return _fullTextSearch.Value;
			}
			set
			{
				_fullTextSearch.Value = value;
			}
		}

		#region IConditionValueEditor interface
		bool IConditionValueEditor.IsDroppedDown
		{
			get { return _fullTextSearch.DroppedDown; }
		}

		object IConditionValueEditor.GetValue()
		{
			return Value;
		}

		void IConditionValueEditor.SetValue(object value)
		{
			// A value that cannot be converted falls back to today. Convert.ToDateTime turns null
			// into DateTime.MinValue instead of throwing.
			try
			{
				// conversion may goof up
				Value = Convert.ToDateTime(value);
			}
			catch
			{
				// reset to today
				Value = DateTime.Today;
			}
		}
		#endregion
	}
	#endregion

}
