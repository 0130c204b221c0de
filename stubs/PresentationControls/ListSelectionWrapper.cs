// Stands in for PresentationControls.ListSelectionWrapper<T> (CodeProject CheckBoxComboBox): a list wrapped with a selection per item.
using System.Collections.Generic;
using System.Linq;

namespace PresentationControls
{
    public class ListSelectionWrapper<T> : List<ObjectSelectionWrapper<T>>
    {
        public ListSelectionWrapper(IEnumerable<T> source, string displayNameProperty)
        {
            AddRange(source.Select(item => new ObjectSelectionWrapper<T>(item, displayNameProperty)));
        }

        public ObjectSelectionWrapper<T> FindObjectWithItem(T item)
        {
            return this.FirstOrDefault(wrapper => EqualityComparer<T>.Default.Equals(wrapper.Item, item));
        }
    }
}
