// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity DocumentsName as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class DocumentsName
    {
        public string TransDocumentID { get; set; }

        public int? TransDocumentTypeID { get; set; }

        public int? TransactionDocTypeId { get; set; }

        public int? TransactionNatureId { get; set; }

        public string ShortDescription { get; set; }
    }
}
