namespace TelbeLio
{
    public static class GV
    {
        public const string Workstation_ = "WorkstationID";
        public const string ClientSecret = "ClientID";
        public const string BearerToken = "BearerToken";
        public const string BackOfficeKey = "BackOfficeKey";
    }
}
