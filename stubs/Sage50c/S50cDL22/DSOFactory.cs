// Stands in for the Sage 50c data-layer object cache (S50cDL22.DSOFactory): the providers over the company database
namespace S50cDL22
{
    public class DSOFactory
    {
        public DSODocument DocumentProvider { get; } = new DSODocument();

        public DSOItemTransaction ItemTransactionProvider { get; } = new DSOItemTransaction();

        public DSOParty PartyProvider { get; } = new DSOParty();

        public DSOCustomer CustomerProvider { get; } = new DSOCustomer();

        public DSOTender TenderProvider { get; } = new DSOTender();

        public DSOBank BankProvider { get; } = new DSOBank();

        public DSOPayment PaymentProvider { get; } = new DSOPayment();
    }
}
