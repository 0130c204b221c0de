using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TelbeLio.Enums;

namespace TelbeLio.Sage50c.Components
{
    public class ComboBoxReceiptDate : ComboBoxBase
    {
        protected override IEnumerable<KeyValuePair<object, string>> GetItems()
        {
            return Enum.GetValues(typeof(ReceiptDateType)).Cast<ReceiptDateType>()
                       .Select(value => new KeyValuePair<object, string>(value,
                           (Attribute.GetCustomAttribute(typeof(ReceiptDateType).GetField(value.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute)?.Description ?? value.ToString()));
        }
    }
}
