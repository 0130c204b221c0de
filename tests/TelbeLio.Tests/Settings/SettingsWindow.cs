using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using S50cBL22;
using S50cCore22;
using S50cSys22;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Sage50c.Handlers;
using TelbeLio.Tests.Grid;
using VBA;

namespace TelbeLio.Tests.Settings
{
    internal sealed class SettingsWindow : IDisposable
    {
        private readonly ExtenderEvents _events = new ExtenderEvents("systeminfo");
        private readonly SettingsPanelHost _host;
        private readonly Form _window = new Form { Width = 1100, Height = 800 };
        private readonly Timer _guard = new Timer { Interval = 100 };
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;

        public SettingsWindow(ISmartApp smartApp, params Type[] opened)
        {
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                Messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            _guard.Tick += (sender, e) =>
            {
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.GetType().Name != "LicenseDialog").ToList())
                {
                    Dialogs.Add(dialog.GetType().Name);
                    if (Answer == null)
                    {
                        dialog.Close();
                    }
                    else
                    {
                        Answer(dialog);
                    }
                }
            };
            _guard.Start();

            _host = new SettingsPanelHost(smartApp);
            _host.SetEventHandler(_events);
            Panels = LicenseNag.Dismissing(() => (List<IChildPanel>)_events.RaiseInitialize(new ExtendedPropertyList { ["Entity"] = "systeminfo" })["ChildPanels"]);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (var panel in Panels)
            {
                var form = (Form)panel;
                form.TopLevel = false;
                form.Dock = DockStyle.Fill;
                var page = new TabPage(panel.Title);
                page.Controls.Add(form);
                form.Visible = true;
                tabs.TabPages.Add(page);
            }
            _window.Controls.Add(tabs);
            _window.Show();
            foreach (TabPage page in tabs.TabPages)
            {
                if (opened.Contains(page.Controls[0].GetType()))
                {
                    tabs.SelectedTab = page;
                    Application.DoEvents();
                }
            }
        }

        public List<IChildPanel> Panels { get; }

        public List<string> Messages { get; } = new List<string>();

        public List<string> Dialogs { get; } = new List<string>();

        public Action<Form> Answer { get; set; }

        public T Panel<T>()
        {
            return Panels.OfType<T>().Single();
        }

        public static T Find<T>(Control root, string name = null) where T : Control
        {
            return Descendants(root).OfType<T>().First(c => name == null || c.Name == name);
        }

        public ExtendedEventResult Validate()
        {
            return _events.RaiseValidating(new ExtendedPropertyList { ["Entity"] = "systeminfo" });
        }

        public ExtendedEventResult Save()
        {
            return _events.RaiseSave(new ExtendedPropertyList { ["Entity"] = "systeminfo" });
        }

        public void Dispose()
        {
            _events.RaiseDispose(null);
            _window.Dispose();
            _guard.Dispose();
            CoreGlobalSettings.Presenter = _presenter;
        }

        private static IEnumerable<Control> Descendants(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (var grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
