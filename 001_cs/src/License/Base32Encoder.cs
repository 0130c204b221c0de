using System;
using System.Collections.Generic;
using System.Text;

internal static class Base32Encoder
{
    private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

    public static string ToBase32(byte[] data)
    {
        var sb = new StringBuilder((data.Length * 8 + 4) / 5);
        int buffer = 0;
        int bits = 0;
        foreach (byte b in data)
        {
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                sb.Append(Alphabet[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0)
        {
            sb.Append(Alphabet[(buffer << (5 - bits)) & 31]);
        }
        return sb.ToString();
    }

    public static byte[] FromBase32(string text)
    {
        var result = new List<byte>();
        int buffer = 0;
        int bits = 0;
        foreach (char ch in text.TrimEnd('='))
        {
            int value = Alphabet.IndexOf(char.ToUpperInvariant(ch));
            if (value < 0)
            {
                throw new FormatException();
            }
            buffer = (buffer << 5) | value;
            bits += 5;
            if (bits >= 8)
            {
                result.Add((byte)(buffer >> (bits - 8)));
                bits -= 8;
            }
        }
        return result.ToArray();
    }

    public static string EncodeText(string text)
    {
        return ToBase32(Encoding.UTF8.GetBytes(text ?? string.Empty));
    }
}
