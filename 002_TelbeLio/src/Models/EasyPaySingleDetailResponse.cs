/*
 * Models the detail of one payment. The top-level record holds the amount, status and timing, and
 * lists Transaction entries. Each entry carries a Values breakdown of requested, paid, fee, tax
 * and transfer amounts. Only some timestamps are typed as DateTime, while created_at and paid_at
 * stay strings.
 */
using System;
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class Values
    {
        public double requested { get; set; }
        public double paid { get; set; }
        public double fixed_fee { get; set; }
        public double variable_fee { get; set; }
        public double tax { get; set; }
        public double transfer { get; set; }
    }

    public class Transaction
    {
        public string id { get; set; }
        public string key { get; set; }
        /// <summary>
        /// DateTime is a value type, so a date that is never set stays at DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime date { get; set; }
        public Values values { get; set; }
        public DateTime transfer_date { get; set; }
        public string method { get; set; }
        public string document_number { get; set; }
        /// <summary>
        /// Untyped, unlike the string descriptive on Capture.
        /// </summary>
        public object descriptive { get; set; }
    }

    public class EasyPaySingleDetailResponse
    {
        public string id { get; set; }
        public string type { get; set; }
        public string key { get; set; }
        public DateTime expiration_time { get; set; }
        public Customer customer { get; set; }
        public Method method { get; set; }
        public string currency { get; set; }
        public double value { get; set; }
        public List<Transaction> transactions { get; set; }
        public string created_at { get; set; }
        public string payment_status { get; set; }
        public string paid_at { get; set; }
    }
}
