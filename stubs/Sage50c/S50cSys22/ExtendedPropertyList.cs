// Stands in for the Sage 50c property bag passed with the host's events (S50cSys22.ExtendedPropertyList)
using System;
using System.Collections.Generic;

namespace S50cSys22
{
    public class ExtendedPropertyList
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string name]
        {
            get
            {
                return _values.TryGetValue(name, out var value) ? value : null;
            }
            set
            {
                _values[name] = value;
            }
        }
    }
}
