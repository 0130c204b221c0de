using System;
using System.Drawing.Text;

namespace C1.Framework
{
    public class MnemonicButtonElement : ButtonElement, IMnemonicElement
    {
        private readonly TextElement _textElement;

        public MnemonicButtonElement()
            : this(string.Empty)
        {
        }

        public MnemonicButtonElement(string text)
        {
            _textElement = new TextElement(text) { AutoWidth = true, AutoHeight = true, HotkeyPrefix = HotkeyPrefix.Show, HitTestable = false };
            Children.Add(_textElement);
            Style.HorizontalAlignment = Alignment.Center;
        }

        public string Text
        {
            get { return _textElement.Text; }
            set { _textElement.Text = value; }
        }

        public HotkeyPrefix HotkeyPrefix
        {
            get { return _textElement.HotkeyPrefix; }
            set { _textElement.HotkeyPrefix = value; }
        }

        public bool DefaultButton { get; set; }

        public TextElement GetTextElement()
        {
            return _textElement;
        }

        public IconElement GetIconElement()
        {
            foreach (Element child in Children)
            {
                IconElement icon = child as IconElement;
                if (icon != null)
                {
                    return icon;
                }
            }
            return null;
        }

        public void SetHotkeyPrefix(HotkeyPrefix prefix)
        {
            HotkeyPrefix = prefix;
        }

        public override bool HandleMnemonic()
        {
            if (!IsEnabled || !IsVisible)
            {
                return false;
            }
            OnClick(EventArgs.Empty);
            return true;
        }
    }
}
