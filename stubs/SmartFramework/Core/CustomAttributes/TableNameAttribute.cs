// Stands in for the maker's SmartFramework (SmartFramework.Core.CustomAttributes.TableNameAttribute).
using System;

namespace SmartFramework.Core.CustomAttributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableNameAttribute : Attribute
    {
        public TableNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
