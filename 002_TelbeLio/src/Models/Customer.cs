namespace TelbeLio.Models
{
    public class Customer
    {
        public string name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string phone_indicative { get; set; }
        public string fiscal_number { get; set; }
        public string key { get; set; }
        public string language { get; set; }
    }
}
