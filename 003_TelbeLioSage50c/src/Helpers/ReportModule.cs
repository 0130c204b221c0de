namespace TelbeLio.Sage50c.Helpers
{
    public enum ReportModule
    {
        None,
        DirectDebit,
        Multibanco,
        PayByLink,
        Notices
    }
}
