/*
 * Parses and validates one license, from either a text stream or an activation call, and holds the
 * result. ReadLicense checks a TYPE:APP header against the host. ReadL2 then verifies the signed
 * license line with ParseLicenseLine, matches its product code to the host, derives a code from
 * the vendor key and passes the remaining lines to ValidateCodes. ValidateCodes keeps the lines
 * meant for this client with FilterCodes, decrypts them and reads a signed month from each with
 * DecodeExpiry. Activate reuses ParseLicenseLine and DecodeExpiry on a token it is given. Both
 * paths finish by rebuilding State with the decoded month and setting Period.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal class LicenseInfo
{
    /// <summary>
    /// The divisor 100 splits each code number into a check-digit remainder and a year*100+month
    /// quotient.
    /// </summary>
    private const int HashModulus = 100;
    private string format;
    private Guid bundleId;
    private string productCode;
    private Version productVersion;
    private string ownerName;
    private string ownerEmail;
    private LicenseFlags state;
    private Guid installId;
    private IconSize licenseType;
    private string productName;
    private int period;
    private string sourcePath;
    private string token;

    public string Format
    {
        get { return this.format; }
        set { this.format = value; }
    }

    public Guid BundleId
    {
        get { return this.bundleId; }
        set { this.bundleId = value; }
    }

    public string ProductCode
    {
        get { return this.productCode; }
        set { this.productCode = value; }
    }

    public Version ProductVersion
    {
        get { return this.productVersion; }
        set { this.productVersion = value; }
    }

    public string OwnerName
    {
        get { return this.ownerName; }
        set { this.ownerName = value; }
    }

    public string OwnerEmail
    {
        get { return this.ownerEmail; }
        set { this.ownerEmail = value; }
    }

    public LicenseFlags State
    {
        get { return this.state; }
        set { this.state = value; }
    }

    public Guid InstallId
    {
        get { return this.installId; }
        set { this.installId = value; }
    }

    public IconSize LicenseType
    {
        get { return this.licenseType; }
        set { this.licenseType = value; }
    }

    public string ProductName
    {
        get { return this.productName; }
        set { this.productName = value; }
    }

    public int Period
    {
        get { return this.period; }
        set { this.period = value; }
    }

    public string SourcePath
    {
        get { return this.sourcePath; }
        set { this.sourcePath = value; }
    }

    public string Token
    {
        get { return this.token; }
        set { this.token = value; }
    }

    /// <summary>
    /// Reads a whole stream in order: header line, signed license line, then code lines. Types
    /// other than L2 give PrintError. An exception thrown while reading an L2 body, such as a bad
    /// GUID or number in the payload, becomes RenderError.
    /// </summary>
    internal static ErrorCode ReadLicense(StreamReader reader, string host, string vendor, int mask, ClientInfo client, out LicenseInfo license)
    {
        license = (LicenseInfo) null;
        string licenseType;
        ErrorCode result = LicenseInfo.ReadHeader(reader, host, out licenseType);
        if (result != ErrorCode.None)
            return result;
        try
        {
            if (licenseType == "L2")
                return LicenseInfo.ReadL2(reader, host, vendor, mask, client, out license);
            return ErrorCode.PrintError;
        }
        catch
        {
            return ErrorCode.RenderError;
        }
    }

    private static ErrorCode ReadHeader(StreamReader reader, string host, out string licenseType)
    {
        licenseType = "";
        // The header must be TYPE:APP with exactly one colon and a non-empty APP. The type is
        // upper-cased before ReadLicense compares it with L2.
        string[] strArray = reader.ReadLine()?.Split(new char[1] { ':' });
        if (strArray == null || strArray.Length != 2)
            return ErrorCode.PrintError;
        licenseType = strArray[0];
        string app = strArray[1];
        if (string.IsNullOrEmpty(app))
            return ErrorCode.PrintError;
        licenseType = licenseType.ToUpperInvariant();
        // Host and APP are both normalized in place and then compared ordinally, so case matters
        // here. A mismatch gives ExportError.
        LicenseKey.TryNormalizeKey(ref host, true, true, "");
        LicenseKey.TryNormalizeKey(ref app, true, true, "");
        if (string.CompareOrdinal(host, app) != 0)
            return ErrorCode.ExportError;
        return ErrorCode.None;
    }

    private static ErrorCode ReadL2(StreamReader reader, string host, string vendor, int mask, ClientInfo client, out LicenseInfo license)
    {
        string encodedLicense = reader.ReadLine();
        if (string.IsNullOrEmpty(encodedLicense))
        {
            license = (LicenseInfo) null;
            return ErrorCode.PrintError;
        }
        ErrorCode licenseL2 = LicenseInfo.ParseLicenseLine(encodedLicense, out license);
        if (licenseL2 != ErrorCode.None || license == null)
            return licenseL2;
        // The product code inside the signed payload must match the host after normalization,
        // ignoring case. Otherwise the license is refused with ExportError.
        if (!LicenseInfo.KeysMatch(license.ProductCode, host))
            return ErrorCode.ExportError;
        // The vendor key must start with the license's ProductName. On success vendor is replaced
        // by the bare 16-character code; otherwise the result is ImportError.
        if (!LicenseInfo.TryExtractCode(license.ProductName, ref vendor))
            return ErrorCode.ImportError;
        try
        {
            // A negative mask leaves the extracted code as it is. Any other value masks the code
            // with CodeHelper.ScrambleKey before it is used as the decryption key.
            if (mask >= 0)
                vendor = CodeHelper.ScrambleKey(vendor, mask);
        }
        catch
        {
            return ErrorCode.ImportError;
        }
        // ReadLines is lazy, so the remaining lines are read only as FilterCodes consumes them.
        licenseL2 = LicenseInfo.ValidateCodes(LicenseInfo.ReadLines(reader), vendor, license, client);
        return licenseL2 != ErrorCode.None ? licenseL2 : ErrorCode.None;
    }

    private static IEnumerable<string> ReadLines(StreamReader reader)
    {
        string str;
        while ((str = reader.ReadLine()) != null)
            yield return str;
    }

    private static bool KeysMatch(string left, string right)
    {
        // Failing to normalize either key counts as a mismatch.
        if (!LicenseKey.TryNormalizeKey(ref left, true, true, "") || !LicenseKey.TryNormalizeKey(ref right, true, true, ""))
            return false;
        return string.Compare(left, right, StringComparison.OrdinalIgnoreCase) == 0;
    }

    private static bool TryExtractCode(string header, ref string key)
    {
        key = CodeHelper.ExtractCode(header, key);
        return !string.IsNullOrEmpty(key);
    }

    private static ErrorCode ParseLicenseLine(string encodedLicense, out LicenseInfo license)
    {
        license = (LicenseInfo) null;
        if (string.IsNullOrEmpty(encodedLicense))
            return ErrorCode.PrintError;
        // The line must split on ':' or ';' into exactly three parts. The first part is not read,
        // the second is the base32 payload and the third is its base32 signature. The signature is
        // checked before any field is parsed, and a failure gives IoError.
        string[] strArray = encodedLicense.Split(new char[2]
        {
            ':',
            ';'
        });
        if (strArray.Length != 3)
            return ErrorCode.PrintError;
        byte[] data = Base32Encoder.FromBase32(strArray[1]);
        byte[] signature = Base32Encoder.FromBase32(strArray[2]);
        if (!LicenseCrypto.VerifyEcdsaSignature(data, signature))
            return ErrorCode.IoError;
        string[] strArray1 = Encoding.UTF8.GetString(data).Split(new char[1]
        {
            ','
        });
        // The UTF-8 payload holds nine comma-separated fields: install GUID, product name, product
        // code, bundle GUID, license type number, enabled flag, packed version, owner name and
        // owner email.
        if (strArray1.Length != 9)
            return ErrorCode.PrintError;
        Guid installGuid = Guid.ParseExact(strArray1[0], "N");
        string str1 = strArray1[1];
        string str2 = strArray1[2];
        Guid bundleGuid = Guid.ParseExact(strArray1[3], "N");
        IconSize type = (IconSize) int.Parse(strArray1[4], NumberStyles.Integer, (IFormatProvider) CultureInfo.InvariantCulture);
        // Only T, in either case, enables the license; any other text leaves it disabled.
        bool flag = string.Compare("T", strArray1[5], StringComparison.OrdinalIgnoreCase) == 0;
        Version version = (Version) null;
        // U means no version. Otherwise the decimal number packs major, minor, build and revision
        // as 16-bit fields from the high end, so top fields of 2025 and 2 give 2025.2.0.0.
        if (string.Compare("U", strArray1[6], StringComparison.OrdinalIgnoreCase) != 0)
        {
            ulong int64 = ulong.Parse(strArray1[6], NumberStyles.Integer, (IFormatProvider) CultureInfo.InvariantCulture);
            version = new Version((int) (int64 >> 48 & (ulong) ushort.MaxValue), (int) (int64 >> 32 & (ulong) ushort.MaxValue), (int) (int64 >> 16 & (ulong) ushort.MaxValue), (int) (int64 & (ulong) ushort.MaxValue));
        }
        string header1 = LicenseInfo.DecodeField(strArray1[7]);
        string header2 = LicenseInfo.DecodeField(strArray1[8]);
        // State starts with only the enabled flag and a date of the current UTC time.
        // ValidateCodes or Activate replace that date once a code decodes.
        license = new LicenseInfo()
        {
            SourcePath = encodedLicense,
            Format = "L2",
            InstallId = installGuid,
            ProductName = str1,
            ProductCode = str2,
            BundleId = bundleGuid,
            LicenseType = type,
            ProductVersion = version,
            OwnerName = header1,
            OwnerEmail = header2,
            State = new LicenseFlags(flag, false, false, false, new DateTimeOffset?(DateTimeOffset.UtcNow), new int?())
        };
        return ErrorCode.None;
    }

    private static string DecodeField(string s)
    {
        return LicenseCrypto.Base64UrlDecodeText(s);
    }

    private static ErrorCode ValidateCodes(IEnumerable<string> expirationCodes, string key, LicenseInfo license, ClientInfo client)
    {
        IconSize type = license.LicenseType;
        int num1 = LicenseInfo.HashModulus;
        // The check digit comes from the client hash and the license type. Only code lines whose
        // number leaves that remainder modulo 100 are kept.
        int num2 = ClientHashing.ComputeCheckDigit(ClientHashing.ComputeClientHash(client), type);
        List<string> codes = LicenseInfo.FilterCodes(expirationCodes, num1, num2);
        if (codes.Count == 0)
            return ErrorCode.ResourceError;
        // Kept codes are tried from the last line backwards, so a later line takes precedence over
        // an earlier one. A code that fails to decrypt or decode is skipped silently.
        for (int index = codes.Count - 1; index >= 0; --index)
        {
            string str1 = codes[index];
            string encodedPrefix = string.Empty;
            DateTimeOffset? decodedDateTime;
            decodedDateTime = new DateTimeOffset?();
            try
            {
                // The decryption uses the product code, the vendor code prepared in ReadL2 and the
                // install GUID, together with 1000 and SHA-256 as passed to
                // LicenseCrypto.DecryptAesString.
                encodedPrefix = LicenseCrypto.DecryptAesString(Base32Encoder.FromBase32(str1), license.ProductCode, key, license.InstallId, 1000, HashAlgorithmName.SHA256);
                decodedDateTime = LicenseInfo.DecodeExpiry(encodedPrefix, license.InstallId, num1, num2);
            }
            catch
            {
            }
            if (decodedDateTime.HasValue)
            {
                // Year 9999 marks a license with no expiry, so the date becomes null. Period
                // stores the check digit, and Token stores the decrypted text.
                if (decodedDateTime.Value.Year == 9999)
                    decodedDateTime = new DateTimeOffset?();
                LicenseFlags licenseStatus = license.State;
                license.Period = num2;
                license.State = new LicenseFlags(licenseStatus.IsEnabled, licenseStatus.AllowOffline, licenseStatus.AllowTransfer, licenseStatus.AllowUpgrade, decodedDateTime, licenseStatus.MaxUsers);
                license.Token = encodedPrefix;
                return ErrorCode.None;
            }
        }
        // This is reached when lines were kept but none decoded for this install and client.
        return ErrorCode.ImportError;
    }

    private static DateTimeOffset? DecodeExpiry(string encodedPrefix, Guid guid, int versonNumber, int machineHash)
    {
        try
        {
            byte[] bytes = LicenseCrypto.Base64UrlDecode(encodedPrefix);
            if (bytes.Length <= 20)
                return new DateTimeOffset?();
            // The decoded bytes must number more than 20. Bytes 0 to 15 hold the install GUID and
            // bytes 16 to 19 an Int32 read by BitConverter. The remaining bytes are a signature
            // over those first 20.
            if (!LicenseCrypto.VerifyEcdsaSignature(LicenseInfo.Slice(bytes, 0, 20), LicenseInfo.Slice(bytes, 20, bytes.Length - 20)))
                return new DateTimeOffset?();
            int int32 = BitConverter.ToInt32(bytes, 16);
            // The GUID must match, and the number must leave machineHash as its remainder. For
            // example, 99991242 with machineHash 42 and divisor 100 leaves 999912, which is read
            // as year 9999 and month 12, and callers turn that into no expiry.
            if (new Guid(LicenseInfo.Slice(bytes, 0, 16)) != guid || int32 % versonNumber != machineHash)
                return new DateTimeOffset?();
            int num1 = int32 / versonNumber;
            int year = num1 / 100;
            int num2 = num1 % 100;
            // The result is midnight on the first day of the decoded month. An invalid month makes
            // ToDateTime throw, and the catch turns that into null.
            return new DateTimeOffset?((DateTimeOffset) CultureInfo.InvariantCulture.Calendar.ToDateTime(year, num2, 1, 0, 0, 0, 0));
        }
        catch
        {
            return new DateTimeOffset?();
        }
    }

    private static byte[] Slice(byte[] data, int start, int count)
    {
        // Count is clamped to the bytes left after start, so the copy never runs past the end.
        if (start + count > data.Length)
            count = data.Length - start;
        byte[] destinationArray = new byte[count];
        Array.Copy((Array) data, start, (Array) destinationArray, 0, count);
        return destinationArray;
    }

    private static List<string> FilterCodes(IEnumerable<string> codes, int versionNumber, int machineHash)
    {
        // The current local year and month are combined as year*100+month so they can be compared
        // with each line's quotient.
        DateTime now = DateTime.Now;
        int year = CultureInfo.InvariantCulture.Calendar.GetYear(now);
        int currentYearMonthNumber = year * 100 + CultureInfo.InvariantCulture.Calendar.GetMonth(now);
        List<string> stringList = new List<string>();
        foreach (string code in codes)
        {
            // A null, malformed, non-numeric or future-dated line ends the scan, and lines after
            // it are never read. Lines for other check digits are skipped, but the scan goes on.
            if (code == null)
                break;
            string[] strArray = code.Split(new char[1] { ':' });
            if (strArray.Length != 2)
                break;
            int result;
            if (!int.TryParse(strArray[0], out result))
                break;
            // A line's number divided by the divisor gives its year*100+month. If that month is
            // after the current one, the scan stops.
            if (result / versionNumber > currentYearMonthNumber)
                break;
            if (result % versionNumber == machineHash)
                stringList.Add(strArray[1]);
        }
        return stringList;
    }

    /// <summary>
    /// Validates a license line together with a token supplied by the caller instead of encrypted
    /// codes from a stream. There is no decryption, the check digit comes from deviceId and extra,
    /// and Token is not set. A token that does not decode gives ReadError, and malformed payload
    /// fields throw because nothing here catches them.
    /// </summary>
    internal static ErrorCode Activate(string format, string encodedLicense, string token, Guid deviceId, string extra, out LicenseInfo license)
    {
        if (string.Compare(format, "L2", StringComparison.OrdinalIgnoreCase) != 0)
        {
            license = (LicenseInfo) null;
            return ErrorCode.PrintError;
        }
        ErrorCode result = LicenseInfo.ParseLicenseLine(encodedLicense, out license);
        if (result != ErrorCode.None || license == null)
            return result;
        IconSize type = license.LicenseType;
        int num1 = LicenseInfo.HashModulus;
        int num2 = ClientHashing.ComputeCheckDigit(ClientHashing.ComputeChecksum(deviceId, extra), type);
        DateTimeOffset? decodedDateTime = LicenseInfo.DecodeExpiry(token, license.InstallId, num1, num2);
        if (decodedDateTime.HasValue)
        {
            if (decodedDateTime.Value.Year == 9999)
                decodedDateTime = new DateTimeOffset?();
            LicenseFlags licenseStatus = license.State;
            license.Period = num2;
            license.State = new LicenseFlags(licenseStatus.IsEnabled, licenseStatus.AllowOffline, licenseStatus.AllowTransfer, licenseStatus.AllowUpgrade, decodedDateTime, licenseStatus.MaxUsers);
            return ErrorCode.None;
        }
        return ErrorCode.ReadError;
    }

    public LicenseInfo()
    {
    }
}
