// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Helpers.BankHelper).
using System;
using System.Linq;
using System.Numerics;
using System.Text;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Helpers
{
    public class BankHelper
    {
        private static readonly Random _random = new Random();
        private readonly ISmartApp _smartApp;

        public BankHelper(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public BankInfo GetBank()
        {
            PartyBankAccount account = _smartApp.DTO.QueryFirstOrDefault<PartyBankAccount>("SELECT * FROM PartyBankAccount WHERE PartyID = -1 ORDER BY IsInactive");
            return new BankInfo { Name = account?.BankName, Swift = account?.BankSwift, IBAN = account?.FormattedIBAN ?? account?.IBAN };
        }

        public string GenerateRandomSwift()
        {
            return RandomLetters(4) + "PT" + RandomLetters(2);
        }

        public string GenerateRandomIban()
        {
            string bban;
            lock (_random)
            {
                bban = string.Concat(Enumerable.Range(0, 21).Select(i => _random.Next(10).ToString()));
            }
            string numeric = bban + "252900";
            int check = 98 - (int)(BigInteger.Parse(numeric) % 97);
            return "PT" + check.ToString("00") + bban;
        }

        private static string RandomLetters(int count)
        {
            StringBuilder text = new StringBuilder();
            lock (_random)
            {
                for (int i = 0; i < count; i++)
                {
                    text.Append((char)('A' + _random.Next(26)));
                }
            }
            return text.ToString();
        }

        public class BankInfo
        {
            public string Name { get; set; }

            public string Swift { get; set; }

            public string IBAN { get; set; }
        }
    }
}
