namespace TelbeLio.Models
{
    public class Method
    {
        public string type { get; set; }
        public string status { get; set; }
        public string entity { get; set; }
        public string reference { get; set; }
    }
}
