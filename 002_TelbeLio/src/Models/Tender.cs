/*
 * Holds a single short tender identifier and has no behaviour.
 */
namespace TelbeLio.Models
{
    namespace Sage
    {
        public class Tender
        {
            public Tender()
            {
            }
            public short TenderID { get; set; }
        }
    }
}
