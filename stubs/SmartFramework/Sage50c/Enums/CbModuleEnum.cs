// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Enums.CbModuleEnum, the module an extra field belongs to).
namespace SmartFramework.Sage50c.Enums
{
    public enum CbModuleEnum
    {
        Customers = 1,
        Invoices = 2
    }
}
