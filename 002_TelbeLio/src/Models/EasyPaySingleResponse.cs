namespace TelbeLio.Models
{
    public class EasyPaySingleResponse
    {
        public string id { get; set; }
        public Method method { get; set; }
    }
}
