namespace TelbeLio.Models
{
    public class EasypayGridModel
    {
        public string WorkstationID { get; set; }
        public string AccountID { get; set; }
        public string ApiKey { get; set; }
    }
}
