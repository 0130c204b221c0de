// Stands in for the Sage 50c print actions (S50cPrint22.PrintActionEnum)
namespace S50cPrint22
{
    public enum PrintActionEnum
    {
        saPrint = 0
    }
}
