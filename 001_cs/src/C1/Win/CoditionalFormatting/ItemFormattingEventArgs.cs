using System.ComponentModel;

namespace C1.Win.CoditionalFormatting
{
    public class ItemFormattingEventArgs : CancelEventArgs
    {
        public ItemFormattingEventArgs(int row, string fieldName)
        {
            Row = row;
            FieldName = fieldName;
        }

        public int Row { get; }

        public string FieldName { get; }

        public IItemStyle Style { get; set; }
    }
}
