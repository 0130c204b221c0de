// Stands in for the maker's SmartFramework (SmartFramework.Core.Helpers.Json).
using Newtonsoft.Json.Linq;

namespace SmartFramework.Core.Helpers
{
    public static class Json
    {
        public static string Merge(string json, string other)
        {
            JObject result = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
            if (!string.IsNullOrEmpty(other))
            {
                result.Merge(JObject.Parse(other), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Union, MergeNullValueHandling = MergeNullValueHandling.Ignore });
            }
            return result.ToString();
        }
    }
}
