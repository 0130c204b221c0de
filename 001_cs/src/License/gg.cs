/*
 * Turns a stored license string into a License2 after matching it to this device or to a fixed
 * product-wide identity. LoadLicense parses the ';'-separated envelope and checks the compounding
 * code and device prefix. DecodeLicense Base32-decodes the payload and signature and dispatches on
 * the format tag. Each format handler then verifies and decodes with LicenseCrypto or LicenseInfo.
 * Decoding failures come back as null because DecodeLicense catches every exception.
 */
using System;
using System.Runtime.CompilerServices;

internal static class LicenseVerifier
{
    /// <summary>
    /// Fallback identity: a license whose device prefix equals "7ae31a64", the first 8 hex digits
    /// of this GUID, is decoded with this GUID and the machine name "**" instead of the caller's
    /// values.
    /// </summary>
    public static readonly ClientInfo ProductClient = new ClientInfo("**", new Guid("7AE31A64-9A6B-4AA6-A0D4-D7C4E1DFF977"), "*", "*", "", "");

    /// <summary>
    /// Iteration count for A1 licenses, while A2 licenses use KdfIterations; a license only
    /// decrypts with the count it was encrypted with.
    /// </summary>
    private const int LegacyKdfIterations = 100;

    private const int KdfIterations = 1000;

    /// <summary>
    /// Must be assigned before any A1 license is read; without it DecodeA1 throws, and
    /// DecodeLicense turns that exception into null.
    /// </summary>
    public static Func<string, Guid> ProductGuidResolver = null;

    /// <summary>
    /// Four parts are read as compounding code, device prefix, payload and signature, with the
    /// format taken as A1; five parts put the format first. Any other part count leaves every field
    /// empty, so the code check or the prefix match fails and the method returns null.
    /// </summary>
    public static License2 LoadLicense(string serializedArray, Guid deviceId, string machineName, string expectedCompoundingCode = null)
    {
        if (string.IsNullOrEmpty(serializedArray))
        {
            return null;
        }
        string[] array = serializedArray.Split(';');
        string format = string.Empty;
        string compoundingCode = string.Empty;
        string devicePrefix = string.Empty;
        string payload = string.Empty;
        string signature = string.Empty;
        if (array.Length == 4)
        {
            format = "A1";
            compoundingCode = array[0];
            devicePrefix = array[1];
            payload = array[2];
            signature = array[3];
        }
        else if (array.Length == 5)
        {
            format = array[0];
            compoundingCode = array[1];
            devicePrefix = array[2];
            payload = array[3];
            signature = array[4];
        }
        // Without an expected code, the license's own code is accepted; otherwise the two codes
        // must match, ignoring case.
        if (string.IsNullOrEmpty(expectedCompoundingCode))
        {
            expectedCompoundingCode = compoundingCode;
        }
        else if (string.Compare(expectedCompoundingCode, compoundingCode, StringComparison.OrdinalIgnoreCase) != 0)
        {
            return null;
        }
        License2 result = null;
        // Only the first 8 hex digits of the "N" form are compared. Decoding then uses the full
        // GUID as the AES salt, so a prefix match alone does not decrypt a license.
        bool matchesDevice = string.Compare(deviceId.ToString("N").Substring(0, 8), devicePrefix, StringComparison.OrdinalIgnoreCase) == 0;
        bool matchesProduct = string.Compare(ProductClient.DeviceId.ToString("N").Substring(0, 8), devicePrefix, StringComparison.OrdinalIgnoreCase) == 0;
        if (matchesDevice)
        {
            result = DecodeLicense(payload, signature, format, deviceId, machineName, expectedCompoundingCode);
        }
        // The product identity is tried only when the device path produced nothing, so a
        // device-specific license takes precedence when both prefixes match.
        if (result == null && matchesProduct)
        {
            result = DecodeLicense(payload, signature, format, ProductClient.DeviceId, ProductClient.MachineName, expectedCompoundingCode);
        }
        return result;
    }

    /// <summary>
    /// An unknown format tag returns null, and any exception from Base32 decoding, verification,
    /// decryption or parsing is swallowed into null.
    /// </summary>
    private static License2 DecodeLicense(string encodedPayload, string encodedSignature, string signatureType, Guid deviceId, string machineName, string compoundingCode)
    {
        try
        {
            byte[] payloadBytes = Base32Encoder.FromBase32(encodedPayload);
            byte[] signatureBytes = Base32Encoder.FromBase32(encodedSignature);
            License2 result;
            switch (signatureType)
            {
                case "A1":
                    result = DecodeA1(payloadBytes, signatureBytes, deviceId, machineName, compoundingCode);
                    break;
                case "A2":
                    result = DecodeA2(payloadBytes, signatureBytes, deviceId, machineName, compoundingCode);
                    break;
                case "L2":
                    result = DecodeL2(payloadBytes, signatureBytes, deviceId, machineName, compoundingCode);
                    break;
                default:
                    result = null;
                    break;
            }
            return result;
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// The RSA signature covers the encrypted bytes, so nothing is decrypted unless it verifies.
    /// The IV password is the compounding code and the key password is the product GUID that
    /// ProductGuidResolver returns for that code, with the device GUID as salt and 100 iterations.
    /// </summary>
    private static License2 DecodeA1(byte[] encryptedBytes, byte[] signature, Guid deviceId, string machineName, string compoundingCode)
    {
        if (LicenseVerifier.ProductGuidResolver == null)
        {
            throw new InvalidOperationException();
        }
        Guid guid = LicenseVerifier.ProductGuidResolver(compoundingCode);
        if (LicenseCrypto.VerifyRsaSignature(encryptedBytes, signature))
        {
            string text = LicenseCrypto.DecryptAesString(encryptedBytes, compoundingCode, guid.ToString("N"), deviceId, LegacyKdfIterations, System.Security.Cryptography.HashAlgorithmName.SHA1);
            return License2.Deserialize(text);
        }
        return null;
    }

    /// <summary>
    /// Uses the same verify-then-decrypt order as A1, but the key password is the device GUID in
    /// "N" form, the device GUID also serves as salt, and 1000 iterations are run, so no resolver
    /// is needed.
    /// </summary>
    private static License2 DecodeA2(byte[] encryptedBytes, byte[] signature, Guid deviceId, string machineName, string compoundingCode)
    {
        if (LicenseCrypto.VerifyRsaSignature(encryptedBytes, signature))
        {
            string text = LicenseCrypto.DecryptAesString(encryptedBytes, compoundingCode, deviceId.ToString("N"), deviceId, KdfIterations, System.Security.Cryptography.HashAlgorithmName.SHA256);
            return License2.Deserialize(text);
        }
        return null;
    }

    /// <summary>
    /// Both decoded byte arrays are read back as UTF-8 text and passed unchanged to ConvertL2
    /// together with the device identity.
    /// </summary>
    private static License2 DecodeL2(byte[] decryptedBytes, byte[] signature, Guid deviceId, string machineName, string compoundingCode)
    {
        string json = System.Text.Encoding.UTF8.GetString(decryptedBytes);
        string serialized = System.Text.Encoding.UTF8.GetString(signature);
        License2 result = null;
        ConvertL2(json, serialized, deviceId, machineName, out result);
        return result;
    }

    /// <summary>
    /// A nonzero return from LicenseInfo.Activate or a null info yields null, as does any
    /// exception. On success, IssuedAt and ExpiresAt are both set to the current time and a missing
    /// product version becomes 0.0.0.0. The caller's device GUID and machine name fill DeviceId and
    /// Edition, and a null owner email becomes an empty string.
    /// </summary>
    private static void ConvertL2(string serializedPayload, string signature, Guid deviceId, string machineName, out License2 value)
    {
        try
        {
            LicenseInfo info;
            if (LicenseInfo.Activate("L2", serializedPayload, signature, deviceId, machineName, out info) != 0 || info == null)
            {
                value = null;
                return;
            }
            value = new License2()
            {
                SchemaVersion = 0,
                IssuedAt = DateTimeOffset.Now,
                ProductId = info.BundleId,
                AppVersion = info.ProductVersion ?? LicenseCrypto.UlongToVersion(0),
                CustomerName = info.ProductCode,
                DeviceId = deviceId,
                Edition = machineName,
                SubjectId = info.InstallId,
                ExpiresAt = DateTimeOffset.Now,
                Flags = info.State,
                Notes = info.OwnerName,
                Extra = info.OwnerEmail ?? ""
            };
        }
        catch
        {
            value = null;
        }
    }
}
