// Stands in for the Sage 50c bank account of a party (S50cSys22.PartyBankAccount)
using System;

namespace S50cSys22
{
    public class PartyBankAccount
    {
        public double PartyID { get; set; }

        public int BankAccountID { get; set; }

        public int BankID { get; set; }

        public string BankName { get; set; }

        public string AccountNumber { get; set; }

        public string IBAN { get; set; }

        public string BankSwift { get; set; }

        public string MandateReference { get; set; }

        public DateTime? SignatureDate { get; set; }
    }
}
