using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum NoticeType
    {
        [Description("Pendentes")]
        Pendents = 1,
        [Description("Cliente")]
        Client = 2,
        [Description("Funcionário")]
        Employee = 3,
        [Description("Eliminado")]
        DELETED = 4,
        [Description("Revisto")]
        REVISED = 5
    }
}
