using System;
using SmartFramework.Sage50c.EF;

namespace TelbeLio.Models
{
    public class PayDetailDocumentRow
    {
        public int ID { get; set; }
        public long PartyID { get; set; }
        public string PartyOrganizationName { get; set; }
        public string Document { get; set; }
        public string Reference { get; set; }
        public bool? Success { get; set; }
        public string TransDocument { get; set; }
        public string TransSerial { get; set; }
        public long TransDocNumber { get; set; }
        public decimal? DueAmountWithDiscount { get; set; }
        public string CashDiscountTermID { get; set; }
        public int? DaysPastDue { get; set; }
        public double? DiscountPercent { get; set; }
        public double? DiscountAmount { get; set; }
        public double TotalPendingAmount { get; set; }
        public DateTime? CreateDate { get; set; }
        public DateTime? DeferredPaymentDate { get; set; }
        public double TotalAmount { get; set; }
        public string ContractReferenceNumber { get; set; }
        public string Comments { get; set; }
        public int TransStatus { get; set; }
        public bool TransactionConverted { get; set; }

        public SaleTransaction ToSaleTransaction()
        {
            return new SaleTransaction
            {
                TransDocument = TransDocument,
                TransSerial = TransSerial,
                TransDocNumber = TransDocNumber,
                PartyID = PartyID,
                CreateDate = CreateDate,
                DeferredPaymentDate = DeferredPaymentDate,
                TotalAmount = TotalAmount,
                ContractReferenceNumber = ContractReferenceNumber,
                Comments = Comments,
                TransStatus = TransStatus,
                TransactionConverted = TransactionConverted
            };
        }

        public CustomerLedgerAccount ToCustomerLedgerAccount()
        {
            return new CustomerLedgerAccount
            {
                TransDocument = TransDocument,
                TransSerial = TransSerial,
                TransDocNumber = TransDocNumber,
                PartyID = PartyID,
                CreateDate = CreateDate,
                DeferredPaymentDate = DeferredPaymentDate,
                TotalAmount = TotalAmount,
                TotalPendingAmount = TotalPendingAmount,
                ContractReferenceNumber = ContractReferenceNumber
            };
        }
    }
}
