// Stands in for a line of a Sage 50c document (S50cBO22.ItemTransactionDetail / ItemTransactionDetailClass)
using System;

namespace S50cBO22
{
    public class ItemTransactionDetail
    {
        public string TransDocument { get; set; }

        public string TransSerial { get; set; }

        public double TransDocNumber { get; set; }

        public DateTime CreateDate { get; set; }

        public int LineItemID { get; set; }

        public int LineItemSubID { get; set; }

        public string ItemID { get; set; }

        public string Description { get; set; }

        public double Quantity { get; set; }

        public string Units { get; set; }

        public double UnitPrice { get; set; }

        public double TaxIncludedPrice { get; set; }

        public string OriginTransDocument { get; set; }

        public string OriginTransSerial { get; set; }

        public double OriginTransDocNumber { get; set; }

        public DateTime OriginCreateDate { get; set; }

        public int OriginLineItemID { get; set; }

        public int OriginLineItemSubID { get; set; }

        public double OriginQuantity { get; set; }

        public string OriginUnits { get; set; }
    }

    public class ItemTransactionDetailClass : ItemTransactionDetail
    {
    }
}
