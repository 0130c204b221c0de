// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity Zone as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class Zone
    {
        public int ZoneID { get; set; }

        public string Description { get; set; }
    }
}
