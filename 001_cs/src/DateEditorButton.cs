using System;
using System.Drawing;
using C1.Framework;

internal class DateEditorButton : ButtonElement
{
    private const string CalendarIcon = "M2 1H4V0H5V1H9V0H10V1H12V12H0V1ZM1 4V11H11V4ZM2 5H4V7H2ZM5 5H7V7H5ZM8 5H10V7H8ZM2 8H4V10H2ZM5 8H7V10H5Z";

    private readonly DateEditorPanel _panel;

    public DateEditorButton(DateEditorPanel panel)
    {
        _panel = panel;
        Focusable = false;
        AutoWidth = false;
        PathIconElement icon = new PathIconElement(new C1PathIcon("", new Size(12, 12), Color.Black, CalendarIcon) { AllowSmoothing = true })
        {
            Style = new Style("CalendarIcon"),
            HitTestable = false
        };
        Children.Add(icon);
    }

    public override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        _panel.ToggleDropDown();
    }
}
