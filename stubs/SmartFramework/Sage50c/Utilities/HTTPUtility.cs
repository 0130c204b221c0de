// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.HTTPUtility).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace SmartFramework.Sage50c.Utilities
{
    public static class HTTPUtility
    {
        public static bool GET(string url, string data, Dictionary<string, string> headers, out string response, out string statusCode, out string statusMessage)
        {
            return Send(Combine(url, data), "GET", null, headers, null, 100000, SecurityProtocolType.SystemDefault, out response, out statusCode, out statusMessage);
        }

        public static bool EXECUTE<T>(string url, string query, string method, string body, Dictionary<string, string> headers, out T response, out string statusCode, out string statusMessage, string httpMethod = "", string contentType = "application/json", int timeout = 100000, SecurityProtocolType protocol = SecurityProtocolType.SystemDefault)
        {
            string verb = string.IsNullOrEmpty(httpMethod) ? method : httpMethod;
            bool ok = Send(Combine(url, query), string.IsNullOrEmpty(verb) ? "GET" : verb, body, headers, contentType, timeout, protocol, out string raw, out statusCode, out statusMessage);
            response = default(T);
            if (!string.IsNullOrEmpty(raw))
            {
                statusMessage = raw;
                try
                {
                    response = typeof(T) == typeof(string) ? (T)(object)raw : JsonConvert.DeserializeObject<T>(raw);
                }
                catch (JsonException)
                {
                    ok = false;
                }
            }
            return ok;
        }

        public static bool EXECUTE<T>(string url, string query, string method, string body, Dictionary<string, string> headers, out T response, out string statusCode, out string statusMessage, string contentType, int timeout, SecurityProtocolType protocol)
        {
            return EXECUTE(url, query, method, body, headers, out response, out statusCode, out statusMessage, string.Empty, contentType, timeout, protocol);
        }

        private static string Combine(string url, string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return url;
            }
            return url + (url.Contains("?") ? "&" : "?") + query.TrimStart('?');
        }

        private static bool Send(string url, string verb, string body, Dictionary<string, string> headers, string contentType, int timeout, SecurityProtocolType protocol, out string response, out string statusCode, out string statusMessage)
        {
            response = null;
            statusCode = null;
            statusMessage = null;
            try
            {
                if (protocol != SecurityProtocolType.SystemDefault)
                {
                    ServicePointManager.SecurityProtocol = protocol;
                }
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = verb.ToUpperInvariant();
                request.Timeout = timeout > 0 ? timeout : 100000;
                request.Accept = "application/json";
                foreach (KeyValuePair<string, string> header in headers ?? new Dictionary<string, string>())
                {
                    if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        request.ContentType = header.Value;
                    }
                    else if (string.Equals(header.Key, "Accept", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Accept = header.Value;
                    }
                    else
                    {
                        request.Headers[header.Key] = header.Value;
                    }
                }
                if (!string.IsNullOrEmpty(body) && request.Method != "GET")
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    request.ContentType = string.IsNullOrEmpty(contentType) ? request.ContentType ?? "application/json" : contentType;
                    request.ContentLength = bytes.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    statusCode = ((int)webResponse.StatusCode).ToString();
                    statusMessage = webResponse.StatusDescription;
                    response = Read(webResponse);
                    return (int)webResponse.StatusCode >= 200 && (int)webResponse.StatusCode < 300;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                using (errorResponse)
                {
                    statusCode = ((int)errorResponse.StatusCode).ToString();
                    statusMessage = errorResponse.StatusDescription;
                    response = Read(errorResponse);
                }
                return false;
            }
            catch (Exception ex)
            {
                statusCode = string.Empty;
                statusMessage = ex.Message;
                return false;
            }
        }

        private static string Read(HttpWebResponse webResponse)
        {
            using (Stream stream = webResponse.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
