// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.ListLabelItemQuery, the record a report is printed for).
namespace SmartFramework.Core.Models
{
    public class ListLabelItemQuery
    {
        public string PartyID { get; set; }
    }
}
