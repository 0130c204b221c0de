/*
 * Applies an input mask to a TextBox or ComboBox. Setting Mask compiles it into maskPattern and a
 * parallel caseMap. Key presses are checked against the slot at the caret. After each text change,
 * the literals are stripped out (GetDataValue) and the text is rebuilt around them
 * (BuildFormattedText). isBackspace is carried from AcceptKeyPress into ApplyTextChange so the
 * caret stays put when deleting. GetFormattedValue checks whether the current text completes the
 * mask.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.FlexGrid.Localization;

internal class MaskEngine
{
  #region ** fields
  private string mask;
  /// <summary>
  /// Holds one char per displayed position: a code from 1 to 8 marks an edit slot, and any other
  /// char is a literal shown as is.
  /// </summary>
  private string maskPattern = null;
  /// <summary>
  /// Same length as maskPattern: '&lt;' lowercase, '&gt;' uppercase, '\0' unchanged.
  /// </summary>
  private string caseMap = null;
  private char placeholder = '_';
  private int firstEditPosition = -1;
  private bool isBackspace;
  private bool isUpdating;
  private Control control;
  #endregion //fields

  #region ** contants

  private const string MASK_CHARS = "09#L?Aa&";
  private const char MASK_SPECIAL_NUMERIC = '\x01';
  private const char MASK_SPECIAL_NUMERICBLANK = '\x02';
  private const char MASK_SPECIAL_SIGNEDNUMERIC = '\x03';
  private const char MASK_SPECIAL_LETTER = '\x04';
  private const char MASK_SPECIAL_LETTERBLANK = '\x05';
  private const char MASK_SPECIAL_ALPHANUMERIC = '\x06';
  private const char MASK_SPECIAL_ALPHANUMERICBLANK = '\x07';
  private const char MASK_SPECIAL_ANY = '\x08';
  private const char MASK_SPECIAL_ESCAPE = '\x09';
  private const char MASK_SPECIAL_LITERAL = '\x0A';
  private const char MASK_SPECIAL_UPPERCASE = '\x0B';
  private const char MASK_SPECIAL_LOWERCASE = '\x0C';
  private const char MASK_SPECIAL_NOPASTE = '\x0D';
  #endregion //constants

  #region ** Constructors

  internal MaskEngine(Control control)
  {
    this.control = control;
  }
  #endregion

  #region ** Properties

  public char Placeholder
  {
    get { return placeholder; }
    set
    {
      if ((int)value < 32)
        throw new ArgumentException(Strings.Errors.BadMaskPlaceHolder);
      placeholder = value;
    }
  }

  public string Mask
  {
    get { return mask; }
    set
    {
      mask = value;
      firstEditPosition = -1;
      placeholder = '_';
      maskPattern = caseMap = null;
      // Every assignment resets firstEditPosition and the placeholder, so a ';' clause in the new
      // mask is the only way to keep a custom placeholder.
      if (mask == null || mask.Length == 0) return;

      NumberFormatInfo nym = NumberFormatInfo.CurrentInfo;
      DateTimeFormatInfo dtf = DateTimeFormatInfo.CurrentInfo;
      maskPattern = caseMap = string.Empty;
      char charcase = '\0';
      for (int index = 0; index < mask.Length; index++)
      {
        char c = mask[index];
        if (c == 'C')
          c = '&';
        // A mask char's index in MASK_CHARS plus one becomes its slot code, e.g. '9' maps to 2
        // (NUMERICBLANK) and 'C' is treated as '&' (ANY).
        int pos = MASK_CHARS.IndexOf(c);
        if (pos > -1)
        {
          if (firstEditPosition < 0)
            firstEditPosition = maskPattern.Length;
          maskPattern += ((char)(pos + 1)).ToString();
          caseMap += charcase.ToString();
        }
        else
        {
          switch (c)
          {
            case '>':
              // The pairs "<>" and "><" cancel case conversion.
              if (index > 0 && mask[index - 1] == '<')
                charcase = '\0';
              else charcase = c;
              break;
            case '<':
              if (index > 0 && mask[index - 1] == '>')
                charcase = '\0';
              else charcase = c;
              break;
            case '.':
              // Separators come from the current culture and may be several characters long, which
              // is why caseMap is padded in a loop below.
              maskPattern += nym.CurrencyDecimalSeparator;
              break;
            case ',':
              maskPattern += nym.CurrencyGroupSeparator;
              break;
            case ':':
              maskPattern += dtf.TimeSeparator;
              break;
            case '/':
              maskPattern += dtf.DateSeparator;
              break;
            case '\\':
              // A trailing backslash with nothing after it is added as a literal backslash.
              if (index < mask.Length - 1) ++index;
              maskPattern += mask[index].ToString();
              break;
            case ';':
              if (mask.Length > (index + 1) && (int)mask[index + 1] >= 32)
              {
                Placeholder = mask[index + 1];
                // Jumping index to the end stops parsing, so anything after the placeholder char
                // is ignored.
                index = mask.Length;
              }
              else
              {
                maskPattern += c.ToString();
              }
              break;
            case '-':
            case '=':
              maskPattern += c.ToString();
              break;
            default:
              maskPattern += c.ToString();
              break;
          }
          while (caseMap.Length < maskPattern.Length)
            caseMap += charcase.ToString();
        }
      }

    }
  }


  /// <summary>
  /// Maps the index-th edit slot to its position in the pattern. With "(999)", index 0 gives 1 and
  /// index 2 gives 3. Any index past the last slot gives the pattern length. With no mask, the
  /// index comes back unchanged.
  /// </summary>
  public int FindMaskPosition(int index)
  {
    int cnt = maskPattern != null ? maskPattern.Length : 0;
    if (cnt == 0) return index;
    //
    int pos = 0;
    for (int i = 0; i < cnt; i++)
      if (maskPattern[i] <= MASK_SPECIAL_ANY)
      {
        if (pos == index)
          return i;
        pos++;
      }
    return cnt;
  }

  /// <summary>
  /// Fills the slots from the data value in order and skips data chars that do not fit their slot.
  /// Empty slots get the placeholder. With "(999)" and data "1x2", the result is "(12_)".
  /// maskPattern must be non-null here.
  /// </summary>
  internal string BuildFormattedText()
  {
    string text = string.Empty;
    int k = 0;

    string n = GetDataValue();
    for (int i = 0; i < maskPattern.Length; i++)
    {
      if (maskPattern[i] > MASK_SPECIAL_ANY)
        text += maskPattern[i].ToString();
      else
      {
        bool valid = false;
        while (k < n.Length)
        {
          char c2 = n[k++];
          valid = c2 == placeholder || MatchesMaskChar(c2, maskPattern[i]);
          if (valid)
          {
            char c3 = caseMap[i];
            switch (c3)
            {
              case '<':
                c2 = Char.ToLower(c2, CultureInfo.CurrentCulture);
                break;
              case '>':
                c2 = Char.ToUpper(c2, CultureInfo.CurrentCulture);
                break;
            }
            text += c2.ToString();
            break;
          }
        }
        if (!valid) text += placeholder.ToString();
      }
    }
    return text;
  }

  internal bool IsUpdating()
  {
    return isUpdating;
  }

  /// <summary>
  /// Removes literals from the control text. Because the edit happened at the caret, chars at or
  /// after the caret are compared at an index shifted by the length difference. For example,
  /// pattern "(999)" and text "(412_)" with the caret at 2 give dif -1. Both parentheses match
  /// their literals and are dropped, which leaves "412_".
  /// </summary>
  internal string GetDataValue()
  {
    string ret = string.Empty;
    if (maskPattern == null || maskPattern.Length == 0)
      return control.Text;
    // 
    string value = control.Text;
    int pos = CaretPosition;
    int dif = maskPattern.Length - value.Length;
    for (int i = 0; i < value.Length; i++)
    {
      int j = i;
      if (i >= pos) j += dif;
      if ((j < 0 || j >= maskPattern.Length || maskPattern[j] <= MASK_SPECIAL_ANY || !MatchesMaskChar(value[i], maskPattern[j])))
        ret += value[i].ToString();
    }
    return ret;
  }

  /// <summary>
  /// Returns the text with empty optional slots as spaces. It returns null if a required slot is
  /// empty, a char or literal does not match, or the length differs from the pattern.
  /// </summary>
  internal string GetFormattedValue()
  {
    string text = control.Text;
    string ret = string.Empty;
    if (maskPattern == null || maskPattern.Length == 0)
      return text;

    int passedCounter = 0;
    for (int i = 0; i < maskPattern.Length; i++)
    {
      char maskChar = maskPattern[i];
      if (passedCounter >= text.Length) return null;
      char c = text[passedCounter];

      if (c == placeholder)
      {
        switch (maskChar)
        {
          case MASK_SPECIAL_NUMERICBLANK:
          case MASK_SPECIAL_SIGNEDNUMERIC:
          case MASK_SPECIAL_LETTERBLANK:
          case MASK_SPECIAL_ALPHANUMERICBLANK:
          case MASK_SPECIAL_ANY:
            ret += " ";
            break;
          default:
            return null;
        }
        passedCounter++;
        continue;
      }

      bool valid = MatchesMaskChar(c, maskChar);
      if (valid)
      {
        ret += c;
        passedCounter++;
      }
      else
      {
        return null;
      }
    }

    if (passedCounter != text.Length) return null;

    return ret;
  }

  internal static bool MatchesMaskChar(char ch, char mask)
  {
    switch (mask)
    {
      case MASK_SPECIAL_NUMERIC:
        return char.IsDigit(ch);
      case MASK_SPECIAL_NUMERICBLANK:
        return char.IsDigit(ch) || ch == ' ';
      case MASK_SPECIAL_SIGNEDNUMERIC:
        return char.IsDigit(ch) || ch == ' ' || ch == '+' || ch == '-'; ;
      case MASK_SPECIAL_LETTER:
        return char.IsLetter(ch);
      case MASK_SPECIAL_LETTERBLANK:
        return char.IsLetter(ch) || ch == ' '; ;
      case MASK_SPECIAL_ALPHANUMERIC:
        return char.IsLetterOrDigit(ch);
      case MASK_SPECIAL_ALPHANUMERICBLANK:
        return char.IsLetterOrDigit(ch) || ch == ' ';
      case MASK_SPECIAL_ANY:
        return true;
      default:
        return (ch == mask);
    }
  }

  internal bool AcceptKeyPress(System.Windows.Forms.KeyPressEventArgs e)
  {
    if (maskPattern == null || maskPattern.Length == 0)
      return true;
    // MaxLength 0 is set so that the inserted character is not cut off before ApplyTextChange
    // reformats the text.
    if (control is TextBox)
      ((TextBox)control).MaxLength = 0;
    else if (control is ComboBox)
      ((ComboBox)control).MaxLength = 0;
    //
    isBackspace = e.KeyChar == '\b';
    if (char.IsControl(e.KeyChar))
      return true;
    
    int pos = CaretPosition;
    // A caret sitting before the first slot is moved onto it before the key is checked.
    if (pos < firstEditPosition) pos = this.CaretPosition = firstEditPosition;
    if (pos > -1 && pos < maskPattern.Length)
    {
      if (!MatchesMaskChar(e.KeyChar, maskPattern[pos]))
        e.Handled = true;
    }
    // Typing at the end of the pattern is rejected because no slot is left.
    if (pos == maskPattern.Length)
    {
      e.Handled = true;
    }
    return !e.Handled;
  }

  internal bool ApplyTextChange(EventArgs e)
  {
    // Setting control.Text below raises TextChanged again, and this guard makes that nested call a
    // no-op.
    if (isUpdating) return false;
    if (maskPattern == null || maskPattern.Length == 0)
      return true;
    // Text more than one char longer than the pattern is treated as a bulk replacement, and the
    // caret then goes to the first placeholder.
    bool maxLenCase = (control.Text.Length > maskPattern.Length + 1);
    string text = BuildFormattedText();
    if (text == control.Text) return false;
    int actualpos = CaretPosition;

    isUpdating = true;
    control.Text = text;
    if (actualpos > -1 && !maxLenCase)
    {
      if (actualpos == 0)
        isBackspace = false;
      // Moves the caret past literals, except while deleting. With "99-99", typing the second
      // digit leaves the caret at 2, and it moves on to 3.
      while (actualpos < maskPattern.Length - 1 && maskPattern[actualpos] >= MASK_SPECIAL_ESCAPE && (!isBackspace))
      {
        actualpos++;
      }
      if (actualpos < firstEditPosition)
        actualpos = firstEditPosition;
      SelectText(actualpos, 0);
    }
    if (maxLenCase)
    {
      isBackspace = false;
      actualpos = firstEditPosition;
      for (; actualpos < control.Text.Length; actualpos++)
      {
        if (control.Text[actualpos] == placeholder)
          break;
      }
      SelectText(actualpos, 0);
    }
    if (control is TextBox)
      ((TextBox)control).ScrollToCaret();
    isUpdating = false;
    return true;
  }

  /// <summary>
  /// Returns -1 for any other control, and ApplyTextChange then skips placing the caret.
  /// </summary>
  internal int CaretPosition
  {
    get
    {
      if (control is TextBox)
        return ((TextBox)control).SelectionStart;
      else if (control is ComboBox)
        return ((ComboBox)control).SelectionStart;
      else
        return -1;
    }
    set
    {
      if (control is TextBox)
        ((TextBox)control).SelectionStart = value;
      if (control is ComboBox)
        ((ComboBox)control).SelectionStart = value;
    }
  }

  internal void SelectText(int start, int length)
  {
    if (control is TextBox)
    {
      ((TextBox)control).Select(start, length);
      return;
    }
    if (control is ComboBox)
    {
      ((ComboBox)control).Select(start, length);
      return;
    }
    throw new Exception("Unknown editor type, cannot select.");
  }
  #endregion ** methods
}
