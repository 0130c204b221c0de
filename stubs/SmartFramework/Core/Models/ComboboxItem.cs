// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.ComboboxItem).
namespace SmartFramework.Core.Models
{
    public class ComboboxItem
    {
        public object Value { get; set; }

        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
