using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum NoticesTypes
    {
        [Description("Normal")]
        Normal
    }
}
