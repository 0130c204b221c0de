using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ScrollBarAnnotationInfo
    {
        private bool _enabled;
        private bool _showErrors = true;
        private bool _showHighlightedRows = true;
        private bool _showSelectedRows = true;
        private bool _showFocusedRow = true;
        private bool _showTooltips = true;

        public event PropertyChangedEventHandler PropertyChanged;

        [DefaultValue(false)]
        public bool Enabled
        {
            get { return _enabled; }
            set { Set(ref _enabled, value, nameof(Enabled)); }
        }

        [DefaultValue(true)]
        public bool ShowErrors
        {
            get { return _showErrors; }
            set { Set(ref _showErrors, value, nameof(ShowErrors)); }
        }

        [DefaultValue(true)]
        public bool ShowHighlightedRows
        {
            get { return _showHighlightedRows; }
            set { Set(ref _showHighlightedRows, value, nameof(ShowHighlightedRows)); }
        }

        [DefaultValue(true)]
        public bool ShowSelectedRows
        {
            get { return _showSelectedRows; }
            set { Set(ref _showSelectedRows, value, nameof(ShowSelectedRows)); }
        }

        [DefaultValue(true)]
        public bool ShowFocusedRow
        {
            get { return _showFocusedRow; }
            set { Set(ref _showFocusedRow, value, nameof(ShowFocusedRow)); }
        }

        [DefaultValue(true)]
        public bool ShowTooltips
        {
            get { return _showTooltips; }
            set { Set(ref _showTooltips, value, nameof(ShowTooltips)); }
        }

        private void Set(ref bool field, bool value, string name)
        {
            if (field != value)
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
