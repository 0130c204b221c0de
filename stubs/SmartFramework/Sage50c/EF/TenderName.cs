// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity TenderName as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class TenderName
    {
        public short TenderID { get; set; }

        public string Description { get; set; }
    }
}
