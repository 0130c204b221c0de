namespace TelbeLio.Enums
{
    public enum GridType
    {
        Process,
        Monitoring,
        Pending = Process,
        ProcessingGrid = Monitoring,
        SuccessGrid = Monitoring,
        NewDossier = Process
    }
}
