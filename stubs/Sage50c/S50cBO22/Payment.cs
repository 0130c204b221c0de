// Stands in for the Sage 50c payment terms (S50cBO22.Payment)
namespace S50cBO22
{
    public class Payment
    {
        public short PaymentID { get; set; }

        public string Description { get; set; }
    }
}
