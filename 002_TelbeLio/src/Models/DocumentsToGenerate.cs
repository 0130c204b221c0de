using System;
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class DocumentsToGenerate
    {
        public double PartyID { get; set; }
        public string PartyName { get; set; }
        public string Reference { get; set; }
        public decimal Value { get; set; }
        public DateTime? DocumentCreateDate { get; set; }
        public string TransDocumentIDDestination { get; set; }
        public string SerieDestination { get; set; }
        public int? TenderDestination { get; set; }
        public string TransDocumentIDDestinationCreationMessage { get; set; }
        public string Message { get; set; }
        public bool Success { get; set; }
        public bool SimulatePayment { get; set; }
        public List<DocumentsToGenerateDetails> DocumentsToGenerateDetails { get; set; } = new List<DocumentsToGenerateDetails>();
    }
}
