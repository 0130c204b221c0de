namespace TelbeLio.Enums
{
    public enum PayHeaderState : byte
    {
        Payed = 2
    }
}
