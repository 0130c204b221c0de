/*
 * A focusable button element that can be forced square and whose button and icon styles are built
 * by merging a style sheet with a style manager. ApplyStyles installs the named default, hot and
 * pressed styles. UpdateStyle then matches those names and refreshes colors and borders from the
 * owner grid's ScrollTrackEnabled styles, according to the current pressed or hot state.
 */
using C1.Framework;
using C1.Win.FlexGrid;
using System.Drawing;

internal class FilterAddButton : MnemonicButtonElement
{
    /// <summary>
    /// The owner grid, whose ScrollTrackEnabled style lookup supplies the state colors in
    /// UpdateStyle.
    /// </summary>
    private C1FlexGridBase grid;

    private bool isSquare;

    public bool IsSquare
    {
        get
        {
            return isSquare;
        }
        set
        {
            isSquare = value;
        }
    }

    public FilterAddButton(string text, C1FlexGridBase owner)
        : base(text)
    {
        grid = owner;
        base.Focusable = true;
    }

    public override void Layout(Graphics graphics)
    {
        base.Layout(graphics);
        // Runs after base layout so the measured height is final; a button laid out 24 high
        // becomes 24 wide, whatever its text width.
        if (IsSquare)
        {
            base.Width = base.Height;
        }
    }

    protected override bool UpdateStyle(DynamicStyle dynamicStyle, Element element)
    {
        if (dynamicStyle.Name == "ButtonDefault" || dynamicStyle.Name == "ButtonHot" || dynamicStyle.Name == "ButtonPressed")
        {
            Style style;
            // Pressed is tested before hot, so a pressed button under the pointer takes the
            // pressed style.
            if (base.IsPressed)
            {
                style = grid.ScrollTrackEnabled.GetStyle("ButtonPressed");
            }
            else if (base.IsHot)
            {
                style = grid.ScrollTrackEnabled.GetStyle("ButtonHot");
            }
            else
            {
                style = grid.ScrollTrackEnabled.GetStyle("ButtonDefault");
            }
            // Only brushes, fore color and border are refreshed; font, padding, corners and
            // margins set by ApplyStyles stay.
            dynamicStyle.BackBrushProvider = style.BackBrushProvider;
            dynamicStyle.BorderBrush = style.BorderBrush;
            dynamicStyle.ForeColor = style.ForeColor;
            dynamicStyle.Border = style.Border;
            return true;
        }
        if (dynamicStyle.Name == "IconDefault" || dynamicStyle.Name == "IconHot")
        {
            // The icon's hot state follows its parent button, so hovering anywhere on the button
            // highlights the icon. Any other parent gets the default icon style.
            FilterAddButton parentButton = element.Parent as FilterAddButton;
            Style style2;
            if (parentButton != null && parentButton.IsHot)
            {
                style2 = grid.ScrollTrackEnabled.GetStyle("IconHot");
            }
            else
            {
                style2 = grid.ScrollTrackEnabled.GetStyle("IconDefault");
            }
            dynamicStyle.BackBrushProvider = style2.BackBrushProvider;
            dynamicStyle.BorderBrush = style2.BorderBrush;
            dynamicStyle.ForeColor = style2.ForeColor;
            return true;
        }
        return base.UpdateStyle(dynamicStyle, element);
    }

    public void ApplyStyles(StyleSheet styleSheet, StyleManager styleManager, Thickness margins)
    {
        base.Style = CreateStyle("ButtonDefault", styleSheet, styleManager, margins);
        base.Style.Hot = CreateStyle("ButtonHot", styleSheet, styleManager, margins);
        base.Style.Pressed = CreateStyle("ButtonPressed", styleSheet, styleManager, margins);
        // An icon-less button receives only the button styles.
        IconElement iconElement = GetIconElement();
        if (iconElement != null)
        {
            // Icons get empty margins so the button's margins do not offset them inside it.
            iconElement.Style = CreateStyle("IconDefault", styleSheet, styleManager, Thickness.Empty);
            iconElement.Style.Hot = CreateStyle("IconHot", styleSheet, styleManager, Thickness.Empty);
        }
    }

    private Style CreateStyle(string name, StyleSheet styleSheet, StyleManager styleManager, Thickness margins)
    {
        // Cloned so the assignments below leave the sheet's shared style untouched.
        Style style = styleSheet.GetStyle(name).Clone();
        Style style2 = styleManager.GetStyle(name);
        style.Font = style2.Font;
        // Empty or zero manager values never override, so the sheet's values survive them.
        CopyStyleOverrides(style, style2);
        style.Margins = margins;
        // Called last, so it acts on the merged values including margins.
        ScaleToDeviceDPI(style);
        return style;
    }

    private void CopyStyleOverrides(Style target, Style source)
    {
        if (source.Padding != Thickness.Empty)
        {
            target.Padding = source.Padding;
        }
        if (source.Corners != Corners.Empty)
        {
            target.Corners = source.Corners;
        }
        if (source.Border != 0)
        {
            target.Border = source.Border;
        }
    }
}
