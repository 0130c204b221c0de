// Stands in for the Sage 50c till session of the workstation (S50cSys22.TillSession)
namespace S50cSys22
{
    public class TillSession
    {
        public string SessionID { get; set; } = "1";
    }
}
