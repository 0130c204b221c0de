namespace TelbeLio.Sage50c
{
    public class Language
    {
        public static Language CurrentLanguage { get; } = new Language();

        public string UseQueryIsDisabled => "Usar a query do modelo (não existe query definida)";

        public string UseConfiguredDataGridViewIsDisabled => "Usar a query do modelo (tabela de dados não configurada)";
    }
}
