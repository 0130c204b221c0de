using System.Globalization;
using System.Text;
using System.Windows.Forms;

internal abstract class NumericDateSegment : DateSegment
{
    private int _typed;
    private int _typedDigits;

    protected NumericDateSegment()
    {
        IsSelectable = true;
    }

    protected abstract int MaxDigits { get; }

    protected abstract int Value { get; set; }

    protected abstract int MinValue { get; }

    protected abstract int MaxValue { get; }

    internal override void Activate()
    {
        base.Activate();
        _typed = 0;
        _typedDigits = 0;
    }

    internal override void Increment()
    {
        Value = Value >= MaxValue ? MinValue : Value + 1;
        Changed();
    }

    internal override void Decrement()
    {
        Value = Value <= MinValue ? MaxValue : Value - 1;
        Changed();
    }

    internal override bool Accepts(char c)
    {
        return char.IsDigit(c);
    }

    internal override TextAlignment HandleKey(KeyPressEventArgs e)
    {
        if (!char.IsDigit(e.KeyChar))
        {
            return TextAlignment.Left;
        }
        if (!IsEditPending)
        {
            _typed = 0;
            _typedDigits = 0;
            IsEditPending = true;
        }
        _typed = _typed * 10 + (int)char.GetNumericValue(e.KeyChar);
        _typedDigits++;
        Value = TypedValue(_typed, _typedDigits);
        IsDirty = true;
        DateState.IsModified = true;
        if (_typedDigits >= MaxDigits || _typed * 10 > MaxValue)
        {
            IsEditPending = false;
            Update(true);
            return TextAlignment.Right;
        }
        return TextAlignment.Center;
    }

    protected virtual int TypedValue(int typed, int digits)
    {
        return typed < MinValue ? MinValue : typed > MaxValue ? MaxValue : typed;
    }

    protected void AppendNumber(StringBuilder sb, int value, int minDigits)
    {
        StartPosition = sb.Length;
        sb.Append(value.ToString(new string('0', minDigits), CultureInfo.InvariantCulture));
        Length = sb.Length - StartPosition;
    }

    private void Changed()
    {
        DateState.IsModified = true;
        IsDirty = true;
        Update(false);
    }
}

internal class DaySegment : NumericDateSegment
{
    private readonly bool _twoDigits;

    internal DaySegment(bool twoDigits)
    {
        _twoDigits = twoDigits;
    }

    protected override int MaxDigits
    {
        get { return 2; }
    }

    protected override int Value
    {
        get { return DateState.Day; }
        set { DateState.Day = value; }
    }

    protected override int MinValue
    {
        get { return 1; }
    }

    protected override int MaxValue
    {
        get { return DateState.CurrentCalendar.GetDaysInMonth(DateState.Year, DateState.Month); }
    }

    internal override void AppendTo(StringBuilder sb)
    {
        AppendNumber(sb, DateState.Day, _twoDigits ? 2 : 1);
    }
}

internal class YearSegment : NumericDateSegment
{
    private readonly bool _fourDigits;
    private readonly bool _twoDigits;

    internal YearSegment(bool fourDigits, bool twoDigits)
    {
        _fourDigits = fourDigits;
        _twoDigits = twoDigits;
    }

    protected override int MaxDigits
    {
        get { return _fourDigits ? 4 : 2; }
    }

    protected override int Value
    {
        get { return DateState.Year; }
        set { DateState.Year = value; }
    }

    protected override int MinValue
    {
        get { return DateState.CurrentCalendar.GetYear(DateState.CurrentCalendar.MinSupportedDateTime); }
    }

    protected override int MaxValue
    {
        get { return DateState.CurrentCalendar.GetYear(DateState.CurrentCalendar.MaxSupportedDateTime); }
    }

    protected override int TypedValue(int typed, int digits)
    {
        if (digits <= 2 && !_fourDigits)
        {
            return DateState.CurrentCalendar.ToFourDigitYear(typed);
        }
        return base.TypedValue(typed, digits);
    }

    internal override void AppendTo(StringBuilder sb)
    {
        if (_fourDigits)
        {
            AppendNumber(sb, DateState.Year, 4);
        }
        else
        {
            AppendNumber(sb, DateState.Year % 100, _twoDigits ? 2 : 1);
        }
    }
}

internal class MonthSegment : NumericDateSegment
{
    private readonly bool _numeric;
    private readonly bool _twoDigits;
    private readonly bool _abbreviated;
    private string _typedName = string.Empty;

    internal MonthSegment(bool numeric, bool twoDigits, bool abbreviated)
    {
        _numeric = numeric;
        _twoDigits = twoDigits;
        _abbreviated = abbreviated;
    }

    protected override int MaxDigits
    {
        get { return 2; }
    }

    protected override int Value
    {
        get { return DateState.Month; }
        set { DateState.Month = value; }
    }

    protected override int MinValue
    {
        get { return 1; }
    }

    protected override int MaxValue
    {
        get { return DateState.CurrentCalendar.GetMonthsInYear(DateState.Year); }
    }

    internal override void Activate()
    {
        base.Activate();
        _typedName = string.Empty;
    }

    internal override bool Accepts(char c)
    {
        return _numeric ? base.Accepts(c) : FindMonth(c.ToString()) > 0;
    }

    internal override TextAlignment HandleKey(KeyPressEventArgs e)
    {
        if (_numeric)
        {
            return base.HandleKey(e);
        }
        if (!char.IsLetter(e.KeyChar))
        {
            return TextAlignment.Left;
        }
        string typed = (IsEditPending ? _typedName : string.Empty) + e.KeyChar;
        int month = FindMonth(typed);
        if (month == 0)
        {
            typed = e.KeyChar.ToString();
            month = FindMonth(typed);
            if (month == 0)
            {
                return TextAlignment.Left;
            }
        }
        _typedName = typed;
        IsEditPending = true;
        IsDirty = true;
        DateState.Month = month;
        DateState.IsModified = true;
        return TextAlignment.Center;
    }

    internal override void AppendTo(StringBuilder sb)
    {
        if (_numeric)
        {
            AppendNumber(sb, DateState.Month, _twoDigits ? 2 : 1);
            return;
        }
        StartPosition = sb.Length;
        sb.Append(MonthName(DateState.Month));
        Length = sb.Length - StartPosition;
    }

    private string MonthName(int month)
    {
        return _abbreviated ? DateState.FormatInfo.GetAbbreviatedMonthName(month) : DateState.FormatInfo.GetMonthName(month);
    }

    private int FindMonth(string prefix)
    {
        for (int month = 1; month <= MaxValue; month++)
        {
            if (MonthName(month).StartsWith(prefix, true, CultureInfo.CurrentCulture))
            {
                return month;
            }
        }
        return 0;
    }
}

internal class DayNameSegment : DateSegment
{
    private readonly bool _abbreviated;

    internal DayNameSegment(bool abbreviated)
    {
        _abbreviated = abbreviated;
    }

    internal override void AppendTo(StringBuilder sb)
    {
        StartPosition = sb.Length;
        sb.Append(_abbreviated ? DateState.FormatInfo.GetAbbreviatedDayName(DateState.WeekDay) : DateState.FormatInfo.GetDayName(DateState.WeekDay));
        Length = sb.Length - StartPosition;
    }
}

internal class DateSeparatorSegment : DateSegment
{
    internal override void AppendTo(StringBuilder sb)
    {
        StartPosition = sb.Length;
        sb.Append(DateState.FormatInfo.DateSeparator);
        Length = sb.Length - StartPosition;
    }

    internal override bool Accepts(char c)
    {
        string separator = DateState.FormatInfo.DateSeparator;
        return !string.IsNullOrEmpty(separator) && DateState.CharsEqualIgnoreCase(c, separator[0]);
    }
}
