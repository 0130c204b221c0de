/*
 * Shows a caption in a topmost popup window that does not take focus when it appears and lets
 * mouse input pass through it. CreateParams gives the window its popup, border, topmost and
 * no-activate styles. ShowWithoutActivate and HideWindow toggle visibility through
 * Win32.ShowWindow by handle. Both the host and its nested label answer hit-testing as
 * transparent, so clicks reach whatever lies beneath.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using Win32 = C1.Util.Win.Win32;

internal class HiddenLabelHost : Control
{
  private const int WS_POPUP = unchecked((int)0x80000000);
  private const int WS_BORDER = 0x00800000;
  private const int WS_EX_TOPMOST = 0x00000008;
  private const int WS_EX_NOACTIVATE = 0x08000000;
  private const int SW_HIDE = 0;
  private const int SW_SHOWNOACTIVATE = 4;
  private const int WM_NCHITTEST = 0x0084;

  Label caption;

  internal HiddenLabelHost()
  {
    caption = new TransparentLabel();
    Controls.Add(caption);
  }

  internal Label HiddenLabel { get { return caption; } }

  protected override CreateParams CreateParams
  {
    get
    {
      var ret = base.CreateParams;
      if (!this.DesignMode)
      {
        // Outside design mode the styles are replaced, not combined, so none of the base control's
        // default styles survive.
        ret.Style = WS_POPUP | WS_BORDER;
        ret.ExStyle = WS_EX_TOPMOST | WS_EX_NOACTIVATE;
       }
      return ret;
    }
  }

  internal void ShowWithoutActivate()
  {
    Win32.ShowWindow(this.Handle, SW_SHOWNOACTIVATE);
  }

  internal void HideWindow()
  {
    Win32.ShowWindow(this.Handle, SW_HIDE);
  }

  [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
  protected override void WndProc(ref Message m)
  {
    if (m.Msg == WM_NCHITTEST)
    {
      // Returning -1 (HTTRANSPARENT) for WM_NCHITTEST sends mouse messages to the window
      // underneath. The nested label does the same so the whole popup ignores the mouse.
      m.Result = (IntPtr)(-1);
      return;
    }
    base.WndProc(ref m);
  }

  internal class TransparentLabel : Label
  {
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_NCHITTEST)
      {
        m.Result = (IntPtr)(-1);
        return;
      }
      base.WndProc(ref m);
    }
  }
}
