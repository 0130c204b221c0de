using System;

namespace TelbeLio.Models
{
    public class DocumentsToGenerateDetails
    {
        public int ID { get; set; }
        public string Reference { get; set; }
        public DocumentID Document { get; set; }
        public decimal Value { get; set; }
        public decimal ValueWithDiscount { get; set; }
        public decimal DiscountValue { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
        public DDDetailResponseErrorCode ErrorCode { get; set; }
        public DDDetailResponseErrorCodeType ErrorCodeType { get; set; }
        public bool TransactionConverted { get; set; }
        public int TransStatus { get; set; }
        public DateTime? DocumentDate { get; set; }
    }
}
