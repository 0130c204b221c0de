// Stands in for the Sage 50c means of payment (S50cSys22.Tender)
namespace S50cSys22
{
    public class Tender
    {
        public short TenderID { get; set; }

        public string Description { get; set; }
    }
}
