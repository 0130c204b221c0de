// Stands in for the Sage 50c receipt (S50cBO22.AccountTransaction / AccountTransactionClass)
using System;

namespace S50cBO22
{
    public class AccountTransaction
    {
        public string TransDocument { get; set; }

        public string TransSerial { get; set; }

        public double TransDocNumber { get; set; }

        public double PartyID { get; set; }

        public PartyTypeEnum PartyTypeCode { get; set; }

        public DateTime CreateDate { get; set; } = DateTime.Today;

        public double TotalAmount { get; set; }

        public double TotalDiscountAmount { get; set; }

        public AccountTransactionDetailList Details { get; set; } = new AccountTransactionDetailListClass();

        public TenderLineItemList TenderLineItems { get; set; } = new TenderLineItemListClass();

        public WorkstationStamp WorkstationStamp { get; set; } = new WorkstationStamp();
    }

    public class AccountTransactionClass : AccountTransaction
    {
    }
}
