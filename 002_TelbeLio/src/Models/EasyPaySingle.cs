/*
 * Assembles one payment request from scalar values plus nested Customer, SddMandate and Capture
 * objects.
 */
namespace TelbeLio.Models
{
    public class EasyPaySingle
    {
        public string type { get; set; }
        /// <summary>
        /// Held as text, unlike the DateTime in the detail response.
        /// </summary>
        public string expiration_time { get; set; }
        public string currency { get; set; }
        public Customer customer { get; set; }
        public string key { get; set; }
        public double value { get; set; }
        public string method { get; set; }
        public SddMandate sdd_mandate { get; set; }
        public Capture capture { get; set; }
    }
}
