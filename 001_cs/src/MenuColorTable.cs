/*
 * Supplies the colors a professional tool strip renderer uses for a context menu, replacing nine
 * entries of the base table with values that can be set one by one and reset to the base default.
 * Each overridden property reads a private field. The matching Set method stores a new color, and
 * the Reset method copies the value that the base ProfessionalColorTable reports. The constructor
 * resets every field, so a new table looks like the base one until a setter runs. The image margin
 * gradient always reports Color.Empty.
 */
using System.Windows.Forms;
using System.Drawing;

internal class MenuColorTable : ProfessionalColorTable
{
    // context menu colors
    private Color _borderColor = Color.Empty;
    private Color _selectedBackColor = Color.Empty;
    private Color _selectedBorderColor = Color.Empty;
    private Color _sepLightColor = Color.Empty;
    private Color _sepDarkColor = Color.Empty;
    private Color _checkBackColor = Color.Empty;
    private Color _checkSelBackColor = Color.Empty;
    private Color _checkPressedBackColor = Color.Empty;
    /// <summary>
    /// Backs ButtonSelectedBorder; ThemedContextMenu fills it from the check box border value of a
    /// theme.
    /// </summary>
    private Color _checkBoxBorderColor = Color.Empty;

    public MenuColorTable()
    {
        // Overwrites the Color.Empty initializers above; without this call the overridden
        // properties would report Color.Empty until each one was set or reset.
        ResetAllColors();
    }

    /// <summary>
    /// All three image margin gradient stops report Color.Empty and have no Set or Reset, so they
    /// stay fixed.
    /// </summary>
    public override Color ImageMarginGradientBegin
    {
        get
        {
            return Color.Empty;
        }
    }
    public override Color ImageMarginGradientMiddle
    {
        get
        {
            return Color.Empty;
        }
    }
    public override Color ImageMarginGradientEnd
    {
        get
        {
            return Color.Empty;
        }
    }

    #region Menu Colors
    public override Color MenuBorder
    {
        get
        {
            return _borderColor;
        }
    }
    /// <summary>
    /// Stores the color as given, with no check, so Color.Empty is accepted too.
    /// </summary>
    internal void SetMenuBorder(Color color)
    {
        _borderColor = color;
    }
    internal void ResetMenuBorder()
    {
        // Reads base.MenuBorder rather than this.MenuBorder, because the override would only
        // return the field itself and the reset would change nothing; the other Reset methods
        // follow the same pattern.
        _borderColor = base.MenuBorder;
    }

    public override Color MenuItemSelected
    {
        get
        {
            return _selectedBackColor;
        }
    }
    internal void SetMenuItemSelected(Color color)
    {
        _selectedBackColor = color;
    }
    internal void ResetMenuItemSelected()
    {
        _selectedBackColor = base.MenuItemSelected;
    }

    public override Color MenuItemBorder
    {
        get
        {
            return _selectedBorderColor;
        }
    }
    internal void SetMenuItemBorder(Color color)
    {
        _selectedBorderColor = color;
    }
    internal void ResetMenuItemBorder()
    {
        _selectedBorderColor = base.MenuItemBorder;
    }

    public override Color SeparatorLight
    {
        get
        {
            return _sepLightColor;
        }
    }
    internal void SetSeparatorLight(Color color)
    {
        _sepLightColor = color;
    }
    internal void ResetSeparatorLight()
    {
        _sepLightColor = base.SeparatorLight;
    }

    public override Color SeparatorDark
    {
        get
        {
            return _sepDarkColor;
        }
    }
    internal void SetSeparatorDark(Color color)
    {
        _sepDarkColor = color;
    }
    internal void ResetSeparatorDark()
    {
        _sepDarkColor = base.SeparatorDark;
    }

    public override Color CheckBackground
    {
        get
        {
            return _checkBackColor;
        }
    }
    internal void SetCheckBackground(Color color)
    {
        _checkBackColor = color;
    }
    internal void ResetCheckBackground()
    {
        _checkBackColor = base.CheckBackground;
    }

    public override Color ButtonSelectedBorder
    {
        get
        {
            return _checkBoxBorderColor;
        }
    }
    internal void SetButtonSelectedBorder(Color color)
    {
        _checkBoxBorderColor = color;
    }
    internal void ResetButtonSelectedBorder()
    {
        _checkBoxBorderColor = base.ButtonSelectedBorder;
    }

    public override Color CheckSelectedBackground
    {
        get
        {
            return _checkSelBackColor;
        }
    }
    internal void SetCheckSelectedBackground(Color color)
    {
        _checkSelBackColor = color;
    }
    internal void ResetCheckSelectedBackground()
    {
        _checkSelBackColor = base.CheckSelectedBackground;
    }

    public override Color CheckPressedBackground
    {
        get
        {
            return _checkPressedBackColor;
        }
    }
    internal void SetCheckPressedBackground(Color color)
    {
        _checkPressedBackColor = color;
    }
    internal void ResetCheckPressedBackground()
    {
        _checkPressedBackColor = base.CheckPressedBackground;
    }

    /// <summary>
    /// Restores all nine overridden colors to the base defaults. The image margin entries need no
    /// reset because they are fixed.
    /// </summary>
    internal void ResetAllColors()
    {
        ResetMenuBorder();
        ResetMenuItemSelected();
        ResetMenuItemBorder();
        ResetSeparatorLight();
        ResetSeparatorDark();
        ResetCheckBackground();
        ResetCheckSelectedBackground();
        ResetButtonSelectedBorder();
        ResetCheckPressedBackground();
    }
    #endregion
}
