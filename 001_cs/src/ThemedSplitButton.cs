/*
 * Split button whose look follows the grid. UpdateStyle resolves button and icon dynamic styles
 * from the grid's ScrollTrackEnabled set according to the pressed and hot state. ApplyStyleSet
 * builds fixed styles from a style sheet plus a palette and passes the area and item styles to the
 * ThemedDropDownList. Dropdown items share one normal style, while the selected item gets a
 * separate style. OnSelectedIndexChanged moves that selected style between items, using
 * _lastSelectedIndex to find the previous one. Until ApplyStyleSet runs, both item styles are
 * plain new Style objects.
 */
using C1.Framework;
using C1.Win.FlexGrid;

internal class ThemedSplitButton : SplitButtonElement
{
    private C1FlexGridBase _grid;
    /// <summary>
    /// Index of the item that currently carries _selectedItemStyle; -1 means no item has it.
    /// </summary>
    private int _lastSelectedIndex;
    private Style _itemStyle;
    private Style _selectedItemStyle;

    public ThemedSplitButton(C1FlexGridBase grid)
    {
        _grid = grid;
        this.Focusable = true;
        _lastSelectedIndex = this.SelectedIndex;
        _itemStyle = new Style();
        _selectedItemStyle = new Style();
        // Replaces the base dropdown so that ApplyStyleSet can hand it the themed area and item
        // styles.
        this.DropDown = new ThemedDropDownList(this);
    }

    /// <summary>
    /// Mirrors the button's state onto the icon only when hot or pressed actually changed and
    /// events are not suppressed. The icon counts as hot while the button is hot or pressed.
    /// </summary>
    protected override void OnStateChanged(ElementFlags oldFlags)
    {
        base.OnStateChanged(oldFlags);

        bool wasHot = (oldFlags & ElementFlags.Hot) == ElementFlags.Hot;
        bool wasPressed = (oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed;
        if (!SuppressEvents && (IsHot != wasHot || IsPressed != wasPressed))
        {
            Icon.IsHot = IsHot || IsPressed;
        }
    }

    /// <summary>
    /// Gives the previous item the normal style back and the new one the selected style, marking
    /// both dirty so they repaint. For example, a move from 2 to 5 restyles items 2 and 5. A -1 on
    /// either side skips that step.
    /// </summary>
    protected override void OnSelectedIndexChanged()
    {
        base.OnSelectedIndexChanged();

        if (_lastSelectedIndex != -1)
        {
            DropDown.Items[_lastSelectedIndex].Style = _itemStyle;
            DropDown.Items[_lastSelectedIndex].SetDirty(true, true);
        }

        if (SelectedIndex != -1)
        {
            DropDown.Items[SelectedIndex].Style = _selectedItemStyle;
            DropDown.Items[SelectedIndex].SetDirty(true, true);
        }

        _lastSelectedIndex = SelectedIndex;
    }

    /// <summary>
    /// Whichever of the three button names is asked for, pressed wins over hot and hot wins over
    /// default. Icon styles follow the hot state of the icon's parent element, not the icon itself.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
    {
        if (ds.Name == "SplitButtonDefault" || ds.Name == "SplitButtonHot" || ds.Name == "SplitButtonPressed")
        {
            Style s;
            if (IsPressed)
                s = _grid.ScrollTrackEnabled.GetStyle("SplitButtonPressed");
            else if (IsHot)
                s = _grid.ScrollTrackEnabled.GetStyle("SplitButtonHot");
            else
                s = _grid.ScrollTrackEnabled.GetStyle("SplitButtonDefault");

            ds.BackBrushProvider = s.BackBrushProvider;
            ds.BorderBrush = s.BorderBrush;
            ds.ForeColor = s.ForeColor;
            ds.Border = s.Border;
            return true;
        }
        if (ds.Name == "IconDefault" || ds.Name == "IconHot")
        {
            Element parent = targetElement.Parent;
            Style s;
            if (parent != null && parent.IsHot)
                s = _grid.ScrollTrackEnabled.GetStyle("IconHot");
            else
                s = _grid.ScrollTrackEnabled.GetStyle("IconDefault");

            ds.BackBrushProvider = s.BackBrushProvider;
            ds.BorderBrush = s.BorderBrush;
            ds.ForeColor = s.ForeColor;
            return true;
        }
        return base.UpdateStyle(ds, targetElement);
    }

    #region Styles

    /// <summary>
    /// Hot and Pressed are attached as sub-styles of the button style, and the icon likewise gets a
    /// Hot sub-style. The selected item reuses the normal item's Hot style, so hovering looks the
    /// same on both. SetDirty at the end repaints with the new styles.
    /// </summary>
    public void ApplyStyleSet(StyleSheet styleSet, StyleManager colorSet)
    {
        base.Style = GetScaledStyle("SplitButtonDefault", styleSet, colorSet);
        base.Style.Hot = GetScaledStyle("SplitButtonHot", styleSet, colorSet);
        base.Style.Pressed = GetScaledStyle("SplitButtonPressed", styleSet, colorSet);

        if (Icon != null)
        {
            Icon.Style = GetScaledStyle("IconDefault", styleSet, colorSet);
            Icon.Style.Hot = GetScaledStyle("IconHot", styleSet, colorSet);
        }

        _itemStyle = GetItemStyle("DropdownItemDefault", styleSet, colorSet);
        _itemStyle.Hot = GetItemStyle("DropdownItemHot", styleSet, colorSet);
        _itemStyle.Disabled = GetItemStyle("DropdownItemDisabled", styleSet, colorSet);

        _selectedItemStyle = GetItemStyle("DropdownItemSelected", styleSet, colorSet);
        _selectedItemStyle.Hot = _itemStyle.Hot;

        Style areaStyle = GetItemStyle("DropdownArea", styleSet, colorSet);
        (DropDown as ThemedDropDownList).ApplyDropDownStyles(areaStyle, _itemStyle, _selectedItemStyle);

        SetDirty();
    }

    /// <summary>
    /// Takes a Clone from the sheet, the font and any set geometry from the palette, then scales
    /// for DPI.
    /// </summary>
    private Style GetScaledStyle(string name, StyleSheet styleSet, StyleManager colorSet)
    {
        Style style = styleSet.GetStyle(name).Clone();
        Style palette = colorSet.GetStyle(name);

        style.Font = palette.Font;
        UpdateGeometry(style, palette);
        ScaleToDeviceDPI(style);
        return style;
    }

    /// <summary>
    /// Border is copied whenever the palette's value is not zero. Padding, Margins and Corners are
    /// copied only when the palette sets them.
    /// </summary>
    private void UpdateGeometry(Style dest, Style source)
    {
        if (source.Padding != Thickness.Empty)
            dest.Padding = source.Padding;
        if (source.Margins != Thickness.Empty)
            dest.Margins = source.Margins;
        if (source.Corners != Corners.Empty)
            dest.Corners = source.Corners;
        if (source.Border != (Thickness)0)
            dest.Border = source.Border;
    }

    /// <summary>
    /// On top of the scaled style, every colour and gradient setting is taken from the palette.
    /// Dropdown items therefore use the palette's colours even where the sheet has its own.
    /// </summary>
    private Style GetItemStyle(string name, StyleSheet styleSet, StyleManager colorSet)
    {
        Style style = GetScaledStyle(name, styleSet, colorSet);
        Style palette = colorSet.GetStyle(name);

        style.BackColor = palette.BackColor;
        style.BackColor2 = palette.BackColor2;
        style.GradientMode = palette.GradientMode;
        style.GradientInterpolationColors = palette.GradientInterpolationColors;
        style.GradientCenter = palette.GradientCenter;
        style.GradientBlend = palette.GradientBlend;
        style.BorderColor = palette.BorderColor;
        style.ForeColor = palette.ForeColor;
        return style;
    }

    #endregion

    internal class ThemedDropDownList : SplitButtonElement.DropDownList
    {
        public ThemedDropDownList(SplitButtonElement owner) : base(owner)
        {
        }

        /// <summary>
        /// The area style sets the list's font, colours and corners, plus the padding of the hosted
        /// view's root element. Every item gets the normal style, and the selected one gets the
        /// selected style when its index is in range. UpdateLayout then applies the result.
        /// </summary>
        internal void ApplyDropDownStyles(Style areaStyle, Style itemStyle, Style selectedItemStyle)
        {
            this.Font = areaStyle.Font;
            this.ForeColor = areaStyle.ForeColor;
            this.BorderColor = areaStyle.BorderColor;
            this.BackColor = areaStyle.BackColor;
            this.Corners = areaStyle.Corners;
            (this.Control as XView).Element.Style.Padding = areaStyle.Padding;

            foreach (SplitButtonElement.DropDownList.DropDownListItemElement item in this.Items)
            {
                item.Style = itemStyle;
            }

            if (this.SelectedIndex >= 0 && this.SelectedIndex < this.Items.Count)
            {
                this.Items[this.SelectedIndex].Style = selectedItemStyle;
            }

            this.UpdateLayout();
        }
    }
}
