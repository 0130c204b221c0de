// Stands in for the Sage 50c party kinds (S50cBO22.PartyTypeEnum)
namespace S50cBO22
{
    public enum PartyTypeEnum
    {
        ptCustomer = 1
    }
}
