namespace TelbeLio.Enums
{
    public enum TypeValidityATMReference
    {
        Definite,
        Dynamic,
        DefaultEndYearDate,
        OnlyMaxDaysFromCreation,
        Date,
        NumberDays
    }
}
