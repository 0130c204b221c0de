// Stands in for the Sage 50c customer (S50cBO22.Customer)
namespace S50cBO22
{
    public class Customer : _IEntity
    {
        public double CustomerID { get; set; }

        public double PartyID { get; set; }

        public string OrganizationName { get; set; }

        public string FederalTaxID { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string PostalCode { get; set; }

        public string CountryID { get; set; }

        public string EmailAddress { get; set; }

        public string Telephone { get; set; }

        public int ZoneID { get; set; }

        public int SalesmanID { get; set; }

        public int CustomerGroupID { get; set; }

        public CustomerLimitType LimitType { get; set; } = CustomerLimitType.climtcstmType_HARD_LIMIT;
    }
}
