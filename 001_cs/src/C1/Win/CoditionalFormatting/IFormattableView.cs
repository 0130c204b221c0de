using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.CoditionalFormatting
{
    public interface IFormattableView
    {
        event EventHandler<ItemFormattingEventArgs> ItemFormatting;

        event ListChangedEventHandler DataChanged;

        object GetValue(int row, string fieldName);

        IEnumerable<string> GetFieldNames();

        void UpdateView();

        int GetItemCount();
    }
}
