namespace TelbeLio.Models.Grid
{
    public class SkippedNotice
    {
        public SkippedNotice(GridObj notice, string reason)
        {
            Notice = notice;
            Reason = reason;
        }

        public GridObj Notice { get; }

        public string Reason { get; }

        public override string ToString()
        {
            return $"{Notice?.CustomerID} - {Notice?.CustomerName}: {Reason}";
        }
    }
}
