/*
 * Defines the JSON body of a Multibanco authorization request, which nests merchant, customer and
 * transaction objects, along with an address type.
 */
using Newtonsoft.Json;

namespace TelbeLio.Models.SIBS
{
    public class MultibancoAuthRequest
    {
        [JsonProperty("merchant")]
        public Merchant Merchant { get; set; }

        [JsonProperty("customer")]
        public Customer Customer { get; set; }

        [JsonProperty("transaction")]
        public Transaction Transaction { get; set; }
    }
    public class Address
    {
        [JsonProperty("street1")]
        public string Street1 { get; set; }

        [JsonProperty("street2")]
        public string Street2 { get; set; }

        /// <summary>
        /// City starts as an empty string, so it serializes as "" rather than null when never set;
        /// the other address fields stay null.
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; } = string.Empty;

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }
    }
}
