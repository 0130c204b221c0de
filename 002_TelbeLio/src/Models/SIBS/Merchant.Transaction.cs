/*
 * Adds terminal, channel and transaction-id fields to the partial Merchant class, each mapped to a
 * JSON name and given its default when the object is constructed.
 */
using Newtonsoft.Json;
using System;

namespace TelbeLio.Models.SIBS
{
    public partial class Merchant
    {
        [JsonProperty("terminalId")]
        public int TerminalId { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; } = "web";

        /// <summary>
        /// Each new instance gets "eCommTrx" plus the first 7 hex digits of a fresh GUID, making a
        /// 15-character id.
        /// </summary>
        [JsonProperty("merchantTransactionId")]
        public string MerchantTransactionId { get; set; } = "eCommTrx" +
                                                            Guid.NewGuid()
                                                                .ToString("N")
                                                                .Substring(0, 7);
    }
}
