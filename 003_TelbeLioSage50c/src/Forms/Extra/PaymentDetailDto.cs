/*
 * Holds one payment detail line: its customer, its document origin and destination, and a check
 * flag for selection.
 */
namespace TelbeLio.Sage50c.Forms.Extra
{
    public class PaymentDetailDto
    {
        public bool IsChecked { get; set; }
        public long CustomerId { get; set; }
        public string OrganizationName { get; set; }
        public int DetailId { get; set; }

        public string DocumentOrigin { get; set; }
        public string DocumentDestination { get; set; }
    }
}
