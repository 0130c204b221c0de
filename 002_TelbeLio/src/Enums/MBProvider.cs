using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum MBProvider
    {
        [Description("")]
        None,
        [Description("Easypay")]
        Easypay,
        [Description("Ifthenpay")]
        Ifthenpay,
        [Description("SIBS")]
        Sibs
    }
}
