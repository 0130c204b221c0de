namespace TelbeLio.Constants
{
    public static class PowerBankLimerickMessages
    {
        public static class FrontOffice
        {
            public const string PaymentRefCheck = "O documento já tem um link de pagamento PBL. O link não pode ser alterado.";
            public const string PBLNotProperlyConfigured = "O PBL não está configurado corretamente. Verifique as configurações.";
        }
    }
}
