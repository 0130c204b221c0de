// Stands in for the Sage 50c document kinds (S50cSys22.DocumentTypeEnum)
namespace S50cSys22
{
    public enum DocumentTypeEnum
    {
        dcTypeNone = 0,
        dcTypeSale = 1,
        dcTypeAccount = 4,
        dsOrders = 8,
        HISTORIC_DOCUMENT = 16
    }
}
