// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity Payment as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class Payment
    {
        public short PaymentID { get; set; }

        public string Description { get; set; }
    }
}
