// Stands in for the Sage 50c main window: creates the extender of the ProgId, hands it the host's events and offers its menus
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using S50cBL22;
using S50cData22;
using S50cSys22;
using SmartFramework.Sage50c.Views;

namespace SageHost
{
    public class HostWindow : Form
    {
        public const string ProgId = "JaldaZo.TelbeLio.Sage50c";
        public const string ExtenderAssembly = "TelbeLio.Sage50c";

        private static readonly string[] _entities = { "customer", "saletransaction", "systeminfo" };

        private readonly ToolStripMenuItem _extensions = new ToolStripMenuItem("Extensões");
        private readonly TextBox _log = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        private readonly ExtenderSystemEvents _systemEvents = new ExtenderSystemEvents();
        private readonly Dictionary<string, ExtenderEvents> _events = new Dictionary<string, ExtenderEvents>();
        private _ISageExtender _extender;

        public HostWindow()
        {
            Text = "Sage 50c - SageHost";
            Width = 900;
            Height = 600;
            var menu = new MenuStrip();
            var file = new ToolStripMenuItem("Ficheiro");
            file.DropDownItems.Add("Sair", null, (sender, e) => Close());
            var entities = new ToolStripMenuItem("Entidades");
            entities.DropDownItems.Add("Clientes", null, (sender, e) => new CustomerWindow(Events("customer")).Show(this));
            entities.DropDownItems.Add("Documentos de venda", null, (sender, e) => new SalesDocumentWindow(Events("saletransaction")).Show(this));
            var settings = new ToolStripMenuItem("Configuração");
            settings.DropDownItems.Add("Parâmetros", null, (sender, e) => new SettingsWindow(Events("systeminfo")).Show(this));
            menu.Items.AddRange(new ToolStripItem[] { file, entities, settings, _extensions });
            MainMenuStrip = menu;
            Controls.Add(_log);
            Controls.Add(menu);
            Load += (sender, e) => LoadExtender();
            FormClosed += (sender, e) => Unload();
        }

        public static bool Accepted(IWin32Window owner, ExtendedEventResult result)
        {
            if (result.Success && !(result["LCancel"] is bool proceed && !proceed))
            {
                return true;
            }
            MessageBox.Show(owner, string.IsNullOrEmpty(result.ResultMessage) ? "A extensão não permitiu a operação." : result.ResultMessage, "Sage 50c");
            return false;
        }

        public void Log(string message)
        {
            Console.WriteLine("SageHost: " + message);
            _log.AppendText(message + Environment.NewLine);
        }

        private ExtenderEvents Events(string entity)
        {
            return _events.TryGetValue(entity, out var events) ? events : new ExtenderEvents(entity);
        }

        private void LoadExtender()
        {
            try
            {
                using (CompanyDatabase.Open())
                {
                    Log("Base de dados da empresa: " + CompanyDatabase.Path);
                }
                var type = FindExtender();
                if (type == null)
                {
                    return;
                }
                _extender = (_ISageExtender)Activator.CreateInstance(type);
                Log("Extensão criada: " + type.FullName);
                _extender.Initialize(Application.ProductName);
                var systemHandler = _extender.SetExtenderSystemEventHandler(_systemEvents);
                Log("SetExtenderSystemEventHandler: " + (systemHandler == null ? "sem gestor de sistema" : systemHandler.GetType().FullName));
                foreach (var entity in _entities)
                {
                    var events = new ExtenderEvents(entity);
                    _events[entity] = events;
                    _extender.SetExtenderEventHandler(entity, events);
                    Log("SetExtenderEventHandler(" + entity + "): " + events.Subscribers + " subscrições");
                }
                var data = new ExtendedPropertyList { ["ChildWindow"] = new ChildWindow() };
                _systemEvents.RaiseInitialize(data);
                var startup = _systemEvents.RaiseStartup(data);
                AddMenus(startup["ExtenderMenuItems"] as ExtenderMenuItems, _extensions.DropDownItems, _systemEvents.RaiseMenuItem);
                Log("Menus da extensão: " + _extensions.DropDownItems.Count);
            }
            catch (Exception ex)
            {
                Log("Erro ao carregar a extensão: " + ex);
            }
        }

        private Type FindExtender()
        {
            Assembly assembly;
            try
            {
                assembly = Assembly.Load(ExtenderAssembly);
            }
            catch (Exception ex)
            {
                Log("Extensão " + ExtenderAssembly + " não encontrada: " + ex.Message);
                return null;
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            var type = types.FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == ProgId);
            if (type == null)
            {
                Log("Nenhuma classe com o ProgId " + ProgId + " em " + assembly.GetName().Name);
            }
            return type;
        }

        public static void AddMenus(ExtenderMenuItems items, ToolStripItemCollection target, Func<object, ExtendedEventResult> raise)
        {
            if (items == null)
            {
                return;
            }
            foreach (ExtenderMenuItem item in items)
            {
                var menuItem = new ToolStripMenuItem(item.Caption) { Name = item.Key };
                if (item.ChildItems.Count > 0)
                {
                    AddMenus(item.ChildItems, menuItem.DropDownItems, raise);
                }
                else
                {
                    menuItem.Click += (sender, e) =>
                    {
                        try
                        {
                            Accepted(menuItem.Owner?.FindForm(), raise(item.Key));
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, item.Caption);
                        }
                    };
                }
                target.Add(menuItem);
            }
        }

        private void Unload()
        {
            foreach (var events in _events.Values)
            {
                events.RaiseDispose(null);
            }
            _systemEvents.RaiseDispose(null);
            (_extender as IDisposable)?.Dispose();
        }
    }
}
