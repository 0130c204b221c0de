// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity Document as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class Document
    {
        public string TransDocument { get; set; }

        public string Doc { get; set; }

        public string Description { get; set; }

        public bool CreditControl { get; set; }

        public short? SignTaxReport { get; set; }

        public int TransDocType { get; set; }

        public int TransactionNatureID { get; set; }
    }
}
