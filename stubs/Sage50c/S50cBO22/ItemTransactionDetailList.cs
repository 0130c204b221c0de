// Stands in for the lines of a Sage 50c document (S50cBO22.ItemTransactionDetailList)
using System.Collections;
using System.Collections.Generic;

namespace S50cBO22
{
    public class ItemTransactionDetailList : IEnumerable
    {
        private readonly List<ItemTransactionDetail> _items = new List<ItemTransactionDetail>();

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public void Add(ItemTransactionDetail detail)
        {
            _items.Add(detail);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
