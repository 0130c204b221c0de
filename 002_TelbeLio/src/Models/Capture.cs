/*
 * Bundles a capture's transaction key, date, Account reference, untyped splits list and
 * descriptive text as plain settable properties.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class Capture
    {
        public string transaction_key { get; set; }
        public string capture_date { get; set; }
        public Account account { get; set; }
        public List<object> splits { get; set; }
        public string descriptive { get; set; }
    }
}
