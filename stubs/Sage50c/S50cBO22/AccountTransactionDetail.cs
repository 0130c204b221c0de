// Stands in for a settled document line of a Sage 50c receipt (S50cBO22.AccountTransactionDetail / AccountTransactionDetailClass)
namespace S50cBO22
{
    public class AccountTransactionDetail
    {
        public double PartyID { get; set; }

        public string TransDocument { get; set; }

        public string TransSerial { get; set; }

        public double TransDocNumber { get; set; }

        public double TotalPayedAmount { get; set; }

        public double TotalDiscountAmount { get; set; }
    }

    public class AccountTransactionDetailClass : AccountTransactionDetail
    {
    }
}
