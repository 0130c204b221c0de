using Newtonsoft.Json;
using System;

namespace TelbeLio.Models.SIBS
{
    public class Merchant
    {
        [JsonProperty("terminalId")]
        public int TerminalId { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; } = EncodeHelper.Default((string) null);

        [JsonProperty("merchantTransactionId")]
        public string MerchantTransactionId { get; set; } = "eCommTrx" +
                                                            Guid.NewGuid()
                                                                .ToString(EncodeHelper.Default((string) null))
                                                                .Substring(0, 7);
    }
}
