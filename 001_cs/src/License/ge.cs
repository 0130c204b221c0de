/*
 * Decodes a three-part hex string into four permission bits, an optional expiry and an optional
 * user limit, and holds them in read-only fields.
 */
using System;
using System.Globalization;

internal partial class LicenseFlags
{
    public readonly bool IsEnabled;
    public readonly bool AllowOffline;
    public readonly bool AllowTransfer;
    public readonly bool AllowUpgrade;
    public readonly DateTimeOffset? ExpiresAt;
    public readonly int? MaxUsers;

    public LicenseFlags(bool isEnabled, bool allowOffline, bool allowTransfer, bool allowUpgrade, DateTimeOffset? expiresAt, int? maxUsers)
    {
        this.IsEnabled = isEnabled;
        this.AllowOffline = allowOffline;
        this.AllowTransfer = allowTransfer;
        this.AllowUpgrade = allowUpgrade;
        this.ExpiresAt = expiresAt;
        this.MaxUsers = maxUsers;
    }

    /// <summary>
    /// Expects exactly three comma-separated hex fields: a bit mask, the expiry as Unix seconds and
    /// a user count, where an empty second or third field gives null. For "0B,,5", the enabled,
    /// offline and upgrade bits are set, transfer is clear, there is no expiry and the user limit
    /// is 5. Bits above 0x08 are ignored. Null or empty input throws ArgumentNullException, and any
    /// parse or range failure inside the try is rethrown as a plain ArgumentException.
    /// </summary>
    public static LicenseFlags Parse(string parameters)
    {
        if (string.IsNullOrEmpty(parameters))
        {
            throw new ArgumentNullException();
        }
        var splitted = parameters.Split(',');
        if (splitted.Length != 3)
        {
            throw new ArgumentException();
        }
        try
        {
            int flags = int.Parse(splitted[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            long? expiresAtRaw = splitted[1].Length == 0 ? (long?)null : long.Parse(splitted[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            int? maxUsers = splitted[2].Length == 0 ? (int?)null : int.Parse(splitted[2], NumberStyles.HexNumber, CultureInfo.InvariantCulture);

            bool isEnabled = (flags & 0x01) > 0;
            bool allowOffline = (flags & 0x02) > 0;
            bool allowTransfer = (flags & 0x04) > 0;
            bool allowUpgrade = (flags & 0x08) > 0;

            DateTimeOffset? expiresAt = expiresAtRaw == null ? (DateTimeOffset?)null : DateTimeOffset.FromUnixTimeSeconds(expiresAtRaw.Value);
            return new LicenseFlags(isEnabled, allowOffline, allowTransfer, allowUpgrade, expiresAt, maxUsers);
        }
        catch
        {
            throw new ArgumentException();
        }
    }
}
