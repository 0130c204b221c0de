using System;
using System.Collections.Generic;

namespace TelbeLio.Models.SIBS
{
    /// <summary>
    /// sender/target transaction info for money transfer/receive
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// timestamp, ex: "2019-04-25 09:52:54"
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transactionTimestamp")]
        public DateTime TransactionTimestamp { get; set; } = DateTime.Now;
        /// <summary>
        /// description for our purpose can be the document to pay
        /// </summary>
        [Newtonsoft.Json.JsonProperty("description")]
        public string Description { get; set; }
        /// <summary>
        /// always false for our purposes - not a card payment!
        /// </summary>
        [Newtonsoft.Json.JsonProperty("moto")]
        public bool Moto { get; set; }

        /// <summary>
        /// always "Sale" for our purposes - not card payment!
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentType")]
        public string PaymentType { get; set; } = "Sale";

        /// <summary>
        /// amonunt in EUR. minimum 0.30 EUR
        /// </summary>
        [Newtonsoft.Json.JsonProperty("amount")]
        public Amount Amount { get; set; }
        /// <summary>
        /// payment method used, only accepts MB, MBW or Web
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentMethod")]
        public List<string> PaymentMethod { get; set; } = new List<string>() { "MB", "MBW", "Web" };
        /// <summary>
        /// Null unless assigned. When set, its InitialDatetime defaults to the local time at which
        /// the reference object was created.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentReference")] 
        public PaymentReference PaymentReference { get; set; }
    }
}
