/*
 * Draws the text of a selected item in the owning ThemedContextMenu's selected fore color; every
 * other color comes from the MenuColorTable passed to the base renderer.
 */
using System.Windows.Forms;

internal class SelectedTextRenderer : ToolStripProfessionalRenderer
{
    ThemedContextMenu _contextMenu;
    internal SelectedTextRenderer(ThemedContextMenu contextMenu, MenuColorTable table)
        : base(table)
    {
        _contextMenu = contextMenu;
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        if(e.Item.Selected)
            e.TextColor = _contextMenu.MenuItemSelectedForeColor;

        base.OnRenderItemText(e);
    }
}
