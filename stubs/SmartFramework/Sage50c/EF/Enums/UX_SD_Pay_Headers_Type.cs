// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF.Enums.UX_SD_Pay_Headers_Type).
namespace SmartFramework.Sage50c.EF.Enums
{
    public enum UX_SD_Pay_Headers_Type
    {
        DD = 1,
        Fatura = 2,
        Generico = 3
    }
}
