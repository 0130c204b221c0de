using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum MBProvider
    {
        [Description("Ifthenpay")]
        Ifthenpay,
        [Description("Easypay")]
        Easypay,
        [Description("SIBS")]
        Sibs
    }
}
