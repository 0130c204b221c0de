namespace TelbeLio.Models
{
    public partial class DocumentsDetailsCreated
    {
        public int Id { get; set; }
        public string Document { get; set; }
        public string Receipt { get; set; }
        public decimal Value { get; set; }
    }
}
