/*
 * Turns a user-entered key into a bare 16-character code and can mask that code bit by bit. Both
 * methods return an empty string when the length is wrong.
 */
#nullable disable
using System;
using System.Collections;

internal static class CodeHelper
{
    public const int CodeLength = 16;
    public static readonly char Separator = '-';

    public static string ExtractCode(string prefix, string key)
    {
        string oldValue = CodeHelper.Separator.ToString();
        key = key.Replace(oldValue, string.Empty);
        // Once dashes are removed, the key must be the prefix plus exactly 16 characters; for
        // example, prefix C1P needs a 19-character key. The prefix match ignores case, and the
        // code is returned upper-case.
        if (key.Length != CodeHelper.CodeLength + prefix.Length)
            return string.Empty;
        if (!key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            return string.Empty;
        return key.Substring(prefix.Length).ToUpperInvariant();
    }

    public static string ScrambleKey(string key, int mask)
    {
        if (key.Length != CodeHelper.CodeLength)
            return string.Empty;
        byte[] hex = Base32Encoder.FromBase32(key);
        if (hex.Length != 10)
            return string.Empty;
        BitArray bitArray1 = new BitArray(hex);
        BitArray bitArray2 = new BitArray(new int[1]{ mask });
        // Sixteen base32 characters decode to 10 bytes, or 80 bits. Only the low 20 mask bits are
        // used, repeating in a cycle. An even bit becomes NOT(bit XOR mask bit), and an odd bit
        // becomes bit XOR mask bit.
        for (int index = 0; index < 80; ++index)
            bitArray1[index] = index % 2 == 0 ? (bitArray1[index] ? bitArray2[index % 20] : !bitArray2[index % 20]) : (bitArray1[index] ? !bitArray2[index % 20] : bitArray2[index % 20]);
        byte[] bytes = new byte[10];
        bitArray1.CopyTo((Array) bytes, 0);
        return Base32Encoder.ToBase32(bytes);
    }
}
