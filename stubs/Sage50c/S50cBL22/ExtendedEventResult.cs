// Stands in for the Sage 50c extender event result (S50cBL22.ExtendedEventResult): named values the host reads back
using System;
using System.Collections.Generic;

namespace S50cBL22
{
    public class ExtendedEventResult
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

        public bool Success
        {
            get
            {
                return !(this["Success"] is bool success) || success;
            }
            set
            {
                this["Success"] = value;
            }
        }

        public string ResultMessage
        {
            get
            {
                return this["ResultMessage"] as string;
            }
            set
            {
                this["ResultMessage"] = value;
            }
        }
    }
}
