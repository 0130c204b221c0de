using C1.Framework;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.ColumnPicker;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

class ColumnPickerDropDown : DropDownFormBase
{

    private IColumnPickerView _view;
    private ColumnPickerDropDown2 _ownerDropdown;
    private Size _preferredSize;

    #region Constructor

    internal ColumnPickerDropDown(ColumnPickerDropDown2 ownerDropdown)
        : base(ownerDropdown)
    {
        InitializeComponent();
        _ownerDropdown = ownerDropdown;
    }

    private void InitializeComponent()
    {
        this.SuspendLayout();
        this.AutoScaleDimensions = new SizeF(96F, 96F);
        this.ClientSize = new Size(446, 214);
        this.ResumeLayout(false);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.NoPostOnEnter = true;
    }

    #endregion


    #region Form initialization

    internal void SetColumnPickerView(IColumnPickerView view, ColumnPickerSearchMode columnPickerSearchMode, object dataSource)
    {
        _view = view;

        // The view must also be a Control. It is added to the form before Initialize receives the
        // data source.
        this.Controls.Add((Control)_view);

        _view.Initialize(dataSource);

        // Falls back to the form's own Size when the view reports Size.Empty. GetContentSize
        // returns this value.
        _preferredSize = _view.ViewDefaultSize != Size.Empty ? _view.ViewDefaultSize : Size;
        Focusable = true;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Removing the view first keeps base Dispose from disposing it along with the form's
            // child controls. The view then releases its own resources.
            Controls.Remove((Control)_view);
            this._view.ReleaseResources();
        }
        base.Dispose(disposing);
    }

    protected override Size GetContentSize()
    {
        return _preferredSize;
    }

    protected override Rectangle GetOwnerBounds()
    {
        return _ownerDropdown.GetPickerBounds();
    }

    public override void ApplyStyle(C1.Win.Themes.BaseStyle style, int styleId)
    {
        //NOTE: there is no simple way to simulate a DropDown behaviour in the Grid, So instead of showing a DropDown
        //      The control will show a Form as a workaround. Since there is no way to apply the theme to the panel of
        //      a Form, We implemented this method to prevent it to be used.
    }
}
