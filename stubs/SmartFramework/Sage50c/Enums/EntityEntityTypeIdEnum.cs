// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Enums.EntityEntityTypeIdEnum, the entity an extra field applies to).
namespace SmartFramework.Sage50c.Enums
{
    public enum EntityEntityTypeIdEnum
    {
        ClientSupplier = 1
    }
}
