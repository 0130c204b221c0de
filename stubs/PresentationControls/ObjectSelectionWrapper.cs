// Stands in for PresentationControls.ObjectSelectionWrapper<T> (CodeProject CheckBoxComboBox): one item of a list with its selection.
using System.ComponentModel;

namespace PresentationControls
{
    public class ObjectSelectionWrapper<T> : INotifyPropertyChanged
    {
        private readonly string _displayNameProperty;
        private bool _selected;

        public ObjectSelectionWrapper(T item, string displayNameProperty)
        {
            Item = item;
            _displayNameProperty = displayNameProperty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Item { get; }

        public string Name
        {
            get
            {
                var property = string.IsNullOrEmpty(_displayNameProperty) || Item == null ? null : TypeDescriptor.GetProperties(Item)[_displayNameProperty];
                return property != null ? property.GetValue(Item)?.ToString() : Item?.ToString();
            }
        }

        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                {
                    return;
                }

                _selected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
