/*
 * Holds only a country identifier, with no behaviour or validation.
 */
namespace TelbeLio.Models
{
    namespace Sage
    {
        public class Supplier
        {
            public Supplier()
            {
            }

            public string CountryID { get; set; }
        }
    }
}
