// Stands in for the settled document lines of a Sage 50c receipt (S50cBO22.AccountTransactionDetailList / AccountTransactionDetailListClass)
using System.Collections;
using System.Collections.Generic;

namespace S50cBO22
{
    public class AccountTransactionDetailList : IEnumerable
    {
        private readonly List<AccountTransactionDetail> _items = new List<AccountTransactionDetail>();

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public void Add(AccountTransactionDetail detail)
        {
            _items.Add(detail);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class AccountTransactionDetailListClass : AccountTransactionDetailList
    {
    }
}
