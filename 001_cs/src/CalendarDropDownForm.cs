using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

internal class CalendarDropDownForm : DropDownFormBase
{
    private readonly MonthCalendar _monthCalendar;

    public CalendarDropDownForm(IDropDownOwner owner)
        : base(owner)
    {
        Focusable = true;
        PlainBorders = true;
        FormSizingMode = FormSizingMode.AdjustPosition;
        _monthCalendar = new MonthCalendar { MaxSelectionCount = 1, Location = new Point(1, 1) };
        _monthCalendar.DateSelected += (s, e) =>
        {
            DialogResult = DialogResult.OK;
            CloseForm();
        };
        Controls.Add(_monthCalendar);
    }

    public MonthCalendar MonthCalendar
    {
        get { return _monthCalendar; }
    }

    public Control Control
    {
        get { return _monthCalendar; }
    }

    public DateTime Date
    {
        get { return _monthCalendar.SelectionStart; }
        set
        {
            DateTime date = value < _monthCalendar.MinDate ? _monthCalendar.MinDate : value > _monthCalendar.MaxDate ? _monthCalendar.MaxDate : value;
            _monthCalendar.SetDate(date);
        }
    }

    protected override Size GetContentSize()
    {
        Size size = _monthCalendar.Size;
        return new Size(size.Width + 2, size.Height + 2);
    }

    protected override void OnDeactivate(EventArgs e)
    {
        base.OnDeactivate(e);
        BeginInvoke((MethodInvoker)CloseForm);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (e.KeyCode == Keys.Escape)
        {
            CloseForm();
        }
    }
}
