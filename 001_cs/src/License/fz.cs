/*
 * Provides the cryptographic and encoding helpers the license code relies on: RSA and ECDSA
 * signature checks and chunked RSA encryption against built-in public keys, AES decryption with
 * keys from a nested PBKDF2 routine, SHA-256 digests rendered in Base32, Base64 without padding,
 * and packing of a Version into a ulong. The static KeySetName is read each time an RSA or ECDSA
 * object is created, so it selects the public key for every later operation in the process. Each
 * crypto helper builds its own object per call and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

internal static class LicenseCrypto
{
    /// <summary>
    /// Shared process-wide; each read of RsaPublicKey or EcdsaPublicKeyXml switches on the value
    /// current at that moment, so changing it affects every caller that creates a crypto object
    /// afterwards.
    /// </summary>
    public static string KeySetName
    {
        get
        {
            return keySetName;
        }
        set
        {
            keySetName = value;
        }
    }

    /// <summary>
    /// Builds a fresh RSAParameters on every access from the Base64 modulus chosen by KeySetName.
    /// Only the modulus and exponent are set, so the resulting RSA object can encrypt and verify
    /// signatures but cannot decrypt or sign.
    /// </summary>
    private static RSAParameters RsaPublicKey
    {
        get
        {
            string Modulus = "";
            switch (KeySetName)
            {
                case "UU":
                    Modulus = "uuoVwN/8j+dc5zrn1W/c/ywBQ72bqh7DsOE+wUGQdoZ8PRXmBmE7VWlkys19R7syVi+sgsR/0hK8junTu7HLPZNS3CD6z5L6ozWuWlxUIlUlQTJ+vt7YFwtChf7cEk2jUeVWbNzTyoiCdC27ehKYFayoGMWhMFaFXC4FpdYqZK1C4nPlZbRrTbFIaf8oBvs79NvlqLruz+5pQ6CGr2MG3ZLd/D6OU1gdCTKhw/0DSpd1OXa/Bze6KsGwYr1y8yT7fRM6gDhTIEYjhT3W8GTfyYYv1mNerWFjgR7VWjxR0HTbYc+QnNvmLm4EW+pBiw/AIkS4eRZUOBPJ7APwseqQLQ==";
                    break;
                case "1F":
                    Modulus = "1FiknBAPBiCx6/iWySjA/YVC565sZxLeKpnNy+mabeYdCOgN8aMh3F00FKV03XgO/vcnV7I74EFsDbkJ40+KYhNIBLGO5mCBk8nyBI/DVc2tfBzUXSwBMa7Jlh9evNM8aFRqIFOexSEybs5fNNhcftZI2bvAskRrOaUm/PVvlOVNUZc2DUdBYAW+MzNYjZoLLwnRCEFdzI2ISpqL0NCtlWAD7MaU7Q02IrGs32iravM4xRBRmaIqQtgh+JL3UnBbjIA93WfE+1j8xmoKcBFUsDacFS7oEOeuhq+isDfQrF8gMIgvthNb/CTABgWllfrL93jf0dNLLHO6Rp9HFgYEOQ==";
                    break;
                case "47":
                    Modulus = "47Fr66YXGB1jARfIR7SfKlbJr92AZwZ+7sKpI5eEDkGpEuY5Xxy30wgsOOCfNbgUbdQcukvKPLAsVGgl9iobQEWBG1haAFaAN5slVz3tLReocFvtOAd2ngQUSLFmmmD5PXGpO5V+DMlwBFfZE1AVyolasEg6dbrg3yASHGrLvxv43MpMf3K/hjxiAbk/V37g1SJD5RMe3N48W60CfjzJ7HeV2fXQz2pwscj4v2t4Mg6G9DpqQ8ScR+rzuVrzjK9lxs4yMzh7XA9oxbtXKOpjgxzuqPHg00/WtlIaVbcR+RpwliLOdB0bwcNz/Uzoq1EBQJVz06tETmIFSCMru6ekSQ==";
                    break;
            }
            return new RSAParameters()
            {
                Modulus = Convert.FromBase64String(Modulus),
                Exponent = Convert.FromBase64String("AQAB")
            };
        }
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of value with SHA-256 and passes the 32-byte digest through
    /// Base32Encoder. When truncationLength is given only that many leading characters are kept,
    /// and Substring throws ArgumentOutOfRangeException if it exceeds the encoded length. A null
    /// value makes GetBytes throw ArgumentNullException.
    /// </summary>
    public static string Sha256Digest(string value, int? truncationLength = null)
    {
        byte[] data = Encoding.UTF8.GetBytes(value);
        string result = Base32Encoder.ToBase32(SHA256.Create().ComputeHash(data));
        if (truncationLength != null)
        {
            result = result.Substring(0, truncationLength.Value);
        }
        return result;
    }

    /// <summary>
    /// Each call returns a new RSA instance loaded with the currently selected public key; the
    /// caller owns it and disposes it with using.
    /// </summary>
    private static RSA CreateRsa()
    {
        var result = RSA.Create();
        result.ImportParameters(RsaPublicKey);
        return result;
    }

    /// <summary>
    /// Splits the UTF-8 bytes of value into consecutive pieces of at most blockSize bytes and
    /// RSA-encrypts each one separately, because a single RSA operation only accepts a message
    /// shorter than the key. Each ciphertext is Base32-encoded and the pieces are joined with ';'
    /// in their original order. For 250 bytes and blockSize 100 the loop runs for chunkIndex 0, 1
    /// and 2 with sizes 100, 100 and 50. An empty value skips the loop and returns an empty string.
    /// </summary>
    public static string EncryptChunked(string value, int blockSize, RSAEncryptionPadding padding)
    {
        var encryptedChunks = new List<string>();
        using (var rsa = CreateRsa())
        {
            var dataToEncrypt = Encoding.UTF8.GetBytes(value).ToList();
            for (int chunkIndex = 0; chunkIndex * blockSize < dataToEncrypt.Count; chunkIndex++)
            {
                // Only the final chunk can be shorter, because the size is capped at the bytes
                // remaining after the current offset.
                int chunkSize = Math.Min(blockSize, dataToEncrypt.Count - (chunkIndex * blockSize));
                byte[] encryptedBytes = rsa.Encrypt(dataToEncrypt.GetRange(chunkIndex * blockSize, chunkSize).ToArray(), padding);
                encryptedChunks.Add(Base32Encoder.ToBase32(encryptedBytes));
            }
        }
        return string.Join(";", encryptedChunks);
    }

    /// <summary>
    /// Checks a PKCS#1 v1.5 signature over the SHA-256 of data against the current public key; a
    /// signature that does not match returns false rather than throwing.
    /// </summary>
    public static bool VerifyRsaSignature(byte[] data, byte[] signature)
    {
        using (RSA rsa = CreateRsa())
        {
            return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }
    }

    /// <summary>
    /// Both AES parameters come from the same salt, the 16 bytes of passwordModifier: the 16-byte
    /// IV is derived from password1 and the 32-byte key from password2, giving a 256-bit key. Two
    /// separate Pbkdf2Deriver instances are needed because each keeps its own read position, so
    /// both start at block 1. Any hash name other than SHA256 throws NotSupportedException before
    /// any derivation runs.
    /// </summary>
    private static Aes CreateAes(string password1, string password2, Guid passwordModifier, int kdfIterations, HashAlgorithmName kdfHashAlgorithm)
    {
        var aes = Aes.Create();
        var salt = passwordModifier.ToByteArray();
        if (kdfHashAlgorithm != HashAlgorithmName.SHA256)
        {
            throw new NotSupportedException();
        }

        var derivator1 = new LicenseCrypto.Pbkdf2Deriver(password1, salt, kdfIterations);
        aes.IV = derivator1.GetBytes(16);
        var derivator2 = new LicenseCrypto.Pbkdf2Deriver(password2, salt, kdfIterations);
        aes.Key = derivator2.GetBytes(32);

        return aes;
    }

    /// <summary>
    /// Decrypts through a CryptoStream and reads the whole plaintext as text, which the reader
    /// decodes as UTF-8 by default. Aes.Create defaults to CBC mode with PKCS7 padding, so a wrong
    /// password or salt usually shows up as a CryptographicException when the padding is checked at
    /// the end of the stream, not as a false result.
    /// </summary>
    public static string DecryptAesString(byte[] cipherText, string password1, string password2, Guid passwordModifier, int kdfIterations, HashAlgorithmName kdfHashAlgorithm)
    {
        using (var aes = CreateAes(password1, password2, passwordModifier, kdfIterations, kdfHashAlgorithm))
        using (var decryptor = aes.CreateDecryptor())
        using (var msDecrypt = new System.IO.MemoryStream(cipherText))
        using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
        using (var srDecrypt = new System.IO.StreamReader(csDecrypt))
        {
            return srDecrypt.ReadToEnd();
        }
    }

    public static ulong VersionToUlong(Version version)
    {
        if (version == null)
        {
            return 0;
        }
        long major = version.Major < 0 ? 0 : version.Major;
        ulong minor = (ulong)(version.Minor < 0 ? 0 : version.Minor);
        ulong build = (ulong)(version.Build < 0 ? 0 : version.Build);
        ulong revision = (ulong)(version.Revision < 0 ? 0 : version.Revision);

        return (ulong)(major & 0xffff) | ((minor & 0xffff) << 16) | ((build & 0xffff) << 32) | ((revision & 0xffff) << 48);
    }

    public static Version UlongToVersion(ulong value)
    {
        int major = (int)(value & 0xffff);
        int minor = (int)((value >> 16) & 0xffff);
        int build = (int)((value >> 32) & 0xffff);
        int revision = (int)((value >> 48) & 0xffff);
        return new Version(major, minor, build, revision);
    }

    /// <summary>
    /// Null and empty text both map to an empty string, so the encoded form cannot tell them apart;
    /// any other text is encoded from its UTF-8 bytes.
    /// </summary>
    public static string Base64UrlEncodeText(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        return Base64UrlEncode(Encoding.UTF8.GetBytes(value));
    }

    public static string Base64UrlDecodeText(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        byte[] data = Base64UrlDecode(value);
        return Encoding.UTF8.GetString(data);
    }

    /// <summary>
    /// Removes the trailing '=' padding that Convert.ToBase64String adds; the rest of the output is
    /// unchanged.
    /// </summary>
    public static string Base64UrlEncode(byte[] value)
    {
        return Convert.ToBase64String(value).TrimEnd(new[] { '=' });
    }

    /// <summary>
    /// Restores the stripped padding before decoding. A length of 6 leaves a remainder of 2, so
    /// padCount is 2 and the string grows to 8 characters. A remainder of 1 cannot result from
    /// stripped padding, and Convert.FromBase64String throws FormatException for it.
    /// </summary>
    public static byte[] Base64UrlDecode(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return new byte[0];
        }
        if ((value.Length % 4) != 0)
        {
            int padCount = 4 - (value.Length % 4);
            value += new string('=', padCount);
        }
        return Convert.FromBase64String(value);
    }

    /// <summary>
    /// Selects the XML form of an ECDSA public key by the same KeySetName as the RSA key. The two
    /// switches do not cover the same set of names.
    /// </summary>
    private static string EcdsaPublicKeyXml
    {
        get
        {
            string xml;
            switch (KeySetName)
            {
                case "PZ":
                    xml = "<ECDSAKeyValue xmlns=\"http://www.w3.org/2001/04/xmldsig-more#\">\r\n  <DomainParameters>\r\n    <NamedCurve URN=\"urn:oid:1.2.840.10045.3.1.7\" />\r\n  </DomainParameters>\r\n  <PublicKey>\r\n    <X Value=\"93187901251820863252050397910616760979184722404405201734482454007043922469807\" xsi:type=\"PrimeFieldElemType\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />\r\n    <Y Value=\"20937640441888500255193716764037564671089477794697685576992737147220498895487\" xsi:type=\"PrimeFieldElemType\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />\r\n  </PublicKey>\r\n</ECDSAKeyValue>";
                    break;
                case "UU":
                    xml = "<ECDSAKeyValue xmlns=\"http://www.w3.org/2001/04/xmldsig-more#\">\r\n  <DomainParameters>\r\n    <NamedCurve URN=\"urn:oid:1.2.840.10045.3.1.7\" />\r\n  </DomainParameters>\r\n  <PublicKey>\r\n    <X Value=\"68014218026077078735821623779504626110473233432293799510550117316944433631137\" xsi:type=\"PrimeFieldElemType\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />\r\n    <Y Value=\"11680506083217921135111733026667305972268063136053541256426017683083990545527\" xsi:type=\"PrimeFieldElemType\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />\r\n  </PublicKey>\r\n</ECDSAKeyValue>";
                    break;
                case "1F":
                    xml = "<ECDSAKeyValue xmlns=\"http://www.w3.org/2001/04/xmldsig-more#\">\r\n  <DomainParameters>\r\n    <NamedCurve URN=\"urn:oid:1.2.840.10045.3.1.7\" />\r\n  </DomainParameters>\r\n  <PublicKey>\r\n    <X Value=\"9522623242041703113168954607319793707606018403542359039131548683897317209979\" xsi:type=\"PrimeFieldElemType\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />\r\n    <Y Value=\"37403113930125596498592647056168380865304270251126437883353712115927968986295\" xsi:type=\"PrimeFieldElemType\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />\r\n  </PublicKey>\r\n</ECDSAKeyValue>";
                    break;
                case "47":
                    xml = "notImplement";
                    break;
                default:
                    xml = "";
                    break;
            }
            return xml;
        }
    }

    /// <summary>
    /// Each call creates a new ECDsa loaded from the key text selected for the current KeySetName;
    /// the caller disposes it.
    /// </summary>
    private static ECDsa CreateEcdsa()
    {
        var result = ECDsa.Create();
        result.FromXmlString(EcdsaPublicKeyXml);
        return result;
    }

    /// <summary>
    /// Verifies a signature over the SHA-256 of data with the selected ECDSA key; like the RSA
    /// check, it reports a mismatch as false.
    /// </summary>
    internal static bool VerifyEcdsaSignature(byte[] data, byte[] signature)
    {
        using (ECDsa ecdsa = CreateEcdsa())
        {
            return ecdsa.VerifyData(data, signature, HashAlgorithmName.SHA256);
        }
    }

    /// <summary>
    /// A single static field, so every caller in the process sees the same key set selection.
    /// </summary>
    private static string keySetName = "";

    /// <summary>
    /// Streams PBKDF2 output using a hand-built HMAC over SHA-256. Each 32-byte block is computed
    /// on demand and buffered, so consecutive GetBytes calls continue from where the previous call
    /// stopped instead of starting again.
    /// </summary>
    internal class Pbkdf2Deriver
    {
        private readonly byte[] password;
        private readonly byte[] salt;
        private readonly int iterations;
        /// <summary>
        /// Block counter appended to the salt; it starts at 1 and advances once for each computed
        /// block.
        /// </summary>
        private uint blockIndex;
        /// <summary>
        /// Holds the most recently computed block; bufferOffset counts how many of its bytes
        /// GetBytes has already handed out.
        /// </summary>
        private byte[] buffer;
        private int bufferOffset;
        /// <summary>
        /// One SHA256 instance is reused for every hash, so a deriver must not be shared across
        /// threads.
        /// </summary>
        private HashAlgorithm hash = SHA256.Create();

        public Pbkdf2Deriver(string password, byte[] salt, int iterations)
        {
            this.password = Encoding.UTF8.GetBytes(password);
            this.salt = salt ?? throw new ArgumentNullException(nameof(salt));
            this.iterations = iterations;
            this.blockIndex = 1;
            this.buffer = new byte[0];
            this.bufferOffset = 0;
        }

        /// <summary>
        /// Copies bytes from the buffered block and computes a new block whenever the buffer is
        /// used up. The first call finds an empty buffer at offset 0 and computes block 1 at once.
        /// A request for 48 bytes takes all 32 bytes of block 1 and 16 bytes of block 2, which
        /// leaves 16 bytes buffered for the next call. A count of zero or less throws
        /// ArgumentException.
        /// </summary>
        public byte[] GetBytes(int count)
        {
            if (count <= 0)
            {
                throw new ArgumentException("Count must be positive");
            }

            var result = new byte[count];
            int filled = 0;

            while (filled < count)
            {
                if (this.bufferOffset == this.buffer.Length) // all cached bytes are used
                {
                    this.buffer = this.ComputeBlock();
                    this.bufferOffset = 0;
                }

                int toCopy = Math.Min(this.buffer.Length - this.bufferOffset, count - filled);
                Array.Copy(this.buffer, this.bufferOffset, result, filled, toCopy);

                this.bufferOffset += toCopy;
                filled += toCopy;
            }
            return result;
        }

        /// <summary>
        /// The first HMAC runs over the salt followed by the block index as four big-endian bytes.
        /// Each further round applies HMAC to the previous output and XORs that output into the
        /// result. With iterations set to 1 the loop is skipped and the block is the first HMAC
        /// alone; a value of zero or less behaves the same way.
        /// </summary>
        private byte[] ComputeBlock()
        {
            var block = new byte[this.salt.Length + 4];

            Array.Copy(this.salt, 0, block, 0, this.salt.Length);
            block[this.salt.Length] = (byte)(this.blockIndex >> 24);
            block[this.salt.Length + 1] = (byte)(this.blockIndex >> 16);
            block[this.salt.Length + 2] = (byte)(this.blockIndex >> 8);
            block[this.salt.Length + 3] = (byte)this.blockIndex;
            this.blockIndex++;

            var u = this.ComputeHmac(this.password, block);
            var result = new byte[u.Length];
            // The copy is needed because u is replaced in every round while result accumulates the
            // XOR of all rounds.
            Array.Copy(u, result, u.Length);
            for (int i = 1; i < this.iterations; i++)
            {
                u = this.ComputeHmac(this.password, u);
                for (int x = 0; x < u.Length; x++)
                {
                    result[x] ^= u[x];
                }
            }
            return result;
        }

        /// <summary>
        /// The first hash runs over the padded key XOR 0x36 followed by message. The second hash
        /// runs over the padded key XOR 0x5C followed by that first digest. A key of up to 64 bytes
        /// is zero-padded to the 64-byte SHA-256 block size.
        /// </summary>
        private byte[] ComputeHmac(byte[] key, byte[] message)  // HMAC - hash base message authentication code
        {
            byte[] preparedKey;
            if (key.Length > 64) // blocksize
            {
                preparedKey = this.hash.ComputeHash(key);    // K'
            }
            else
            {
                preparedKey = new byte[64];             // K'
                Array.Copy(key, preparedKey, key.Length);
            }
            var outer = new byte[64]; // ipad
            for (int i = 0; i < 64; i++)
            {
                outer[i] = (byte)(preparedKey[i] ^ 0x36);
            }
            var x = new byte[outer.Length + message.Length];
            Array.Copy(outer, 0, x, 0, outer.Length);
            Array.Copy(message, 0, x, outer.Length, message.Length);
            var result = this.hash.ComputeHash(x);

            var inner = new byte[64];   // opad
            for (int i = 0; i < 64; i++)
            {
                inner[i] = (byte)(preparedKey[i] ^ 0x5C);
            }
            var y = new byte[inner.Length + result.Length];
            Array.Copy(inner, 0, y, 0, inner.Length);
            Array.Copy(result, 0, y, inner.Length, result.Length);
            return this.hash.ComputeHash(y);
        }
    }
}
