// Stands in for the Sage 50c tab strip that shows the panels an extender gives a window
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using S50cBL22;

namespace SageHost
{
    internal static class ChildPanels
    {
        public static List<IChildPanel> From(ExtendedEventResult result)
        {
            var panels = new List<IChildPanel>();
            if (result["ChildPanels"] is IEnumerable list)
            {
                foreach (var item in list)
                {
                    if (item is IChildPanel panel)
                    {
                        panels.Add(panel);
                    }
                }
            }
            return panels;
        }

        public static void AddTabs(TabControl tabs, IEnumerable<IChildPanel> panels)
        {
            foreach (var panel in panels)
            {
                var page = new TabPage(panel.Title) { ToolTipText = panel.Description };
                var control = panel as Control ?? Control.FromHandle(new System.IntPtr(panel.Handler));
                if (control is Form form)
                {
                    form.TopLevel = false;
                    form.FormBorderStyle = FormBorderStyle.None;
                }
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                control.Visible = true;
                page.Resize += (sender, e) => panel.SetSize(page.ClientSize.Width * 15, page.ClientSize.Height * 15);
                panel.SetBackcolor(SystemColors.Control.ToArgb());
                tabs.TabPages.Add(page);
            }
        }
    }
}
