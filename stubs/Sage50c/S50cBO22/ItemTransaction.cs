// Stands in for the Sage 50c sales/purchase document (S50cBO22.ItemTransaction / _ItemTransaction)
using System;
using S50cSys22;

namespace S50cBO22
{
    public interface _ItemTransaction
    {
        string PartyOrganizationName { get; set; }
    }

    public class ItemTransaction : _ItemTransaction
    {
        public string TransDocument { get; set; }

        public string TransSerial { get; set; }

        public double TransDocNumber { get; set; }

        public double PartyID { get; set; }

        public string PartyOrganizationName { get; set; }

        public Zone Zone { get; set; }

        public DateTime CreateDate { get; set; } = DateTime.Today;

        public DateTime SystemEntryDate { get; set; } = DateTime.Now;

        public DateTime DeferredPaymentDate { get; set; } = DateTime.Today;

        public string ContractReferenceNumber { get; set; }

        public double TotalAmount { get; set; }

        public double TotalPaymentDiscountAmount { get; set; }

        public bool TransactionTaxIncluded { get; set; } = true;

        public Currency BaseCurrency { get; set; } = new Currency();

        public Tender Tender { get; set; }

        public TenderLineItemList TenderLineItem { get; set; } = new TenderLineItemListClass();

        public ItemTransactionDetailList Details { get; set; } = new ItemTransactionDetailList();

        public ExtraFieldList ExtraFieldList { get; set; } = new ExtraFieldListClass();

        public ItemTransaction Clone()
        {
            var clone = (ItemTransaction)MemberwiseClone();
            clone.Details = new ItemTransactionDetailList();
            foreach (ItemTransactionDetail detail in Details)
            {
                clone.Details.Add(detail);
            }
            clone.ExtraFieldList = new ExtraFieldListClass();
            foreach (ExtraField extraField in ExtraFieldList)
            {
                clone.ExtraFieldList.Add(extraField);
            }
            return clone;
        }
    }
}
