/*
 * Maps JSON objects, through Newtonsoft.Json attributes, onto two response shapes that share
 * PaymentReference, Execution and ReturnStatus, with the check shape adding merchant, transaction
 * and amount data. PaymentReference turns its status text into a nullable enum through a private
 * JSON-bound property, so callers read Status instead of raw text.
 */
using System;

namespace TelbeLio.Models.SIBS
{
    /// <summary>
    /// Here PaymentStatus stays a raw string, unlike the parsed enum inside PaymentReference.
    /// </summary>
    public class MultibancoReferenceCheckResponse
    {
        [Newtonsoft.Json.JsonProperty("merchant")]
        public Merchant Merchant { get; set; }
        [Newtonsoft.Json.JsonProperty("transactionID")]
        public string TransactionID { get; set; }
        [Newtonsoft.Json.JsonProperty("amount")]
        public Amount Amount { get; set; }
        [Newtonsoft.Json.JsonProperty("paymentType")]
        public string PaymentType { get; set; }
        [Newtonsoft.Json.JsonProperty("paymentStatus")]
        public string PaymentStatus { get; set; }
        [Newtonsoft.Json.JsonProperty("paymentReference")]
        public PaymentReference PaymentReference { get; set; }
        [Newtonsoft.Json.JsonProperty("paymentMethod")]
        public string PaymentMethod { get; set; }
        [Newtonsoft.Json.JsonProperty("execution")]
        public Execution Execution { get; set; }
        [Newtonsoft.Json.JsonProperty("returnStatus")]
        public ReturnStatus ReturnStatus { get; set; }
    }

    /// <summary>
    /// Carries a subset of the check fields, with no merchant, transaction ID or top-level amount.
    /// </summary>
    public class MultibancoReferenceGenerateResponse
    {
        [Newtonsoft.Json.JsonProperty("paymentReference")]
        public PaymentReference PaymentReference { get; set; }
        [Newtonsoft.Json.JsonProperty("execution")]
        public Execution Execution { get; set; }
        [Newtonsoft.Json.JsonProperty("paymentStatus")]
        public string PaymentStatus { get; set; }
        [Newtonsoft.Json.JsonProperty("returnStatus")]
        public ReturnStatus ReturnStatus { get; set; }
    }

    public class PaymentReference
    {
        [Newtonsoft.Json.JsonProperty("initialDatetime")]
        public DateTime InitialDatetime { get; set; } = DateTime.Now;
        [Newtonsoft.Json.JsonProperty("finalDatetime")]
        public DateTime FinalDatetime { get; set; }
        [Newtonsoft.Json.JsonProperty("maxAmount")]
        public Amount MaxAmount { get; set; }
        [Newtonsoft.Json.JsonProperty("minAmount")]
        public Amount MinAmount { get; set; }
        [Newtonsoft.Json.JsonProperty("entity")]
        public string Entity { get; set; }
        [Newtonsoft.Json.JsonProperty("amount")]
        public Amount Amount { get; set; }
        [Newtonsoft.Json.JsonProperty("paymentEntity")]
        public string PaymentEntity { get; set; }
        [Newtonsoft.Json.JsonProperty("reference")]
        public string Reference { get; set; }
        /// <summary>
        /// The attribute lets Newtonsoft.Json read and write this private property, bridging the
        /// JSON status text and Status.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("status")]
        private string _Status
        {
            get
            {
                // Emits the enum member name, or null when Status is unset.
                return Status?.ToString();
            }
            set
            {
                // Case-sensitive match; unmatched or null text sets Status to null instead of
                // throwing.
                if (Enum.TryParse(value, out PaymentStatus status))
                    Status = status;
                else
                    Status = null;
            }
        }
        /// <summary>
        /// Kept out of JSON so the status is not written twice.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public PaymentStatus? Status { get; set; }
    }

    public class ReturnStatus
    {
        [Newtonsoft.Json.JsonProperty("statusCode")]
        public string StatusCode { get; set; }
        [Newtonsoft.Json.JsonProperty("statusMsg")]
        public string StatusMsg { get; set; }
        [Newtonsoft.Json.JsonProperty("statusDescription")]
        public string StatusDescription { get; set; }
    }
}
