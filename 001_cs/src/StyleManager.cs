/*
 * Keeps a map of named C1.Framework Style objects for a filter editor form and fills it one of two
 * ways: with system-color defaults (constructor and Reset) or from theme keys read through a
 * ReflectiveThemeReader (LoadStyles). Both paths go through GetOrCreateStyle. Later styles copy
 * colors, fonts and borders from styles built earlier in the same pass, so the order of the blocks
 * matters. ApplyCellStyle then pushes a grid CellStyle's fore color, back color and font onto
 * fixed groups of names in that map. The manager owns every Style in the map and disposes them
 * when the map is cleared or when it is disposed.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.FlexGrid;

/// <summary>
/// Owns the Style instances held in _styleMap; any style returned from it stays valid only until
/// the next ClearStyles, Reset, LoadStyles or Dispose, since each of those disposes every value in
/// the map.
/// </summary>
internal class StyleManager : IDisposable
{
    /// <summary>
    /// Set by the first Dispose call so a second call returns at once instead of walking the
    /// already emptied map.
    /// </summary>
    private bool disposed = false;
    /// <summary>
    /// Style name to Style instance; keys are unique because GetOrCreateStyle checks ContainsKey
    /// before adding, and SetStyle replaces rather than adds when the key exists.
    /// </summary>
    private readonly Dictionary<string, Style> _styleMap = new Dictionary<string, Style>();

    /// <summary>
    /// Styles whose ForeColor ApplyCellStyle overwrites when the parent CellStyle defines a fore
    /// color; each name must already be in the map or the indexer in ApplyCellStyle throws
    /// KeyNotFoundException.
    /// </summary>
    private static readonly List<string> _inheritCellStyleNames = new List<string>
    {
        "Form",
        "TabArea",
        "TabHeaderDefault",
        "TabHeaderSelected",
        "FilterButtonsArea",
    };

    /// <summary>
    /// Styles whose BackColor ApplyCellStyle overwrites when the parent CellStyle defines a back
    /// color; it holds the same five names as the fore color list but is read separately.
    /// </summary>
    private static readonly List<string> _inheritBackColorStyleNames = new List<string>
    {
        "Form",
        "TabArea",
        "TabHeaderDefault",
        "TabHeaderSelected",
        "FilterButtonsArea",
    };

    /// <summary>
    /// Fills the map with system-color defaults at construction, so GetStyle and ApplyCellStyle
    /// work before any theme is loaded.
    /// </summary>
    internal StyleManager()
    {
        InitializeDefaults();
    }

    /// <summary>
    /// Shared baseline for button-like styles: a one-pixel ActiveBorder border on a
    /// ControlLightLight background, no corners, padding or margins, ControlText foreground and the
    /// parent's font; callers then overwrite the colors that differ per state.
    /// </summary>
    private void ResetControlPanelStyle(Style style, Style parent)
    {
        style.BackColor = SystemColors.ControlLightLight;
        style.BorderColor = SystemColors.ActiveBorder;
        style.Border = 1;
        style.Corners = Corners.Empty;
        style.Padding = Thickness.Empty;
        style.Margins = Thickness.Empty;
        style.Font = parent.Font;
        style.ForeColor = SystemColors.ControlText;
    }
    /// <summary>
    /// Baseline for list and dropdown items: inherits the parent's back color and font, gets a
    /// transparent border and ControlText foreground; callers override only the state-specific
    /// values afterwards.
    /// </summary>
    private void ResetListItemStyle(Style style, Style parent)
    {
        style.BackColor = parent.BackColor;
        style.BorderColor = Color.Transparent;
        style.Font = parent.Font;
        style.ForeColor = SystemColors.ControlText;
        style.Corners = Corners.Empty;
    }
    /// <summary>
    /// Baseline for editor-like boxes: Window background, parent's font, ControlText foreground and
    /// a one-pixel ControlDark border; used for the focused and disabled text editor styles with
    /// ConditionArea as parent.
    /// </summary>
    private void ResetTabStyle(Style style, Style parent)
    {
        style.BackColor = SystemColors.Window;
        style.Font = parent.Font;
        style.ForeColor = SystemColors.ControlText;
        style.BorderColor = SystemColors.ControlDark;
        style.Border = 1;
    }
    /// <summary>
    /// Builds the system-color default set; each GetOrCreateStyle either creates the style or, if
    /// the map was not cleared, returns the existing one and overwrites the listed properties,
    /// leaving any unlisted property as it was.
    /// </summary>
    private void InitializeDefaults()
    {
        // Form is built first because its Font (SystemFonts.DefaultFont) is the source font that
        // the button, list and control-panel styles below copy.
        Style formStyle = GetOrCreateStyle("Form");
        formStyle.BackColor = SystemColors.Window;
        formStyle.BorderColor = SystemColors.ActiveBorder;
        formStyle.Corners = Corners.Empty;
        formStyle.Font = SystemFonts.DefaultFont;
        formStyle.ForeColor = SystemColors.WindowText;

        // 필터 버튼
        Style filterButtonAreaStyle = GetOrCreateStyle("FilterButtonsArea");
        filterButtonAreaStyle.BackColor = SystemColors.MenuBar;
        filterButtonAreaStyle.ForeColor = SystemColors.ControlText;
        filterButtonAreaStyle.BorderColor = SystemColors.Control;
        filterButtonAreaStyle.Corners = Corners.Empty;

        Style buttonStyle = GetOrCreateStyle("ButtonDefault");
        buttonStyle.BackColor = SystemColors.ControlLightLight;
        buttonStyle.BorderColor = SystemColors.ActiveBorder;
        buttonStyle.Border = 1;
        buttonStyle.Corners = Corners.Empty;
        buttonStyle.Padding = Thickness.Empty;
        buttonStyle.Margins = Thickness.Empty;
        buttonStyle.Font = formStyle.Font;
        buttonStyle.ForeColor = SystemColors.ControlText;

        Style buttonHot = GetOrCreateStyle("ButtonHot");
        // ResetControlPanelStyle sets the common button baseline first; the three lines after it
        // overwrite only the colors that mark the hover state.
        ResetControlPanelStyle(buttonHot, formStyle);
        buttonHot.BackColor = SystemColors.Highlight;
        buttonHot.BorderColor = SystemColors.ControlDark;
        buttonHot.ForeColor = SystemColors.HighlightText;

        Style buttonPressed = GetOrCreateStyle("ButtonPressed");
        ResetControlPanelStyle(buttonPressed, formStyle);
        // Pressed copies Hot's colors, so the two states look the same with these defaults;
        // ButtonHot must be filled before this point.
        buttonPressed.BackColor = buttonHot.BackColor;
        buttonPressed.BorderColor = buttonHot.BorderColor;
        buttonPressed.ForeColor = buttonHot.ForeColor;

        GetOrCreateStyle("IconDefault").ForeColor = SystemColors.ControlText;
        // The hot icon color follows the hot button's text color (HighlightText) so the icon stays
        // readable on the Highlight background.
        GetOrCreateStyle("IconHot").ForeColor = buttonHot.ForeColor;

        // TAB
        Style tabAreaStyle = GetOrCreateStyle("TabArea");
        tabAreaStyle.BackColor = SystemColors.Window;
        tabAreaStyle.ForeColor = SystemColors.WindowText;
        tabAreaStyle.Corners = Corners.Empty;
        // Only the bottom edge gets a color here; the selected tab header below uses a Highlight
        // bottom edge instead, which is how the active tab is marked.
        tabAreaStyle.BorderEdges.Bottom = SystemColors.Control;

        Style tabHeaderDefaultStyle = GetOrCreateStyle("TabHeaderDefault");
        tabHeaderDefaultStyle.BackColor = SystemColors.Window;
        tabHeaderDefaultStyle.Corners = Corners.Empty;
        tabHeaderDefaultStyle.ForeColor = SystemColors.WindowText;

        Style tabHeaderSelectedStyle = GetOrCreateStyle("TabHeaderSelected");
        tabHeaderSelectedStyle.BackColor = SystemColors.Window;
        tabHeaderSelectedStyle.Corners = Corners.Empty;
        tabHeaderSelectedStyle.ForeColor = SystemColors.WindowText;
        tabHeaderSelectedStyle.BorderEdges.Bottom = SystemColors.Highlight;

        // TABPAGE - LIST AREA
        Style listAreaStyle = GetOrCreateStyle("ListArea");
        listAreaStyle.BackColor = SystemColors.Window;
        listAreaStyle.ForeColor = SystemColors.WindowText;
        listAreaStyle.Font = formStyle.Font;

        // TABPAGE - LIST AREA - ITEM
        Style listItemDefault = GetOrCreateStyle("ListItemDefault");
        // List item defaults copy ListArea's back color and font, so ListArea must be filled
        // before this block.
        listItemDefault.BackColor = listAreaStyle.BackColor;
        listItemDefault.BorderColor = Color.Transparent;
        listItemDefault.Font = listAreaStyle.Font;
        listItemDefault.ForeColor = SystemColors.ControlText;
        listItemDefault.Corners = Corners.Empty;

        // TABPAGE - LIST AREA - ITEM - HOT
        Style listItemHot = GetOrCreateStyle("ListItemHot");
        // Hot list items start from the list baseline, then switch to MenuHighlight and
        // HighlightText for the hover state.
        ResetListItemStyle(listItemHot, listAreaStyle);
        listItemHot.BackColor = SystemColors.MenuHighlight;
        listItemHot.ForeColor = SystemColors.HighlightText;

        // TABPAGE - LIST AREA - ITEM - SELECTED
        Style listItemSelected = GetOrCreateStyle("ListItemSelected");
        ResetListItemStyle(listItemSelected, listAreaStyle);
        listItemSelected.ForeColor = SystemColors.ControlText;
        // A new Font is built with Bold added to the existing style bits, for example Regular
        // becomes Bold and Italic becomes Bold plus Italic; the selected item differs from the
        // default only by this weight and its foreground.
        listItemSelected.Font = new Font(listItemSelected.Font, listItemSelected.Font.Style | FontStyle.Bold);

        // TABPAGE - CONDITION LIST AREA
        Style conditionListAreaStyle = GetOrCreateStyle("ConditionListArea");
        // The condition list area uses the same back color as the value list area, Window in this
        // default set.
        conditionListAreaStyle.BackColor = listAreaStyle.BackColor;

        // TABPAGE - CONDITION LIST AREA - ITEM (RADIO BUTTON)
        Style conditionArea = GetOrCreateStyle("ConditionArea");
        conditionArea.BackColor = SystemColors.ControlLightLight;
        conditionArea.Corners = Corners.Empty;
        conditionArea.ForeColor = SystemColors.WindowText;
        conditionArea.BorderColor = SystemColors.ControlDark;
        conditionArea.Font = formStyle.Font;
        conditionArea.Border = 1;

        // TABPAGE - VALUE LIST AREA - DROPDOWN
        Style dropdownAreaStyle = GetOrCreateStyle("DropdownArea");
        dropdownAreaStyle.BorderColor = SystemColors.ActiveBorder;
        dropdownAreaStyle.Corners = Corners.Empty;
        dropdownAreaStyle.BackColor = listAreaStyle.BackColor;
        dropdownAreaStyle.ForeColor = listAreaStyle.ForeColor;
        dropdownAreaStyle.Font = listAreaStyle.Font;

        // VALUE ITEM
        Style dropdownItemDefaultStyle = GetOrCreateStyle("DropdownItemDefault");
        ResetListItemStyle(dropdownItemDefaultStyle, listAreaStyle);

        Style dropdownItemHotStyle = GetOrCreateStyle("DropdownItemHot");
        ResetListItemStyle(dropdownItemHotStyle, listAreaStyle);
        // Hot dropdown items reuse the hot list item colors, so ListItemHot must be filled first.
        dropdownItemHotStyle.BackColor = listItemHot.BackColor;
        dropdownItemHotStyle.ForeColor = listItemHot.ForeColor;

        Style dropdownItemSelectedStyle = GetOrCreateStyle("DropdownItemSelected");
        ResetListItemStyle(dropdownItemSelectedStyle, listAreaStyle);
        dropdownItemSelectedStyle.BackColor = SystemColors.Control;

        Style dropdownItemDisabledStyle = GetOrCreateStyle("DropdownItemDisabled");
        ResetListItemStyle(dropdownItemDisabledStyle, listAreaStyle);
        dropdownItemDisabledStyle.BackColor = SystemColors.GradientInactiveCaption;
        dropdownItemDisabledStyle.ForeColor = SystemColors.InactiveCaptionText;
        // The disabled dropdown item is drawn bold on an inactive-caption background, derived from
        // the default dropdown item's font (the list area font at this point).
        dropdownItemDisabledStyle.Font = new Font(dropdownItemDefaultStyle.Font, dropdownItemDefaultStyle.Font.Style | FontStyle.Bold);

        // TABPAGE - VALUE LIST AREA - BUTTON
        Style splitButtonDefaultStyle = GetOrCreateStyle("SplitButtonDefault");
        // The three split button states reuse the button baseline and copy Hot and Pressed colors
        // from the plain button styles built above.
        ResetControlPanelStyle(splitButtonDefaultStyle, formStyle);

        Style splitButtonHotStyle = GetOrCreateStyle("SplitButtonHot");
        ResetControlPanelStyle(splitButtonHotStyle, formStyle);
        splitButtonHotStyle.BackColor = buttonHot.BackColor;
        splitButtonHotStyle.BorderColor = buttonHot.BorderColor;
        splitButtonHotStyle.ForeColor = buttonHot.ForeColor;

        Style splitButtonPressedStyle = GetOrCreateStyle("SplitButtonPressed");
        ResetControlPanelStyle(splitButtonPressedStyle, formStyle);
        splitButtonPressedStyle.BackColor = buttonPressed.BackColor;
        splitButtonPressedStyle.BorderColor = buttonPressed.BorderColor;
        splitButtonPressedStyle.ForeColor = buttonPressed.ForeColor;

        // DATE EDITOR BUTTON - DEFAULT
        Style dateEditorButtonDefaultStyle = GetOrCreateStyle("DateEditorButtonDefault");
        ResetControlPanelStyle(dateEditorButtonDefaultStyle, formStyle);
        // After the baseline sets a uniform one-pixel border, this keeps a one-pixel border only
        // on the first edge of the Thickness and zeroes the other three; the disabled, hot and
        // pressed date buttons below use the same border shape.
        dateEditorButtonDefaultStyle.Border = new Thickness(1, 0, 0, 0);

        // DATE EDITOR BUTTON - DISABLED
        Style dateEditorButtonDisabledStyle = GetOrCreateStyle("DateEditorButtonDisabled");
        ResetControlPanelStyle(dateEditorButtonDisabledStyle, formStyle);
        // Copies the default date button's border so the disabled state keeps the same one-edge
        // shape.
        dateEditorButtonDisabledStyle.Border = dateEditorButtonDefaultStyle.Border;
        dateEditorButtonDisabledStyle.BackColor = SystemColors.GradientInactiveCaption;
        dateEditorButtonDisabledStyle.ForeColor = SystemColors.InactiveCaptionText;

        // DATE EDITOR BUTTON - HOT
        Style dateEditorButtonHotStyle = GetOrCreateStyle("DateEditorButtonHot");
        ResetControlPanelStyle(dateEditorButtonHotStyle, formStyle);
        dateEditorButtonHotStyle.BackColor = buttonHot.BackColor;
        dateEditorButtonHotStyle.BorderColor = buttonHot.BorderColor;
        dateEditorButtonHotStyle.ForeColor = buttonHot.ForeColor;
        dateEditorButtonHotStyle.Border = new Thickness(1, 0, 0, 0);

        // DATE EDITOR BUTTON - PRESSED
        Style dateEditorButtonPressedStyle = GetOrCreateStyle("DateEditorButtonPressed");
        ResetControlPanelStyle(dateEditorButtonPressedStyle, formStyle);
        dateEditorButtonPressedStyle.Border = new Thickness(1, 0, 0, 0);

        // TEXT EDITOR - DEFAULT
        Style textEditorDefaultStyle = GetOrCreateStyle("TextEditorDefault");
        textEditorDefaultStyle.BackColor = SystemColors.Window;
        // Text editor and radio styles take their font from ConditionArea, which itself copied the
        // Form font.
        textEditorDefaultStyle.Font = conditionArea.Font;
        textEditorDefaultStyle.ForeColor = SystemColors.ControlText;
        textEditorDefaultStyle.BorderColor = SystemColors.ControlDark;
        textEditorDefaultStyle.Border = 1;

        // TEXT EDITOR - FOCUSED
        Style textEditorFocusedStyle = GetOrCreateStyle("TextEditorFocused");
        // ResetTabStyle gives the focused editor the same baseline as an unfocused one; only the
        // border color then changes to Highlight.
        ResetTabStyle(textEditorFocusedStyle, conditionArea);
        textEditorFocusedStyle.BorderColor = SystemColors.Highlight;

        // TEXT EDITOR - DISABLED
        Style textEditDisabledStyle = GetOrCreateStyle("TextEditorDisabled");
        // The disabled editor keeps the one-pixel border from ResetTabStyle but uses a Control
        // background and ControlDarkDark text.
        ResetTabStyle(textEditDisabledStyle, conditionArea);
        textEditDisabledStyle.BackColor = SystemColors.Control;
        textEditDisabledStyle.ForeColor = SystemColors.ControlDarkDark;

        // RADIO
        Style radioButtonDefault = GetOrCreateStyle("RadioButtonDefault");
        radioButtonDefault.Font = conditionArea.Font;
        radioButtonDefault.ForeColor = SystemColors.ControlText;

        Style radioButtonChecked = GetOrCreateStyle("RadioButtonChecked");
        radioButtonChecked.Font = conditionArea.Font;
        radioButtonChecked.ForeColor = SystemColors.ControlText;

        Style textLabel = GetOrCreateStyle("TextLabel");
        textLabel.ForeColor = SystemColors.ControlText;
    }

    /// <summary>
    /// Styles whose Font ApplyCellStyle replaces with the parent font; ListItemSelected is not
    /// listed because it gets a bold copy instead, and the Tab area, dropdown area, icon and date
    /// button styles keep their own fonts.
    /// </summary>
    private static readonly List<string> _copyFontStyleNames = new List<string>
    {
        "Form",
        "TabHeaderDefault",
        "TabHeaderSelected",
        "FilterButtonsArea",

        // LIST
        "ConditionArea",
        "ListArea",
        "RadioButtonDefault",
        "RadioButtonChecked",

        // ITEM
        "ListItemDefault",
        "ListItemHot",

        // BUTTON
        "ButtonDefault",
        "ButtonHot",
        "ButtonPressed",
        "DropdownItemDefault",
        "DropdownItemHot",
        "DropdownItemSelected",
        "DropdownItemDisabled",
        "SplitButtonDefault",
        "SplitButtonHot",
        "SplitButtonPressed",

        // EDITOR
        "TextEditorDefault",
        "TextEditorFocused",
        "TextEditorDisabled",
    };

    /// <summary>
    /// Clearing first disposes the current instances, so InitializeDefaults then creates fresh
    /// Style objects rather than overwriting old ones in place.
    /// </summary>
    public void Reset()
    {
        ClearStyles();
        InitializeDefaults();
    }

    /// <summary>
    /// Disposes every style in the map and then empties it; until InitializeDefaults or LoadStyles
    /// runs again, GetStyle and ApplyCellStyle throw KeyNotFoundException for any name.
    /// </summary>
    public void ClearStyles()
    {
        foreach (var style in _styleMap.Values)
        {
            style.Dispose();
        }
        _styleMap.Clear();
    }

    /// <summary>
    /// Plain dictionary lookup; an unknown name throws KeyNotFoundException rather than returning
    /// null, so use GetOrCreateStyle when the style may not exist.
    /// </summary>
    internal Style GetStyle(string name)
    {
        return _styleMap[name];
    }

    /// <summary>
    /// Returns the existing instance for a known name, so repeated calls with the same name hand
    /// back the same object; otherwise adds a new Style carrying that name and returns it.
    /// </summary>
    internal Style GetOrCreateStyle(string name)
    {
        if (_styleMap.ContainsKey(name))
        {
            return _styleMap[name];
        }
        _styleMap.Add(name, new Style(name));
        return _styleMap[name];
    }

    /// <summary>
    /// Stores the given style under the name and rewrites its Name to match the key; the map then
    /// owns it, so it is disposed with the others on ClearStyles, Reset, LoadStyles or Dispose.
    /// </summary>
    internal void SetStyle(string name, Style style)
    {
        if (!_styleMap.ContainsKey(name))
        {
            _styleMap.Add(name, new Style(name));
        }
        style.Name = name;
        _styleMap[name] = style;
    }

    /// <summary>
    /// 엘리먼츠 값의 서식을 설정합니다.
    /// </summary>
    public void ApplyCellStyle(CellStyle parentStyle, bool forceFont = false)
    {
        // DefinedElements reports which elements the parent CellStyle sets itself; only those are
        // propagated, so an unset parent ForeColor leaves the current fore colors untouched.
        StyleElementFlags sef = parentStyle.DefinedElements;
        // forceFont copies the parent font even when the parent does not define one, for example
        // to re-sync fonts after the map was rebuilt.
        bool definedFont = ((sef & StyleElementFlags.Font) != 0) || forceFont;
        bool definedForeground = (sef & StyleElementFlags.ForeColor) != 0;
        bool definedBackground = (sef & StyleElementFlags.BackColor) != 0;
        // Nothing to propagate, so the map is left exactly as it is.
        if (definedFont == false && definedForeground == false && definedBackground == false) return;

        // PARENT 스타일을 참조하여 FORE COLOR 구성
        if (definedForeground)
        {
            foreach (string pStyleName in _inheritCellStyleNames)
            {
                this._styleMap[pStyleName].ForeColor = parentStyle.ForeColor;
            }
        }

        // PARENT 스타일을 참조하여 BACK COLOR 구성
        if (definedBackground)
        {
            foreach (string pStyleName in _inheritBackColorStyleNames)
            {
                this._styleMap[pStyleName].BackColor = parentStyle.BackColor;
            }
        }

        // PARENT 스타일을 참조하여 FONT 구성
        if (definedFont)
        {
            foreach (string pStyleName in _copyFontStyleNames)
            {
                // The same parent Font instance is assigned to each listed style.
                this._styleMap[pStyleName].Font = parentStyle.Font;
            }
            // Keeps the selected list item one weight heavier than the others: a Regular parent
            // font yields Bold, an Italic one yields Bold plus Italic; this name must exist or the
            // indexer throws.
            this._styleMap["ListItemSelected"].Font = new Font(parentStyle.Font, parentStyle.Font.Style | FontStyle.Bold);
        }
    }

    /// <summary>
    /// Rebuilds every style from theme keys under C1FlexGrid\FilterEditorFormStyles, each lookup
    /// passing a fallback taken from parentStyle, system colors, StyleSheet constants or a style
    /// filled earlier in this method, so block order matters. A parentStyle font that reports
    /// ShouldSerializeFont wins over any themed font.
    /// </summary>
    public void LoadStyles(ReflectiveThemeReader propSec, CellStyle parentStyle)
    {
        // Disposes the previous set first, so every style below is a new instance and nothing from
        // InitializeDefaults or an earlier theme carries over.
        this.ClearStyles();

        // Reused out value of ApplyBackground; after each call it is true only when the theme had
        // no recognized brush at that key and the fallback color was used.
        bool definedBackground = false;

        // True when the grid's parent style reports its own Font for serialization; then the font
        // lookups below are skipped and parentStyle.Font (or a style already holding it) is used.
        bool definedParentFont = parentStyle.ShouldSerializeFont();

        string styleName;
        string sectionName;
        string sectionName2;
        string sectionName3;

        #region #1 FilterEditorForm
        styleName = "Form";
        sectionName2 = "C1FlexGrid\\FilterEditorFormStyles\\Form";
        Style formStyle = this.GetOrCreateStyle(styleName);
        formStyle.BackColor = propSec.GetColor($@"{sectionName2}\BackColor", parentStyle.BackColor);
        // The border color falls back to the solid color derived from the parent cell style's
        // border brush through Style.ColorFromBrush.
        formStyle.BorderColor = propSec.GetColor($@"{sectionName2}\BorderColor", Style.ColorFromBrush(parentStyle.BorderBrush));
        // Corners is stored in the theme as an integer and cast directly; a missing key gives 0,
        // that is no rounding.
        formStyle.Corners = (Corners)propSec.GetInt($@"{sectionName2}\Corners", 0);
        formStyle.Font = (definedParentFont == true) ? parentStyle.Font : propSec.GetFont($@"{sectionName2}\Font", parentStyle.Font);
        formStyle.ForeColor = propSec.GetColor($@"{sectionName2}\ForeColor", parentStyle.ForeColor);
        formStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName2}\Padding", StyleSheet.StandardPadding);
        #endregion

        #region #2 FilterButtonsArea
        styleName = "FilterButtonsArea";
        sectionName2 = "C1FlexGrid\\FilterEditorFormStyles\\FilterButtonsArea";
        Style filterButtonAreaStyle = this.GetOrCreateStyle(styleName);
        filterButtonAreaStyle.BackColor = propSec.GetColor($@"{sectionName2}\BackColor", SystemColors.MenuBar);
        filterButtonAreaStyle.ForeColor = propSec.GetColor($@"{sectionName2}\ForeColor", SystemColors.ControlText);
        // The border color falls back to the area's own back color just read, so without a themed
        // border the edge blends into the background.
        filterButtonAreaStyle.BorderColor = propSec.GetColor($@"{sectionName2}\BorderColor", filterButtonAreaStyle.BackColor);
        // The button area takes only the Form's two bottom corners (argument order LeftTop,
        // RightTop, LeftBottom, RightBottom); the tab area below takes the two top ones.
        filterButtonAreaStyle.Corners = new Corners(0, 0, formStyle.Corners.LeftBottom, formStyle.Corners.RightBottom);
        #endregion

        sectionName = "C1FlexGrid\\FilterEditorFormStyles\\Button";
        #region #3 Button : Default - Hot - Pressed
        Style buttonDefaultStyle = this.GetOrCreateStyle("ButtonDefault");
        // Background comes from a themed brush; when none is found it stays Transparent and
        // definedBackground is true, which the fore color choice on the following lines depends
        // on.
        ApplyBackground((BackgroundBrushProvider)buttonDefaultStyle.BackBrushProvider, propSec, $@"{sectionName}\Default\Background", Color.Transparent, out definedBackground);
        buttonDefaultStyle.BorderColor = propSec.GetColor($@"{sectionName}\Default\BorderColor", SystemColors.ControlDark);
        buttonDefaultStyle.Border = (Thickness)propSec.GetThickness($@"{sectionName}\Border", (Padding)StyleSheet.ButtonBorder);
        buttonDefaultStyle.Corners = (Corners)propSec.GetInt($@"{sectionName}\Corners", 0);
        buttonDefaultStyle.Font = (definedParentFont == true) ? parentStyle.Font : propSec.GetFont($@"{sectionName}\Font", parentStyle.Font);
        buttonDefaultStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName}\Padding", StyleSheet.ButtonPadding);
        buttonDefaultStyle.Margins = (Thickness)propSec.GetThickness($@"{sectionName}\Margins", (Padding)StyleSheet.NoMargins);
        // With no themed button background, the button text uses the form's fore color; only a
        // themed background makes the Default\ForeColor key count.
        if (definedBackground == true) buttonDefaultStyle.ForeColor = formStyle.ForeColor;
        else buttonDefaultStyle.ForeColor = propSec.GetColor($@"{sectionName}\Default\ForeColor", formStyle.ForeColor);

        Style buttonHotStyle = this.GetOrCreateStyle("ButtonHot");
        // Merged with ButtonDefault before the Hot values are written, so the writes below take
        // precedence over anything the merge set.
        buttonHotStyle.Merge(buttonDefaultStyle);
        ApplyBackground((BackgroundBrushProvider)buttonHotStyle.BackBrushProvider, propSec, $@"{sectionName}\Hot\Background", SystemColors.Highlight, out definedBackground);
        buttonHotStyle.BorderColor = propSec.GetColor($@"{sectionName}\Hot\BorderColor", SystemColors.ButtonHighlight);
        buttonHotStyle.ForeColor = propSec.GetColor($@"{sectionName}\Hot\ForeColor", SystemColors.HighlightText);

        Style buttonPressedStyle = this.GetOrCreateStyle("ButtonPressed");
        buttonPressedStyle.Merge(buttonDefaultStyle);
        // Pressed falls back to ButtonDefault's back color rather than Highlight, while its text
        // and border fall back to HighlightText and ButtonHighlight.
        ApplyBackground((BackgroundBrushProvider)buttonPressedStyle.BackBrushProvider, propSec, $@"{sectionName}\Pressed\Background", buttonDefaultStyle.BackColor, out definedBackground);
        buttonPressedStyle.BorderColor = propSec.GetColor($@"{sectionName}\Pressed\BorderColor", SystemColors.ButtonHighlight);
        buttonPressedStyle.ForeColor = propSec.GetColor($@"{sectionName}\Pressed\ForeColor", SystemColors.HighlightText);
        #endregion

        #region #4 Icon : Default - Hot
        sectionName = "C1FlexGrid\\FilterEditorFormStyles";

        Style iconDefaultStyle = this.GetOrCreateStyle("IconDefault");
        // Icon colors fall back to the matching button fore colors, so the icon follows the button
        // text when the theme has no icon keys.
        iconDefaultStyle.ForeColor = propSec.GetColor($@"{sectionName}\Icon\Default\ForeColor", buttonDefaultStyle.ForeColor);
        iconDefaultStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName}\Icon\Padding", StyleSheet.IconPadding);
        iconDefaultStyle.Margins = (Thickness)propSec.GetThickness($@"{sectionName}\Icon\Margins", (Padding)StyleSheet.IconMargins);

        Style iconHotStyle = this.GetOrCreateStyle("IconHot");
        iconHotStyle.Merge(iconDefaultStyle);
        iconHotStyle.ForeColor = propSec.GetColor($@"{sectionName}\Icon\Hot\ForeColor", buttonHotStyle.ForeColor);
        #endregion

        #region #5 TabArea : Default - Selected
        sectionName = "C1FlexGrid\\FilterEditorFormStyles\\TabArea";
        Style tabAreaStyle = this.GetOrCreateStyle("TabArea");
        // Tab area colors fall back to the filter buttons area colors read in block #2.
        tabAreaStyle.BackColor = propSec.GetColor($@"{sectionName}\BackColor", filterButtonAreaStyle.BackColor);
        tabAreaStyle.ForeColor = propSec.GetColor($@"{sectionName}\ForeColor", filterButtonAreaStyle.ForeColor);
        // Takes the Form's two top corners, pairing with the bottom corners given to
        // FilterButtonsArea.
        tabAreaStyle.Corners = new Corners(formStyle.Corners.LeftTop, formStyle.Corners.RightTop, 0, 0);
        tabAreaStyle.Font = (definedParentFont == true) ? formStyle.Font : propSec.GetFont($@"{sectionName}\Font", formStyle.Font);
        // Only the fourth Thickness value is set, to the themed default-tab border width or
        // StyleSheet.TabAreaBorder.Bottom; it pairs with the BorderEdges.Bottom color on the next
        // line.
        tabAreaStyle.Border = new Thickness(0, 0, 0, propSec.GetInt($@"{sectionName}\DefaultTabBorderWidth", StyleSheet.TabAreaBorder.Bottom));
        tabAreaStyle.BorderEdges.Bottom = propSec.GetColor($@"{sectionName}\DefaultTabBorderColor", formStyle.BorderColor);

        Style tabHeaderDefaultStyle = this.GetOrCreateStyle("TabHeaderDefault");
        tabHeaderDefaultStyle.BackColor = tabAreaStyle.BackColor;
        tabHeaderDefaultStyle.Corners = tabAreaStyle.Corners;
        tabHeaderDefaultStyle.ForeColor = tabAreaStyle.ForeColor;
        // Unselected tab headers have no border of their own; the selected header below gets one
        // of the themed selected width and color.
        tabHeaderDefaultStyle.Border = Thickness.Empty;

        Style dataTypeAreaSelectedStyle = this.GetOrCreateStyle("TabHeaderSelected");
        // The selected header starts as a merge of the default header, so it shares its colors and
        // corners and differs only in the bottom edge.
        dataTypeAreaSelectedStyle.Merge(tabHeaderDefaultStyle);
        dataTypeAreaSelectedStyle.BorderEdges.Bottom = propSec.GetColor($@"{sectionName}\SelectedTabBorderColor", SystemColors.ButtonHighlight);
        dataTypeAreaSelectedStyle.Border = new Thickness(0, 0, 0, propSec.GetInt($@"{sectionName}\SelectedTabBorderWidth", StyleSheet.SelectedTabBorder.Bottom));
        #endregion

        #region List Area
        sectionName = "C1FlexGrid\\FilterEditorFormStyles\\ValueEditor";

        Style listAreaStyle = this.GetOrCreateStyle("ListArea");
        ApplyBackground((BackgroundBrushProvider)listAreaStyle.BackBrushProvider, propSec, $@"{sectionName}\Background", formStyle.BackColor, out definedBackground);
        // No themed list background means the form fore color is used; otherwise the themed
        // ForeColor is read, and a Transparent result also falls back to the form fore color.
        if (definedBackground == true) listAreaStyle.ForeColor = formStyle.ForeColor;
        else
        {
            listAreaStyle.ForeColor = propSec.GetColor($@"{sectionName}\ForeColor", formStyle.ForeColor);
            if (listAreaStyle.ForeColor == Color.Transparent) listAreaStyle.ForeColor = formStyle.ForeColor;
        }
        listAreaStyle.Font = (definedParentFont == true) ? formStyle.Font : propSec.GetFont($@"{sectionName}\Font", formStyle.Font);

        // List Editor Item : Hot - Selected - Default
        sectionName2 = $@"{sectionName}\ValueEditorItem";
        Style valueEiitionare_defaultStyle = this.GetOrCreateStyle("ListItemDefault");
        ApplyBackground((BackgroundBrushProvider)valueEiitionare_defaultStyle.BackBrushProvider, propSec, $@"{sectionName2}\Default\Background", listAreaStyle.BackColor, out definedBackground);
        valueEiitionare_defaultStyle.BorderColor = propSec.GetColor($@"{sectionName2}\Default\BorderColor", Color.Transparent);
        // A Transparent item background skips the theme's item ForeColor and uses the list area's
        // fore color; any other background reads the key, again replacing Transparent with the
        // list area color.
        if (valueEiitionare_defaultStyle.BackColor == Color.Transparent) valueEiitionare_defaultStyle.ForeColor = listAreaStyle.ForeColor;
        else
        {
            valueEiitionare_defaultStyle.ForeColor = propSec.GetColor($@"{sectionName2}\Default\ForeColor", listAreaStyle.ForeColor);
            if (valueEiitionare_defaultStyle.ForeColor == Color.Transparent) valueEiitionare_defaultStyle.ForeColor = listAreaStyle.ForeColor;
        }
        valueEiitionare_defaultStyle.Font = (definedParentFont == true) ? listAreaStyle.Font : propSec.GetFont($@"{sectionName2}\Font", listAreaStyle.Font);
        valueEiitionare_defaultStyle.Corners = (Corners)propSec.GetInt($@"{sectionName2}\Corners", 0);
        valueEiitionare_defaultStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName2}\Padding", StyleSheet.ListItemPadding);
        valueEiitionare_defaultStyle.Margins = (Thickness)propSec.GetThickness($@"{sectionName2}\Margins", StyleSheet.ListItemMargins);
        valueEiitionare_defaultStyle.Border = (Thickness)propSec.GetThickness($@"{sectionName2}\Border", (Padding)Thickness.Empty);

        Style listItemHotStyle = this.GetOrCreateStyle("ListItemHot");
        listItemHotStyle.Merge(valueEiitionare_defaultStyle);
        // Hot and selected items merge the default item first, so padding, margins, corners and
        // font carry over unless overwritten below.
        ApplyBackground((BackgroundBrushProvider)listItemHotStyle.BackBrushProvider, propSec, $@"{sectionName2}\Hot\Background", SystemColors.Highlight, out definedBackground);
        listItemHotStyle.ForeColor = propSec.GetColor($@"{sectionName2}\Hot\ForeColor", valueEiitionare_defaultStyle.ForeColor);
        listItemHotStyle.BorderColor = propSec.GetColor($@"{sectionName2}\Hot\BorderColor", valueEiitionare_defaultStyle.BorderColor);

        Style listItemSelectedStyle = this.GetOrCreateStyle("ListItemSelected");
        listItemSelectedStyle.Merge(valueEiitionare_defaultStyle);
        ApplyBackground((BackgroundBrushProvider)listItemSelectedStyle.BackBrushProvider, propSec, $@"{sectionName2}\Selected\Background", SystemColors.Highlight, out definedBackground);
        listItemSelectedStyle.ForeColor = propSec.GetColor($@"{sectionName2}\Selected\ForeColor", valueEiitionare_defaultStyle.ForeColor);
        listItemSelectedStyle.BorderColor = propSec.GetColor($@"{sectionName2}\Selected\BorderColor", Color.Transparent);
        // The selected item's font is always a bold copy of the default item font, whatever the
        // theme or parent style says.
        listItemSelectedStyle.Font = new Font(valueEiitionare_defaultStyle.Font, valueEiitionare_defaultStyle.Font.Style | FontStyle.Bold);

        // List Editor - Condition
        sectionName = "C1FlexGrid\\FilterEditorFormStyles\\ConditionEditor";
        Style conditionListAreaStyle = this.GetOrCreateStyle("ConditionListArea");
        // The condition list background is read through ApplyBackground from the BackColor key, so
        // a gradient written there is also accepted.
        ApplyBackground((BackgroundBrushProvider)conditionListAreaStyle.BackBrushProvider, propSec, $@"{sectionName}\BackColor", formStyle.BackColor, out definedBackground);

        Style conditionAreaStyle = this.GetOrCreateStyle("ConditionArea");
        conditionAreaStyle.BackColor = propSec.GetColor($@"{sectionName}\ItemBackColor", SystemColors.ControlLightLight);
        conditionAreaStyle.Corners = (Corners)propSec.GetInt($@"{sectionName}\Corners", 0);
        conditionAreaStyle.ForeColor = propSec.GetColor($@"{sectionName}\ForeColor", SystemColors.WindowText);
        conditionAreaStyle.BorderColor = propSec.GetColor($@"{sectionName}\BorderColor", SystemColors.ControlLight);
        // The chained assignment also overwrites TabArea's font set in block #5 with the condition
        // editor font, or with the Form font when the parent font is defined.
        conditionAreaStyle.Font = tabAreaStyle.Font = (definedParentFont == true) ? formStyle.Font : propSec.GetFont($@"{sectionName}\Font", formStyle.Font);
        conditionAreaStyle.Border = (Thickness)propSec.GetThickness($@"{sectionName}\Border", (Padding)new Thickness(1));

        // List Editor - Dropdown
        sectionName2 = $@"{sectionName}\SplitButton\DropdownArea";
        Style dropdownAreaStyle = this.GetOrCreateStyle("DropdownArea");
        ApplyBackground((BackgroundBrushProvider)dropdownAreaStyle.BackBrushProvider, propSec, $@"{sectionName2}\Background", formStyle.BackColor, out definedBackground);
        // Border and padding fall back to the Form style's values; the cast to Padding turns them
        // into the argument type GetThickness takes.
        dropdownAreaStyle.Border = (Thickness)propSec.GetThickness($@"{sectionName2}\Border", (Padding)formStyle.Border);
        dropdownAreaStyle.BorderColor = propSec.GetColor($@"{sectionName2}\BorderColor", formStyle.BorderColor);
        dropdownAreaStyle.Corners = (Corners)propSec.GetInt($@"{sectionName2}\Corners", 0);
        dropdownAreaStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName2}\Padding", (Padding)formStyle.Padding);

        sectionName3 = $@"{sectionName}\SplitButton\Item";
        Style dropdownAreaItemDefaultStyle = this.GetOrCreateStyle("DropdownItemDefault");
        ApplyBackground((BackgroundBrushProvider)dropdownAreaItemDefaultStyle.BackBrushProvider, propSec, $@"{sectionName3}\Default\Background", dropdownAreaStyle.BackColor, out definedBackground);
        dropdownAreaItemDefaultStyle.BorderColor = propSec.GetColor($@"{sectionName3}\Default\BorderColor", Color.Transparent);
        dropdownAreaItemDefaultStyle.ForeColor = propSec.GetColor($@"{sectionName3}\Default\ForeColor", conditionAreaStyle.ForeColor);
        // Dropdown items take their font from ConditionArea, so parent-font and themed-font cases
        // both follow the condition editor.
        dropdownAreaItemDefaultStyle.Font = (definedParentFont == true) ? conditionAreaStyle.Font : propSec.GetFont($@"{sectionName3}\Font", conditionAreaStyle.Font);
        dropdownAreaItemDefaultStyle.Corners = (Corners)propSec.GetInt($@"{sectionName3}\Corners", 0);
        dropdownAreaItemDefaultStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName3}\Padding", StyleSheet.DropdownItemPadding);
        dropdownAreaItemDefaultStyle.Margins = (Thickness)propSec.GetThickness($@"{sectionName3}\Margins", StyleSheet.DropdownItemMargins);
        dropdownAreaItemDefaultStyle.Border = (Thickness)propSec.GetThickness($@"{sectionName3}\Border", (Padding)Thickness.Empty);

        Style dropdownAreaItemHotStyle = this.GetOrCreateStyle("DropdownItemHot");
        dropdownAreaItemHotStyle.Merge(dropdownAreaItemDefaultStyle);
        ApplyBackground((BackgroundBrushProvider)dropdownAreaItemHotStyle.BackBrushProvider, propSec, $@"{sectionName3}\Hot\Background", SystemColors.Highlight, out definedBackground);
        dropdownAreaItemHotStyle.ForeColor = propSec.GetColor($@"{sectionName3}\Hot\ForeColor", dropdownAreaItemDefaultStyle.ForeColor);
        dropdownAreaItemHotStyle.BorderColor = propSec.GetColor($@"{sectionName3}\Hot\BorderColor", dropdownAreaItemDefaultStyle.BorderColor);

        Style dropdownAreaItemSelectedStyle = this.GetOrCreateStyle("DropdownItemSelected");
        dropdownAreaItemSelectedStyle.Merge(dropdownAreaItemDefaultStyle);
        // Selected dropdown items fall back to the hot item's colors, so without Selected keys the
        // two states look alike.
        ApplyBackground((BackgroundBrushProvider)dropdownAreaItemSelectedStyle.BackBrushProvider, propSec, $@"{sectionName3}\Selected\Background", dropdownAreaItemHotStyle.BackColor, out definedBackground);
        dropdownAreaItemSelectedStyle.ForeColor = propSec.GetColor($@"{sectionName3}\Selected\ForeColor", dropdownAreaItemHotStyle.ForeColor);
        dropdownAreaItemSelectedStyle.BorderColor = propSec.GetColor($@"{sectionName3}\Selected\BorderColor", dropdownAreaItemHotStyle.BorderColor);

        Style dropdownAreaItemDisabledStyle = this.GetOrCreateStyle("DropdownItemDisabled");
        dropdownAreaItemDisabledStyle.Merge(dropdownAreaItemDefaultStyle);
        // The disabled item is styled from the Item\Header keys and drawn bold; it falls back to
        // the hot item's colors where the header keys are absent.
        ApplyBackground((BackgroundBrushProvider)dropdownAreaItemDisabledStyle.BackBrushProvider, propSec, $@"{sectionName3}\Header\Background", dropdownAreaItemHotStyle.BackColor, out definedBackground);
        dropdownAreaItemDisabledStyle.ForeColor = propSec.GetColor($@"{sectionName3}\Header\ForeColor", dropdownAreaItemHotStyle.ForeColor);
        dropdownAreaItemDisabledStyle.Font = new Font(dropdownAreaItemDefaultStyle.Font, dropdownAreaItemDefaultStyle.Font.Style | FontStyle.Bold);
        dropdownAreaItemDisabledStyle.BorderColor = propSec.GetColor($@"{sectionName3}\Header\BorderColor", dropdownAreaItemHotStyle.BorderColor);
        // Same Padding and Margins keys as the default item, but the fallbacks are the StyleSheet
        // disabled-item constants.
        dropdownAreaItemDisabledStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName3}\Padding", StyleSheet.DisabledItemPadding);
        dropdownAreaItemDisabledStyle.Margins = (Thickness)propSec.GetThickness($@"{sectionName3}\Margins", StyleSheet.DisabledItemMargins);

        // List Editor - Button
        this.GetOrCreateStyle("SplitButtonDefault").Merge(buttonDefaultStyle);
        this.GetOrCreateStyle("SplitButtonHot").Merge(buttonHotStyle);
        this.GetOrCreateStyle("SplitButtonPressed").Merge(buttonPressedStyle);

        // Date Editor Button
        sectionName2 = $@"{sectionName}\TextEditor";

        Style textEditorDefaultStyle = this.GetOrCreateStyle("DateEditorButtonDefault");
        textEditorDefaultStyle.Merge(buttonDefaultStyle);
        textEditorDefaultStyle.Border = new Thickness(1, 0, 0, 0);
        // Only the right-hand corners are themed: with TextEditor\Corners = 4 the result is
        // Corners(0, 4, 0, 4), matching the one-pixel border kept on the first edge.
        textEditorDefaultStyle.Corners = new Corners(0, propSec.GetInt($@"{sectionName2}\Corners", 0), 0, propSec.GetInt($@"{sectionName2}\Corners", 0));

        Style textEditorHeaderStyle = this.GetOrCreateStyle("DateEditorButtonDisabled");
        // The disabled date button starts from the default date button, including its border and
        // corners; its colors are replaced further down, after the hot style exists.
        textEditorHeaderStyle.Merge(textEditorDefaultStyle);

        Style textEditorHotStyle = this.GetOrCreateStyle("DateEditorButtonHot");
        textEditorHotStyle.Merge(buttonHotStyle);
        textEditorHotStyle.Border = new Thickness(1, 0, 0, 0);

        Style textEditorPressedStyle = this.GetOrCreateStyle("DateEditorButtonPressed");
        textEditorPressedStyle.Merge(buttonPressedStyle);
        textEditorPressedStyle.Border = new Thickness(1, 0, 0, 0);

        // Date Editor Button - Disabled
        ApplyBackground((BackgroundBrushProvider)textEditorHeaderStyle.BackBrushProvider, propSec, $@"{sectionName3}\Header\Background", textEditorDefaultStyle.BackColor, out definedBackground);
        textEditorHeaderStyle.ForeColor = propSec.GetColor($@"{sectionName3}\Header\ForeColor", textEditorHotStyle.ForeColor);
        textEditorHeaderStyle.BorderColor = propSec.GetColor($@"{sectionName3}\Header\BorderColor", textEditorHotStyle.BorderColor);

        // Text Editor - Default
        Style textEditorDefault = this.GetOrCreateStyle("TextEditorDefault");
        ApplyBackground((BackgroundBrushProvider)textEditorDefault.BackBrushProvider, propSec, $@"{sectionName2}\Default\Background", SystemColors.Window, out definedBackground);
        textEditorDefault.ForeColor = propSec.GetColor($@"{sectionName2}\Default\ForeColor", SystemColors.ControlText);
        textEditorDefault.BorderColor = propSec.GetColor($@"{sectionName2}\Default\BorderColor", SystemColors.InactiveBorder);
        // A one-pixel border on all edges unless the theme gives a TextEditor\Border thickness.
        textEditorDefault.Border = (Thickness)propSec.GetThickness($@"{sectionName2}\Border", (Padding)new Thickness(1));
        textEditorDefault.Corners = (Corners)propSec.GetInt($@"{sectionName2}\Corners", 0);
        textEditorDefault.Padding = (Thickness)propSec.GetThickness($@"{sectionName2}\Padding", StyleSheet.TextEditorPadding);
        textEditorDefault.Margins = (Thickness)propSec.GetThickness($@"{sectionName2}\Margins", (Padding)StyleSheet.TextEditorMargins);

        // Text Editor - Focused
        Style textEditorFocusedStyle = this.GetOrCreateStyle("TextEditorFocused");
        textEditorFocusedStyle.Merge(textEditorDefault);
        // Focused falls back to the default editor's background and fore color, but to Highlight
        // for its border, so focus shows as a colored border.
        ApplyBackground((BackgroundBrushProvider)textEditorFocusedStyle.BackBrushProvider, propSec, $@"{sectionName2}\Focused\Background", textEditorDefault.BackColor, out definedBackground);
        textEditorFocusedStyle.ForeColor = propSec.GetColor($@"{sectionName2}\Focused\ForeColor", textEditorDefault.ForeColor);
        textEditorFocusedStyle.BorderColor = propSec.GetColor($@"{sectionName2}\Focused\BorderColor", SystemColors.Highlight);

        // Text Editor - Hot
        Style textEditorHotStyle2 = this.GetOrCreateStyle("TextEditorHot");
        textEditorHotStyle2.Merge(textEditorDefault);
        // The hot editor's background falls back to the default editor's border color, not its
        // back color.
        ApplyBackground((BackgroundBrushProvider)textEditorHotStyle2.BackBrushProvider, propSec, $@"{sectionName2}\Hot\Background", textEditorDefault.BorderColor, out definedBackground);
        textEditorHotStyle2.ForeColor = propSec.GetColor($@"{sectionName2}\Hot\ForeColor", textEditorDefault.ForeColor);
        textEditorHotStyle2.BorderColor = propSec.GetColor($@"{sectionName2}\Hot\BorderColor", textEditorDefault.BorderColor);

        // Text Editor - Disabled
        Style textEditorDisabledStyle = this.GetOrCreateStyle("TextEditorDisabled");
        textEditorDisabledStyle.Merge(textEditorDefault);
        // Disabled falls back to a Control background and the default editor's fore and border
        // colors.
        ApplyBackground((BackgroundBrushProvider)textEditorDisabledStyle.BackBrushProvider, propSec, $@"{sectionName2}\Disabled\Background", SystemColors.Control, out definedBackground);
        textEditorDisabledStyle.ForeColor = propSec.GetColor($@"{sectionName2}\Disabled\ForeColor", textEditorDefault.ForeColor);
        textEditorDisabledStyle.BorderColor = propSec.GetColor($@"{sectionName2}\Disabled\BorderColor", textEditorDefault.BorderColor);
        #endregion

        #region Radio Button
        Style radioButtonDefaultStyle = this.GetOrCreateStyle("RadioButtonDefault");
        // sectionName still points at the ConditionEditor section, so radio button and text label
        // keys are read under it, with fallbacks from ConditionArea's fore color.
        radioButtonDefaultStyle.ForeColor = propSec.GetColor($@"{sectionName}\RadioButton\Default\ForeColor", conditionAreaStyle.ForeColor);
        radioButtonDefaultStyle.Padding = (Thickness)propSec.GetThickness(@"RadioButton\Padding", StyleSheet.RadioButtonPadding);

        Style radioButtonCheckedStyle = this.GetOrCreateStyle("RadioButtonChecked");
        // Checked merges the default radio style, so it shares its padding and differs only in
        // fore color.
        radioButtonCheckedStyle.Merge(radioButtonDefaultStyle);
        radioButtonCheckedStyle.ForeColor = propSec.GetColor($@"{sectionName}\RadioButton\Checked\ForeColor", conditionAreaStyle.ForeColor);
        #endregion

        #region Text Label
        Style textLabelStyle = this.GetOrCreateStyle("TextLabel");
        textLabelStyle.ForeColor = propSec.GetColor($@"{sectionName}\TextLabel\ForeColor", conditionAreaStyle.ForeColor);
        textLabelStyle.Padding = (Thickness)propSec.GetThickness($@"{sectionName}\TextLabel\Padding", StyleSheet.TextLabelPadding);
        #endregion
    }

    /// <summary>
    /// Resets the provider to a plain transparent fill, then applies whatever brush type the theme
    /// holds at prefix; with no recognized brush it fills with defaultBackColor and reports
    /// definedBackground = true.
    /// </summary>
    internal static void ApplyBackground(BackgroundBrushProvider backBrushProvider,
        ReflectiveThemeReader propSec_, string prefix, Color defaultBackColor, out bool definedBackground)
    {
        // Passing null as the default means a missing key yields null, which fails every type test
        // below and ends in the fallback branch.
        ThemeBrush ret = GradientBrushCache.ReadSourceOrDefault(propSec_, prefix, null);
        // Every brush field is reset before the type tests so values left from an earlier call, or
        // whatever a preceding Merge placed here, do not carry into a style whose theme brush is
        // simpler, for example a solid color after a gradient.
        backBrushProvider.BackColor = Color.Transparent;
        backBrushProvider.GradientColor = Color.Transparent;
        backBrushProvider.GradientMode = GradientMode.None;
        backBrushProvider.InterpolationColors = null;
        backBrushProvider.Blend = null;
        // Reset to (50, 50); only the radial branches replace this center.
        backBrushProvider.Center = new Point(50, 50);
        backBrushProvider.GammaCorrection = true;
        definedBackground = false;

        // A solid brush sets just the back color and leaves GradientMode at None.
        if (ret is ThemeSolidBrush)
        {
            backBrushProvider.BackColor = ((ThemeSolidBrush)ret).Color;
        }
        else if (ret is ThemeTwoColorLinearBrush)
        {
            ThemeTwoColorLinearBrush lgb = (ThemeTwoColorLinearBrush)ret;
            // The linear brush's angle is converted by ValueConverter.AngleToGradientMode into the
            // provider's GradientMode; gamma correction and blend are then copied from the brush.
            backBrushProvider.GradientMode = (GradientMode)(byte)(int)ValueConverter.AngleToGradientMode(((ThemeLinearGradientBrushBase)lgb).Angle);
            backBrushProvider.GammaCorrection = ((ThemeLinearGradientBrushBase)lgb).GammaCorrection;
            backBrushProvider.BackColor = lgb.GammaCorrection;
            backBrushProvider.GradientColor = lgb.Angle;
            backBrushProvider.Blend = lgb.Blend;
        }
        else if (ret is ThemeTwoColorRadialBrush)
        {
            ThemeTwoColorRadialBrush pgb = (ThemeTwoColorRadialBrush)ret;
            backBrushProvider.Center = ((ThemeRadialGradientBrushBase)pgb).CenterPoint;
            // Radial brushes always use Path mode with the brush's center point, its surround
            // color as GradientColor and its blend.
            backBrushProvider.GradientMode = GradientMode.Path;
            backBrushProvider.BackColor = pgb.CenterPoint;
            backBrushProvider.GradientColor = pgb.SurroundColor;
            backBrushProvider.Blend = pgb.Blend;
        }
        else if (ret is ThemeMultiColorLinearBrush)
        {
            ThemeMultiColorLinearBrush lib = (ThemeMultiColorLinearBrush)ret;
            // Multi-color linear brushes set a mode from the angle and fill InterpolationColors;
            // GradientColor and Blend stay at their reset values.
            backBrushProvider.GradientMode = (GradientMode)(byte)(int)ValueConverter.AngleToGradientMode(lib.Angle);
            backBrushProvider.GammaCorrection = ((ThemeLinearGradientBrushBase)lib).GammaCorrection;
            backBrushProvider.InterpolationColors = lib.GammaCorrection;
        }
        else if (ret is ThemeMultiColorRadialBrush)
        {
            ThemeMultiColorRadialBrush pib = (ThemeMultiColorRadialBrush)ret;
            backBrushProvider.Center = ((ThemeRadialGradientBrushBase)pib).CenterPoint;
            // Multi-color radial brushes use Path mode with the brush's center and
            // InterpolationColors.
            backBrushProvider.GradientMode = GradientMode.Path;
            backBrushProvider.InterpolationColors = pib.CenterPoint;
        }
        else
        {
            // Reached for a null or unrecognized brush: the fallback color becomes the solid back
            // color and the out flag is raised.
            backBrushProvider.BackColor = defaultBackColor;
            definedBackground = true;
        }
    }


    #region Dispose

    /// <summary>
    /// Idempotent: the first call disposes all styles and empties the map, and any later call
    /// returns at once.
    /// </summary>
    public void Dispose()
    {
        if (disposed == true)
            return;

        disposed = true;

        foreach (var style in _styleMap.Values)
        {
            style.Dispose();
        }
        _styleMap.Clear();
    }
    #endregion Dispose
}
