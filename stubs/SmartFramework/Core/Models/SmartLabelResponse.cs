// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.SmartLabelResponse).
namespace SmartFramework.Core.Models
{
    public class SmartLabelResponse
    {
        public int Code { get; set; }

        public string Message { get; set; }
    }
}
