// Stands in for the Sage 50c menu entries an extender adds to the host (S50cBL22.ExtenderMenuItems / ExtenderMenuItem)
using System.Collections;
using System.Collections.Generic;

namespace S50cBL22
{
    public class ExtenderMenuItems : IEnumerable
    {
        private readonly List<ExtenderMenuItem> _items = new List<ExtenderMenuItem>();

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public ExtenderMenuItem Add(string key, string caption)
        {
            var item = new ExtenderMenuItem(key, caption);
            _items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class ExtenderMenuItem
    {
        public ExtenderMenuItem(string key, string caption)
        {
            Key = key;
            Caption = caption;
            ChildItems = new ExtenderMenuItems();
        }

        public string Key { get; }

        public string Caption { get; }

        public ExtenderMenuItems ChildItems { get; }
    }
}
