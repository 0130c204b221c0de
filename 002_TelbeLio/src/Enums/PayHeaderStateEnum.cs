namespace TelbeLio.Enums
{
    public enum PayHeaderStateEnum : byte
    {
        Open = 1
    }
}
