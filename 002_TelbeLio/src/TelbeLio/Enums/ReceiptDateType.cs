using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum ReceiptDateType
    {
        [Description("Não definido")]
        NotDefined = 0,
        [Description("Data do processamento")]
        ProcessingDate = 1,
        [Description("Data do dossier")]
        DossierDate = 2
    }
}
