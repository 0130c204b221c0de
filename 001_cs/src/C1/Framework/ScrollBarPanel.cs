using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Framework
{
    public class ScrollablePanel : Element
    {
        private Point _scrollPosition;

        public event EventHandler ScrollPositionChanged;

        public Point ScrollPosition
        {
            get { return _scrollPosition; }
            set
            {
                if (_scrollPosition != value)
                {
                    _scrollPosition = value;
                    Invalidate();
                    ScrollPositionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public Element Content
        {
            get { return HasChildren ? Children[0] : null; }
        }

        public void ScrollIntoView(Element element)
        {
            Element content = Content;
            if (element == null || content == null)
            {
                return;
            }
            Rectangle r = element.HostBounds;
            Rectangle view = HostBounds;
            int offset = -_scrollPosition.Y;
            if (r.Top < view.Top)
            {
                offset -= view.Top - r.Top;
            }
            else if (r.Bottom > view.Bottom)
            {
                offset += r.Bottom - view.Bottom;
            }
            ScrollBarPanel owner = Parent as ScrollBarPanel;
            if (owner != null)
            {
                owner.ScrollBarVertical.Value = offset;
            }
            else
            {
                ScrollPosition = new Point(_scrollPosition.X, -Math.Max(0, offset));
            }
        }

        protected override Point ChildOffset
        {
            get { return _scrollPosition; }
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Element content = Content;
            if (content != null && content.Visible)
            {
                content.Width = Width;
                content.Layout(graphics);
                content.Location = Point.Empty;
            }
        }

        protected override void RenderChildren(Graphics graphics)
        {
            Region clip = graphics.Clip;
            graphics.SetClip(new Rectangle(Point.Empty, Size), CombineMode.Intersect);
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(_scrollPosition.X, _scrollPosition.Y);
            base.RenderChildren(graphics);
            graphics.Restore(state);
            graphics.Clip = clip;
        }
    }

    public class ScrollBarPanel : Element
    {
        private readonly ScrollablePanel _scrollablePanel;
        private readonly ScrollBarElement _scrollBarVertical;

        public ScrollBarPanel()
        {
            _scrollablePanel = new ScrollablePanel();
            _scrollBarVertical = new ScrollBarElement { SmallChange = 16 };
            _scrollBarVertical.ValueChanged += (s, e) =>
            {
                _scrollablePanel.ScrollPosition = new Point(0, -_scrollBarVertical.Value);
                OnScrollPositionChanged(EventArgs.Empty);
            };
            Children.Add(_scrollablePanel);
            Children.Add(_scrollBarVertical);
        }

        public ScrollablePanel ScrollablePanel
        {
            get { return _scrollablePanel; }
        }

        public ScrollBarElement ScrollBarVertical
        {
            get { return _scrollBarVertical; }
        }

        public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;

        public Element ContentElement
        {
            get { return _scrollablePanel.Content; }
            set
            {
                _scrollablePanel.Children.Clear();
                if (value != null)
                {
                    _scrollablePanel.Children.Add(value);
                }
                _scrollBarVertical.Value = 0;
                SetDirty();
            }
        }

        public virtual void OnScrollPositionChanged(EventArgs e)
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle content = ContentBounds;
            Element element = ContentElement;
            int contentHeight = 0;
            if (element != null && element.Visible)
            {
                element.Layout(graphics);
                contentHeight = element.Height;
            }
            bool needBar = contentHeight > content.Height && (ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both);
            int barWidth = needBar ? _scrollBarVertical.Width : 0;
            _scrollBarVertical.Visible = needBar;
            bool rtl = RightToLeft;
            _scrollablePanel.Bounds = new Rectangle(rtl ? content.X + barWidth : content.X, content.Y, content.Width - barWidth, content.Height);
            _scrollBarVertical.Bounds = new Rectangle(rtl ? content.X : content.Right - barWidth, content.Y, barWidth, content.Height);
            _scrollBarVertical.Maximum = Math.Max(0, contentHeight - 1);
            _scrollBarVertical.LargeChange = Math.Max(1, content.Height);
            _scrollablePanel.Layout(graphics);
            _scrollBarVertical.Layout(graphics);
        }
    }
}
