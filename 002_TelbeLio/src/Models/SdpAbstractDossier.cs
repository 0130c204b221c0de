namespace TelbeLio.Models
{
    public abstract class SdpAbstractDossier
    {
        public const string Fox_RecoveryText = "Recovery";

        public const string Fox_PaymentText = "Payment";
    }
}
