using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum PayProvider : byte
    {
        [Description("Multibanco")]
        Multibanco = 1,
        MB = 1,
        MultiBanco = 1,
        Mutibanco = 1,
        TPA = 1,
        GoCardless = 1,
        MBWay = 1,
        RECEIPTSREJECTED = 1,
        [Description("Débito Direto")]
        DirectDebit = 2,
        DD = 2,
        Single = 2,
        Sage50c = 2,
        PAYLAND = 2,
        AutopayDebts = 2,
        [Description("PBL")]
        PBL = 3,
        PayByLink = 3,
        MultiMB = 3,
        SDD = 3,
        CLOSURE = 3,
        [Description("Ifthenpay")]
        Ifthenpay = 5
    }
}
