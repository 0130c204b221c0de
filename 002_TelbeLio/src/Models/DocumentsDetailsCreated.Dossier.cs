namespace TelbeLio.Models
{
    public partial class DocumentsDetailsCreated
    {
        public bool Paid { get; set; }

        public string StatusMessage { get; set; }
    }
}
