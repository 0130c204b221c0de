/*
 * Links an amount to a Tender object, without validating or defaulting either.
 */
namespace TelbeLio.Models
{
    namespace Sage
    {
        public class TenderLineItem
        {
            public TenderLineItem() { }
            public double Amount { get; set; }
            public Tender Tender { get; set; }
        }
    }
}
