// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity Salesman as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class Salesman
    {
        public int SalesmanID { get; set; }

        public string Name { get; set; }

        public string SalesmanName { get => Name; set => Name = value; }
    }
}
