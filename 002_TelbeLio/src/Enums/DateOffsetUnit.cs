namespace TelbeLio.Enums
{
    public enum DateOffsetUnit
    {
        Days,
        Months
    }
}
