namespace TelbeLio.Enums
{
    public enum CaseEventType
    {
        None = 0,
        Created = 1
    }

    public static class CaseEventTypeExtensions
    {
        public static int toInt(this CaseEventType value)
        {
            return (int)value;
        }
    }
}
