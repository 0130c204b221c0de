namespace TelbeLio.Models.ImplementationCPSR
{
    public static class TelbeLioResources
    {
        public const string INSTRUMENT_CODE = "CORE";
    }
}
