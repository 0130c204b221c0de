/// <summary>
/// Extension predicates over ViewFlags, each built only from HasFlag tests. The single-flag methods
/// test one flag. The "Only" methods need one flag set and two others clear. The "Or" methods
/// accept either of two flags.
/// </summary>
internal static class FlagExtensions
{
    public static bool IsFlagH(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Tooltip);
    }

    public static bool IsFlagB(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Header);
    }

    public static bool IsFlagD(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Border);
    }

    public static bool IsFlagF(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Selection);
    }

    /// <summary>
    /// True when Focus is set and neither Header nor Tooltip is. For example, Focus|Border gives
    /// true and Focus|Header gives false. Flags other than these three do not affect the result.
    /// </summary>
    public static bool IsGOnlyFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Focus) &&
               !flags.HasFlag(ViewFlags.Header) &&
               !flags.HasFlag(ViewFlags.Tooltip);
    }

    public static bool IsCOnlyFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Footer) &&
               !flags.HasFlag(ViewFlags.Header) &&
               !flags.HasFlag(ViewFlags.Border);
    }

    public static bool IsIOnlyFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Scrollbars) &&
               !flags.HasFlag(ViewFlags.Selection) &&
               !flags.HasFlag(ViewFlags.Tooltip);
    }

    public static bool IsEOnlyFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Gridlines) &&
               !flags.HasFlag(ViewFlags.Selection) &&
               !flags.HasFlag(ViewFlags.Border);
    }

    /// <summary>
    /// True when at least one of the two flags is set, including when both are set.
    /// </summary>
    public static bool IsGOrIFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Focus) || flags.HasFlag(ViewFlags.Scrollbars);
    }

    public static bool IsGOrCFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Focus) || flags.HasFlag(ViewFlags.Footer);
    }

    public static bool IsCOrEFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Footer) || flags.HasFlag(ViewFlags.Gridlines);
    }

    public static bool IsIOrEFlag(this ViewFlags flags)
    {
        return flags.HasFlag(ViewFlags.Scrollbars) || flags.HasFlag(ViewFlags.Gridlines);
    }
}
