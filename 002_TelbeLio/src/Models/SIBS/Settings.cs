namespace TelbeLio.Models.SIBS
{
    /// <summary>
    /// SIBS specific settings
    /// </summary>
    public class Settings
    {
        public int TimeOut = 120000;

        /// <summary>
        /// Each endpoint is a full URL with its own default. The Multibanco ones are not built from
        /// Endpoint, so switching environment means setting all four.
        /// </summary>
        public string Endpoint { get; set; } = "https://spg.qly.site1.sibs.pt/api/v2";
        public string EndpointAuth { get; set; } = "https://auth.sibsapimarket.com/sibs/spg/oauth/v2/token";
        public string EndpointMultibancoGenerate { get; set; } = "https://api.spg.qly.site1.sibs.pt/v2/payments/mb/references/generate";
        public string EndpointMultibancoCheck { get; set; } = "https://api.spg.qly.site1.sibs.pt/v2/payments/mb/check-reference-status";

        /// <summary>
        /// station id
        /// </summary>
        public int WorkstationID { get; set; }
        /// <summary>
        /// client key
        /// </summary>
        public string ClientID { get; set; }
        /// <summary>
        /// terminal id
        /// </summary>
        public int TerminalID { get; set; }
        /// <summary>
        /// fixed MB SIBS entity code
        /// </summary>
        public string Entity { get; set; }

        /// <summary>
        /// bearer token received from the "get auth" service
        /// </summary>
        public string BearerToken { get; set; }
    }
}
