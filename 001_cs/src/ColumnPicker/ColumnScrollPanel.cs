/*
 * Scroll panel that, when dirty and holding content, derives scroll steps from the bar's maximum
 * and fits the content width beside its second child.
 */
using C1.Framework;

namespace C1.Win.FlexGrid.ColumnPicker
{
  internal class ColumnScrollPanel : ScrollBarPanel
  {
    public override void Layout(System.Drawing.Graphics graphics)
    {
      if (IsDirty)
            if (ContentElement != null)
        {
          if (ContentElement.Height > 0)
          {
            // Steps are fractions of Maximum: 200 gives SmallChange 10 and LargeChange 20.
            ScrollBarVertical.SmallChange = ScrollBarVertical.Maximum / 20;
            ScrollBarVertical.LargeChange = ScrollBarVertical.Maximum / 10;
          }
          // The content width is the panel width minus the second child's width and the content's
          // horizontal padding.
          ContentElement.Width =
              Width - Children[1].Width -
              ContentElement.RenderStyle.Padding.Width;
        }
      base.Layout(graphics);
    }
  }
}
