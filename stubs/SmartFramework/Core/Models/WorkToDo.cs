// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.WorkToDo, what the report gateway does with a layout).
namespace SmartFramework.Core.Models
{
    public enum WorkToDo
    {
        Print = 0,
        PDF = 1,
        PrintAndApplyChanges = 2,
        JUST_OPEN_ORIENTATION = 3
    }
}
