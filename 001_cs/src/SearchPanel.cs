/*
 * Builds the picker's search row: a dock panel with a search icon and a hidden clear button docked
 * to the right, and the search text box filling the rest. Changes to the text switch which of the
 * two icons is shown, and the clear button empties the box. When the DPI changes, the margin and
 * border are rescaled.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

internal class SearchPanel : DockPanel
{
    private int borderWidth = 1;
    private int margin = 5;
    internal SearchTextBox SearchBox
    {
        get;
        private set;
    }
    private PathIconButton searchIcon;
    private PathIconButton clearButton;
    /// <summary>
    /// Must run before SearchBox or either icon is used, since all three are created here.
    /// </summary>
    internal void BuildLayout()
    {
        base.Style = new Style()
        {
            Margins = new Thickness(margin),
            Border = new Thickness(borderWidth)
        };
        this.searchIcon = new PathIconButton(C1IconTemplate.ColumnPickerSearchIcon, default(Size));
        base.AddChild(searchIcon, DockStyle.Right);
        this.clearButton = new PathIconButton(C1IconTemplate.ColumnPickerClearIcon, default(Size))
        {
            Visible = false
        };

        base.AddChild(clearButton, DockStyle.Right);
        this.clearButton.Click += new EventHandler(OnClearClick);
        SearchBox = new SearchTextBox()
        {
            Style = new Style()
            {
                WordWrap=false,            
            },
            AutoHeight = true,
            Focusable =true            
        };
        base.AddChild(SearchBox, DockStyle.Fill);
        SearchBox.TextChangedEvent += OnSearchTextChanged;        
    }

    private void OnClearClick(object sender, EventArgs e)
    {
        SearchBox.TextBox.Clear();
    }

    private void OnSearchTextChanged(object sender, EventArgs e)
    {
        // Whitespace-only text counts as empty, e.g. three spaces shows the search icon and hides
        // the clear button.
        if (SearchBox.Text.Trim().Length==0)
        {
            this.searchIcon.Visible = true;
            this.clearButton.Visible = false;
            return;
        }
        this.searchIcon.Visible = false;
        this.clearButton.Visible = true;
    }
    
    protected override void RescaleConstantsForDpi(int devDpiOld, int devDpiNew)
    {
        base.RescaleConstantsForDpi(devDpiOld, devDpiNew);
        // Rescaled each time from the unscaled margin and border fields, so repeated DPI changes
        // do not compound.
        base.Style.Margins = base.ScaleToDeviceDPI(margin);
        base.Style.Border = base.ScaleToDeviceDPI(borderWidth);
    }
}
