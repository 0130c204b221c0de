namespace TelbeLio.Models
{
    public enum DossierFoxEnum
    {
        Collection,
        Recovery,
        Payment
    }
}
