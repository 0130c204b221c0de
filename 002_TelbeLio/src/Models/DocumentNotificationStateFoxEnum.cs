namespace TelbeLio.Models
{
    public enum DocumentNotificationStateFoxEnum
    {
        NotUpdated,
        Updated,
        NotUpdatedTest,
        NoEmail
    }
}
