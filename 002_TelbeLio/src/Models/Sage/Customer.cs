/*
 * Holds customer data in a plain mutable object: every member is an auto-property with a public
 * setter, and the constructor does nothing, so all values come from whoever fills the object. Only
 * LimitType starts with a value, and the two Address references start as null.
 */
namespace TelbeLio.Models.Sage
{
    public class Customer
    {
        public Customer()
        {
        }
        public double CustomerID { get; set; }

        public string OrganizationName { get; set; }

        public string Email { get; set; }

        public string FederalTaxId { get; set; }
        public string CountryID { get; set; }

        public int SalesmanId { get; set; }

        public short CarrierID { get; set; }

        public short PaymentID { get; set; }

        public short TenderID { get; set; }

        public short PriceLineID { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string PostalCode { get; set; }

        public short EntityFiscalStatusID { get; set; }

        public short ZoneID { get; set; }

        public string Telephone1 { get; set; }

        public string Telephone2 { get; set; }

        public string Telephone3 { get; set; }

        public string Telephone4 { get; set; }

        public string MobileTelephone1 { get; set; }

        public string MobileTelephone2 { get; set; }


        /// <summary>
        /// Starts as the hard limit type, so a customer built without setting this keeps that
        /// value.
        /// </summary>
        public S50cBO22.CustomerLimitType LimitType { get; set; } = S50cBO22.CustomerLimitType.climtcstmType_HARD_LIMIT;

        /// <summary>
        /// Null until assigned, and kept apart from the flat AddressLine1, AddressLine2 and
        /// PostalCode strings.
        /// </summary>
        public Address BillingAddress { get; set; }

        public Address ShippingAddress { get; set; }
        
    }
}
