// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity PartyBankAccount as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class PartyBankAccount
    {
        public double PartyID { get; set; }

        public int BankAccountID { get; set; }

        public int AccountID { get; set; }

        public int BankID { get; set; }

        public string BankName { get; set; }

        public string AccountNumber { get; set; }

        public string IBAN { get; set; }

        public string FormattedIBAN { get; set; }

        public string BankSwift { get; set; }

        public bool? IsDefault { get; set; }

        public bool? IsInactive { get; set; }
    }
}
