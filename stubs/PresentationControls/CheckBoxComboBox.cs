// Stands in for PresentationControls.CheckBoxComboBox (CodeProject): a ComboBox whose drop-down lists its items as check boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PresentationControls
{
    public class CheckBoxComboBox : ComboBox
    {
        private readonly List<CheckBoxComboBoxItem> _checkBoxItems = new List<CheckBoxComboBoxItem>();
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly ToolStripDropDown _popup = new ToolStripDropDown { Padding = Padding.Empty };
        private CheckBoxProperties _checkBoxProperties = new CheckBoxProperties();

        public CheckBoxComboBox()
        {
            _popup.Items.Add(new ToolStripControlHost(_panel) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false });
        }

        public event EventHandler CheckBoxCheckedChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CheckBoxComboBoxItem> CheckBoxItems => _checkBoxItems;

        public CheckBoxProperties CheckBoxProperties
        {
            get => _checkBoxProperties;
            set
            {
                _checkBoxProperties = value ?? new CheckBoxProperties();
                _checkBoxItems.ForEach(item => item.ForeColor = _checkBoxProperties.ForeColor);
            }
        }

        public string DisplayMemberSingleItem { get; set; }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            _panel.Controls.Clear();
            _checkBoxItems.Clear();

            foreach (var dataItem in (DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var item = new CheckBoxComboBoxItem(dataItem) { ForeColor = _checkBoxProperties.ForeColor };
                var display = string.IsNullOrEmpty(DisplayMemberSingleItem) ? null : TypeDescriptor.GetProperties(dataItem)[DisplayMemberSingleItem];
                if (display != null)
                {
                    item.Text = display.GetValue(dataItem)?.ToString();
                }

                item.CheckedChanged += Item_CheckedChanged;
                _checkBoxItems.Add(item);
                _panel.Controls.Add(item);
            }

            UpdateText();
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke((Action)ShowPopup);
        }

        private void ShowPopup()
        {
            DroppedDown = false;
            var height = Math.Min(_checkBoxItems.Sum(item => item.Height + item.Margin.Vertical) + 4, Math.Max(DropDownHeight, 100));
            _panel.Size = new System.Drawing.Size(Math.Max(Width, DropDownWidth), height);
            _popup.Items[0].Size = _panel.Size;
            _popup.Show(this, 0, Height);
        }

        private void Item_CheckedChanged(object sender, EventArgs e)
        {
            UpdateText();
            CheckBoxCheckedChanged?.Invoke(sender, e);
        }

        private void UpdateText()
        {
            if (DropDownStyle != ComboBoxStyle.DropDownList)
            {
                Text = string.Join(", ", _checkBoxItems.Where(item => item.Checked).Select(item => item.Text));
            }
        }
    }
}
