// Stands in for the Sage 50c filter of documents a receipt may settle (S50cBL22.AccountUsedEnum)
namespace S50cBL22
{
    public enum AccountUsedEnum
    {
        aucAll = 0
    }
}
