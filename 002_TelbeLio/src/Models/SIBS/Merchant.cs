/*
 * Carries the merchant JSON object: a timestamp defaulting to local construction time, and a token
 * string.
 */
using System;

namespace TelbeLio.Models.SIBS
{
    public partial class Merchant
    {

        [Newtonsoft.Json.JsonProperty("merchantTransactionTimestamp")]
        public DateTime MerchantTransactionTimestamp { get; set; } = DateTime.Now;
        [Newtonsoft.Json.JsonProperty("merchantToken")]
        public string MerchantToken { get; set; }
    }
}
