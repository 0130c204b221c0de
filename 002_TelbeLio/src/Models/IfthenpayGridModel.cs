/*
 * One row of entity, sub-entity and back-office key strings for a workstation.
 */
namespace TelbeLio.Models
{
    public class IfthenpayGridModel
    {
        public string WorkstationID { get; set; }
        public string Entity { get; set; }
        public string SubEntity { get; set; }
        public string BackOfficeKey { get; set; }
    }
}
