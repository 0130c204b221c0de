using System.Drawing;

namespace C1.Win.Sparkline
{
    internal class SparklineTheme
    {
        private static readonly Color DefaultSeriesColor = Color.FromArgb(0x24, 0x40, 0x62);
        private static readonly Color DefaultMarkerColor = Color.FromArgb(0xD0, 0x00, 0x00);

        public Color AxisColor { get; set; } = Color.Black;

        public Color FirstMarkerColor { get; set; } = DefaultMarkerColor;

        public Color HighMarkerColor { get; set; } = DefaultMarkerColor;

        public Color LastMarkerColor { get; set; } = DefaultMarkerColor;

        public double LineWeight { get; set; } = 1d;

        public Color LowMarkerColor { get; set; } = DefaultMarkerColor;

        public Color MarkersColor { get; set; } = DefaultSeriesColor;

        public Color NegativeColor { get; set; } = Color.FromArgb(0xD0, 0x00, 0x00);

        public Color SeriesColor { get; set; } = DefaultSeriesColor;

        public int BarDistance { get; set; } = 2;

        internal Color p_a { get => AxisColor; set => AxisColor = value; }
        internal Color p_b { get => FirstMarkerColor; set => FirstMarkerColor = value; }
        internal Color p_c { get => HighMarkerColor; set => HighMarkerColor = value; }
        internal Color p_d { get => LastMarkerColor; set => LastMarkerColor = value; }
        internal double p_e { get => LineWeight; set => LineWeight = value; }
        internal Color p_f { get => LowMarkerColor; set => LowMarkerColor = value; }
        internal Color p_g { get => MarkersColor; set => MarkersColor = value; }
        internal Color p_h { get => NegativeColor; set => NegativeColor = value; }
        internal Color p_i { get => SeriesColor; set => SeriesColor = value; }
        internal int p_j { get => BarDistance; set => BarDistance = value; }
        internal bool m_a() => AxisColor != Color.Black;
        internal void m_b() => AxisColor = Color.Black;
        internal bool m_c() => FirstMarkerColor != DefaultMarkerColor;
        internal void m_d() => FirstMarkerColor = DefaultMarkerColor;
        internal bool m_e() => HighMarkerColor != DefaultMarkerColor;
        internal void m_f() => HighMarkerColor = DefaultMarkerColor;
        internal bool m_g() => LastMarkerColor != DefaultMarkerColor;
        internal void m_h() => LastMarkerColor = DefaultMarkerColor;
        internal bool m_i() => LineWeight != 1d;
        internal void m_j() => LineWeight = 1d;
        internal bool m_k() => LowMarkerColor != DefaultMarkerColor;
        internal void m_l() => LowMarkerColor = DefaultMarkerColor;
        internal bool m_m() => MarkersColor != DefaultSeriesColor;
        internal void m_n() => MarkersColor = DefaultSeriesColor;
        internal bool m_o() => NegativeColor != Color.FromArgb(0xD0, 0x00, 0x00);
        internal void m_p() => NegativeColor = Color.FromArgb(0xD0, 0x00, 0x00);
        internal bool m_q() => SeriesColor != DefaultSeriesColor;
        internal void m_r() => SeriesColor = DefaultSeriesColor;
        internal bool m_s() => BarDistance != 2;
        internal void m_t() => BarDistance = 2;
    }
}
