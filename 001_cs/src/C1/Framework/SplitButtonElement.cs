using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class SplitButtonElement : ButtonElement, IDropDownOwner
    {
        public class SplitButtonElementDropDownListItem
        {
            public string Value { get; set; }

            public string DisplayText { get; set; }

            public bool IsHeader { get; set; }
        }

        public class DropDownList : DropDownFormBase
        {
            public class DropDownListItemElement : TextElement
            {
                public DropDownListItemElement(SplitButtonElementDropDownListItem item)
                    : base(item.DisplayText)
                {
                    Item = item;
                    AutoHeight = true;
                    AutoWidth = true;
                    Enabled = !item.IsHeader;
                }

                public SplitButtonElementDropDownListItem Item { get; }
            }

            private readonly SplitButtonElement _owner;
            private readonly XView _view;
            private readonly ColumnPanel _panel;
            private readonly List<DropDownListItemElement> _items = new List<DropDownListItemElement>();

            public DropDownList(SplitButtonElement owner)
                : base(owner)
            {
                _owner = owner;
                Focusable = true;
                PlainBorders = true;
                _panel = new ColumnPanel(new Style { Padding = new Thickness(1), HorizontalAlignment = Alignment.Stretch }) { AutoHeight = true, AutoWidth = true };
                _view = new XView { Dock = DockStyle.Fill, Element = _panel };
                Controls.Add(_view);
            }

            public Control Control
            {
                get { return _view; }
            }

            public List<DropDownListItemElement> Items
            {
                get { return _items; }
            }

            public int SelectedIndex
            {
                get { return _owner.SelectedIndex; }
            }

            internal void SetItems(IEnumerable<SplitButtonElementDropDownListItem> items)
            {
                _items.Clear();
                _panel.Children.Clear();
                foreach (SplitButtonElementDropDownListItem item in items)
                {
                    DropDownListItemElement element = new DropDownListItemElement(item);
                    element.Click += OnItemClick;
                    _items.Add(element);
                    _panel.Children.Add(element);
                }
                UpdateLayout();
            }

            public void UpdateLayout()
            {
                _panel.SetDirty();
                _view.PerformLayout();
            }

            protected override Size GetContentSize()
            {
                Size preferred = _view.GetPreferredSize(Size.Empty);
                return new Size(Math.Max(preferred.Width + 2, _owner.HostBounds.Width), preferred.Height + 2);
            }

            protected override Rectangle GetOwnerBounds()
            {
                return _owner.HostBounds;
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                BeginInvoke((MethodInvoker)CloseForm);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                base.OnKeyDown(e);
                if (e.KeyCode == Keys.Escape)
                {
                    CloseForm();
                }
            }

            private void OnItemClick(object sender, EventArgs e)
            {
                _owner.SelectedIndex = _items.IndexOf((DropDownListItemElement)sender);
                CloseForm();
            }
        }

        private readonly TextElement _textElement;
        private readonly PathIconElement _icon;
        private DropDownList _dropDown;
        private List<SplitButtonElementDropDownListItem> _listItems = new List<SplitButtonElementDropDownListItem>();
        private int _selectedIndex = -1;

        public event EventHandler SelectedItemChanged;

        public SplitButtonElement()
        {
            _textElement = new TextElement { AutoWidth = true, AutoHeight = true, HitTestable = false };
            _icon = new PathIconElement(new C1PathIcon("", new Size(8, 8), Color.Black, "M0 2H8L4 6Z")) { HitTestable = false };
            Children.Add(_textElement);
            Children.Add(_icon);
        }

        public DropDownList DropDown
        {
            get
            {
                if (_dropDown == null || _dropDown.IsDisposed)
                {
                    DropDown = new DropDownList(this);
                }
                return _dropDown;
            }
            set
            {
                _dropDown = value;
                _dropDown?.SetItems(_listItems);
            }
        }

        public IconElement Icon
        {
            get { return _icon; }
        }

        public List<DropDownList.DropDownListItemElement> Items
        {
            get { return DropDown.Items; }
        }

        public bool SuppressEvents { get; set; }

        public bool IsDroppedDown
        {
            get { return _dropDown != null && !_dropDown.IsDisposed && _dropDown.Visible; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= _listItems.Count || value == _selectedIndex)
                {
                    return;
                }
                _selectedIndex = value;
                _textElement.Text = value < 0 ? string.Empty : _listItems[value].DisplayText;
                OnSelectedIndexChanged();
                if (!SuppressEvents)
                {
                    SelectedItemChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public SplitButtonElementDropDownListItem SelectedItem
        {
            get { return _selectedIndex < 0 ? null : _listItems[_selectedIndex]; }
        }

        public void AddItems(IEnumerable<SplitButtonElementDropDownListItem> items)
        {
            _listItems.AddRange(items);
            _dropDown?.SetItems(_listItems);
            SetDirty();
        }

        public void SetSelectedItembyValue(string value)
        {
            SelectedIndex = _listItems.FindIndex(x => !x.IsHeader && x.Value == value);
        }

        protected virtual void OnSelectedIndexChanged()
        {
            SetDirty();
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (IsDroppedDown)
            {
                _dropDown.CloseForm();
            }
            else
            {
                DropDown.OpenForm();
            }
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Down:
                    SelectedIndex = NextIndex(1);
                    e.Handled = true;
                    return;
                case Keys.Up:
                    SelectedIndex = NextIndex(-1);
                    e.Handled = true;
                    return;
            }
            base.OnKeyDown(e);
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            int width = 0;
            foreach (SplitButtonElementDropDownListItem item in _listItems)
            {
                width = Math.Max(width, TextRenderer.MeasureText(graphics, item.DisplayText ?? string.Empty, style.Font).Width);
            }
            _textElement.Layout(graphics);
            _icon.Layout(graphics);
            return new Size(Math.Max(width, _textElement.Width) + _icon.Width, Math.Max(_textElement.Height, _icon.Height));
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            _textElement.Layout(graphics);
            _icon.Layout(graphics);
            bool rtl = RightToLeft;
            _icon.Location = new Point(rtl ? content.X : content.Right - _icon.Width, content.Y + (content.Height - _icon.Height) / 2);
            _textElement.Location = new Point(rtl ? content.Right - _textElement.Width : content.X, content.Y + (content.Height - _textElement.Height) / 2);
        }

        private int NextIndex(int step)
        {
            for (int i = _selectedIndex + step; i >= 0 && i < _listItems.Count; i += step)
            {
                if (!_listItems[i].IsHeader)
                {
                    return i;
                }
            }
            return _selectedIndex;
        }

        #region IDropDownOwner

        Control IDropDownOwner.HostControl
        {
            get { return Host?.Control; }
        }

        DropDownAlignment IDropDownOwner.DropDownAlign
        {
            get { return DropDownAlignment.Auto; }
        }

        int IDropDownOwner.GapHeight
        {
            get { return 0; }
        }

        bool IDropDownOwner.IsRightToLeft
        {
            get { return RightToLeft; }
        }

        bool IDropDownOwner.IsClosing { get; set; }

        IDropDownForm IDropDownOwner.DropDownForm
        {
            get { return _dropDown; }
        }

        bool IDropDownOwner.StickDropDownToSideBorder
        {
            get { return false; }
        }

        void IDropDownOwner.CloseForm()
        {
            _dropDown?.CloseForm();
        }

        Control IDropDownOwner.GetFocusableControl()
        {
            return Host?.Control;
        }

        void IDropDownOwner.HandleDropDownClosed()
        {
            SetFlags(ElementFlags.Pressed, false);
        }

        void IDropDownOwner.HandleDropDownOpened()
        {
        }

        void IDropDownOwner.OnPostChanges(Element element)
        {
        }

        #endregion
    }
}
