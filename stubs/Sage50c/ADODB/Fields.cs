// Stands in for ADO's field collection of a recordset (ADODB.Fields)
using System;
using System.Collections;
using System.Collections.Generic;

namespace ADODB
{
    public class Fields : IEnumerable
    {
        private readonly List<Field> _fields = new List<Field>();

        internal void Add(Field field)
        {
            _fields.Add(field);
        }

        public int Count
        {
            get
            {
                return _fields.Count;
            }
        }

        public Field this[int index]
        {
            get
            {
                return _fields[index];
            }
        }

        public Field this[string name]
        {
            get
            {
                var field = _fields.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                if (field == null)
                {
                    throw new IndexOutOfRangeException("Item cannot be found in the collection corresponding to the requested name or ordinal: " + name);
                }
                return field;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _fields.GetEnumerator();
        }
    }
}
