using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Components
{
    public abstract class ComboBoxBase : ComboBox
    {
        public bool AddEmptyLine { get; set; }

        public string AddEmptyLineText { get; set; } = string.Empty;

        public object AddEmptyLineValue { get; set; } = -1;

        public bool LoadOnInitialize { get; set; }

        public void Load()
        {
            var items = GetItems().ToList();

            if (AddEmptyLine)
            {
                items.Insert(0, new KeyValuePair<object, string>(AddEmptyLineValue, AddEmptyLineText));
            }

            DisplayMember = nameof(KeyValuePair<object, string>.Value);
            ValueMember = nameof(KeyValuePair<object, string>.Key);
            DataSource = items;
        }

        protected abstract IEnumerable<KeyValuePair<object, string>> GetItems();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (LoadOnInitialize && DataSource == null && LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                Load();
            }
        }
    }
}
