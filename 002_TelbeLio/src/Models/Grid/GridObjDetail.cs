using System;

namespace TelbeLio.Models.Grid
{
    public partial class GridObjDetail
    {
        public int Id { get; set; }
        public int HeaderID { get; set; }
        public bool Check { get; set; }
        public bool CheckDiscount { get; set; }
        public double CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string Document { get; set; }
        public string DocumentDestination { get; set; }
        public string Doc { get; set; }
        public string DocSerie { get; set; }
        public string DocNumber { get; set; }
        public string TransDocument { get; set; }
        public string TransSerial { get; set; }
        public long? TransDocNumber { get; set; }
        public string DocumentDate { get; set; }
        public string DocumentDueDate { get; set; }
        public DateTime? DocumentCreateDate { get; set; }
        public DateTime DeferredPaymentDate { get; set; }
        public string DueDays { get; set; }
        public string DocumentVRef { get; set; }
        public string DocumentComments { get; set; }
        public double DocumentTotalAmmount { get; set; }
        public double DocumentPendingAmmount { get; set; }
        public double DocumentPendingAmmountWithDiscount { get; set; }
        public double DocumentDueAmmount { get; set; }
        public double DocumentDueAmmountWithDiscount { get; set; }
        public double Credit { get; set; }
        public double Debit { get; set; }
        public string CashDiscountTermID { get; set; }
        public int DiscountDaysPastDue { get; set; }
        public double DiscountPercent { get; set; }
        public double DiscountAmount { get; set; }
        public string Reference { get; set; }
        public string Receipt { get; set; }
        public string Process { get; set; }
        public bool Success { get; set; }
        public bool SimulatePayment { get; set; }
        public DDDetailResponseErrorCode ErrorCode { get; set; }
        public DDDetailResponseErrorCodeType ErrorCodeType { get; set; }
        public int TransStatus { get; set; }
        public bool TransactionConverted { get; set; }
        public bool isRefundFile { get; set; }
    }
}
