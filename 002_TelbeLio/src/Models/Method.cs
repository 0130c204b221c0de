namespace TelbeLio.Models
{
    public class Method
    {
        public string entity { get; set; }
        public string reference { get; set; }
    }
}
