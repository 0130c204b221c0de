namespace TelbeLio.Constants
{
    public static class MultibancoMessages
    {
        public static class FrontOffice
        {
            public const string PaymentRefCheck = "O documento já tem uma referência Multibanco. A referência não pode ser alterada.";
            public const string DocumentLoadException = "Erro ao carregar o documento: {0} {1}";
            public const string SaveDocException = "Erro ao gravar o documento: {0} {1}";
        }
    }
}
