// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage: reading a controller's response data).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public static class SmartResponseExtensions
    {
        public static T Serialize<T>(this object data, JsonSerializer serializer)
        {
            if (data == null)
            {
                return default(T);
            }
            JToken token = data as JToken ?? JToken.FromObject(data, serializer);
            return token.ToObject<T>(serializer);
        }
    }
}
