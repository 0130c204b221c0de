/*
 * A button holding one vector path icon, 16×16 unless a size is given. The icon is inset by a
 * uniform margin derived from its width, the margin is rescaled when DPI changes, and the icon's
 * style is disposed when the UI is finalized.
 */
using C1.Framework;
using System.Drawing;

internal class PathIconButton : ButtonElement
{
	private int _defaultMargin;
	private PathIconElement _iconElement;

	internal PathIconButton(string icon, Size iconSize = default(Size))
	{
		var size = iconSize == Size.Empty ? new Size(16, 16) : iconSize;
		var pathData = new C1PathIcon()
		{
			AllowSmoothing = true,
			Data = icon,
			Size = size
		};

		// The margin is 16 minus the width, or 1 when that is zero. For example, a 12-wide icon
		// gets 4 on every side.
		_defaultMargin = 16 - size.Width == 0 ? 1 : 16 - size.Width;

		_iconElement = new PathIconElement(pathData)
		{
			Style = new Style()
			{
				Margins = new Thickness(_defaultMargin)
			}
		};

		Children.Add(_iconElement);
	}

	protected override void RescaleConstantsForDpi(int oldDpi, int newDpi)
	{
		base.RescaleConstantsForDpi(oldDpi, newDpi);
		_iconElement.Style.Margins = (Thickness)ScaleToDeviceDPI(_defaultMargin);
	}

	protected override void FinalizeUI()
	{
		_iconElement.Style?.Dispose();

		base.FinalizeUI();
	}
}
