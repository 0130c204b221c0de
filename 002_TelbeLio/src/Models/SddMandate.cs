/*
 * Holds mandate details (id, IBAN, key, holder and contact data, country code), all as strings.
 */
namespace TelbeLio.Models
{
    public class SddMandate
    {
        public string id { get; set; }
        public string iban { get; set; }
        public string key { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string account_holder { get; set; }
        public string country_code { get; set; }
        /// <summary>
        /// A count kept as a string, so no numeric check applies.
        /// </summary>
        public string max_num_debits { get; set; }
    }
}
