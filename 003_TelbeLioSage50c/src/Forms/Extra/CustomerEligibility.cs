namespace TelbeLio.Sage50c.Forms.Extra
{
    public class CustomerEligibility<TCustomerId, TDocuments>
    {
        public CustomerEligibility(TCustomerId customerId, TDocuments documents)
        {
            CustomerId = customerId;
            Documents = documents;
        }

        public TCustomerId CustomerId { get; }

        public TDocuments Documents { get; }
    }
}
