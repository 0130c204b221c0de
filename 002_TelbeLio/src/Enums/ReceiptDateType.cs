using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum ReceiptDateType
    {
        [Description("Data atual")]
        NotDefined = 0,
        [Description("Data da cobrança")]
        CollectionDate = 1
    }
}
