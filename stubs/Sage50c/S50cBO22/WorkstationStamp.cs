// Stands in for the Sage 50c workstation stamp of a transaction (S50cBO22.WorkstationStamp)
namespace S50cBO22
{
    public class WorkstationStamp
    {
        public string SessionID { get; set; }
    }
}
