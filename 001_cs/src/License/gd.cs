/*
 * Reduces a client's device GUID and machine name to a small checksum, and derives a check digit
 * from a number.
 */
using System.Linq;
using System.Text;

internal static class ClientHashing
{
    public static int ComputeClientHash(this ClientInfo id)
    {
        return ComputeChecksum(id.DeviceId, id.MachineName);
    }

    /// <summary>
    /// Each byte shifts the value left and is XORed in, and any value of 997 or more is taken
    /// modulo 997. For example, 600 followed by byte 0 gives 1200, which becomes 203. The value
    /// stays below 997, so the final +2 gives a result from 2 to 998.
    /// </summary>
    public static int ComputeChecksum(System.Guid deviceId, string machineName)
    {
        int num = 0;
        foreach (byte value in deviceId.ToByteArray().Concat(Encoding.UTF8.GetBytes(machineName)))
        {
            num <<= 1;
            num ^= value;
            if (num >= 997)
            {
                num %= 997;
            }
        }
        num += 2;
        return num;
    }

    /// <summary>
    /// Numbers outside 1 to 999 give 0. Otherwise the result is the quotient plus the remainder,
    /// modulo the label's value; for 123 with 10 this is (12+3)%10 = 5.
    /// </summary>
    public static int ComputeCheckDigit(int number, IconSize label)
    {
        if ((number <= 0x0) || (number >= 1000))
        {
            return 0;
        }
        int num = (int)label;
        return ((number / num) + (number % num)) % num;
    }
}
