// Stands in for the Sage 50c layout kinds (S50cPrint22.SelectLayoutTypeEnum)
namespace S50cPrint22
{
    public enum SelectLayoutTypeEnum
    {
        saLTList = 0
    }
}
