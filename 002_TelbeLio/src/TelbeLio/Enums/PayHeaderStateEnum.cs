namespace TelbeLio.Enums
{
    public enum PayHeaderStateEnum : byte
    {
        Open = 1,
        Closed = 2,
        Canceled = 3
    }
}
