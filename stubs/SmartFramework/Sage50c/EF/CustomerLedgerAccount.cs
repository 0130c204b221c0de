// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity CustomerLedgerAccount as a plain class).

using System;

namespace SmartFramework.Sage50c.EF
{
    public class CustomerLedgerAccount
    {
        public string TransSerial { get; set; }

        public string TransDocument { get; set; }

        public double TransDocNumber { get; set; }

        public double PartyID { get; set; }

        public double TotalAmount { get; set; }

        public double? TotalPendingAmount { get; set; }

        public DateTime? CreateDate { get; set; }

        public DateTime? DeferredPaymentDate { get; set; }

        public string ContractReferenceNumber { get; set; }
    }
}
