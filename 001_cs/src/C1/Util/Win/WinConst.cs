namespace C1.Util.Win
{
    internal static class WinConst
    {
        public const int GWL_HWNDPARENT = -8;
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;

        public const int WS_BORDER = 0x00800000;
        public const int WS_VSCROLL = 0x00200000;
        public const int WS_HSCROLL = 0x00100000;
        public const int WS_EX_CLIENTEDGE = 0x00000200;
        public const int WS_EX_STATICEDGE = 0x00020000;

        public const int SB_HORZ = 0;
        public const int SB_VERT = 1;

        public const uint SB_LINELEFT = 0;
        public const uint SB_LINERIGHT = 1;
        public const uint SB_PAGELEFT = 2;
        public const uint SB_PAGERIGHT = 3;
        public const uint SB_THUMBPOSITION = 4;
        public const uint SB_THUMBTRACK = 5;
        public const uint SB_LEFT = 6;
        public const uint SB_RIGHT = 7;
        public const uint SB_ENDSCROLL = 8;

        public const int WM_PAINT = 0x000F;
        public const int WM_NCCALCSIZE = 0x0083;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_NCPAINT = 0x0085;
        public const int WM_NCMOUSEMOVE = 0x00A0;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int WM_HSCROLL = 0x0114;
        public const int WM_VSCROLL = 0x0115;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_IME_STARTCOMPOSITION = 0x010D;
        public const int WM_NCMOUSEHOVER = 0x02A0;
        public const int WM_NCMOUSELEAVE = 0x02A2;
        public const int WM_THEMECHANGED = 0x031A;
    }
}
