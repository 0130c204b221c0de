// Stands in for the Sage 50c entity window frame: the toolbar, the tabs and the extender panels of an entity
using System;
using System.Windows.Forms;
using S50cBL22;
using S50cSys22;

namespace SageHost
{
    public abstract class EntityWindow : Form
    {
        protected EntityWindow(ExtenderEvents events, string title)
        {
            Events = events;
            Text = title;
            Width = 760;
            Height = 520;
            Tabs.Dock = DockStyle.Fill;
            Tabs.TabPages.Add(General);
            General.Controls.Add(Fields);
            Fields.Dock = DockStyle.Fill;
            Fields.ColumnCount = 2;
            Fields.AutoScroll = true;
            Toolbar.Items.Add("Novo", null, (sender, e) => Run(NewEntity));
            Toolbar.Items.Add("Abrir", null, (sender, e) => Run(LoadEntity));
            Toolbar.Items.Add("Gravar", null, (sender, e) => Run(SaveEntity));
            Toolbar.Items.Add("Anular", null, (sender, e) => Run(DeleteEntity));
            Controls.Add(Tabs);
            Controls.Add(Toolbar);
            Controls.Add(Status);
            Load += (sender, e) => Run(Initialize);
        }

        protected ExtenderEvents Events { get; }

        protected TabControl Tabs { get; } = new TabControl();

        protected TabPage General { get; } = new TabPage("Geral");

        protected TableLayoutPanel Fields { get; } = new TableLayoutPanel();

        protected ToolStrip Toolbar { get; } = new ToolStrip();

        protected StatusStrip Status { get; } = new StatusStrip();

        protected abstract ExtendedPropertyList InitializeData();

        protected abstract void NewEntity();

        protected abstract void LoadEntity();

        protected abstract void SaveEntity();

        protected abstract void DeleteEntity();

        protected T AddField<T>(string caption, T control) where T : Control
        {
            Fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Width = 300;
            Fields.Controls.Add(control);
            return control;
        }

        protected void Report(string message)
        {
            Status.Items.Clear();
            Status.Items.Add(message);
        }

        private void Initialize()
        {
            var result = Events.RaiseInitialize(InitializeData());
            ChildPanels.AddTabs(Tabs, ChildPanels.From(result));
            if (result["ExtenderMenuItems"] is ExtenderMenuItems menuItems)
            {
                var extensions = new ToolStripDropDownButton("Extensões");
                HostWindow.AddMenus(menuItems, extensions.DropDownItems, Events.RaiseMenuItem);
                Toolbar.Items.Add(extensions);
            }
            NewEntity();
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Report(ex.Message);
                MessageBox.Show(this, ex.Message, Text);
            }
        }
    }
}
