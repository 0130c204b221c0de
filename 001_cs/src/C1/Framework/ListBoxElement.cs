using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class ScrollableCheckList : ScrollBarPanel
    {
    }

    public class ListBoxElement : Element
    {
        private readonly CheckBoxButtonElement _checkAll;
        private readonly ScrollableCheckList _scrollableCheckList;
        private readonly ColumnPanel _itemsPanel;

        public ListBoxElement()
        {
            _checkAll = new CheckBoxButtonElement { Focusable = true };
            _checkAll.CheckedChanged += OnCheckAllChanged;
            _itemsPanel = new ColumnPanel(new Style()) { AutoHeight = true };
            _scrollableCheckList = new ScrollableCheckList();
            _scrollableCheckList.ContentElement = _itemsPanel;
            Children.Add(_checkAll);
            Children.Add(_scrollableCheckList);
        }

        public CheckBoxButtonElement CheckAll
        {
            get { return _checkAll; }
        }

        public ScrollableCheckList ScrollableCheckList
        {
            get { return _scrollableCheckList; }
        }

        public ElementList Items
        {
            get { return _itemsPanel.Children; }
        }

        public string NullEmptyString { get; set; }

        public string NullString
        {
            get { return Part(0); }
        }

        public string EmptyString
        {
            get { return Part(1); }
        }

        public bool UpdateCheckList { get; set; }

        public void ClearItems()
        {
            Items.Clear();
            _scrollableCheckList.ScrollBarVertical.Value = 0;
        }

        public CheckBoxButtonElement AddItem(string text, bool check)
        {
            CheckBoxButtonElement item = new CheckBoxButtonElement { Text = text, Checked = check, Focusable = true };
            item.CheckedChanged += OnItemCheckedChanged;
            Items.Add(item);
            return item;
        }

        public bool IsItemChecked(string text)
        {
            foreach (CheckBoxButtonElement item in Items)
            {
                if (item.Text == text)
                {
                    return item.Checked;
                }
            }
            return false;
        }

        public bool AreAllItemsChecked(bool value)
        {
            foreach (CheckBoxButtonElement item in Items)
            {
                if (item.Checked != value)
                {
                    return false;
                }
            }
            return true;
        }

        public void UpdateSelectAllCheckState()
        {
            bool update = UpdateCheckList;
            UpdateCheckList = true;
            try
            {
                _checkAll.CheckState = Items.Count > 0 && AreAllItemsChecked(true) ? CheckState.Checked
                    : AreAllItemsChecked(false) ? CheckState.Unchecked : CheckState.Indeterminate;
            }
            finally
            {
                UpdateCheckList = update;
            }
        }

        protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
        {
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            Element focused = Host?.FocusedElement;
            if (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)
            {
                if (focused != null && focused != this)
                {
                    focused.OnKeyDown(e);
                }
                return;
            }
            int index = focused == _checkAll ? -1 : Items.IndexOf(focused);
            index += e.KeyCode == Keys.Down ? 1 : -1;
            Element next = index < 0 ? _checkAll : index < Items.Count ? Items[index] : null;
            if (next != null)
            {
                next.Focus();
                if (next != _checkAll)
                {
                    _scrollableCheckList.ScrollablePanel.ScrollIntoView(next);
                }
            }
            e.Handled = true;
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            Element focused = Host?.FocusedElement;
            if (focused != null && focused != this)
            {
                focused.OnKeyPress(e);
            }
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            _checkAll.Layout(graphics);
            return new Size(_checkAll.Width, _checkAll.Height);
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            _checkAll.Layout(graphics);
            _checkAll.Location = new Point(RightToLeft ? content.Right - _checkAll.Width : content.X, content.Y);
            _scrollableCheckList.Bounds = new Rectangle(content.X, content.Y + _checkAll.Height, content.Width, Math.Max(0, content.Height - _checkAll.Height));
            _scrollableCheckList.Layout(graphics);
        }

        private string Part(int index)
        {
            string[] parts = (NullEmptyString ?? string.Empty).Split(';');
            return index < parts.Length ? parts[index] : string.Empty;
        }

        private void OnCheckAllChanged(object sender, EventArgs e)
        {
            if (UpdateCheckList)
            {
                return;
            }
            bool value = _checkAll.CheckState != CheckState.Unchecked;
            UpdateCheckList = true;
            try
            {
                _checkAll.CheckState = value ? CheckState.Checked : CheckState.Unchecked;
                foreach (CheckBoxButtonElement item in Items)
                {
                    item.Checked = value;
                    OnItemChecked(new C1ItemCheckEventArgs(Items.IndexOf(item), item.CheckState, value ? CheckState.Unchecked : CheckState.Checked));
                }
            }
            finally
            {
                UpdateCheckList = false;
            }
            OnItemChecked(new C1ItemCheckEventArgs(-1, _checkAll.CheckState, value ? CheckState.Unchecked : CheckState.Checked));
        }

        private void OnItemCheckedChanged(object sender, EventArgs e)
        {
            if (UpdateCheckList)
            {
                return;
            }
            CheckBoxButtonElement item = (CheckBoxButtonElement)sender;
            CheckState old = _checkAll.CheckState;
            OnItemChecked(new C1ItemCheckEventArgs(Items.IndexOf(item), item.CheckState, item.Checked ? CheckState.Unchecked : CheckState.Checked));
            UpdateSelectAllCheckState();
            if (old != _checkAll.CheckState)
            {
                OnItemChecked(new C1ItemCheckEventArgs(-1, _checkAll.CheckState, old));
            }
        }
    }
}
