// Stands in for the Sage 50c list of a document's extra fields (S50cSys22.ExtraFieldList / ExtraFieldListClass)
using System.Collections;
using System.Collections.Generic;

namespace S50cSys22
{
    public class ExtraFieldList : IEnumerable
    {
        private readonly List<ExtraField> _items = new List<ExtraField>();

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public void Add(ExtraField extraField)
        {
            _items.Add(extraField);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class ExtraFieldListClass : ExtraFieldList
    {
    }
}
