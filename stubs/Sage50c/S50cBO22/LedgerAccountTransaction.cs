// Stands in for the Sage 50c current-account transaction (S50cBO22.LedgerAccountTransaction / LedgerAccountTransactionClass)
using System;

namespace S50cBO22
{
    public class LedgerAccountTransaction
    {
        public string TransDocument { get; set; }

        public string TransSerial { get; set; }

        public double TransDocNumber { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime SystemEntryDate { get; set; }

        public DateTime DeferredPaymentDate { get; set; }

        public DateTime AccountingExportDate { get; set; }

        public string ContractReferenceNumber { get; set; }

        public double TotalAmount { get; set; }

        public GenericEntity Entity { get; set; }

        public TenderLineItemList TenderLineItem { get; set; }
    }

    public class LedgerAccountTransactionClass : LedgerAccountTransaction
    {
    }
}
