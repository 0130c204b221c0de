namespace TelbeLio.Sage50c.Forms.Extra
{
    public class CustomerIdHolder<T>
    {
        public CustomerIdHolder(T customerId)
        {
            CustomerId = customerId;
        }

        public T CustomerId { get; }
    }
}
