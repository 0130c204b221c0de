namespace TelbeLio.Models
{
    public enum DossierLineFoxEnum
    {
        Dossier,
        Document
    }
}
