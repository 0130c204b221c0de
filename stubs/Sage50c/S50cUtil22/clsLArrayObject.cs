// Stands in for the Sage 50c object array (S50cUtil22.clsLArrayObject)
using System.Collections.Generic;

namespace S50cUtil22
{
    public class clsLArrayObject
    {
        private readonly List<object> _items = new List<object>();

        public void Add(object item)
        {
            _items.Add(item);
        }

        public int getCount()
        {
            return _items.Count;
        }

        public object get_item(int index)
        {
            return _items[index];
        }
    }
}
