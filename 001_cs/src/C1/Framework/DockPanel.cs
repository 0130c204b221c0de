using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    public class DockPanel : Element
    {
        private readonly Dictionary<Element, DockStyle> _docks = new Dictionary<Element, DockStyle>();

        public DockPanel()
        {
        }

        public DockPanel(Style style)
            : base(style)
        {
        }

        public void AddChild(Element element, DockStyle dock)
        {
            _docks[element] = dock;
            Children.Add(element);
        }

        public DockStyle GetDock(Element element)
        {
            DockStyle dock;
            return _docks.TryGetValue(element, out dock) ? dock : DockStyle.Top;
        }

        protected override Size Measure(Graphics graphics, Style style)
        {
            int width = 0, height = 0, fillWidth = 0, fillHeight = 0, dockHeight = 0;
            foreach (Element child in Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                child.Layout(graphics);
                switch (GetDock(child))
                {
                    case DockStyle.Left:
                    case DockStyle.Right:
                        width += child.Width;
                        height = Math.Max(height, child.Height);
                        break;
                    case DockStyle.Top:
                    case DockStyle.Bottom:
                        dockHeight += child.Height;
                        width = Math.Max(width, child.Width);
                        break;
                    default:
                        fillWidth = Math.Max(fillWidth, child.Width);
                        fillHeight = Math.Max(fillHeight, child.Height);
                        break;
                }
            }
            return new Size(width + fillWidth, dockHeight + Math.Max(height, fillHeight));
        }

        protected override void LayoutChildren(Graphics graphics, Style style)
        {
            Rectangle rest = ContentBounds;
            bool rtl = RightToLeft;
            foreach (Element child in Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                child.Layout(graphics);
                DockStyle dock = GetDock(child);
                if (rtl && dock == DockStyle.Left)
                {
                    dock = DockStyle.Right;
                }
                else if (rtl && dock == DockStyle.Right)
                {
                    dock = DockStyle.Left;
                }
                switch (dock)
                {
                    case DockStyle.Left:
                        child.Bounds = new Rectangle(rest.X, rest.Y, child.Width, rest.Height);
                        rest = new Rectangle(rest.X + child.Width, rest.Y, Math.Max(0, rest.Width - child.Width), rest.Height);
                        break;
                    case DockStyle.Right:
                        child.Bounds = new Rectangle(rest.Right - child.Width, rest.Y, child.Width, rest.Height);
                        rest.Width = Math.Max(0, rest.Width - child.Width);
                        break;
                    case DockStyle.Top:
                        child.Bounds = new Rectangle(rest.X, rest.Y, rest.Width, child.Height);
                        rest = new Rectangle(rest.X, rest.Y + child.Height, rest.Width, Math.Max(0, rest.Height - child.Height));
                        break;
                    case DockStyle.Bottom:
                        child.Bounds = new Rectangle(rest.X, rest.Bottom - child.Height, rest.Width, child.Height);
                        rest.Height = Math.Max(0, rest.Height - child.Height);
                        break;
                    default:
                        child.Bounds = rest;
                        break;
                }
                child.Layout(graphics);
            }
        }
    }
}
