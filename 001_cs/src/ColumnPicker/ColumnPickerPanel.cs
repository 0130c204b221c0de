/*
 * Root picker panel; when dirty it lays out the optional search panel first, then fits the scroll
 * area into the remaining height.
 */
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Util;

namespace C1.Win.FlexGrid.ColumnPicker
{
  internal class ColumnPickerPanel : ColumnPanel
  {
    internal ScrollBarPanel scrollBar;
    internal SearchPanel searchPanel;
    internal Size viewSize;
    internal int borderWidth;
    public override void Layout(Graphics graphics)
    {
      if (IsDirty)
      {
        if (searchPanel != null)
              searchPanel.Layout(graphics);
        // View height 214, border 1 and search height 30 give 214 - 2 - 30 = 182.
        scrollBar.Height = viewSize.Height - borderWidth * 2 -
            (searchPanel != null ? searchPanel.Height : 0);
      }
      base.Layout(graphics);
    }
  }
}
