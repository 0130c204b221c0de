using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Framework;

/// <summary>A collection of <see cref="DateSegment"/> objects.</summary>
internal class DateSegmentList : List<DateSegment>
{
	#region Events

	/// <summary>Raised when the displayed text needs to be refreshed.
	/// <para>Handle this event to update the owner about the editor state.</para></summary>
	public event EventHandler TextUpdateRequested;

	private void OnTextUpdate()
	{
		TextUpdateRequested?.Invoke(this, EventArgs.Empty);
	}
	#endregion

	#region Private variables

	/// <summary>
	/// currentElement is the active segment or null, and IsNotEditing depends only on it. EndEdit
	/// clears it but leaves currentIndex, so CurrentIndex is meaningful only while editing.
	/// </summary>
	private DateSegment currentElement;
	private int currentIndex = -1;

	#endregion

	#region Public properties

	/// <summary>
	/// Gets the current element index in the container.
	/// </summary>
	public int CurrentIndex
	{
		get { return currentIndex; }
		private set { currentIndex = value; }
	}

	/// <summary>
	/// Gets whether no element of the container is currently selected.
	/// </summary>
	public bool IsNotEditing { get { return (this.currentElement == null); } }

	/// <summary>
	/// Gets the offset of the current element within the container.
	/// </summary>
	public int EditStart { get { return this.currentElement.StartPosition; } }

	/// <summary>
	/// Gets the length of the current selection within the container.
	/// </summary>
	public int EditLength { get { return this.currentElement.Length; } }

	#endregion

	#region Navigation

	/// <summary>
	/// Select next <see cref="DateSegment"/> (if any).
	/// </summary>
	/// <param name="confirm">Wrap around to the first element when there is no next one.</param>
	public void MoveNext(bool confirm)
	{
		// With nothing active, moving forward starts at the first selectable segment.
		if (currentElement == null)
		{
			MoveToFirst();
			return;
		}

		// Find field next to current
		for (int fieldIndex = currentIndex + 1; fieldIndex < this.Count; fieldIndex++)
		{
			if (base[fieldIndex].IsSelectable)
			{
				// The old segment is committed before the new one is activated, so its typed
				// digits reach the date state.
				EndEdit(true);

				currentElement = base[fieldIndex];
				currentIndex = fieldIndex;
				currentElement.Activate();
				return;
			}
		}

		// Wrap around if no more fields in the current direction
		EndEdit(true);
		// With confirm, this wraps to the first field; otherwise the last selectable field is
		// reactivated. For d/M/y with the year active, MoveNext(false) stays on the year.
		if (confirm)
		{
			MoveToFirst();
		}
		else
		{
			MoveToLast();
		}
	}

	/// <summary>
	/// Selects the last <see cref="DateSegment"/> within the container (if any).
	/// </summary>
	public void MoveToLast()
	{
		// Does not deactivate the current segment: callers end the edit first or call this only
		// when nothing is active. currentElement is overwritten on each step and cleared below
		// when no segment is selectable.
		for (int fieldIndex = this.Count - 1; fieldIndex >= 0; fieldIndex--)
		{
			currentElement = this[fieldIndex];
			if (currentElement.IsSelectable)
			{
				currentIndex = fieldIndex;
				currentElement.Activate();
				return;
			}
		}

		currentIndex = -1;
		currentElement = null;
	}

	/// <summary>
	/// Selects the previous <see cref="DateSegment"/> within the container (if any).
	/// </summary>
	/// <param name="confirm">Wrap around to the last element when there is no previous one.</param>
	public void MovePrevious(bool confirm)
	{
		if (currentElement == null)
		{
			MoveToLast();
			return;
		}

		for (int fieldIndex = currentIndex - 1; fieldIndex >= 0; fieldIndex--)
		{
			if (base[fieldIndex].IsSelectable)
			{
				EndEdit(true);

				currentIndex = fieldIndex;
				currentElement = base[fieldIndex];
				currentElement.Activate();
				return;
			}
		}

		EndEdit(true);
		// Mirror of MoveNext: with confirm, wraps to the last field; otherwise stays on the first.
		if (confirm)
		{
			MoveToLast();
		}
		else
		{
			MoveToFirst();
		}
	}

	/// <summary>
	/// Selects the first <see cref="DateSegment"/> within the container (if any).
	/// </summary>
	public void MoveToFirst()
	{
		// Same contract as MoveToLast: no deactivation here, and both fields are cleared when
		// nothing is selectable.
		for (int fieldIndex = 0; fieldIndex < this.Count; fieldIndex++)
		{
			currentElement = base[fieldIndex];
			if (currentElement.IsSelectable)
			{
				currentIndex = fieldIndex;
				currentElement.Activate();
				return;
			}
		}

		currentIndex = -1;
		currentElement = null;
	}
	#endregion

	#region Public functions

	/// <summary>
	///	Increments the current <see cref="DateSegment"/> within the container (if any).
	/// </summary>
	public void IncrementSegment()
	{
		// If nothing is selected, first field is default
		if (currentElement == null)
		{
			MoveToFirst();
		}

		// Still null when no segment is selectable; the text is refreshed anyway.
		if (currentElement != null)
		{
			currentElement.Increment();
		}

		OnTextUpdate();
	}

	/// <summary>
	/// Decrements the current <see cref="DateSegment"/> within the container (if any).
	/// </summary>
	public void DecrementSegment()
	{
		// If nothing is selected, first field is default
		if (currentElement == null)
		{
			MoveToFirst();
		}

		if (currentElement != null)
		{
			currentElement.Decrement();
		}

		OnTextUpdate();
	}

	#endregion

	#region Parsing related functions

	/// <summary>
	/// Passes a character to the current <see cref="DateSegment"/>.
	/// </summary>
	/// <param name="e">Character input.</param>
	/// <returns>Reaction to input.</returns>
	public TextAlignment ProcessKey(KeyPressEventArgs e)
	{
		// Requires an active segment; callers check IsNotEditing first.
		return currentElement.HandleKey(e);
	}

	/// <summary>
	/// Parses current date/time format string.
	/// </summary>
	/// <param name="state">The date state shared by the elements.</param>
	/// <param name="dateFormat">A standard or custom date and time format string that defines the range of valid <see cref="DateTime"/> instances this editor will accept.</param>
	public void BuildSegments(DateValueState state, string dateFormat)
	{
		// Set culture
		state.ApplyCulture(CultureInfo.CurrentCulture);
		// reset flags
		state.HasDayField = false;
		state.HasYearField = false;

		// Build element list
		String format;
		// The culture is re-read on every rebuild. Standard formats map to culture patterns: empty
		// or "d" to short date, "D" to long date, "m"/"M" to month-day, "y"/"Y" to year-month.
		// Anything else is used as a custom pattern.
		if ((dateFormat.Length == 0) || (dateFormat == "d"))
		{
			format = state.FormatInfo.ShortDatePattern;
		}
		else if (dateFormat == "D")
		{
			format = state.FormatInfo.LongDatePattern;
		}
		else if ((dateFormat == "m") || (dateFormat == "M"))
		{
			format = state.FormatInfo.MonthDayPattern;
		}
		else if ((dateFormat == "y") || (dateFormat == "Y"))
		{
			format = state.FormatInfo.YearMonthPattern;
		}
		else
		{
			format = dateFormat;
		}

		// Parse format string into elements
		StringBuilder template = new StringBuilder(format);
		StringBuilder buffer = new StringBuilder(30);

		// Old segments are discarded here; the selection is reset after the loop.
		Clear();

		int offset;
		DateSegment elem;
		int templateLength = template.Length;
		// Every branch consumes at least one character, so the loop always ends.
		while (templateLength > 0)
		{
			// Remove any qualifier escape characters
			if (template[0] == '%' && templateLength > 1)
			{
				// Drops the '%' of a single-letter custom specifier, so "%d" parses as a day
				// field. A '%' before anything else stays and is read as literal text.
				if (template[1] == 'd' ||
					template[1] == 'D' ||
					template[1] == 'm' ||
					template[1] == 'M' ||
					template[1] == 'y' ||
					template[1] == 'Y')
				{
					template.Remove(0, 1);
					templateLength--;
				}
			}

			offset = 1;
			char cf = template[0];
			switch (cf)
			{
				case 'd':
					// Read day field
					while (offset < templateLength)
					{
						if (template[offset] != 'd')
						{
							break;
						}
						offset++;
					}
					// The run of 'd's is not capped: 1 or 2 give a numeric day (two-digit for
					// "dd"), and 3 or more give a day name, flagged for exactly three.
					if (offset < 3)
					{
						elem = new DaySegment(offset == 2);
					}
					else
					{
						elem = new DayNameSegment(offset == 3);
					}
					break;
				case 'M':
					// Read month field
					while (offset < templateLength)
					{
						// Month runs stop at four characters, so "MMMMM" gives a four-letter month
						// segment followed by a one-letter one.
						if (offset >= 4 || template[offset] != 'M')
						{
							break;
						}
						offset++;
					}
					// "M" and "MM" are numeric; "MMM" and "MMMM" are textual, flagged for exactly
					// three.
					if (offset < 3)
					{
						elem = new MonthSegment(true, offset > 1, false);
					}
					else
					{
						elem = new MonthSegment(false, false, offset == 3);
					}

					// Note which fields precede the month
					for (int i = 0; i < this.Count; i++)
					{
						// Only segments before this month count. "dd/MM/yyyy" sets HasDayField
						// only, and "yyyy-MM-dd" sets HasYearField only. Both stay false if the
						// format has no month.
						if (this[i] is DaySegment)
						{
							state.HasDayField = true;
						}
						if (this[i] is YearSegment)
						{
							state.HasYearField = true;
						}
					}
					break;
				case 'y':
					// Read year field
					while (offset < templateLength)
					{
						if (offset >= 4 || template[offset] != 'y')
						{
							break;
						}
						offset++;
					}
					// "yyy" consumes only two characters, so its third 'y' is parsed as a further
					// one-letter year segment.
					if (offset == 3)
					{
						offset = 2; // truncate the year to last two numbers
					}
					// "y" and "yy" give a short year, two-digit for "yy"; "yyyy" gives a long
					// year.
					if (offset < 4)
					{
						elem = new YearSegment(false, offset > 1);
					}
					else
					{
						elem = new YearSegment(true, false);
					}

					break;
				case '/':
					// Element is a date separator
					elem = new DateSeparatorSegment();
					break;
				default:
					// Read separator string
					buffer.Length = 0;
					// Starting at 0 always takes the first character, even a '%', which keeps the
					// outer loop moving.
					offset = 0;
					while (offset < templateLength)
					{
						// Only 'd', 'M', 'y', '/' and '%' end a literal; 'D', 'm' and 'Y' stay
						// literal text.
						char c = template[offset];
						// Stop at date pattern
						if (offset > 0 && (c == 'd' || c == 'M' || c == 'y' || c == '/' || c == '%'))
						{
							break;
						}
						// A trailing backslash with nothing after it is kept as text. Quote
						// characters are dropped, and an unclosed quote takes the rest of the
						// format.
						offset++;
						// Parse
						if (c == '\\' && offset < templateLength)
						{
							// Append escaped pattern character
							buffer.Append(template[offset]);
							offset++;
						}
						else if (c == '"')
						{
							// Append quoted string
							while (offset < templateLength && template[offset] != '"')
							{
								buffer.Append(template[offset]);
								offset++;
							}
							if (offset < templateLength)
							{
								offset++;
							}
						}
						else if (c == '\'')
						{
							// Append quoted string
							while (offset < templateLength && template[offset] != '\'')
							{
								buffer.Append(template[offset]);
								offset++;
							}
							if (offset < templateLength)
							{
								offset++;
							}
						}
						else
						{
							// Append any other character
							buffer.Append(c);
						}
					}
					// Found separator string
					elem = new LiteralSegment(buffer.ToString());
					break;
			}

			// Initialize
			elem.DateState = state;
			Add(elem);

			// Next
			template.Remove(0, offset);
			templateLength -= offset;
		}

		// Reset
		currentIndex = -1;
		// Old indices referred to discarded segments, so nothing is active after a rebuild.
		currentElement = null;

		OnTextUpdate();
	}


	/// <summary>
	/// Selects the <see cref="DateSegment"/> configured with the specified selection index (if any).
	/// </summary>
	/// <param name="index">Index of element to select.</param>
	public void SelectAtPosition(int index)
	{
		// Positions come from the Length values recorded during the last render.
		int totalOffset = 0;

		for (int i = 0; i < Count; ++i)
		{
			DateSegment field = base[i];
			// A caret at a segment's end still selects it: caret 2 after a leading two-character
			// day selects the day. Clicks on unselectable segments fall through to the next
			// selectable one.
			totalOffset += field.Length;

			// Briefly speaking, clicking on a format further to the
			// right jumps in, clicking to the left sets the cursor in
			// front of the previous format.
			if ((index <= totalOffset) && field.IsSelectable)
			{
				// Only apply if not already active
				if (!ReferenceEquals(field, currentElement))
				{
					// The previous segment is committed before switching; re-clicking the active
					// one keeps its pending input.
					EndEdit(true);
					currentElement = field;
					currentIndex = i;
					currentElement.Activate();
				}
				break;
			}
		}

		// Update even if we didn't hit a valid field
		OnTextUpdate();
	}

	#endregion

	#region Public control functions

	/// <summary>
	/// Deactivates the current <see cref="DateSegment"/> within the container (if any).
	/// </summary>
	public void EndEdit(bool update)
	{
		// With update true, pending input is committed into the date state; with false it is
		// discarded. currentIndex is left unchanged.
		if (currentElement != null)
		{
			currentElement.Deactivate(update);
			currentElement = null;
		}
	}

	/// <summary>
	/// Updates the date state from the current <see cref="DateSegment"/> (if any) without deactivating it.
	/// </summary>
	public void UpdateCurrent()
	{
		if (currentElement != null)
		{
			// Passing false keeps the segment's pending-edit flag set.
			currentElement.Update(false);
		}
	}

	#endregion

}

/// <summary>Holds the date being edited and the culture settings used to edit it.</summary>
internal class DateValueState
{
	/// <summary>
	/// Starts at DateTime.MinValue in the current culture.
	/// </summary>
	internal DateValueState()
	{
		ApplyCulture(CultureInfo.CurrentCulture);
		SetDate(DateTime.MinValue);
	}

	internal DateTime ValueDate { get; set; }
	internal int Year { get; set; }
	internal int Month { get; set; }
	internal int Day { get; set; }
	internal DayOfWeek WeekDay { get; set; }
	internal bool HasDayField { get; set; }
	internal bool HasYearField { get; set; }
	internal bool IsModified { get; set; }
	internal TextInfo CultureTextInfo { get; private set; }
	internal DateTimeFormatInfo FormatInfo { get; private set; }

	internal Calendar CurrentCalendar
	{
		get { return FormatInfo.Calendar; }
	}

	internal void ApplyCulture(CultureInfo culture)
	{
		CultureTextInfo = culture.TextInfo;
		// Clone gives this state its own writable copy, independent of the culture object.
		FormatInfo = (DateTimeFormatInfo)culture.DateTimeFormat.Clone();
	}

	/// <summary>Assigns a new date and clears the modified flag.</summary>
	internal void SetDate(DateTime value)
	{
		SetDateParts(value);
		IsModified = false;
	}

	internal void SetDateParts(DateTime value)
	{
		ValueDate = value;
		Calendar calendar = CurrentCalendar;
		// Parts are in the culture's calendar, which need not be Gregorian; ToDateTime converts
		// back with the same calendar.
		Year = calendar.GetYear(value);
		Month = calendar.GetMonth(value);
		Day = calendar.GetDayOfMonth(value);
		WeekDay = calendar.GetDayOfWeek(value);
	}

	internal DateTime ToDateTime()
	{
		// Throws ArgumentOutOfRangeException for an impossible combination such as day 31 in month
		// 2. The time is always midnight.
		return CurrentCalendar.ToDateTime(Year, Month, Day, 0, 0, 0, 0, 0);
	}

	internal bool CharsEqualIgnoreCase(char a, char b)
	{
		return a == b || CultureTextInfo.ToUpper(a) == CultureTextInfo.ToUpper(b);
	}
}

/// <summary>Base class of the date editing elements.</summary>
internal abstract class DateSegment
{
	#region Member declarations
	private DateValueState dateState;
	private int startPosition;
	private int length;

	// States
	private bool isSelectable;
	private bool isActive;
	private bool isEditPending;
	private bool isDirty;
	private bool isLocked;
	private bool isHighlighted;
	private bool isOptional;
	private bool isFixedWidth;
	private bool isPlaceholder;
	#endregion

	#region Properties
	internal DateValueState DateState
	{
		get { return this.dateState; }
		set { this.dateState = value; }
	}
	internal int StartPosition
	{
		get { return startPosition; }
		set { startPosition = value; }
	}
	internal int Length
	{
		get { return this.length; }
		set { this.length = value; }
	}
	internal bool IsSelectable
	{
		get { return this.isSelectable; }
		set { this.isSelectable = value; }
	}
	internal bool IsActive
	{
		get { return this.isActive; }
		set { this.isActive = value; }
	}
	internal bool IsEditPending
	{
		get { return this.isEditPending; }
		set { this.isEditPending = value; }
	}
	internal bool IsDirty
	{
		get { return this.isDirty; }
		set { this.isDirty = value; }
	}
	internal bool IsLocked
	{
		get { return this.isLocked; }
		set { this.isLocked = value; }
	}
	internal bool IsHighlighted
	{
		get { return this.isHighlighted; }
		set { this.isHighlighted = value; }
	}
	internal bool IsOptional
	{
		get { return this.isOptional; }
		set { this.isOptional = value; }
	}
	internal bool IsFixedWidth
	{
		get { return this.isFixedWidth; }
		set { this.isFixedWidth = value; }
	}
	internal bool IsPlaceholder
	{
		get { return this.isPlaceholder; }
		set { this.isPlaceholder = value; }
	}
	#endregion

	#region Public methods

	/// <summary>
	/// EditStart, EditLength and SelectAtPosition read StartPosition and Length, which
	/// LiteralSegment records here as it appends.
	/// </summary>
	internal abstract void AppendTo(StringBuilder sb);
	internal virtual void Activate()
	{
		this.isActive = true;
		this.isEditPending = false;
		this.isDirty = false;
	}
	/// <summary>Updates the content and deselects element.</summary>
	/// <param name="updateFirst">Indicates whether this element's value should be updated before deactivating it.</param>
	internal virtual void Deactivate(bool updateFirst)
	{
		// With false, the date state is untouched and pending input is lost.
		if (updateFirst)
		{
			this.Update(true);
		}
		this.isActive = false;
		this.isEditPending = false;
		this.isDirty = false;
	}
	/// <summary>Clears the editing state without updating the content.</summary>
	internal void ResetFlags()
	{
		// no more editing, no update
		this.isActive = false;
		this.isEditPending = false;
		this.isDirty = false;
	}
	internal virtual void Update(bool stopEditMode)
	{
		if (stopEditMode)
		{
			this.isEditPending = false;
		}

		DateTime date;
		// Construct date - catch out of range calculations
		try
		{
			// Worked case: the date is 2024-01-31 and the month is set to 2. Building 2024-02-31
			// throws, so ValueDate is used instead, and SetDateParts restores the parts to January
			// 31.
			date = this.dateState.ToDateTime();
		}
		catch (ArgumentOutOfRangeException)
		{
			date = this.dateState.ValueDate;
		}

		this.dateState.SetDateParts(date);
		isDirty = false;
	}
	internal virtual void Increment()
	{
	}
	internal virtual void Decrement()
	{
	}
	/// <summary>Determines whether this element handles the specified input character to find candidates.</summary>
	/// <param name="c">Character input.</param>
	/// <returns>True if the character is handled.</returns>
	internal virtual bool Accepts(char c)
	{
		return false;
	}
	/// <summary>Determines whether this element handles the specified input character and updates itself accordingly.</summary>
	/// <param name="e">Character input.</param>
	/// <returns>Reaction to input.</returns>
	internal virtual TextAlignment HandleKey(KeyPressEventArgs e)
	{
		// Left is the reaction code for a rejected key.
		return TextAlignment.Left;
	}
	#endregion
}

/// <summary>Used to represent static text within the date format.</summary>
internal class LiteralSegment : DateSegment
{
	#region Member declarations

	private readonly string text;

	#endregion

	#region Public methods

	internal LiteralSegment(string text)
	{
		this.text = text;
	}

	internal override void AppendTo(StringBuilder sb)
	{
		// Calculate total length
		StartPosition = sb.Length;
		sb.Append(this.text);
		Length = sb.Length - StartPosition;
	}

	internal override bool Accepts(char c)
	{
		if (String.IsNullOrEmpty(this.text)) return false;
		if (DateState.CharsEqualIgnoreCase(c, this.text[0]))
		{
			return true;
		}
		// Leading whitespace is skipped, so the literal " - " accepts ' ' or '-'. An empty literal
		// accepts nothing, and matching ignores case using the culture.
		if (Char.IsWhiteSpace(this.text, 0))
		{
			int pos = 1;
			int len = this.text.Length;
			while ((pos < len) && Char.IsWhiteSpace(this.text, pos))
			{
				pos++;
			}
			if (pos < len)
			{
				if (DateState.CharsEqualIgnoreCase(c, this.text[pos]))
				{
					return true;
				}
			}
		}

		return false;
	}
	#endregion

}
