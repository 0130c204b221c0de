/*
 * Holds a payment amount and its currency code for JSON exchange.
 */
using Newtonsoft.Json;
using System;

namespace TelbeLio.Models.SIBS
{
    public class Amount
    {
        [JsonProperty("value")]
        public decimal Value
        {
            // Math.Round with two places uses banker's rounding, so a stored 2.345 reads back as
            // 2.34 and 2.355 as 2.36.
            get => Math.Round(_value, 2);
            set => _value = value;
        }
        private decimal _value;

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }
}
