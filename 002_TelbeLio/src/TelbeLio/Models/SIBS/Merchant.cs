using System;

namespace TelbeLio.Models.SIBS
{
    public class Merchant
    {

        [Newtonsoft.Json.JsonProperty("terminalId")]
        public string TerminalID { get; set; }
        [Newtonsoft.Json.JsonProperty("channel")]
        public string Channel { get; set; }
        [Newtonsoft.Json.JsonProperty("merchantTransactionId")]
        public string MerchantTransactionID { get; set; }
        [Newtonsoft.Json.JsonProperty("merchantTransactionTimestamp")]
        public DateTime MerchantTransactionTimestamp { get; set; } = DateTime.Now;
        [Newtonsoft.Json.JsonProperty("merchantToken")]
        public string MerchantToken { get; set; }
    }
}
