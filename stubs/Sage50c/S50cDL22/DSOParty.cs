// Stands in for the Sage 50c party provider (S50cDL22.DSOParty): bank accounts of a party
using System.Collections.Generic;
using S50cSys22;

namespace S50cDL22
{
    public class DSOParty
    {
        public PartyBankAccount GetPartyBankAccount(double partyID, int bankAccountID)
        {
            var row = Db.Row("SELECT * FROM PartyBankAccount WHERE PartyID = @p0 AND BankAccountID = @p1", partyID, bankAccountID);
            return row == null ? null : Read(row);
        }

        public PartyBankAccountList GetPartyBankAccountList(double partyID)
        {
            var list = new PartyBankAccountList();
            foreach (var row in Db.Rows("SELECT * FROM PartyBankAccount WHERE PartyID = @p0 AND IFNULL(IsInactive, 0) = 0 ORDER BY BankAccountID", partyID))
            {
                list.Add(Read(row));
            }
            return list;
        }

        private static PartyBankAccount Read(Dictionary<string, object> row)
        {
            return new PartyBankAccount
            {
                PartyID = Db.Number(row, "PartyID"),
                BankAccountID = (int)Db.Number(row, "BankAccountID"),
                BankID = (int)Db.Number(row, "BankID"),
                BankName = Db.Text(row, "BankName"),
                AccountNumber = Db.Text(row, "AccountNumber"),
                IBAN = Db.Text(row, "IBAN"),
                BankSwift = Db.Text(row, "BankSwift") ?? Db.Text(row, "BIC"),
                MandateReference = Db.Text(row, "MandateReference"),
                SignatureDate = Db.Date(row, "SignatureDate") ?? Db.Date(row, "MandateSignDate")
            };
        }
    }
}
