namespace TelbeLio.Helpers
{
    public static class DDConst
    {
        public const string PAY_PROVIDER_RETURN_FILE = "0000";
        public const string PAY_PROVIDER_RETURN_FILE_REFUND = "MD06";
    }
}
