/*
 * Finds the DPI of the monitor showing a control as the mean of its horizontal and vertical
 * values, falling back to GDI device caps of the control's screen when the per-monitor call
 * throws.
 */
using System;
using System.Windows.Forms;

using C1.Util.Win;

static class DpiHelper2
{
	private const int LOGPIXELSX = 88;
	private const int LOGPIXELSY = 90;

	internal static int GetControlDpi(this Control thisControl)
	{
		if (thisControl == null)
		{
			return 96;
		}

		int nHorzDPI = 0;
		int nVertDPI = 0;
		int n_return = 0;
		try
		{
			Win32.GetDpiForMonitor(Win32.MonitorFromWindow(thisControl.Handle, Win32.MONITOR_DEFAULTTONEAREST), Win32.MONITOR_DPI_TYPE.MDT_DEFAULT, ref nHorzDPI, ref nVertDPI);
		}
		catch (Exception)
		{
			//  For versions prior to Windows 8.1 UI DPI settings.
			Screen target_screen = Screen.FromControl(thisControl);
			IntPtr hICDC = Win32.CreateIC("DISPLAY", target_screen.DeviceName, IntPtr.Zero, IntPtr.Zero);
			nHorzDPI = Win32.GetDeviceCaps(hICDC, LOGPIXELSX);
			nVertDPI = Win32.GetDeviceCaps(hICDC, LOGPIXELSY);
			Win32.DeleteDC(hICDC);
		}
		finally
		{
			// Runs after either path; integer division truncates, so 96 and 120 give 108.
			n_return = (nHorzDPI + nVertDPI) / 2;
		}

		return n_return;
	}
}
