namespace TelbeLio.Constants
{
    public static class DocumentConstants
    {
        public const int DoNotPrintInternalSummary = 2;
    }
}
