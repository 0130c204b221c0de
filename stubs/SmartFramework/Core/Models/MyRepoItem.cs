// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.MyRepoItem, a layout of the report repository).
namespace SmartFramework.Core.Models
{
    public class MyRepoItem
    {
        public string ItemID { get; set; }

        public string Type { get; set; }

        public string Descriptor { get; set; }

        public long TimestampUTC { get; set; }

        public byte[] FileContent { get; set; }

        public string JsonToSave { get; set; }

        public string Description { get; set; }
    }
}
