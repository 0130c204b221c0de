namespace TelbeLio.Enums
{
    public enum PayHeaderState : byte
    {
        Open = 1,
        Payed = 2,
        Canceled = 3
    }
}
