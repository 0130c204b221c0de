/*
 * Holds address, tax and contact fields for a customer; without JSON attributes, a serializer uses
 * these property names as written, with CustomerID as a double.
 */
namespace TelbeLio.Models.Sage
{
    public class Address
    {
        public double CustomerID { get; set; }
        public string Email { get; set; }
        public string FederalTaxId { get; set; }
        public string OrganizationName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string CountryID { get; set; }
        public string PostalCode { get; set; }
        public string MobileTelephone1 { get; set; }
    }
}
