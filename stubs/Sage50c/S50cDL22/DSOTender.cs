// Stands in for the Sage 50c means-of-payment provider (S50cDL22.DSOTender)
using S50cSys22;

namespace S50cDL22
{
    public class DSOTender
    {
        public Tender GetTender(short tenderID, string currencyID)
        {
            var row = Db.Row("SELECT * FROM Tender WHERE TenderID = @p0", tenderID);
            if (row == null)
            {
                return null;
            }
            return new Tender
            {
                TenderID = (short)Db.Number(row, "TenderID"),
                Description = Db.Text(row, "Description")
            };
        }
    }
}
