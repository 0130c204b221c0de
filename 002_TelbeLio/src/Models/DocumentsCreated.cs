using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class DocumentsCreated
    {
        public double ClientID { get; set; }
        public string Client { get; set; }
        public bool Success { get; set; }
        public string Document { get; set; }
        public decimal Value { get; set; }
        public string Receipt { get; set; }
        public string StatusMessage { get; set; }
        public List<DocumentsDetailsCreated> Documents { get; set; } = new List<DocumentsDetailsCreated>();
    }
}
