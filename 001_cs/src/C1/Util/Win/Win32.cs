using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
    internal static class Win32
    {
        public const int WM_CHAR = 0x0102;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const uint SWP_NOSIZE = 0x0001;
        public const int MONITOR_DEFAULTTONEAREST = 2;

        private const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_FRAMECHANGED = 0x0020;
        private const uint RDW_INVALIDATE = 0x0001;
        private const uint RDW_FRAME = 0x0400;
        private const int SIF_RANGE = 0x1;
        private const int SIF_PAGE = 0x2;
        private const int SIF_POS = 0x4;
        private const int SIF_TRACKPOS = 0x10;
        private const int SIF_ALL = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS;

        private static readonly bool _native = Environment.OSVersion.Platform == PlatformID.Win32NT;
        private static readonly Dictionary<long, ScrollInfo> _scrollInfos = new Dictionary<long, ScrollInfo>();
        private static readonly MethodInfo _wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        public delegate bool EnumWindowProc(IntPtr hwnd, IntPtr lparam);

        public enum MONITOR_DPI_TYPE
        {
            MDT_EFFECTIVE_DPI = 0,
            MDT_ANGULAR_DPI = 1,
            MDT_RAW_DPI = 2,
            MDT_DEFAULT = MDT_EFFECTIVE_DPI
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public int Width
            {
                get { return right - left; }
            }

            public int Height
            {
                get { return bottom - top; }
            }

            public void Offset(int dx, int dy)
            {
                left += dx;
                right += dx;
                top += dy;
                bottom += dy;
            }

            public static explicit operator RECT(Rectangle r)
            {
                return new RECT { left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom };
            }

            public static explicit operator Rectangle(RECT r)
            {
                return Rectangle.FromLTRB(r.left, r.top, r.right, r.bottom);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SCROLLINFO
        {
            public int cbSize;
            public int fMask;
            public int nMin;
            public int nMax;
            public int nPage;
            public int nPos;
            public int nTrackPos;
        }

        private class ScrollInfo
        {
            public int Max;
            public int Page;
            public int Pos;
        }

        #region Scroll bars

        public static int GetScrollRange(IntPtr hWnd, uint sbCode)
        {
            if (_native)
            {
                SCROLLINFO si = GetInfo(hWnd, sbCode, SIF_RANGE | SIF_PAGE);
                return Math.Max(0, si.nMax - Math.Max(0, si.nPage - 1));
            }
            ScrollInfo info = GetManagedInfo(hWnd, sbCode);
            return Math.Max(0, info.Max - Math.Max(0, info.Page - 1));
        }

        public static bool GetScrollVisible(IntPtr hWnd, uint sbCode)
        {
            int style = GetWindowLong(hWnd, WinConst.GWL_STYLE);
            if (_native)
            {
                return (style & (sbCode == WinConst.SB_VERT ? WinConst.WS_VSCROLL : WinConst.WS_HSCROLL)) != 0;
            }
            ScrollInfo info = GetManagedInfo(hWnd, sbCode);
            return info.Page > 0 && info.Max >= info.Page;
        }

        public static int GetScrollPos(IntPtr hWnd, uint sbCode)
        {
            if (_native)
            {
                return GetInfo(hWnd, sbCode, SIF_POS).nPos;
            }
            return GetManagedInfo(hWnd, sbCode).Pos;
        }

        public static int GetTrackPos(IntPtr hWnd, uint sbCode)
        {
            if (_native)
            {
                return GetInfo(hWnd, sbCode, SIF_TRACKPOS).nTrackPos;
            }
            return GetManagedInfo(hWnd, sbCode).Pos;
        }

        public static int SetScrollPos(IntPtr hWnd, uint sbCode, int pos)
        {
            if (_native)
            {
                return NativeSetScrollPos(hWnd, (int)sbCode, pos, true);
            }
            ScrollInfo info = GetManagedInfo(hWnd, sbCode);
            int prev = info.Pos;
            info.Pos = Math.Max(0, Math.Min(pos, GetScrollRange(hWnd, sbCode)));
            return prev;
        }

        public static int UpdateScrollSize(IntPtr hWnd, uint sbCode, int max, int page, bool bigScroll)
        {
            if (_native)
            {
                SCROLLINFO si = new SCROLLINFO();
                si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
                si.fMask = SIF_RANGE | SIF_PAGE | (bigScroll ? 0x8 : 0);
                si.nMin = 0;
                si.nMax = max;
                si.nPage = page;
                return SetScrollInfo(hWnd, (int)sbCode, ref si, true);
            }
            ScrollInfo info = GetManagedInfo(hWnd, sbCode);
            info.Max = max;
            info.Page = page;
            info.Pos = Math.Max(0, Math.Min(info.Pos, GetScrollRange(hWnd, sbCode)));
            return info.Pos;
        }

        public static bool ScrollWindow(IntPtr hWnd, ref RECT rect, int dx, int dy)
        {
            if (_native)
            {
                return NativeScrollWindow(hWnd, dx, dy, ref rect, ref rect);
            }
            Control c = Control.FromHandle(hWnd);
            if (c != null)
            {
                c.Invalidate((Rectangle)rect);
            }
            return true;
        }

        private static SCROLLINFO GetInfo(IntPtr hWnd, uint sbCode, int mask)
        {
            SCROLLINFO si = new SCROLLINFO();
            si.cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
            si.fMask = mask;
            GetScrollInfo(hWnd, (int)sbCode, ref si);
            return si;
        }

        private static ScrollInfo GetManagedInfo(IntPtr hWnd, uint sbCode)
        {
            long key = ((long)hWnd << 1) | (sbCode & 1);
            ScrollInfo info;
            if (!_scrollInfos.TryGetValue(key, out info))
            {
                info = new ScrollInfo();
                _scrollInfos[key] = info;
            }
            return info;
        }

        #endregion

        #region Windows and messages

        public static void FrameChanged(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
            {
                return;
            }
            if (_native)
            {
                SetWindowPos(hWnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
                return;
            }
            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            MethodInfo recalc = xplat?.GetMethod("RequestNCRecalc", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (recalc != null)
            {
                recalc.Invoke(null, new object[] { hWnd });
            }
            Control.FromHandle(hWnd)?.Invalidate();
        }

        public static void RedrawWindowNonClientArea(IntPtr hWnd)
        {
            if (_native)
            {
                RedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, RDW_FRAME | RDW_INVALIDATE);
                return;
            }
            FrameChanged(hWnd);
        }

        public static int GetWindowLong(IntPtr hWnd, int index)
        {
            return _native ? NativeGetWindowLong(hWnd, index) : 0;
        }

        public static int SetWindowLong(IntPtr hWnd, int index, IntPtr value)
        {
            if (_native)
            {
                return NativeSetWindowLong(hWnd, index, value);
            }
            if (index == WinConst.GWL_HWNDPARENT)
            {
                Form form = Control.FromHandle(hWnd) as Form;
                Form owner = Control.FromHandle(value) as Form;
                if (form != null && owner != null && form != owner)
                {
                    form.Owner = owner;
                }
            }
            return 0;
        }

        public static bool ShowWindow(IntPtr hWnd, int cmdShow)
        {
            if (_native)
            {
                return NativeShowWindow(hWnd, cmdShow);
            }
            Control c = Control.FromHandle(hWnd);
            if (c == null)
            {
                return false;
            }
            bool wasVisible = c.Visible;
            c.Visible = cmdShow != 0;
            return wasVisible;
        }

        public static bool GetWindowRect(IntPtr hWnd, ref RECT rect)
        {
            if (_native)
            {
                return NativeGetWindowRect(hWnd, ref rect);
            }
            Control c = Control.FromHandle(hWnd);
            if (c == null)
            {
                return false;
            }
            Rectangle r = c.Parent != null ? c.Parent.RectangleToScreen(c.Bounds) : c.Bounds;
            rect = (RECT)r;
            return true;
        }

        public static bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int cx, int cy, uint flags)
        {
            if (_native)
            {
                return NativeSetWindowPos(hWnd, insertAfter, x, y, cx, cy, flags);
            }
            Control c = Control.FromHandle(hWnd);
            if (c == null)
            {
                return false;
            }
            if ((flags & SWP_NOMOVE) == 0)
            {
                c.Location = new Point(x, y);
            }
            if ((flags & SWP_NOSIZE) == 0)
            {
                c.Size = new Size(cx, cy);
            }
            return true;
        }

        public static int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (_native)
            {
                return (int)NativeSendMessage(hWnd, msg, wParam, lParam);
            }
            return (int)Dispatch(Control.FromHandle(hWnd), msg, wParam, lParam);
        }

        public static int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref RECT rect)
        {
            if (_native)
            {
                return (int)NativeSendMessage(hWnd, msg, wParam, ref rect);
            }
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RECT)));
            try
            {
                Marshal.StructureToPtr(rect, p, false);
                int result = (int)Dispatch(Control.FromHandle(hWnd), msg, wParam, p);
                rect = (RECT)Marshal.PtrToStructure(p, typeof(RECT));
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, Point pt)
        {
            IntPtr lParam = IntPtrFromPoint(pt);
            if (_native)
            {
                return NativePostMessage(hWnd, msg, (IntPtr)wParam, lParam);
            }
            return Post(Control.FromHandle(hWnd), msg, (IntPtr)wParam, lParam);
        }

        public static bool PostMessageW(Control target, int msg, char ch)
        {
            if (_native)
            {
                return NativePostMessage(target.Handle, msg, (IntPtr)ch, IntPtr.Zero);
            }
            return Post(target, msg, (IntPtr)ch, IntPtr.Zero);
        }

        public static bool EnumChildWindows(Control parent, EnumWindowProc callback, IntPtr lParam)
        {
            if (_native)
            {
                return NativeEnumChildWindows(parent.Handle, callback, lParam);
            }
            return EnumManaged(parent, callback, lParam);
        }

        private static bool EnumManaged(Control parent, EnumWindowProc callback, IntPtr lParam)
        {
            foreach (Control child in parent.Controls)
            {
                if (!callback(child.Handle, lParam) || !EnumManaged(child, callback, lParam))
                {
                    return false;
                }
            }
            return true;
        }

        private static IntPtr Dispatch(Control target, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (target == null)
            {
                return IntPtr.Zero;
            }
            object[] args = { Message.Create(target.Handle, msg, wParam, lParam) };
            _wndProc.Invoke(target, args);
            return ((Message)args[0]).Result;
        }

        private static bool Post(Control target, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (target == null || !target.IsHandleCreated)
            {
                return false;
            }
            target.BeginInvoke((MethodInvoker)(() => Dispatch(target, msg, wParam, lParam)));
            return true;
        }

        public static int GET_X_LPARAM(IntPtr lParam)
        {
            return (short)((long)lParam & 0xFFFF);
        }

        public static int GET_Y_LPARAM(IntPtr lParam)
        {
            return (short)(((long)lParam >> 16) & 0xFFFF);
        }

        public static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
        {
            return (short)(((long)wParam >> 16) & 0xFFFF);
        }

        public static IntPtr IntPtrFromPoint(Point pt)
        {
            return (IntPtr)((pt.Y << 16) | (pt.X & 0xFFFF));
        }

        #endregion

        #region Keyboard

        public static short GetKeyState(int virtualKey)
        {
            if (_native)
            {
                return NativeGetKeyState(virtualKey);
            }
            Keys key = (Keys)virtualKey;
            Keys modifiers = Control.ModifierKeys;
            bool down = (key == Keys.ShiftKey && (modifiers & Keys.Shift) != 0)
                || (key == Keys.ControlKey && (modifiers & Keys.Control) != 0)
                || (key == Keys.Menu && (modifiers & Keys.Alt) != 0);
            return down ? unchecked((short)0x8000) : (short)0;
        }

        public static bool GetCapsLock()
        {
            try
            {
                return Control.IsKeyLocked(Keys.CapsLock);
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }

        public static void SendKeyAsInput(char ch)
        {
            string text = "+^%~(){}[]".IndexOf(ch) >= 0 ? "{" + ch + "}" : ch.ToString();
            SendKeys.Send(text);
        }

        #endregion

        #region Drawing and DPI

        public static IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags)
        {
            return _native ? NativeGetDCEx(hWnd, hrgnClip, flags) : IntPtr.Zero;
        }

        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            return _native ? NativeGetWindowDC(hWnd) : IntPtr.Zero;
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hdc)
        {
            return _native ? NativeReleaseDC(hWnd, hdc) : 0;
        }

        public static void DrawBorder3D(Graphics g, Rectangle r, Border3DStyle style)
        {
            ControlPaint.DrawBorder3D(g, r, style);
        }

        public static Rectangle GetDPIDependentRectangle(Rectangle rect, Control control)
        {
            return rect;
        }

        public static IntPtr MonitorFromWindow(IntPtr hWnd, int flags)
        {
            return _native ? NativeMonitorFromWindow(hWnd, flags) : hWnd;
        }

        public static int GetDpiForMonitor(IntPtr monitor, MONITOR_DPI_TYPE type, ref int dpiX, ref int dpiY)
        {
            if (_native)
            {
                uint x, y;
                int hr = NativeGetDpiForMonitor(monitor, type, out x, out y);
                dpiX = (int)x;
                dpiY = (int)y;
                return hr;
            }
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = (int)g.DpiX;
                dpiY = (int)g.DpiY;
            }
            return 0;
        }

        public static IntPtr CreateIC(string driver, string device, IntPtr output, IntPtr initData)
        {
            return NativeCreateIC(driver, device, output, initData);
        }

        public static int GetDeviceCaps(IntPtr hdc, int index)
        {
            return NativeGetDeviceCaps(hdc, index);
        }

        public static bool DeleteDC(IntPtr hdc)
        {
            return NativeDeleteDC(hdc);
        }

        public static byte[] GetMetafileData(Image img)
        {
            Metafile mf = img as Metafile;
            if (_native && mf != null)
            {
                IntPtr hemf = mf.GetHenhmetafile();
                try
                {
                    uint size = GetEnhMetaFileBits(hemf, 0, null);
                    byte[] data = new byte[size];
                    GetEnhMetaFileBits(hemf, size, data);
                    return data;
                }
                finally
                {
                    DeleteEnhMetaFile(hemf);
                }
            }
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, img.RawFormat);
                return ms.ToArray();
            }
        }

        public static Metafile ReadMetafileFromMemory(byte[] data)
        {
            return new Metafile(new MemoryStream(data));
        }

        #endregion

        #region Native

        [DllImport("user32.dll", EntryPoint = "GetScrollInfo")]
        private static extern bool GetScrollInfo(IntPtr hWnd, int bar, ref SCROLLINFO si);

        [DllImport("user32.dll", EntryPoint = "SetScrollInfo")]
        private static extern int SetScrollInfo(IntPtr hWnd, int bar, ref SCROLLINFO si, bool redraw);

        [DllImport("user32.dll", EntryPoint = "SetScrollPos")]
        private static extern int NativeSetScrollPos(IntPtr hWnd, int bar, int pos, bool redraw);

        [DllImport("user32.dll", EntryPoint = "ScrollWindow")]
        private static extern bool NativeScrollWindow(IntPtr hWnd, int dx, int dy, ref RECT rect, ref RECT clip);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool NativeSetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        private static extern bool RedrawWindow(IntPtr hWnd, IntPtr rect, IntPtr rgn, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int NativeGetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int NativeSetWindowLong(IntPtr hWnd, int index, IntPtr value);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool NativeShowWindow(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool NativeGetWindowRect(IntPtr hWnd, ref RECT rect);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref RECT rect);

        [DllImport("user32.dll", EntryPoint = "PostMessageW")]
        private static extern bool NativePostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "EnumChildWindows")]
        private static extern bool NativeEnumChildWindows(IntPtr hWnd, EnumWindowProc callback, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        private static extern short NativeGetKeyState(int virtualKey);

        [DllImport("user32.dll", EntryPoint = "GetDCEx")]
        private static extern IntPtr NativeGetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        private static extern IntPtr NativeGetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int NativeReleaseDC(IntPtr hWnd, IntPtr hdc);

        [DllImport("user32.dll", EntryPoint = "MonitorFromWindow")]
        private static extern IntPtr NativeMonitorFromWindow(IntPtr hWnd, int flags);

        [DllImport("shcore.dll", EntryPoint = "GetDpiForMonitor")]
        private static extern int NativeGetDpiForMonitor(IntPtr monitor, MONITOR_DPI_TYPE type, out uint dpiX, out uint dpiY);

        [DllImport("gdi32.dll", EntryPoint = "CreateIC", CharSet = CharSet.Auto)]
        private static extern IntPtr NativeCreateIC(string driver, string device, IntPtr output, IntPtr initData);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int NativeGetDeviceCaps(IntPtr hdc, int index);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool NativeDeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern uint GetEnhMetaFileBits(IntPtr hemf, uint size, byte[] data);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);

        #endregion
    }
}
