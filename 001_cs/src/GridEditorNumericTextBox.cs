using C1.Framework;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using C1.Util.Localization;
using System.Drawing.Design;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Numeric cell editor for <see cref="C1FlexGrid"/>. Allows numeric input masking.
	/// </summary>
	internal class GridEditorNumericTextBox : AlignedTextBox, IEmbeddedEditor, IC1EmbeddedEditor
	{
		#region fields
		//----------------------------------------------------
		private string _rawFormat;
		private string _format;
		private bool _textFormatted;
		private int _decDigits;
		private bool _decKeyPressed;
		/// <summary>
		/// Set before programmatic Text changes; the next OnTextChanged clears it and skips all
		/// reformatting for that one change.
		/// </summary>
		private bool _updating;
		/// <summary>
		/// Last user-typed text, reapplied when the format changes so it is formatted again under
		/// the new mask.
		/// </summary>
		private string _unformattedText = null;
		private object _minValue;
		private object _maxValue;
		private char _thoSymbol;
		private char _decSymbol;
		private int _currDecimal;
		private bool _firstChar;
		private DateTime _timeStarted;
		private bool _allowNulls;
		/// <summary>
		/// Returned by GetValue as is until the user edits; OnTextChanged clears it on the first
		/// real change.
		/// </summary>
		private object _originalValue;
		private C1FlexGridBase _view;
		#endregion

		/// <summary>
		/// Sets display format.
		/// </summary>
		/// <param name="view">A parent <see cref="C1FlexGrid"/> object.</param>
		internal GridEditorNumericTextBox(C1FlexGridBase view)
		{
			_view = view;
			// initialize data
			NumberFormatInfo ni = CultureInfo.CurrentCulture.NumberFormat;
			// Only the first character of each separator is kept; every later check compares
			// single chars.
			_thoSymbol = ni.NumberGroupSeparator[0];
			_decSymbol = ni.NumberDecimalSeparator[0];
			_currDecimal = ni.CurrencyDecimalDigits;
			// Double's full range until Initialize narrows it from the column DataType.
			_maxValue = Double.MaxValue;
			_minValue = Double.MinValue;
		}

		/// <summary>
		/// Gets or sets the display format to be used.
		/// </summary>
		public string Format
		{
			get { return _rawFormat; }
			set { _rawFormat = value; UpdateFormat(); }
		}

		/// <summary>
		/// Gets or sets the minimum value that can be entred in the text box.
		/// </summary>
		public Object MinValue
		{
			get { return _minValue; }
			set { _minValue = value; UpdateText(); }
		}

		/// <summary>
		/// Gets or sets the maximum value that can be entered in the text box.
		/// </summary>
		public Object MaxValue
		{
			get { return _maxValue; }
			set { _maxValue = value; UpdateText(); }
		}

		/// <summary>
		/// Gets or sets whether to allow null values.
		/// </summary>
		public bool AllowNulls
		{
			get { return _allowNulls; }
			set { _allowNulls = value; UpdateText(); }
		}

		#region IEmbeddedEditor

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
			return GridEditorTextBox.KeyDownFinishEdit(this, e);
		}
		void IEmbeddedEditor.SetFormat(string format)
		{
		}
		UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		// ** IC1EmbeddedEditor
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
			return GridEditorTextBox.KeyDownFinishEdit(this, e);
		}
		string IC1EmbeddedEditor.C1EditorFormat(object value, string mask)
		{
			return value.ToString();
		}
		UITypeEditorEditStyle IC1EmbeddedEditor.C1EditorGetStyle()
		{
			return UITypeEditorEditStyle.None;
		}

		#endregion

		#region private

		private void Initialize(object value, IDictionary atts)
		{
			_timeStarted = DateTime.Now;

			WordWrap = false;
			AutoSize = false;
			Multiline = true;
			BorderStyle = BorderStyle.None;
			AcceptsTab = true;

			// get embedded text element properties
			Font = (Font)EditorAdapter.GetAttribute(atts, "Font", Parent.Font);
			BackColor = (Color)EditorAdapter.GetAttribute(atts, "BackColor", Parent.BackColor);
			ForeColor = (Color)EditorAdapter.GetAttribute(atts, "ForeColor", Parent.ForeColor);
			string format = (string)EditorAdapter.GetAttribute(atts, "Format", string.Empty);
			string editmask = (string)EditorAdapter.GetAttribute(atts, "EditMask", string.Empty);
			// EditMask wins over Format when both are set.
			Format = string.IsNullOrEmpty(editmask) ? format : editmask;
			TextAlignment = (ContentAlignment)EditorAdapter.GetAttribute(atts, "ContentAlignment", ContentAlignment.MiddleRight);

			// set from DataType to define the max and min values allowed
			if (atts.Contains("DataType"))
			{
				try
				{
					// get underlying type
					Type type = (Type)atts["DataType"];
					// Nullable types are unwrapped so the static MaxValue and MinValue fields of
					// the inner type are read, e.g. Int32 gives 2147483647 and -2147483648; a type
					// without them throws, and the catch keeps the current bounds.
					if (C1.Win.FlexGrid.Util.Types.IsNullable(type))
					{
						type = type.GetGenericArguments()[0];
					}

					MaxValue = type.GetField("MaxValue").GetValue(type);
					MinValue = type.GetField("MinValue").GetValue(type);
				}
				catch
				{
				}
			}
		
			// flag that we should ignore the first typed key
			_firstChar = true;

			// prepare data
			_updating = true;
			if (value == null || value == DBNull.Value || value.ToString().Length == 0)
			{
				Text = string.Empty;
			}
			else if (value is IFormattable)
			{
				string fmtSpec = _format;
				if (fmtSpec == null || fmtSpec.Length == 0)
				{
					// With no format, double and float use round-trip "r" so the text parses back
					// to the same value.
					fmtSpec = (value is Double || value is Single) ? "r" : string.Empty;
				}
				Text = ((IFormattable)value).ToString(fmtSpec, CultureInfo.CurrentCulture);
			}
			else
			{
				Text = value.ToString();
			}
			_updating = false;

			// set align and rtl in case these were explicitly set
			TextAlign = HorizontalAlignment.Right;
			RightToLeft = RightToLeft.No;

			_originalValue = value;
			return;
		}
		private object GetValue()
		{
			// return underlying value if it has not been changed
			if (_originalValue != null)
				return _originalValue;

			// return formatted text
			if (_format != null && _format.Length > 0 && !_textFormatted)
			{
				string text;
				TryFormatText(out text);
				return text;
			}

			// return Text 
			return Text;
		}
		private void UpdateBounds(Rectangle rc)
		{
			// ensure that the control is large enough to show its text
			if (rc.Height < DefaultSize.Height)
				rc.Height = DefaultSize.Height;

			// update control bounds
			if (Bounds != rc)
				Bounds = rc;
		}
		private void UpdateFormat()
		{
			// reset stuff
			_decDigits = 0;
			_format = string.Empty;

			// get pieces of the format string, careful about third piece and other caveats
			// http://msdn.microsoft.com/library/en-us/cpgenref/html/cpconcustomnumericformatstrings.asp
			string s = _rawFormat;
			if (s != null && s.Length > 0)
			{
				// if user only want to specify decimal limits... then add number symbols
				int p = s.IndexOf(';');
				if (p > -1)
					s = s.Substring(0, p);

				// Standard P, F, C and N with optional digit count become custom patterns: "N2"
				// gives "#,###.00", "P1" gives "#.0%", and "C" with no digits uses the culture's
				// currency decimals.
				Match m = Regex.Match(s, "^([PFCN])([0-9]*)$", RegexOptions.IgnoreCase);
				if (m.Success)
				{
					// user wants to short-cut to just decimals using standard C, F and N formats
					// put together a format string
					char sep = char.ToUpper(s[0]);
					if (sep == 'C' || sep == 'N')
						s = "#,###";
					else
						s = "#";

					// set decimals and add them to the format
					_decDigits = m.Groups[2].Length > 0 ? int.Parse(m.Groups[2].Value) : _currDecimal;
					if (_decDigits > 0) s += "." + new string('0', _decDigits);

					// set percent modifier
					if (sep == 'P')
						s += "%";

				}
				else
				{
					// user supplied custom format
					// allowed characters = # , and 0
					const string allowed = @"#0,.%";
					// Every character outside "#0,.%" is removed, all occurrences at once, and the
					// index is stepped back to recheck that position, e.g. "$#,##0.00" becomes
					// "#,##0.00".
					for (int i = 0; i < s.Length; i++)
					{
						if (allowed.IndexOf(s[i]) < 0)  // <0 means no
						{
							s = s.Replace(s[i].ToString(), string.Empty);
							i--;
						}
					}
				}
				// remove empty thousands separator
				if (s.IndexOf(",,") > -1)
					s = string.Empty;
				// remove leading zeros
				while (s.StartsWith("00") || s.StartsWith("0#"))
					s = s.Substring(1);
				s = s.Replace("0.", "#.");
				// A trailing "#" becomes "0" so zero still shows a digit, e.g. "#" gives "0" and
				// "#,###" gives "#,##0".
				if (s.EndsWith( "#" ))
					s = s.Substring( 0, s.Length - 1 ) + "0";

				// count decimals again
				int dot = s.IndexOf('.');
				// Decimals recounted on the final pattern, e.g. "#,##0.00" gives 2.
				_decDigits = dot < 0 ? 0 : s.Length - dot - 1;

				// use this format
				_format = s;
			}

			// update the number
			Text = _unformattedText;
 			UpdateText();
		}
		internal bool UpdateText()
		{
			// ignore if format is undefined
			_textFormatted = false;
			// Returns true without formatting when there is no format, the host cancels, or the
			// box is empty and nulls are allowed; the text is then left unformatted.
			if (_format == null || _format.Length == 0)
				return true;

			// ignore if host cancels event
			CancelEventArgs e = new CancelEventArgs();
			_view.RaiseEditorFormatApplying(e);
			if (e.Cancel)
				return true;

			// ignore if empty and nulls are allowed
			if (TextLength == 0 && _allowNulls)
				return true;

			// save stuff that we'll need later
			int pl = TextLength;
			int ss = SelectionStart + SelectionLength;

			// reformat the value in the text box
			string tmp;
			bool ok = TryFormatText(out tmp);

			// manage Text caret position so it doesn't jump to the end of the text
			if (ss == 1 && tmp.IndexOf(_decSymbol) == 0 && Text.IndexOf('0') == 0)
				ss = 0;
			// Same case with a sign: "-0" becomes "-.00" and the caret moves from 2 to 1.
			if (ss == 2 && tmp.IndexOf('-') == 0 && tmp.IndexOf(_decSymbol) == 1 && Text.StartsWith("-0"))
				ss = 1;
			int curThoSepCnt = FindInclusionsCount(Text, _thoSymbol.ToString());

			// update text without updating the text length or other controls
			_updating = true;
			Text = tmp;
			_updating = false;
			_textFormatted = true;

			// manage caret position for thousand separators
			int newThoSepCount = FindInclusionsCount(Text, _thoSymbol.ToString());
			// The caret steps back once for each thousands separator lost in reformatting; a caret
			// before the separator shifts by the change in length.
			bool thoSepDel = curThoSepCnt > newThoSepCount;
			if (thoSepDel)
				ss -= (curThoSepCnt - newThoSepCount);
			int curDecSepIdx = tmp.IndexOf(_decSymbol);
			if (curDecSepIdx < 0 && ss == pl)
				ss = tmp.Length;
			if (ss < curDecSepIdx && !thoSepDel)
				ss += tmp.Length - pl;

			if (ss < 0)
				ss = 0;

			//manage percent symbol on carret position
			int pctIdx = tmp.IndexOf('%');
			// The caret is never left after the percent sign.
			if (pctIdx > -1 && ss > pctIdx)
				ss = pctIdx;

			// keep caret inside the text
			if (ss < 0)
				ss = 0;
			else if (ss > TextLength)
				ss = TextLength;

			// select only from start so we don't chase the user around
			Select(ss, 0);

			return ok;
		}
		private bool TryFormatText(out string text)
		{
			// get and validate value in the text box
			text = Text;
			decimal v = new decimal();
			bool ok = TryParse(text, out v);
			if (!ok)
			{
				// bad value should not be handled in the keypress event as there are more chances to uhandle it
				// anyway, if the value is bad then this is the last change to fix it 
				int fsep = text.IndexOf(_decSymbol);
				int lsep = text.LastIndexOf(_decSymbol);
				// A failed parse with several decimal symbols is cut at the last one, e.g. "1.2.3"
				// becomes "1.2".
				if (fsep != lsep)
				{
					// handle multiple decimal symbols
					text = text.Substring(0, lsep);
					ok = TryParse(text, out v);
				}
			}

			// manage percent symbol
			if (ok && _format.IndexOf('%') > -1 && text.IndexOf('%') < 0) 
				v = v / 100;

			// format the number before displaying
			text = v.ToString(_format);

			// restore sign that may have been lost while parsing
			if (ok && this.Text.StartsWith("-") && !text.StartsWith("-"))
				text = "-" + text;

			// done
			return ok;
		}

		// method to find instances of one string in another
		private int FindInclusionsCount(string inputString, string searchString)
		{
			// Advances one character past each match, so overlapping matches are counted.
			int startIndex = 0;
			List<int> indexList = new List<int>();
			while (inputString.IndexOf(searchString, startIndex) != -1)
			{
				indexList.Add(inputString.IndexOf(searchString, startIndex));
				startIndex = indexList[indexList.Count - 1] + 1;
			}
			return indexList.Count;
		}

		// manage case when "E-0" or "E+0" or "E" is pasted
		private void UpdateScientificNotation()
		{
			// manage case when "E-" or "E+" isn't followed by a number 
			if ((Text.EndsWith("E+") || Text.EndsWith("E-")))
			{
				_updating = true;
				Text += "0";
				_updating = false;
				return;
			}
			// manage case when "E" isn't followed by any number 
			if ((Text.EndsWith("E")))
			{
				_updating = true;
				Text += "+0";
				_updating = false;
			}
		}

		// value-to-text parser that takes percent into account
		private bool TryParse(string text, out decimal value)
		{
			// parse value in textbox
			value = new Decimal();
			try
			{
				if (text.Length > 0)
				{
					// A leading group separator is dropped and a lone "-" parses as zero, so
					// typing the sign first is not rejected.
					if (text[0] == _thoSymbol) text = text.Substring(1);
					if (text == "-") return true;
					if (text.IndexOf('%') > -1)
					{
						text = text.Replace("%", string.Empty);
						value = Decimal.Parse(text, NumberStyles.Any) / 100;
					}
					else
					{
						// NumberStyles.Any also accepts exponents, currency and parentheses; empty
						// text, bad text or a value outside decimal's range all give false.
						value = Decimal.Parse(text, NumberStyles.Any);
					}
					return true;
				}
			}
			catch { /* ignore exceptions */ }
			return false;
		}

		// text box overrides
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			// select everything if user selects the text (like Excel)
			if (DateTime.Now.Subtract(_timeStarted).TotalMilliseconds < 50)
			{
				// don't if the user clicked on the value rect
				// (so it can index the cell by itself)
				using (Graphics g = CreateGraphics())
				{
					float rtext = ClientSize.Width - g.MeasureString(Text, Font).Width;
					if (e.X < rtext)
						SelectAll();
				}
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			_firstChar = false;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// allow inherited control
			base.OnKeyDown(e);

			// if key wasn't handled...			
			if (e.Handled == false)
			{
				// reset first char flag unless the decimal symbol was typed
				if (e.KeyValue != _decSymbol)
					_firstChar = false;
				// reset numpad dec point flag
				_decKeyPressed = false;

				// mask Del
				if (HandleDownDel(e.KeyCode) || HandleDownScientificNotation(e.KeyCode))
					e.Handled = true;

				// map the numeric point from the numpad
				if (e.KeyCode == Keys.Decimal)
					_decKeyPressed = true;
			}
		}
		private bool HandleDownDel(Keys k)
		{
			// if user presses Delete and next character is decimal symbol...
			if (k == Keys.Delete &&
				this.SelectionStart < TextLength &&
				this.Text[this.SelectionStart] == _decSymbol &&
				this.SelectionLength == 0)
			{
				this.Select(this.SelectionStart + 1, 0);
				return true;
			}
			return false;
		}
		// manage keydown event regarding scienific notation
		private bool HandleDownScientificNotation(Keys k)
		{
			if (HandleDownDelSN(k))
				return true;
			return false;
		}
		// manage DEL when scienific notation
		private bool HandleDownDelSN(Keys k)
		{
			// if user presses Delete and next character is e, manage the value to avoid _
			// notation latter update and remove the character
			if (k == Keys.Delete)
			{
				// Delete on the exponent letter cuts the text at the caret, e.g. "1.5E+3" becomes
				// "1.5".
				if (this.SelectionStart > 0 && this.SelectionStart < TextLength  && IsExp(this.Text[this.SelectionStart]))
				{
					_updating = true;
					Text = (Text).Remove(SelectionStart);
					_updating = false;
					Select(SelectionStart + 1, 0);
					return true;
				}
				// if user preses delete and next character if + or - remouve it
				if (SelectionStart > 1 && IsExp(Text[SelectionStart - 1]) && IsPlusOrMinus(Text[SelectionStart]))
				{
					return true;
				}
			}
			return false;
		}
		
		// regular (non-override) input handler
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// if key wasn't handled...
			// special symbols are handled in OnKeyPress() rather than OnKeyDown()
			// so the decimal point can be typed when the number is less than 1.
			if (e.Handled == false)
			{
				// Handlers run in order and the first returning true consumes the key, so
				// disallowed chars are rejected before any other handling.
				if (HandlePressNotAllowed(e.KeyChar) ||
					HandlePressTooMuchTyping(e.KeyChar) ||
					HandlePressBackspaceOrCut(e.KeyChar) ||
					HandlePressScientificNotation(e.KeyChar) ||
					HandlePressPlusOrMinus(e.KeyChar) ||
					HandlePressDecimalPoint(e.KeyChar))
				{
					e.Handled = true;
					return;
				}
				// With the box at MaxLength and the caret after the decimal symbol, the next char
				// is removed so the typed digit overwrites it, e.g. "123.45" with the caret at 4
				// and "9" typed gives "123.95".
				HandleMaxLength(e.KeyChar);

				// update mask from paste action
				_updating = Multiline && e.KeyChar != 8 ? this.SelectionLength > 0 : false;
			}
		}
		private bool HandlePressNotAllowed(char c)
		{
			// ignore all but digits, control keys, "+-" and "." and "e" 
			if (!char.IsDigit(c) && !char.IsControl(c) && !IsExp(c) && !IsPlusOrMinus(c) && !IsDecimalPoint(c))
				return true;

			// ignore newlines
			if (c == '\r' || c == '\n' || c == '\t')
				return true;
		
			return false;
		}
		// manage cases: typing "e" without keydown event enabled, when i pres e nuber should not accept me to type a dot, one string with multiple "e"es ect.
		private bool IsExp(char c)
		{
			return (c == 'E' || c == 'e');
		}
		private bool IsPlusOrMinus(char c)
		{
			return (c == '+' || c == '-');
		}
		// manage cases: typing "e" without keydown event enabled, when i pres e nuber should not accept me to type a dot.
		private bool IsDecimalPoint(char c)
		{
			return (c == _decSymbol || _decKeyPressed);	
		}
		// handle cases where user is typing frantically and confusing the decimal symbol
		private bool HandlePressTooMuchTyping(char c)
		{
			// if user tries to type after the last character, ignore the key
			int decIndex = Text.IndexOf(_decSymbol);
			// With fixed decimals already formatted, typing at the very end is ignored; backspace
			// (8) is exempt.
			if (c != 8 && SelectionStart == TextLength &&
				_decDigits > 0 && decIndex > -1 && _textFormatted)
				return true;
			return false;
		}
		// handle cases where thousand symbol prevents backspace and cut
		private bool HandlePressBackspaceOrCut(char c)
		{
			// manage backspace and ctrl-X
			if (c == 8 || ModifierKeys == Keys.Control && c == 24)
			{
				// manage immediately previous character
				if (SelectionStart > 0 && SelectionLength == 0)
				{
					// if character is thousands separator, simulate backspace
					if (Text[SelectionStart - 1] == _thoSymbol ||
						// same for decimal separator when formatting calls for it
						Text[SelectionStart - 1] == _decSymbol && !string.IsNullOrEmpty(_format) &&
						_format.IndexOf(".") > -1 && _textFormatted)
					{
						// fix selection and ignore key (doesn't mess with text-changed event)
						this.Select(SelectionStart - 1, 0);
						return true;
					}
				}
			}
			return false;
		}

		// handle scientific notation cases
		private bool HandlePressScientificNotation(char c)
		{	if (HandlePressBackspaceOrCutSN(c) ||
				// sn cases where user didn't input e value
				HandlePressExp(c) ||
				// sn cases where user didn't input + or -
				HandlePressPlusOrMinusSN(c) ||
				// sn cases where user didn't input e-- or e++ and then input a number
				HandlePressDigitsSN(c) ||
				// sn cases where when user inputs a '.' but has input a number exponential number in the prev step
				HandlePressDecimalPointSN(c)
			)
				return true;

			return false;
		}
		private bool HandlePressBackspaceOrCutSN(char c)
		{
			// handle scientific notation cases regarding backspace and ctrl-X
			if (c == 8 || ModifierKeys == Keys.Control && c == 24)
			{
				// manage immediately previous character
				if (SelectionStart > 1  && IsExp(Text[SelectionStart - 1]))
				{
					_updating = true;
					this.Text = (Text).Remove(SelectionStart - 1);
					_updating = false;
					this.Select(TextLength, 0);
					return true;
				}
				// manage case when user has input a e-- or e++ and then input a number
				if (SelectionStart > 2 && IsExp(Text[SelectionStart - 2]) && IsPlusOrMinus(Text[SelectionStart - 1]))
				{
					this.Select(SelectionStart - 1, 0);
					return true;
				}
			}
			return false;	
		}
		// manage cases: number -> e when there is e inplaced 
		private bool HandlePressExp(char c)
		{
			// manage cases where user types "E" on the first position inside  masked string
			if (SelectionStart == 0 && IsExp(c))
				return true;
			// manage cases where user types "E" inside the masked string
			if (SelectionStart > 0 && IsExp(c))
			{
				// The typed letter is never inserted: with no E yet, "E+0" is appended, e.g. "12"
				// becomes "12E+0", and the caret goes after the E.
				int indexE = Text.IndexOf("E");
				if (indexE == -1)
				{
					_updating = true;
					Text += "E+0";
					_updating = false;
					indexE = Text.IndexOf("E");
				}
				this.Select(indexE + 1, 0);
				return true;
			}
			return false;
		}
		//  manage cases: number -> E -> __ which leads to error when user tries to input + or -
		private bool HandlePressPlusOrMinusSN(char c)
		{
			if (IsPlusOrMinus(c) && SelectionStart > 1 && IsExp(Text[SelectionStart - 1]) && IsPlusOrMinus(Text[SelectionStart]))
			{
				// handle case when user wants to change sign
				if (c != Text[SelectionStart])
				{
					_updating = true;
					Text = (Text).Remove(SelectionStart, 1).Insert(SelectionStart, c.ToString());
					_updating = false;
				}
				this.Select(Text.IndexOf("E") + 2, 0);
				return true;
			}
			return false;
		}
		// manage cases: number -> E -> __ which leads to error when user tries to input a number
		private bool HandlePressDigitsSN(char c)
		{
			if (Char.IsDigit(c))
			{
				// manage cases: number -> e -> +/-
				if (SelectionStart > 1 && IsExp(Text[SelectionStart - 1]) && IsPlusOrMinus(Text[SelectionStart]))
				{
					_updating = true;
					this.Text = (Text).Remove(SelectionStart + 1) + c.ToString();
					_updating = false;
					this.Select(TextLength, 0);
					return true;
				}
				// manage cases: number -> e -> +/- -> __
				if (SelectionStart > 2 && IsExp(Text[SelectionStart - 2]) && IsPlusOrMinus(Text[SelectionStart - 1]))
				{
					_updating = true;
					this.Text = (Text).Remove(SelectionStart) + c.ToString();
					_updating = false;
					this.Select(TextLength, 0);
					return true;
				}
			}
			return false;
		}
		// manage cases: number -> e -> ._ (when '.' key is pressed already have input a number e-num or e+num in the prev step)
		private bool HandlePressDecimalPointSN(char c)
		{
			if (IsDecimalPoint(c))
			{
				int indexE = Text.IndexOf("E");
				// The exponent takes no decimal point.
				if (indexE > -1 && SelectionStart > indexE)
				{
					return true;
				}
			}
			return false;
		}

		// handle cases where user is trying to type + or - , when any of them is possible
		private bool HandlePressPlusOrMinus(char c)
		{
			// ignore plus sign because it is understood
			if (c == '+')
				return true;
		
			// ignore minus sign when not the first character
			if (c == '-' && SelectionStart > 0)
				return true;

			// manage minus if it is the first character and min value allows it 
			if (c == '-' && SelectionStart == 0 && CompareDoubleWithNumber(0, _minValue) > 0)
			{
				// ignore minus if there is one already typed
				if (Text.IndexOf(c) == 0 && SelectionLength == 0)
					return true;

				// add negative sign when there is none, or select the first one if there is 
				if ((Text.IndexOf(c) < 0 || SelectedText.IndexOf(c) > -1))
				{
					// if no text do nothing and let simbol to be inserted normaly
					if (SelectionLength == TextLength)
					{
						_updating = true;
						// when user selects string with "-"
						if (SelectedText.IndexOf(c) > -1 && TextLength != 0)
						{
							Text = SelectedText;
							_updating = false;
							Select(1, TextLength - 1);
						}
						else
						{
							Text = c + (0.ToString(_format));
							_updating = false;
							Select(1, TextLength);
						}
						return true;
					}
				}
			}
			return false;
		}
		private bool HandlePressDecimalPoint(char c)
		{
			// if user presses decimal separator, handle it manually
			int decIndex = Text.IndexOf(_decSymbol);
			// A second decimal symbol is never inserted; the caret jumps just after the existing
			// one, or just before it when already past it. This is skipped for the first key and
			// when everything is selected.
			if (IsDecimalPoint(c) && decIndex > -1 && !_firstChar && SelectionLength < TextLength)
			{
				// jump to text after separator
				if (SelectionStart <= decIndex)
					decIndex++;
				this.Select(decIndex, 0);
				return true;
			}
			return false;
		}
		private void HandleMaxLength(char c)
		{
			// manage end of text and MaxLength=x
			int decIndex = Text.LastIndexOf(_decSymbol);
			int temp = SelectionStart;
			if (c != 8 && MaxLength > 0 && MaxLength == Text.Length && decIndex > -1 && SelectionStart > decIndex && temp + 1 <= Text.Length)
			{
				_updating = true;
				Text = Text.Substring(0, temp) + Text.Substring(temp + 1);
				Select(temp, 0);
			}
		}

		// handle TextChanged event
		protected override void OnTextChanged(EventArgs e)
		{
			if (_updating)
			{
				_updating = false;
				return;
			}

			// manage scientific notation
			UpdateScientificNotation();
			// Any user edit drops the original value, so GetValue falls back to the text.
			_originalValue = null;
			_unformattedText = Text;

			// Manage correct value when masked editor is used and values is in 'int' range
			double lastVal;
			if (Double.TryParse(Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture, out lastVal))
			{
				// Set min and max at last available values,
				// without letting double.MinValue/MaxValue defaults affect narrower types.
				if (CompareDoubleWithNumber(lastVal, MinValue) < 0 && CompareDoubleWithNumber(Double.MinValue, MinValue) < 0)
				{
					Text = MinValue.ToString();
					// move caret to the end
					Select(32000, 0);
				}
				else if (CompareDoubleWithNumber(lastVal, MaxValue) > 0 && CompareDoubleWithNumber(Double.MaxValue, MaxValue) > 0)
				{
					
					Text = MaxValue.ToString();
					// move caret to the end
					Select(32000, 0);
				}
			}

			// reformat text to match masked edit mask
			UpdateText();

			// allow default
			base.OnTextChanged(e);
		}

		// helper : compare double with some number that can also be boxed
		int CompareDoubleWithNumber(double doubleNumber, Object number)
		{
			// Bounds are compared as double, so decimal and Int64 bounds are rounded.
			return doubleNumber.CompareTo(Convert.ToDouble(number));
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}
		#endregion
	}
}
