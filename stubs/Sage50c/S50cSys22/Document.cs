// Stands in for the Sage 50c document type definition (S50cSys22.Document)
namespace S50cSys22
{
    public class Document
    {
        public string DocumentID { get; set; }

        public int SignTaxReport { get; set; }
    }
}
