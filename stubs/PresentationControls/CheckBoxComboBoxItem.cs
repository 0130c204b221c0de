// Stands in for PresentationControls.CheckBoxComboBoxItem (CodeProject CheckBoxComboBox): the check box shown for one list item.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace PresentationControls
{
    public class CheckBoxComboBoxItem : CheckBox
    {
        private readonly PropertyInfo _selectedProperty;

        public CheckBoxComboBoxItem(object comboBoxItem)
        {
            ComboBoxItem = comboBoxItem;
            AutoSize = true;
            Text = comboBoxItem?.ToString();
            _selectedProperty = comboBoxItem?.GetType().GetProperty("Selected", typeof(bool));

            if (_selectedProperty != null)
            {
                Checked = (bool)_selectedProperty.GetValue(comboBoxItem);
            }

            if (comboBoxItem is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += ComboBoxItem_PropertyChanged;
            }
        }

        public object ComboBoxItem { get; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            _selectedProperty?.SetValue(ComboBoxItem, Checked);
            base.OnCheckedChanged(e);
        }

        private void ComboBoxItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selected")
            {
                Checked = (bool)_selectedProperty.GetValue(ComboBoxItem);
            }
        }
    }
}
