/*
 * Draws a hatched rectangle straight onto a control and erases the previous one by repainting its
 * area, so only one shows at a time. Clear passes an empty rectangle to Update.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#pragma warning disable 1591

//-------------------------------------------------------------------------------------

internal class FocusRectangleDrawer
{
	Rectangle _last;
	Control _ctl;
	/// <summary>
	/// Shared by every instance and created only once, by the first constructor.
	/// </summary>
	static Brush _brush;

	internal FocusRectangleDrawer(Control ctl)
	{
		_ctl = ctl;
		_last = Rectangle.Empty;

		if (_brush == null)
		{
			_brush = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);
		}
	}

	internal void Clear()
	{
		Update(Rectangle.Empty);
	}

	internal void Update(Rectangle rc)
	{
		if (!_last.Equals(rc))
		{
			// invalidate old one
			if (_last.Width > 0 && _last.Height > 0)
			{
				_ctl.Invalidate(_last);
				// Repaints now, so a later paint cannot erase the new rectangle.
				_ctl.Update();
			}

			// draw new one
			if (rc.Width > 0 && rc.Height > 0)
			{
				using (Graphics g = _ctl.CreateGraphics())
				{
					g.FillRectangle(_brush, rc);
				}
			}

			// remember it
			_last = rc;
		}
	}
}

//-------------------------------------------------------------------------------------
