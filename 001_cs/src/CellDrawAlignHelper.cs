/*
 * Converts between FlexGrid text alignments and two indexes: horizontal (0 general, 1 left, 2
 * center, 3 right) and vertical (0 top, 1 center, 2 bottom). The index getters split a style's
 * alignment apart, and GetTextAlignment rebuilds it, so each of the twelve tabled alignments
 * survives a round trip.
 */
using C1.Win.FlexGrid;

internal class CellAlignmentHelper
{
	/// <summary>
	/// Indexed [vertical, horizontal] and filled on the first GetTextAlignment call.
	/// </summary>
	private static TextAlignEnum[,] _alignHelper;

	internal static TextAlignEnum GetTextAlignment(int horizontal, int vertical)
	{
		if (_alignHelper == null)
		{
			_alignHelper = new TextAlignEnum[3, 4];
			_alignHelper[0, 0] = TextAlignEnum.GeneralTop;
			_alignHelper[0, 1] = TextAlignEnum.LeftTop;
			_alignHelper[0, 2] = TextAlignEnum.CenterTop;
			_alignHelper[0, 3] = TextAlignEnum.RightTop;
			_alignHelper[1, 0] = TextAlignEnum.GeneralCenter;
			_alignHelper[1, 1] = TextAlignEnum.LeftCenter;
			_alignHelper[1, 2] = TextAlignEnum.CenterCenter;
			_alignHelper[1, 3] = TextAlignEnum.RightCenter;
			_alignHelper[2, 0] = TextAlignEnum.GeneralBottom;
			_alignHelper[2, 1] = TextAlignEnum.LeftBottom;
			_alignHelper[2, 2] = TextAlignEnum.CenterBottom;
			_alignHelper[2, 3] = TextAlignEnum.RightBottom;
		}
		// Horizontal 3, vertical 2 gives RightBottom; indexes outside the 3-by-4 table throw
		// IndexOutOfRangeException.
		return _alignHelper[vertical, horizontal];
	}

	internal static int GetHorizontalAlignIndex(C1.Win.FlexGrid.CellStyle style)
	{
		switch (style.TextAlign)
		{
		case TextAlignEnum.LeftTop:
		case TextAlignEnum.LeftCenter:
		case TextAlignEnum.LeftBottom:
			return 1;
		case TextAlignEnum.CenterTop:
		case TextAlignEnum.CenterCenter:
		case TextAlignEnum.CenterBottom:
			return 2;
		case TextAlignEnum.RightTop:
		case TextAlignEnum.RightCenter:
		case TextAlignEnum.RightBottom:
			return 3;
		// General alignments and any unlisted value give 0.
		default:
			return 0;
		}
	}

	internal static int GetVerticalAlignIndex(C1.Win.FlexGrid.CellStyle style)
	{
		switch (style.TextAlign)
		{
		case TextAlignEnum.LeftCenter:
		case TextAlignEnum.CenterCenter:
		case TextAlignEnum.RightCenter:
		case TextAlignEnum.GeneralCenter:
			return 1;
		case TextAlignEnum.LeftBottom:
		case TextAlignEnum.CenterBottom:
		case TextAlignEnum.RightBottom:
		case TextAlignEnum.GeneralBottom:
			return 2;
		// Top alignments and any unlisted value give 0.
		default:
			return 0;
		}
	}
}
