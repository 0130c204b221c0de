// Stands in for the payment lines of a Sage 50c transaction (S50cBO22.TenderLineItemList / TenderLineItemListClass)
using System.Collections;
using System.Collections.Generic;

namespace S50cBO22
{
    public class TenderLineItemList : IEnumerable
    {
        private readonly List<TenderLineItem> _items = new List<TenderLineItem>();

        public double TotalAmount { get; set; }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public void Add(TenderLineItem item)
        {
            _items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class TenderLineItemListClass : TenderLineItemList
    {
    }
}
