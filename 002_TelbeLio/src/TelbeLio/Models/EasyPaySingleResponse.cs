namespace TelbeLio.Models
{
    public class EasyPaySingleResponse
    {
        public string status { get; set; }
        public string id { get; set; }
        public Method method { get; set; }
    }
}
