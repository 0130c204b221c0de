/*
 * Defines data shapes for a payment service: a create response with a pin code and URLs, a status
 * response, and a payments read result that lists payment items. Only the read result and its
 * items carry JsonProperty attributes, which map camelCase JSON names onto the properties. Status
 * is a string in the create and status responses but an int in the read result. Each payment item
 * keeps its dates as raw strings, and PaymentDateValue parses paymentDate only when it is read.
 */
using System;
using System.Collections.Generic;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Models;

namespace TelbeLio.Models
{
    /// <summary>
    /// All five members are strings with no initializer, so each is null until set.
    /// </summary>
    public class PBLIfthenpayCreateResponse
    {
        private string _pinCode;
        private string _redirectUrl;
        private string _pinpayUrl;
        private string _message;
        private string _status;

        public PBLIfthenpayCreateResponse() { }

        public string PinCode { get => _pinCode; set => _pinCode = value; }
        public string RedirectUrl { get => _redirectUrl; set => _redirectUrl = value; }
        public string PinpayUrl { get => _pinpayUrl; set => _pinpayUrl = value; }
        public string Message { get => _message; set => _message = value; }
        public string Status { get => _status; set => _status = value; }
    }

    public class PBLIfthenpayStatusResponse
    {
        private string _message;
        private string _status;

        public PBLIfthenpayStatusResponse() { }

        public string Message { get => _message; set => _message = value; }
        public string Status { get => _status; set => _status = value; }
    }

    public class PBLIfthenpayPaymentsReadResponse
    {
        private string _message;
        private int _status;
        private List<PBLIfthenpayPaymentItem> _payments;

        public PBLIfthenpayPaymentsReadResponse() { }

        [Newtonsoft.Json.JsonProperty("message")]
        public string Message { get => _message; set => _message = value; }

        [Newtonsoft.Json.JsonProperty("status")]
        public int Status { get => _status; set => _status = value; }

        /// <summary>
        /// Has no initializer, so Payments stays null, not empty, when nothing assigns it; iterate
        /// only after a null check.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("payments")]
        public List<PBLIfthenpayPaymentItem> Payments { get => _payments; set => _payments = value; }
    }

    public class PBLIfthenpayPaymentItem
    {
        /// <summary>
        /// Amount, fee and net amount use decimal, which keeps money values exact instead of
        /// rounding them as binary floating point would.
        /// </summary>
        private decimal _amount;
        private string _entity;
        private decimal _fee;
        private decimal _netAmount;
        private string _orderId;
        private string _paymentDate;
        private string _procDate;
        private string _reference;
        private string _requestId;
        private string _subEntity;
        private string _terminal;

        public PBLIfthenpayPaymentItem() { }

        [Newtonsoft.Json.JsonProperty("amount")]
        public decimal Amount { get => _amount; set => _amount = value; }

        [Newtonsoft.Json.JsonProperty("entity")]
        public string Entity { get => _entity; set => _entity = value; }

        [Newtonsoft.Json.JsonProperty("fee")]
        public decimal Fee { get => _fee; set => _fee = value; }

        [Newtonsoft.Json.JsonProperty("netAmount")]
        public decimal NetAmount { get => _netAmount; set => _netAmount = value; }

        [Newtonsoft.Json.JsonProperty("orderId")]
        public string OrderId { get => _orderId; set => _orderId = value; }

        /// <summary>
        /// Kept as the raw text received; PaymentDateValue below does the parsing, and ProcDate
        /// gets no parsing at all.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("paymentDate")]
        public string PaymentDate { get => _paymentDate; set => _paymentDate = value; }

        [Newtonsoft.Json.JsonProperty("procDate")]
        public string ProcDate { get => _procDate; set => _procDate = value; }

        [Newtonsoft.Json.JsonProperty("reference")]
        public string Reference { get => _reference; set => _reference = value; }

        [Newtonsoft.Json.JsonProperty("requestId")]
        public string RequestId { get => _requestId; set => _requestId = value; }

        [Newtonsoft.Json.JsonProperty("subEntity")]
        public string SubEntity { get => _subEntity; set => _subEntity = value; }

        [Newtonsoft.Json.JsonProperty("terminal")]
        public string Terminal { get => _terminal; set => _terminal = value; }

        /// <summary>Parsed paymentDate (may be null if empty or unparsable).</summary>
        public DateTime? PaymentDateValue
        {
            get
            {
                // Null, empty or whitespace-only text returns null before any parse is tried.
                if (string.IsNullOrWhiteSpace(PaymentDate))
                    return null;
                // Tried against the trimmed text with invariant culture: text with a space between
                // date and time matches the first format, text with a literal T the second,
                // day-first text with slashes the third, and a date alone the fourth, which yields
                // midnight.
                string[] formats = new string[]
                {
                    "yyyy-MM-dd HH:mm:ss",
                    "yyyy-MM-ddTHH:mm:ss",
                    "dd/MM/yyyy HH:mm:ss",
                    "yyyy-MM-dd"
                };
                DateTime dt;
                if (DateTime.TryParseExact(PaymentDate.Trim(), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                    return dt;
                // Fallback when no exact format fits, using Portuguese culture rules, so day-first
                // forms outside the list can still parse; DateTimeStyles.None leaves the result's
                // Kind unspecified.
                if (DateTime.TryParse(PaymentDate, System.Globalization.CultureInfo.GetCultureInfo("pt-PT"), System.Globalization.DateTimeStyles.None, out dt))
                    return dt;
                // Reached when both attempts fail, so bad text yields null rather than an
                // exception.
                return null;
            }
        }
    }
}
