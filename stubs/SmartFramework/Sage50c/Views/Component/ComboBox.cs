// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Views.Component.ComboBox).
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Core.Models;

namespace SmartFramework.Sage50c.Views.Component
{
    public class ComboBox : System.Windows.Forms.ComboBox
    {
        public ComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public ComboBox(IContainer container) : this()
        {
            container?.Add(this);
        }

        public bool AddEmptyLine { get; set; }

        public string AddEmptyLineText { get; set; } = string.Empty;

        public object AddEmptyLineValue { get; set; } = -1;

        public bool LoadOnInitialize { get; set; }

        public void Load()
        {
            List<ComboboxItem> items = new List<ComboboxItem>();
            if (AddEmptyLine)
            {
                items.Add(new ComboboxItem { Value = AddEmptyLineValue, Text = AddEmptyLineText });
            }
            items.AddRange(LoadItems() ?? Enumerable.Empty<ComboboxItem>());
            DisplayMember = nameof(ComboboxItem.Text);
            ValueMember = nameof(ComboboxItem.Value);
            DataSource = items;
        }

        protected virtual IEnumerable<ComboboxItem> LoadItems()
        {
            return Enumerable.Empty<ComboboxItem>();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (LoadOnInitialize && DataSource == null && !DesignMode)
            {
                Load();
            }
        }
    }
}
