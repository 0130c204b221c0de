namespace TelbeLio.Helpers
{
    public static class Constants
    {
        public const string TaxCashRegime = "IVA de Caixa";

        public const string TaxDoesNotHaveRegimeName = "Sem Regime";
    }
}
