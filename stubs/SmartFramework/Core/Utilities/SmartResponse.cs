// Stands in for the maker's SmartFramework (SmartFramework.Core.Utilities.SmartResponse).
using System.Net;

namespace SmartFramework.Core.Utilities
{
    public class SmartResponse
    {
        public SmartResponse()
        {
        }

        public SmartResponse(HttpStatusCode status, object data, string message = null)
        {
            Status = status;
            Data = data;
            Message = message;
        }

        public HttpStatusCode Status { get; set; }

        public object Data { get; set; }

        public string Message { get; set; }
    }
}
