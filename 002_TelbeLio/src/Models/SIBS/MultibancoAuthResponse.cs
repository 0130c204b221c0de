/*
 * Maps the JSON reply to a Multibanco authorization request. The reply carries the amount,
 * merchant, transaction id and signature, form context, expiry, token and payment-method lists,
 * and the return status. Execution adds start and end timestamps, and every property is bound by
 * its JsonProperty name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TelbeLio.Models.SIBS
{
    public class MultibancoAuthResponse
    {
        [JsonProperty("amount")]
        public Amount Amount { get; set; }

        [JsonProperty("merchant")]
        public Merchant Merchant { get; set; }

        [JsonProperty("transactionID")]
        public string TransactionID { get; set; }

        [JsonProperty("transactionSignature")]
        public string TransactionSignature { get; set; }

        [JsonProperty("formContext")]
        public string FormContext { get; set; }

        /// <summary>
        /// Expiry is not nullable, so a reply without it leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("expiry")]
        public DateTime Expiry { get; set; }

        /// <summary>
        /// Tokens stay untyped, so each element is whatever Newtonsoft builds for its JSON value,
        /// such as a JObject for an object.
        /// </summary>
        [JsonProperty(("tokenList"))]
        public List<object> TokenList { get; set; }

        [JsonProperty("paymentMethodList")]
        public List<string> PaymentMethodList { get; set; }

        [JsonProperty("execution")]
        public Execution Execution { get; set; }

        [JsonProperty("returnStatus")]
        public ReturnStatus ReturnStatus { get; set; }
    }
    public class Execution
    {
        [JsonProperty("startTime")]
        public DateTime StartTime { get; set; }

        [JsonProperty("endTime")]
        public DateTime EndTime { get; set; }
    }
}
