/*
 * Holds a decoded license record with freely settable properties and rebuilds it from a
 * comma-separated string in which every field is Base64 without padding. Text fields decode as
 * UTF-8, numeric fields are hex text inside that encoding, and GUID fields are the raw 16 bytes. A
 * failure anywhere in decoding gives null rather than a partly filled record.
 */
using System;
using System.Globalization;

internal class License2
{
    public int SchemaVersion
    {
        get
        {
            return schemaVersion;
        }
        set
        {
            schemaVersion = value;
        }
    }

    public DateTimeOffset IssuedAt
    {
        get
        {
            return issuedAt;
        }
        set
        {
            issuedAt = value;
        }
    }

    public Guid ProductId
    {
        get
        {
            return productId;
        }
        set
        {
            productId = value;
        }
    }

    public Version AppVersion
    {
        get
        {
            return appVersion;
        }
        set
        {
            appVersion = value;
        }
    }

    public string CustomerName
    {
        get
        {
            return customerName;
        }
        set
        {
            customerName = value;
        }
    }

    public string Edition
    {
        get
        {
            return edition;
        }
        set
        {
            edition = value;
        }
    }

    public Guid DeviceId
    {
        get
        {
            return deviceId;
        }
        set
        {
            deviceId = value;
        }
    }

    public Guid SubjectId
    {
        get
        {
            return subjectId;
        }
        set
        {
            subjectId = value;
        }
    }

    public DateTimeOffset ExpiresAt
    {
        get
        {
            return expiresAt;
        }
        set
        {
            expiresAt = value;
        }
    }

    public LicenseFlags Flags
    {
        get
        {
            return flags;
        }
        set
        {
            flags = value;
        }
    }

    public string Notes
    {
        get
        {
            return notes;
        }
        set
        {
            notes = value;
        }
    }

    public string Extra
    {
        get
        {
            return extra;
        }
        set
        {
            extra = value;
        }
    }

    /// <summary>
    /// Maps fields by position: schema version, issue time, product, application version, customer,
    /// device, edition, subject, expiry, flags, notes and extra. Numbers are decoded in two steps,
    /// so "QQ" decodes to the text "A" and then parses as hex 10. Times are Unix seconds, and the
    /// version uses the ulong packing read by LicenseCrypto.UlongToVersion. Fields after the
    /// twelfth are ignored, and any decode or parse exception, including one from
    /// LicenseFlags.Parse, returns null.
    /// </summary>
    public static License2 Deserialize(string serialized)
    {
        if (string.IsNullOrEmpty(serialized))
        {
            return null;
        }
        var splitted = serialized.Split(',');
        if (splitted.Length < 11)
        {
            return null;
        }

        try
        {
            return new License2()
            {
                SchemaVersion = int.Parse(License2.DecodeField(splitted[0]), NumberStyles.HexNumber, CultureInfo.InvariantCulture),
                IssuedAt = DateTimeOffset.FromUnixTimeSeconds(long.Parse(License2.DecodeField(splitted[1]), NumberStyles.HexNumber, CultureInfo.InvariantCulture)),
                ProductId = License2.DecodeGuid(splitted[2]),
                AppVersion = LicenseCrypto.UlongToVersion(ulong.Parse(License2.DecodeField(splitted[3]), NumberStyles.HexNumber, CultureInfo.InvariantCulture)),
                CustomerName = License2.DecodeField(splitted[4]),
                DeviceId = License2.DecodeGuid(splitted[5]),
                Edition = License2.DecodeField(splitted[6]),
                SubjectId = License2.DecodeGuid(splitted[7]),
                ExpiresAt = DateTimeOffset.FromUnixTimeSeconds(long.Parse(License2.DecodeField(splitted[8]), NumberStyles.HexNumber, CultureInfo.InvariantCulture)),
                Flags = LicenseFlags.Parse(License2.DecodeField(splitted[9])),
                Notes = License2.DecodeField(splitted[10]),
                Extra = License2.DecodeField(splitted[11])
            };
        }
        catch
        {
            return null;
        }
    }

    private static string DecodeField(string value)
    {
        return LicenseCrypto.Base64UrlDecodeText(value);
    }

    /// <summary>
    /// The Guid constructor throws unless the decoded array holds exactly 16 bytes, and Deserialize
    /// turns that exception into a null result.
    /// </summary>
    private static Guid DecodeGuid(string value)
    {
        return new Guid(LicenseCrypto.Base64UrlDecode(value));
    }

    private int schemaVersion;
    private DateTimeOffset issuedAt;
    private Guid productId;
    private Version appVersion;
    private string customerName;
    private string edition;
    private Guid deviceId;
    private Guid subjectId;
    private DateTimeOffset expiresAt;
    private LicenseFlags flags;
    private string notes;
    private string extra;
}
