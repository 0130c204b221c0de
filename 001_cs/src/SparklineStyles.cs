using System.Drawing;
using C1.Win.Sparkline.Localization;

namespace C1.Win.FlexGrid;

/// <summary>
/// Defines properties that specify the overall appearance of a sparkline.
/// </summary>
public class SparklineStyles
{
    /// <summary>
    /// Gets or sets the color of the axis.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.AxisColor", "Gets or sets the color of the axis.")]
    public Color AxisColor
    {
        // Every property reads and writes straight through to the theme. This wrapper keeps no
        // state of its own.
        get
        {
            return _sparklineTheme.p_a;
        }
        set
        {
            _sparklineTheme.p_a = value;
        }
    }

    /// <summary>
    /// The designer finds ShouldSerializeX and ResetX by name. It uses them to decide whether to
    /// persist AxisColor and to offer a reset. The theme decides what counts as non-default.
    /// </summary>
    protected bool ShouldSerializeAxisColor()
    {
        return _sparklineTheme.m_a();
    }

    protected void ResetAxisColor()
    {
        _sparklineTheme.m_b();
    }

    /// <summary>
    /// Gets or sets the color of the first data point.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.FirstMarkerColor", "Gets or sets the color of the first data point.")]
    public Color FirstMarkerColor
    {
        get
        {
            return _sparklineTheme.p_b;
        }
        set
        {
            _sparklineTheme.p_b = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern as AxisColor, for FirstMarkerColor.
    /// </summary>
    protected bool ShouldSerializeFirstMarkerColor()
    {
        return _sparklineTheme.m_c();
    }

    protected void ResetFirstMarkerColor()
    {
        _sparklineTheme.m_d();
    }

    /// <summary>
    /// Gets or sets the color of the highest data point.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.HighMarkerColor", "Gets or sets the color of the highest data point.")]
    public Color HighMarkerColor
    {
        get
        {
            return _sparklineTheme.p_c;
        }
        set
        {
            _sparklineTheme.p_c = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for HighMarkerColor.
    /// </summary>
    protected bool ShouldSerializeHighMarkerColor()
    {
        return _sparklineTheme.m_e();
    }

    protected void ResetHighMarkerColor()
    {
        _sparklineTheme.m_f();
    }

    /// <summary>
    /// Gets or sets the color of the last data point.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.LastMarkerColor", "Gets or sets the color of the last data point.")]
    public Color LastMarkerColor
    {
        get
        {
            return _sparklineTheme.p_d;
        }
        set
        {
            _sparklineTheme.p_d = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for LastMarkerColor.
    /// </summary>
    protected bool ShouldSerializeLastMarkerColor()
    {
        return _sparklineTheme.m_g();
    }

    protected void ResetLastMarkerColor()
    {
        _sparklineTheme.m_h();
    }

    /// <summary>
    /// Gets or sets a value that specifies the line weight.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.LineWeight", "Gets or sets a value that specifies the line weight.")]
    public double LineWeight
    {
        get
        {
            return _sparklineTheme.p_e;
        }
        set
        {
            _sparklineTheme.p_e = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for LineWeight.
    /// </summary>
    protected bool ShouldSerializeLineWeight()
    {
        return _sparklineTheme.m_i();
    }

    protected void ResetLineWeight()
    {
        _sparklineTheme.m_j();
    }

    /// <summary>
    /// Gets or sets the color of the lowest data point.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.LowMarkerColor", "Gets or sets the color of the lowest data point.")]
    public Color LowMarkerColor
    {
        get
        {
            return _sparklineTheme.p_f;
        }
        set
        {
            _sparklineTheme.p_f = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for LowMarkerColor.
    /// </summary>
    protected bool ShouldSerializeLowMarkerColor()
    {
        return _sparklineTheme.m_k();
    }

    protected void ResetLowMarkerColor()
    {
        _sparklineTheme.m_l();
    }

    /// <summary>
    /// Gets or sets a value that specifies the color of the data markers.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.MarkersColor", "Gets or sets a value that specifies the color of the data markers.")]
    public Color MarkersColor
    {
        get
        {
            return _sparklineTheme.p_g;
        }
        set
        {
            _sparklineTheme.p_g = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for MarkersColor.
    /// </summary>
    protected bool ShouldSerializeMarkersColor()
    {
        return _sparklineTheme.m_m();
    }

    protected void ResetMarkersColor()
    {
        _sparklineTheme.m_n();
    }

    /// <summary>
    /// Gets or sets a value that specifies the color of the negative data points.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.NegativeColor", "Gets or sets a value that specifies the color of the negative data points.")]
    public Color NegativeColor
    {
        get
        {
            return _sparklineTheme.p_h;
        }
        set
        {
            _sparklineTheme.p_h = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for NegativeColor.
    /// </summary>
    protected bool ShouldSerializeNegativeColor()
    {
        return _sparklineTheme.m_o();
    }

    protected void ResetNegativeColor()
    {
        _sparklineTheme.m_p();
    }

    /// <summary>
    /// Gets or sets a value that specifies the color sparkline.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.SeriesColor", "Gets or sets a value that specifies the color sparkline.")]
    public Color SeriesColor
    {
        get
        {
            return _sparklineTheme.p_i;
        }
        set
        {
            _sparklineTheme.p_i = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for SeriesColor.
    /// </summary>
    protected bool ShouldSerializeSeriesColor()
    {
        return _sparklineTheme.m_q();
    }

    protected void ResetSeriesColor()
    {
        _sparklineTheme.m_r();
    }

    /// <summary>
    /// Specifies the distance between two bars of a bar sparkline.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Styles.BarDistance", "Specifies the distance between two bars of a bar sparkline.")]
    public int BarDistance
    {
        get
        {
            return _sparklineTheme.p_j;
        }
        set
        {
            _sparklineTheme.p_j = value;
        }
    }

    /// <summary>
    /// Same designer serialize/reset pattern, for BarDistance.
    /// </summary>
    protected bool ShouldSerializeBarDistance()
    {
        return _sparklineTheme.m_s();
    }

    protected void ResetBarDistance()
    {
        _sparklineTheme.m_t();
    }

    private C1.Win.Sparkline.SparklineTheme _sparklineTheme;

    /// <summary>
    /// Every property works on the theme passed in here, so edits made through this object show up
    /// in that theme.
    /// </summary>
    internal SparklineStyles(C1.Win.Sparkline.SparklineTheme theme)
    {
        _sparklineTheme = theme;
    }
}
