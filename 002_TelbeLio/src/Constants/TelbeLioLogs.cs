namespace TelbeLio.Constants
{
    public static class TelbeLioLogs
    {
        public const string DatabankEvent = "TelbeLio: erro no evento da base de dados: {0} {1}";
        public const string DocumentLoadEndEvent = "TelbeLio: erro no fim do carregamento do documento: {0} {1} {2}";
    }
}
