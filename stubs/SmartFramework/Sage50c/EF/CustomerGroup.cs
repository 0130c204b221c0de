// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity CustomerGroup as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class CustomerGroup
    {
        public int GroupID { get; set; }

        public string Description { get; set; }
    }
}
