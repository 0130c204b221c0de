// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.WorkToDoExport, the file the report gateway also writes).
namespace SmartFramework.Core.Models
{
    public enum WorkToDoExport
    {
        None = 0,
        PDF = 1
    }
}
