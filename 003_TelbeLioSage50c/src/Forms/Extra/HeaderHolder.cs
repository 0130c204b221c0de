namespace TelbeLio.Sage50c.Forms.Extra
{
    public class HeaderHolder<T>
    {
        public HeaderHolder(T headersIds)
        {
            HeadersIds = headersIds;
        }

        public T HeadersIds { get; }
    }
}
