namespace TelbeLio.Enums
{
    public enum GridType
    {
        Process,
        Monitoring,
        Pending,
        NewDossier,
        ProcessingGrid,
        SuccessGrid
    }
}
