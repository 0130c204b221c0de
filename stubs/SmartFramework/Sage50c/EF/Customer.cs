// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity Customer as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class Customer
    {
        public double CustomerID { get; set; }

        public double PartyID { get; set; }

        public string OrganizationName { get; set; }

        public string Name { get; set; }

        public string TaxRegistrationNumber { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Email { get; set; }

        public string EmailAddress { get; set; }

        public string EInvoicingEmail { get; set; }

        public string EmailAlert { get; set; }

        public bool CDUnderLitigation { get; set; }
    }
}
