/*
 * Plain data holder for one transaction line item. It carries item and supplier identifiers, a
 * description, unit price, quantity, pack and stock units, tax rate, discount percent, tax group
 * and exemption code, and colour, size and warehouse codes. It has no logic, so nothing checks
 * ranges or works out totals from these values.
 */
namespace TelbeLio.Models
{
    namespace Sage
    {
        public class ItemTransactionDetail
        {

            public ItemTransactionDetail()
            {
            }

            public string ItemID { get; set; }
            public string Description { get; set; }
            public int FamilyID { get; set; }
            public double SupplierID { get; set; }
            public double TaxRate { get; set; }
            public double UnitPrice { get; set; }
            public double Quantity { get; set; }
            public double StockUnits { get; set; }
            public double PackQuantity { get; set; }
            public short ColorID { get; set; }
            public short SizeID { get; set; }
            public short WarehouseID { get; set; }
            public string UnitOfSaleID { get; set; }
            public double DiscountPercent { get; set; }
            public short TaxableGroupID { get; set; }
            public string TaxExemptionReasonCode { get; set; }

        }
    }
}
