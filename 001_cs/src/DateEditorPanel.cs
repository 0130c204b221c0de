using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

// a compound editor element to host the date editor
internal class DateEditorPanel : DockPanel, IDropDownOwner, IDisposable, IEditorHost
{
    private DateEditorButton button;
    private DateGridEditor textBox;
    private CalendarDropDownForm calendarForm;
    private IDropDownOwner editor;
    private const long popupDelayInTicks = 2000000L;
    private long _closedOn;
    private bool _showing;
    private C1.Win.FlexGrid.C1FlexGridBase _grid;
    DateTime _dateMax, _dateMin;
    bool _closing;
    #region ** ctor

    public DateEditorPanel(C1.Win.FlexGrid.C1FlexGridBase g)
    {
        _grid = g;
        textBox = new DateGridEditor(this, g);
        textBox.Style = new C1.Framework.Style(); // phantom style to be replaced by the theme
        editor = this;

        button = new DateEditorButton(this) { Style = new C1.Framework.Style(this)
        {
            Name = "DropDownButton",
            VerticalAlignment = Alignment.Center,
            HorizontalAlignment = Alignment.Center
        }};

        // add the drop down button to the right dock and set style
        AddChild(button, DockStyle.Right);

        AddChild(textBox, DockStyle.Fill);
    }

    #endregion

    #region ** public members

    // IDisposable - clean up the calendar form
    public void Dispose()
    {
        if (calendarForm != null && !calendarForm.IsDisposed)
            calendarForm.Dispose();
    }

    public C1.Framework.Element TextElement
    {
        get { return textBox; }
    }

    #endregion

    #region ** implementations of IEditor members

    protected override bool UpdateStyle(DynamicStyle dynamicStyle, Element forElement)
    {
        // style the drop down button
        // 
        if (dynamicStyle.Name == "DropDownButton")
        {
            Style em;
            string fr;
            fr = "DateEditorButtonDefault";
            if (!forElement.IsEnabled)
                fr = "DateEditorButtonDefault";
            else if (forElement.IsHot)
                fr = "DateEditorButtonHot";
            else
                if (forElement.IsPressed || DroppedDown)
                fr = "DateEditorButtonPressed";
            em = _grid.ScrollTrackEnabled.GetStyle(fr);
            dynamicStyle.BackBrushProvider = em.BackBrushProvider;
            dynamicStyle.BorderBrush = em.BorderBrush;
            dynamicStyle.ForeColor = em.ForeColor;
            dynamicStyle.Border = em.Border;
            return true;
        }
        else if (dynamicStyle.Name == "CalendarIcon")
        {
            Style em;
            string fr;
            fr = "IconDefault";
            if (!button.IsEnabled)
                fr = "TextEditorDisabled";
            else if (button.IsHot)
                fr = "IconHot";
            em = _grid.ScrollTrackEnabled.GetStyle(fr);
            dynamicStyle.ForeColor = em.ForeColor;
            return true;
        }
        // style the text box
        //
        else if (dynamicStyle.Name == "TextEditor")
        {
            Style em;
            string fr;
            fr = "Default";
            if (!IsEnabled)
                fr = "Disabled";
            else if (Control.Focused)
                fr = "Focused";
            em = _grid.ScrollTrackEnabled.GetStyle("TextEditor" + fr);
            dynamicStyle.BackBrushProvider = em.BackBrushProvider;
            dynamicStyle.BorderBrush = em.BorderBrush;
            dynamicStyle.ForeColor = em.ForeColor;
            dynamicStyle.Border = em.Border;
            return true;
        }
        return base.UpdateStyle(dynamicStyle, forElement);
    }

    // set style classname and apply style tree
    public void Initialize(StyleSheet theme, StyleManager config)
    {
        this.Style = theme.GetStyle("TextEditor").Clone();

        // cook element style from default style and current theme 
        //
        Style em;
        em = config.GetStyle("TextEditorDefault");
        this.Style.Font = em.Font;
        textBox.Style.Padding = this.Style.Padding;
        this.Style.Padding = 0;
        if (em.Padding != Thickness.Empty)
            textBox.Style.Padding = em.Padding;
        if (em.Margins != Thickness.Empty)
            this.Style.Margins = em.Margins;
        if (em.Corners != Corners.Empty)
            this.Style.Corners = em.Corners;
        if (em.Border != 0)
            this.Style.Border = em.Border;
        ScaleToDeviceDPI(this.Style);

        Style inner = config.GetStyle("DateEditorButtonDefault");
        button.Style.Corners = inner.Corners;

        textBox.SetDirty(); // update the text component
    }

    // layout
    public override void Layout(Graphics g)
    {
        if (IsDirty == false)
            return;
        button.Width = ScaleToDeviceDPI(15);
        base.Layout(g);
    }

    public bool DroppedDown
    {
        get
        {
            return (calendarForm != null && calendarForm.Visible) || _showing;
        }
        set
        {
            if (value == true)
            {
                if (Visible == false)
                    return; // do not open if not visible
                _showing = true;
                if (calendarForm == null)
                {
                    CreateCalendarForm();
                }
                else if (calendarForm.IsDisposed)
                {
                    _showing = false;
                    return;
                }
                calendarForm.OpenForm();
                _showing = false;
                if (calendarForm == null)
                {
                    editor.HandleDropDownClosed();
                }
            }
            else
            {
                if (editor != null && editor.IsClosing == false && calendarForm != null && calendarForm.Visible)
                    calendarForm.CloseForm();
            }
        }
    }

    private void CreateCalendarForm()
    {
        calendarForm = new CalendarDropDownForm(this);
    }

    #endregion

    #region ** textBox

    /// <summary>
    /// Gets or sets the wrapped control.
    /// </summary>
    public Control Control
    {
        get { return textBox.Control; }
        set { textBox.Control = value; }
    }

    /// <summary>
    /// Determines the maximum date of the drop-down calendar.
    /// </summary>
    public DateTime MaximumDate { get => _dateMax; set => _dateMax = value; }

    /// <summary>
    /// Determines the minimum date of the drop-down calendar.
    /// </summary>
    public DateTime MinimumDate { get => _dateMin; set => _dateMin = value; }

    /// <summary>
    /// Gets or sets the current date selected by the user.
    /// </summary>
    public DateTime Value
    {
        get { return textBox.Value; }
        set { textBox.Value = value; }
    }

    /// <summary>
    /// Define the date format of the editor.
    /// </summary>
    /// <param name="format"> Date format string.</param>
    public void SetText(string format)
    {
        textBox.SetFormat(format);
    }

    #endregion

    #region ** dropdown members

    public void ToggleDropDown()
    {
        if (DroppedDown)
        {
            DroppedDown = false;
            return;
        }
        if (DateTime.UtcNow.Ticks - _closedOn > popupDelayInTicks)
        {
            DroppedDown = true;
        }
     }

    #endregion

    #region ** IDropDownOwner

    DropDownAlignment IDropDownOwner.DropDownAlign
    {
        get { return default(DropDownAlignment); }
    }

    int IDropDownOwner.GapHeight
    {
        get { return 0; }
    }

    Control IDropDownOwner.HostControl
    {
        get { return this.HostControl; }
    }

    bool IDropDownOwner.IsRightToLeft
    {
        get { return RightToLeft; }
    }

    bool IDropDownOwner.IsClosing { get { return _closing; } set { _closing = value; } }

    IDropDownForm IDropDownOwner.DropDownForm
    {
        get { return calendarForm; }
    }

    bool IDropDownOwner.StickDropDownToSideBorder
    {
        get { return false; }
    }

    void IDropDownOwner.CloseForm()
    {
        DroppedDown = false;
    }

    // IDropDownOwner interface - give focus to the wrapped form
    //
    Control IDropDownOwner.GetFocusableControl()
    {
        return this.calendarForm.Control;
    }

    void IDropDownOwner.HandleDropDownClosed()
    {
        Value = this.calendarForm.Date;
        _closedOn = DateTime.UtcNow.Ticks;
        button.Invalidate();
    }

    void IDropDownOwner.HandleDropDownOpened()
    {
        var m = this.calendarForm.MonthCalendar;
        m.MaxDate = MaximumDate;
        m.MinDate = MinimumDate;
        calendarForm.Date = Value;
    }

    void IDropDownOwner.OnPostChanges(Element sender)
    {
    }
    #endregion

    #region ** implementation of the IEditorHost interface

    bool IEditorHost.Enabled { get { return Enabled; } set { Enabled = value; } }
    bool IEditorHost.Visible { get { return Visible; } set { Visible = value; } }
    #endregion

}
