// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity SaleTransaction as a plain class).

using System;

namespace SmartFramework.Sage50c.EF
{
    public class SaleTransaction
    {
        public string TransSerial { get; set; }

        public string TransDocument { get; set; }

        public double TransDocNumber { get; set; }

        public double PartyID { get; set; }

        public int? SalesmanID { get; set; }

        public short TenderID { get; set; }

        public double TotalAmount { get; set; }

        public DateTime? ActualDeliveryDate { get; set; }

        public string ContractReferenceNumber { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? DeferredPaymentDate { get; set; }

        public string Comments { get; set; }

        public bool TransactionConverted { get; set; }

        public int TransStatus { get; set; }
    }
}
