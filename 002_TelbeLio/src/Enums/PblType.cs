namespace TelbeLio.Enums
{
    public enum PblType
    {
        Normal,
        International_Card,
        International_Bank_Transfer
    }
}
