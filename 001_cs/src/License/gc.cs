/*
 * Holds one client's identity, fixed at construction because every setter is private, and
 * serializes it into a comma-separated request string for the license code.
 */
using System;
using System.Runtime.CompilerServices;

internal class ClientInfo
{
    public string MachineName
    {
        get
        {
            return machineName;
        }
        private set
        {
            machineName = value;
        }
    }

    public Guid DeviceId
    {
        get
        {
            return deviceId;
        }
        private set
        {
            deviceId = value;
        }
    }

    public string CpuSignature
    {
        get
        {
            return cpuSignature;
        }
        private set
        {
            cpuSignature = value;
        }
    }

    public string BoardSignature
    {
        get
        {
            return boardSignature;
        }
        private set
        {
            boardSignature = value;
        }
    }

    public string OsName
    {
        get
        {
            return osName;
        }
        private set
        {
            osName = value;
        }
    }

    public string ExtraInfo
    {
        get
        {
            return extraInfo;
        }
        private set
        {
            extraInfo = value;
        }
    }

    public ClientInfo(string machineName, Guid deviceId, string cpuSignature, string boardSignature, string osName, string extraInfo = "")
    {
        this.MachineName = machineName;
        this.DeviceId = deviceId;
        this.CpuSignature = cpuSignature;
        this.BoardSignature = boardSignature;
        this.OsName = osName;
        this.ExtraInfo = extraInfo;
    }

    /// <summary>
    /// Writes six fields in a fixed order: machine name, device GUID bytes, CPU signature, board
    /// signature, OS name and extra info. The two signatures are reduced to the first 8 Base32
    /// characters of their SHA-256. Text fields are Base64-encoded, and that alphabet contains no
    /// comma, so the separators stay unambiguous. Null or empty text becomes an empty field, while
    /// a null signature makes Sha256Digest throw. The OS name "Microsoft Windows NT 10.0" is sent
    /// as "Win 10.0".
    /// </summary>
    public string ToRequestString()
    {
        string serialNumber = this.OsName;
        if (serialNumber != null)
        {
            serialNumber = serialNumber.Replace("Microsoft Windows NT", "Win");
        }
        return FormattableString.Invariant($"{LicenseCrypto.Base64UrlEncodeText(this.MachineName)},{LicenseCrypto.Base64UrlEncode(this.DeviceId.ToByteArray())},{LicenseCrypto.Sha256Digest(this.CpuSignature, 8)},{LicenseCrypto.Sha256Digest(this.BoardSignature, 8)},{LicenseCrypto.Base64UrlEncodeText(serialNumber)},{LicenseCrypto.Base64UrlEncodeText(this.ExtraInfo)}");
    }

    private string machineName;
    private Guid deviceId;
    private string cpuSignature;
    private string boardSignature;
    private string osName;
    private string extraInfo;
}
