// Stands in for the Sage 50c bank provider (S50cDL22.DSOBank)
using ADODB;
using S50cData22;

namespace S50cDL22
{
    public class DSOBank
    {
        public double GetBankPartyID(int bankID)
        {
            var row = Db.Row("SELECT PartyID FROM Bank WHERE BankID = @p0", bankID);
            return row == null ? 0 : Db.Number(row, "PartyID");
        }

        public Recordset GetBankRS()
        {
            return new DataProvider().Execute("SELECT * FROM Bank ORDER BY BankID");
        }
    }
}
