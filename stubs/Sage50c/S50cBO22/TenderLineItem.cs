// Stands in for a payment line of a Sage 50c transaction (S50cBO22.TenderLineItem / TenderLineItemClass)
using S50cSys22;

namespace S50cBO22
{
    public class TenderLineItem
    {
        public Tender Tender { get; set; }

        public double Amount { get; set; }

        public double PartyID { get; set; }

        public TenderWireTransfer TenderWireTransfer { get; set; }
    }

    public class TenderLineItemClass : TenderLineItem
    {
    }
}
