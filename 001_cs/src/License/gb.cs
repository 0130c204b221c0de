/*
 * Validates and reformats license serials that consist of an optional profile prefix followed by a
 * 19-character tail of digits or '*', and reads a key type from that tail. Normalization removes
 * hyphens first, so keys with or without separators are accepted, and the other helpers work from
 * its result.
 */
using System;

internal static class LicenseKey
{
    public static readonly char MaskChar = '*';
    public static readonly char SeparatorChar = '-';

    /// <summary>
    /// Example: "abc-1234-5678-9012-3456-789" becomes "abc1234567890123456789", which has length 22
    /// and the profile "abc". With addSeparators it becomes "ABC-1234-5678-9012-3456-789", and
    /// anonymize replaces the third and fourth groups with "****". With neither flag set, the
    /// profile keeps its case. When the method returns false, the ref argument is left unchanged.
    /// </summary>
    public static bool TryNormalizeKey(ref string serial, bool addSeparators = false, bool anonymize = false, string requiredPrefix = "")
    {
        string processed = serial.Replace("-", "");
        int length = processed.Length;
        if (length < 19)
        {
            return false;
        }
        if (!string.IsNullOrEmpty(requiredPrefix))
        {
            // A required prefix fixes the total length, so the profile must be exactly that
            // prefix, compared without regard to case.
            if (processed.Length != (19 + requiredPrefix.Length))
            {
                return false;
            }
            if (!processed.StartsWith(requiredPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
        }
        for (int i = length - 19; i < length; i++)
        {
            if ((!char.IsDigit(processed[i])) && (processed[i] != LicenseKey.MaskChar))
            {
                return false;
            }
        }
        if (anonymize || addSeparators)
        {
            string separator = addSeparators ? new string(LicenseKey.SeparatorChar, 1) : "";
            string profile = processed.Substring(0, length - 19).ToUpperInvariant();
            string first = processed.Substring(length - 19, 4);
            string second = processed.Substring(length - 15, 4);
            string third = anonymize ? new string(LicenseKey.MaskChar, 4) : processed.Substring(length - 11, 4);
            string fourth = anonymize ? new string(LicenseKey.MaskChar, 4) : processed.Substring(length - 7, 4);
            string lastPart = processed.Substring(length - 3);
            if (string.IsNullOrEmpty(profile))
            {
                processed = $"{first}{separator}{second}{separator}{third}{separator}{fourth}{separator}{lastPart}";
            }
            else
            {
                processed = $"{profile}{separator}{first}{separator}{second}{separator}{third}{separator}{fourth}{separator}{lastPart}";
            }
        }
        serial = processed;
        return true;
    }

    /// <summary>
    /// Reads the first character of the final three-character group, which sits at Length-3 whether
    /// or not separators are present, and turns its digit value into a SearchResult, so '5' gives
    /// 5.
    /// </summary>
    public static SearchResult GetKeyType(this string serial)
    {
        if (serial.Length < 19)
        {
            return SearchResult.Invalid;
        }

        return (SearchResult)(serial[serial.Length - 3] - '0');
    }

    /// <summary>
    /// Removes the 19-character tail after hyphens are dropped. If normalization fails, the
    /// original string is cut instead, and a string shorter than 19 characters makes Substring
    /// throw.
    /// </summary>
    public static string StripKeySuffix(string serial)
    {
        TryNormalizeKey(ref serial);
        return serial.Substring(0, serial.Length - 19);
    }
}
