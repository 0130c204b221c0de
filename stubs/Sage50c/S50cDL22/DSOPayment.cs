// Stands in for the Sage 50c payment-terms provider (S50cDL22.DSOPayment)
using ADODB;
using S50cBO22;
using S50cData22;

namespace S50cDL22
{
    public class DSOPayment
    {
        public Recordset GetPaymentRS()
        {
            return new DataProvider().Execute("SELECT * FROM Payment ORDER BY PaymentID");
        }

        public Payment GetPayment(short paymentID)
        {
            var row = Db.Row("SELECT * FROM Payment WHERE PaymentID = @p0", paymentID);
            return row == null ? null : new Payment { PaymentID = (short)Db.Number(row, "PaymentID"), Description = Db.Text(row, "Description") };
        }
    }
}
