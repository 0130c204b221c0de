namespace TelbeLio.Helpers
{
    public static class GlobalNames
    {
        public const string ID = "HeaderID";
    }
}
