namespace TelbeLio.Models.SIBS
{
    public enum PaymentStatus
    {
        UNPAID,
        PAID,
        EXPIRED
    }
}
