/*
 * Defines a grid scroll bar annotation that records its row and annotation type, and sets its
 * drawing order from that type: 2 for selection marks, 1 for error rows.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Themes.Shared;
using C1.Win.FlexGrid;
using System.Timers;
namespace C1.Win.FlexGrid
{
	public class GridScrollBarAnnotation : ScrollBarAnnotation
	{
		public ScrollBarAnnotationType ScrollBarAnnotationType { get; }
		public int Row { get; internal set; }
		public GridScrollBarAnnotation(int row, ScrollBarAnnotationType scrollBarAnnotationType, string text, double position, Color? color = null, HorizontalAlignment alignment = HorizontalAlignment.Center, int width = 100, int height = 2) : base(text, position, color, alignment, width, height)
		{
			this.Row = row;
			this.ScrollBarAnnotationType = scrollBarAnnotationType;
			switch (ScrollBarAnnotationType)
			{
				case ScrollBarAnnotationType.Selection:
					DrawingOrder = 2;
					break;
				case ScrollBarAnnotationType.ErrorRow:
					DrawingOrder = 1;
					break;
				// Any other annotation type keeps the drawing order the base class gave it.
				default:
					break;
			}
		}
	}
}
