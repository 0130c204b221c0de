namespace TelbeLio.Enums
{
    public enum CheckEnum
    {
        Unchecked,
        Checked,
        Grayed
    }
}
