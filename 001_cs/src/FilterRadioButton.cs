/*
 * Shows one filter editor as a selectable tab header. Each button wraps a hosted editor control
 * and uses that control's text as its caption. When the button is checked, it makes the control
 * visible and sets it as the ColumnFilterEditor's active editor. ApplyStyleSet builds fixed
 * default and pressed styles from a style sheet plus a palette. UpdateStyle replaces the two
 * TabHeader dynamic styles at paint time with values from the grid's ScrollTipsEnabled and
 * ScrollTrackEnabled sets. Dispose only unhooks the text handler and leaves the hosted control
 * alone.
 */
using C1.Framework;
using C1.Win.Shared.Themes;
using System;
using System.Drawing;
using System.Windows.Forms;

internal class FilterRadioButton : MnemonicRadioButtonElement, IDisposable
{
    private C1.Win.FlexGrid.ColumnFilterEditor _filterEditor;
    private Control _control;
    private ColumnFilterView _layoutInfo;
    /// <summary>
    /// Null when the hosted control does not implement IC1ColumnFilterEditor, and Editor then
    /// returns null as well.
    /// </summary>
    private C1.Win.FlexGrid.IC1ColumnFilterEditor _filterEditorInterface;
    public FilterRadioButton(C1.Win.FlexGrid.ColumnFilterEditor filterEditor, Control control, ColumnFilterView layoutInfo)
    {
        _filterEditor = filterEditor;
        _control = control;
        _layoutInfo = layoutInfo;

        _filterEditorInterface = control as C1.Win.FlexGrid.IC1ColumnFilterEditor;

        // The caption starts from the control's current text and follows it through
        // _Control_TextChanged until Dispose unhooks the handler.
        Text = _control.Text;
        _control.TextChanged += _Control_TextChanged;
        // Starts unchecked, so whether the hosted control is shown is settled by OnCheckedChanged.
        this.Checked = false;
        this.AutoHeight = true;
        this.AutoWidth = true;
        this.Focusable = true;
        this.ShowFocusRectangle = true;
    }

    private void _Control_TextChanged(object sender, EventArgs e)
    {
        Text = _control.Text;
    }

    public C1.Win.FlexGrid.IC1ColumnFilterEditor Editor
    {
        get
        {
            return _filterEditorInterface;
        }
    }
    
    public Control HostControl
    {
        get { return _control; }
    }

    /// <summary>
    /// Ties the hosted control's visibility to the checked state, so unchecking hides it. The guard
    /// sets ActiveEditor only when it does not already point at this button's editor.
    /// </summary>
    protected override void OnCheckedChanged()
    {
        base.OnCheckedChanged();
        _control.Visible = Checked;
        if (Checked && _filterEditor.ActiveEditor != _filterEditorInterface)
        {
            _filterEditor.ActiveEditor = _filterEditorInterface;
        }

        // Redraws so that UpdateStyle switches between the default and selected tab header looks.
        Invalidate();
    }

    #region Styles

    /// <summary>
    /// Each style is a Clone of the sheet entry that takes the palette's font and any geometry the
    /// palette sets, then is scaled for DPI. The selected style becomes the Pressed sub-style of
    /// the default style, and text is centred.
    /// </summary>
    public void ApplyStyleSet(StyleSheet styleSet, StyleManager colorSet)
    {
        Style tabHeaderDefault = styleSet.GetStyle("TabHeaderDefault").Clone();
        Style tabHeaderDefaultPalete = colorSet.GetStyle("TabHeaderDefault");

        tabHeaderDefault.Font = tabHeaderDefaultPalete.Font;
        UpdateGeometry(tabHeaderDefault, tabHeaderDefaultPalete);
        ScaleToDeviceDPI(tabHeaderDefault);


        Style tabHeaderSelected = styleSet.GetStyle("TabHeaderSelected").Clone();
        Style tabHeaderSelectedPalette = colorSet.GetStyle("TabHeaderSelected");

        tabHeaderSelected.Font = tabHeaderSelectedPalette.Font;
        UpdateGeometry(tabHeaderSelected, tabHeaderSelectedPalette);
        ScaleToDeviceDPI(tabHeaderSelected);

        base.Style = tabHeaderDefault;

        base.Style.Pressed = tabHeaderSelected;
        base.Style.HorizontalAlignment = Alignment.Center;
    }
    
    #endregion

    #region UseCustomStyles
    /// <summary>
    /// For the two tab header names, the checked state chooses the selected or default variant. The
    /// back brush, text colour and bottom border colour come from the ScrollTrackEnabled set, and
    /// the border thickness from the ScrollTipsEnabled set. Any other style name is handled by the
    /// base class.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
        if (ds.Name == "TabHeaderDefault" || ds.Name == "TabHeaderSelected")
        {
            Style s, colorpalete;
            if (Checked)
            {
                s = _layoutInfo.FlexGrid.ScrollTipsEnabled.GetStyle("TabHeaderSelected");
                colorpalete = _layoutInfo.FlexGrid.ScrollTrackEnabled.GetStyle("TabHeaderSelected");
            }
            else
            {
                s = _layoutInfo.FlexGrid.ScrollTipsEnabled.GetStyle("TabHeaderDefault");
                colorpalete = _layoutInfo.FlexGrid.ScrollTrackEnabled.GetStyle("TabHeaderDefault");
            }

            ds.BackBrushProvider = colorpalete.BackBrushProvider;
            ds.ForeColor = colorpalete.ForeColor;
            // Only the bottom edge colour is turned into a brush here.
            ds.BorderBottom = Style.BrushFromColor(colorpalete.BorderEdges.Bottom);
            ds.Border = s.Border;
            return true;
        }
        return base.UpdateStyle(ds, targetElement);
    }
    #endregion
    
    /// <summary>
    /// Copies a geometry value only when the palette sets it. An empty Padding, Margins, Corners,
    /// Border or BorderEdges in the palette leaves the sheet's value in place.
    /// </summary>
    private void UpdateGeometry(Style dest, Style source)
    {
        if (source.Padding != Thickness.Empty)
            dest.Padding = source.Padding;
        if (source.Margins != Thickness.Empty)
            dest.Margins = source.Margins;
        if (source.Corners != Corners.Empty)
            dest.Corners = source.Corners;
        if (source.Border != Thickness.Empty)
            dest.Border = source.Border;
        if (!source.BorderEdges.IsEmpty)
            dest.BorderEdges = source.BorderEdges;
    }

    #region IDisposable

    private bool _disposed;
    public void Dispose()
    {
        // Repeat calls return at once; _control itself is not disposed here.
        if (_disposed)
            return;

        if(_control != null)
            _control.TextChanged -= _Control_TextChanged;

        _disposed = true;
    }

    #endregion
}
