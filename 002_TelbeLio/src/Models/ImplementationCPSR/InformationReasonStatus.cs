/*
 * Declares an empty class with nothing but a parameterless constructor.
 */
namespace TelbeLio.Models.ImplementationCPSR
{
    public class InformationReasonStatus
    {
        public InformationReasonStatus()
        {
        }
    }

}
