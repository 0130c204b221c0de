/*
 * A context menu strip whose colors and font are themed as a set. It owns a MenuColorTable and a
 * SelectedTextRenderer built on that table, so most color properties forward to the table's
 * setters and resets. The selected item's text color is kept on the menu itself, where the
 * renderer reads it. ResetColors returns everything to system defaults. LoadColors reads each
 * value from a theme object under a path and falls back to the matching reset when a value is
 * absent.
 */
using System.Windows.Forms;
using System.Drawing;
using PE = System.Windows.Forms.ProfessionalColorTable;

internal class ThemedContextMenu : ContextMenuStrip
{
    private MenuColorTable _colorTable = new MenuColorTable();

    internal ThemedContextMenu()
    {
        // The renderer holds references to this menu and this table, so later changes through the
        // properties below reach it without a new renderer.
        Renderer = new SelectedTextRenderer(this, _colorTable);
        ResetColors();
    }

    #region Colors
    // menu colors

    internal Color MenuBorder
    {
        get { return _colorTable.MenuBorder; }
        set { _colorTable.SetMenuBorder(value); }
    }
    private void ResetBorderColor()
    {
        _colorTable.ResetMenuBorder();
    }

    internal Color MenuItemSelected
    {
        get { return _colorTable.MenuItemSelected; }
        set { _colorTable.SetMenuItemSelected(value); }
    }
    private void ResetSelectedBackColor()
    {
        _colorTable.ResetMenuItemSelected();
    }

    /// <summary>
    /// Not part of the color table; SelectedTextRenderer reads it when it draws a selected item's
    /// text.
    /// </summary>
    Color _selectedForeColor;
    internal Color MenuItemSelectedForeColor
    {
        get { return _selectedForeColor; }
        set { _selectedForeColor = value; }
    }
    /// <summary>
    /// Copies the current ForeColor, so it must run after ForeColor has its final value;
    /// ResetColors and LoadColors both set ForeColor first.
    /// </summary>
    private void ResetSelectedForeColor()
    {
        MenuItemSelectedForeColor = ForeColor;
    }

    internal Color MenuItemBorder
    {
        get { return _colorTable.MenuItemBorder; }
        set { _colorTable.SetMenuItemBorder(value); }
    }
    private void ResetSelectedBorderColor()
    {
        _colorTable.ResetMenuItemBorder();
    }

    internal Color SeparatorLight
    {
        get { return _colorTable.SeparatorLight; }
        set { _colorTable.SetSeparatorLight(value); }
    }
    private void ResetSeparatorLightColor()
    {
        _colorTable.ResetSeparatorLight();
    }

    internal Color SeparatorDark
    {
        get { return _colorTable.SeparatorDark; }
        set { _colorTable.SetSeparatorDark(value); }
    }
    private void ResetSeparatorDarkColor()
    {
        _colorTable.ResetSeparatorDark();
    }

    internal Color CheckBackground
    {
        get { return _colorTable.CheckBackground; }
        set { _colorTable.SetCheckBackground(value); }
    }
    private void ResetCheckBackColor()
    {
        _colorTable.ResetCheckBackground();
    }

    internal Color ButtonSelectedBorder
    {
        get { return _colorTable.ButtonSelectedBorder; }
        set { _colorTable.SetButtonSelectedBorder(value); }
    }
    private void ResetCheckBoxBorderColor()
    {
        _colorTable.ResetButtonSelectedBorder();
    }

    internal Color CheckSelectedBackground
    {
        get { return _colorTable.CheckSelectedBackground; }
        set { _colorTable.SetCheckSelectedBackground(value); }
    }
    private void ResetCheckSelectedBackColor()
    {
        _colorTable.ResetCheckSelectedBackground();
    }

    internal Color CheckPressedBackground
    {
        get { return _colorTable.CheckPressedBackground; }
        set { _colorTable.SetCheckPressedBackground(value); }
    }
    private void ResetCheckPressedBackColor()
    {
        _colorTable.ResetCheckPressedBackground();
    }


    internal void ResetColors()
    {
        // Order matters here: ResetForeColor runs before ResetSelectedForeColor, so the selected
        // text color ends up as SystemColors.ControlText.
        _colorTable?.ResetAllColors();
        ResetBackColor();
        ResetForeColor();
        ResetFont();
        ResetSelectedForeColor();
    }

    #endregion

    #region overrides

    /// <summary>
    /// A reset yields fixed values (Window back color, ControlText fore color and the default
    /// control font), and ResetColors and LoadColors fall back on them.
    /// </summary>
    public override void ResetBackColor()
    {
        BackColor = SystemColors.Window;
    }

    public override void ResetForeColor()
    {
        ForeColor = SystemColors.ControlText;
    }

    public override void ResetFont()
    {
        Font = System.Windows.Forms.Control.DefaultFont;
    }
    #endregion

    #region interface
    /// <summary>
    /// Applies a theme read from style through ReflectiveThemeReader. Each value it handles is
    /// either set from the theme or reset, so none of these values survives from an earlier theme.
    /// </summary>
    internal void LoadColors(object style, string path)
    {
        ReflectiveThemeReader parser = new ReflectiveThemeReader(style);
        if (parser == null)
        {
            ResetColors();
            return;
        }

        // Keys are built by appending backslash segments to path; for a path P, the selected back
        // color is read from P\MenuItem\SelectedBackColor.
        string bPath = path + @"\BackColor";
        if (parser.HasValue(bPath))
            BackColor = parser.GetColor(bPath);
        else
            ResetBackColor();

        string fPath = path + @"\ForeColor";
        if (parser.HasValue(fPath))
            ForeColor = parser.GetColor(fPath);
        else
            ResetForeColor();

        string borderPath = path + @"\BorderColor";
        if (parser.HasValue(borderPath))
            MenuBorder = parser.GetColor(borderPath);
        else
            ResetBorderColor();

        // The font comes from GetFont; when the theme has no font, the default control font is
        // used.
        string fontPath = path + @"\Font";
        if (parser.HasValue(fontPath))
            Font = parser.GetFont(fontPath);
        else
            ResetFont();

        string itemPath = path + @"\MenuItem";

        string bSelectedPath = itemPath + @"\SelectedBackColor";
        if (parser.HasValue(bSelectedPath))
            MenuItemSelected = parser.GetColor(bSelectedPath);
        else
            ResetSelectedBackColor();

        // When the theme gives no selected fore color, the fallback copies ForeColor, which was
        // already loaded above, so it follows the theme's fore color.
        string fSelectedPath = itemPath + @"\SelectedForeColor";
        if (parser.HasValue(fSelectedPath))
            MenuItemSelectedForeColor = parser.GetColor(fSelectedPath);
        else
            ResetSelectedForeColor();

        string borderSelectedPath = itemPath + @"\SelectedBorderColor";
        if (parser.HasValue(borderSelectedPath))
            MenuItemBorder = parser.GetColor(borderSelectedPath);
        else
            ResetSelectedBorderColor();

        // check box
        string checkBoxPath = itemPath + @"\CheckBox";

        // Check box values sit under P\MenuItem\CheckBox, and their BorderColor is applied to
        // ButtonSelectedBorder.
        string bCheckBoxPath = checkBoxPath + @"\BackColor";
        if (parser.HasValue(bCheckBoxPath))
            CheckBackground = parser.GetColor(bCheckBoxPath);
        else
            ResetCheckBackColor();

        string bdrCheckBoxPath = checkBoxPath + @"\BorderColor";
        if (parser.HasValue(bdrCheckBoxPath))
            ButtonSelectedBorder = parser.GetColor(bdrCheckBoxPath);
        else
            ResetCheckBoxBorderColor();

        string selPath = checkBoxPath + @"\SelectedBackColor";
        if (parser.HasValue(selPath))
            CheckSelectedBackground = parser.GetColor(selPath);
        else
            ResetCheckSelectedBackColor();

        string pressPath = checkBoxPath + @"\PressedBackColor";
        if (parser.HasValue(pressPath))
            CheckPressedBackground = parser.GetColor(pressPath);
        else
            ResetCheckPressedBackColor();

        // separator
        string separatorPath = path + @"\Separator";
        // Separator values sit directly under P rather than under MenuItem, for example
        // P\Separator\LightColor.
        string slightPath = separatorPath + @"\LightColor";
        if (parser.HasValue(slightPath))
            SeparatorLight = parser.GetColor(slightPath);
        else
            ResetSeparatorLightColor();

        string darkPath = separatorPath + @"\DarkColor";
        if (parser.HasValue(darkPath))
            SeparatorDark = parser.GetColor(darkPath);
        else
            ResetSeparatorDarkColor();
    }
    #endregion
}
