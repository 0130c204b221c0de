namespace TelbeLio.Models
{
    public static class ProvidersModel
    {
        public const string Ifthenpay = "Ifthenpay";
    }
}
