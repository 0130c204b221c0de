// Stands in for the Sage 50c list of a party's bank accounts (S50cSys22.PartyBankAccountList)
using System.Collections;
using System.Collections.Generic;

namespace S50cSys22
{
    public class PartyBankAccountList : IEnumerable
    {
        private readonly List<PartyBankAccount> _items = new List<PartyBankAccount>();

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public void Add(PartyBankAccount account)
        {
            _items.Add(account);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
