/*
 * Rewrites log text so that the values of sensitive keys are replaced by encrypted strings or a
 * fixed mask. MaskSensitive sniffs the content: text starting with { or [ is parsed as JSON and
 * walked recursively, text that looks like a query or form body is rewritten pair by pair, and
 * anything else passes through unchanged. Key names are matched against the case-insensitive
 * SensitiveKeys set. Every replacement goes through EncryptSensitive, which falls back to the mask
 * when the value is empty or encryption throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SmartFramework.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TelbeLio.Helpers
{
    public static class SecureLogHelper
    {
        private const string SensitiveMask = "***";

        private static readonly HashSet<string> SensitiveKeys = new HashSet<string>(
            new[]
            {
                "ApiKey",
                "EncryptedApiKey",
                "api_key",
                "Authorization",
                "email",
                "phone",
                "first_name",
                "last_name",
                "documentNumber",
                "Password",
                "password",
                "Token",
                "token",
                "SignApiKey",
                "SignEncryptedApiKey",
                "CFDigitalSignature",
                "cfdigitalsignature",
                "ibpscanador"
            },
            StringComparer.OrdinalIgnoreCase
        );

        /// <summary>
        /// Holds the same names as SensitiveKeys. Form keys are matched against it exactly, without
        /// the punctuation stripping used for JSON property names.
        /// </summary>
        private static readonly HashSet<string> SensitiveFormKeys = new HashSet<string>(
            SensitiveKeys,
            StringComparer.OrdinalIgnoreCase
        );

        public static string MaskSensitive(string content)
        {
            if (string.IsNullOrEmpty(content))
                return content;

            try
            {
                var trimmed = content.TrimStart();
                if (trimmed.StartsWith("{") || trimmed.StartsWith("["))
                {
                    return MaskJson(content);
                }

                if (IsLikelyFormEncoded(content))
                {
                    return MaskFormEncoded(content);
                }

                return content;
            }
            catch
            {
                // Any exception, for instance a parse error on text that merely begins with a
                // brace, replaces the whole content with the mask rather than letting it through
                // unmasked.
                return SensitiveMask;
            }
        }

        public static string EncryptSensitive(string value)
        {
            if (string.IsNullOrEmpty(value))
                return SensitiveMask;

            try
            {
                return CryptoUtility.Encrypt(value, CryptoUtility.GenericKey);
            }
            catch
            {
                return SensitiveMask;
            }
        }

        private static string MaskJson(string content)
        {
            var token = JToken.Parse(content);
            MaskJsonToken(token, null);
            return token.ToString(Formatting.None);
        }

        private static void MaskJsonToken(JToken token, string propertyName)
        {
            if (token == null)
                return;

            if (token is JObject obj)
            {
                // The properties are copied to a list first, so values are replaced while looping
                // over a snapshot rather than the object's own property collection.
                foreach (var prop in obj.Properties().ToList())
                {
                    if (IsSensitiveFieldName(prop.Name))
                    {
                        // The whole value is replaced, so a sensitive key holding an object or
                        // array is encrypted as one compact JSON string and is not descended into.
                        prop.Value = EncryptTokenValue(prop.Value);
                    }
                    else
                    {
                        MaskJsonToken(prop.Value, prop.Name);
                    }
                }
                return;
            }

            if (token is JArray arr)
            {
                foreach (var item in arr)
                    MaskJsonToken(item, propertyName);
            }
        }

        private static JToken EncryptTokenValue(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
                return SensitiveMask;

            if (token.Type == JTokenType.String)
            {
                var s = token.Value<string>();
                return string.IsNullOrEmpty(s) ? SensitiveMask : EncryptSensitive(s);
            }

            if (token.Type == JTokenType.Object || token.Type == JTokenType.Array)
                return EncryptSensitive(token.ToString(Formatting.None));

            // Numbers, booleans and other primitives go through Convert.ToString, so 42 becomes
            // "42" before encryption.
            return EncryptSensitive(Convert.ToString(token));
        }

        private static string MaskFormEncoded(string content)
        {
            var useQueryPrefix = content.StartsWith("?", StringComparison.Ordinal);
            var raw = useQueryPrefix ? content.Substring(1) : content;
            var pairs = raw.Split('&');
            var sb = new System.Text.StringBuilder();

            for (var i = 0; i < pairs.Length; i++)
            {
                if (i > 0)
                    sb.Append('&');

                var pair = pairs[i];
                var eq = pair.IndexOf('=');
                // Pairs without '=' or with an empty key (eq is 0, as in "=x") are copied
                // verbatim, as are empty segments produced by "&&".
                if (eq <= 0)
                {
                    sb.Append(pair);
                    continue;
                }

                var key = pair.Substring(0, eq);
                var value = pair.Substring(eq + 1);

                // The key is compared as written, not URL-decoded, while the value is decoded
                // before encryption. For example, "?token=a%20b&x=1" becomes "?token=" plus the
                // encryption of "a b", followed by "&x=1".
                if (SensitiveFormKeys.Contains(key))
                {
                    var decoded = Uri.UnescapeDataString(value);
                    sb.Append(key).Append('=').Append(EncryptSensitive(decoded));
                }
                else
                {
                    sb.Append(pair);
                }
            }

            return useQueryPrefix ? "?" + sb : sb.ToString();
        }

        private static bool IsSensitiveFieldName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return false;

            if (SensitiveKeys.Contains(name))
                return true;

            // Handle case-insensitive and underscore/camelCase variants
            var normalized = Regex.Replace(name, @"[^a-zA-Z0-9]", string.Empty);
            // Stripping every non-alphanumeric character lets "Api-Key" match ApiKey, but
            // "first-name" becomes "firstname", which is not in the set.
            return SensitiveKeys.Contains(normalized);
        }

        private static bool IsLikelyFormEncoded(string content)
        {
            if (string.IsNullOrWhiteSpace(content))
                return false;

            if (content.IndexOf('=') < 0)
                return false;

            // Newlines and braces indicate multi-line or JSON-like text, which is never treated as
            // form data.
            if (content.IndexOf('\n') >= 0 || content.IndexOf('{') >= 0)
                return false;

            if (content.StartsWith("Fault:", StringComparison.OrdinalIgnoreCase) ||
                content.StartsWith("JSON:", StringComparison.OrdinalIgnoreCase))
                return false;

            // Without '&', a single pair qualifies only if some sensitive key followed by '='
            // occurs anywhere in the text, case-insensitively. "token=abc" passes and "id=5" does
            // not.
            if (content.IndexOf('&') < 0)
                return SensitiveFormKeys.Any(k => content.IndexOf(k + "=", StringComparison.OrdinalIgnoreCase) >= 0);

            return true;
        }
    }
}
