using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using S50cBL22;
using S50cCore22;
using S50cSys22;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Views;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Forms;
using TelbeLio.Sage50c.Handlers;
using TelbeLio.Tests.Grid;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Load
{
    [Collection("CompanyDatabase")]
    public class DossierWindowTests
    {
        [Fact]
        public void ProviderMenusListTheirOwnDossiersWithTheReferenceAndTheNameFilterNarrowsThem()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-load-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.App(smartApp).Initialize(true));
            Header(smartApp, 1, "Dossier Janeiro", "123456789", 1, 20.00m);
            Header(smartApp, 1, "Dossier Fevereiro", "987654321", 1, 12.30m);
            Header(smartApp, 1, "Dossier Cancelado", "111111111", 3, 10m);
            Header(smartApp, 2, "Débito Janeiro", null, 1, 10m);

            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            var context = SynchronizationContext.Current;
            var posted = new PostedQueue();
            SynchronizationContext.SetSynchronizationContext(posted);
            WindowsFormsSynchronizationContext.AutoInstall = false;
            var events = new ExtenderSystemEvents();
            var handler = new SystemHandler(smartApp);
            var window = new ChildWindow();
            try
            {
                handler.SetEventHandler(events);
                var menu = ((ExtenderMenuItems)events.RaiseStartup(new ExtendedPropertyList { ["ChildWindow"] = window })["ExtenderMenuItems"]).Cast<ExtenderMenuItem>().Single();
                var form = LicenseNag.Dismissing(() => Opened(events, menu.ChildItems.Cast<ExtenderMenuItem>().First().Key));
                Assert.Equal("1", form.childWindow.IDFieldValue);

                var rows = Listed(form);
                Assert.Equal(new[] { "Dossier Fevereiro", "Dossier Janeiro" }, rows.Select(r => r.HeaderName));
                Assert.Equal(new[] { "987654321", "123456789" }, rows.Select(r => r.XML));
                Assert.Equal(new decimal?[] { 12.30m, 20.00m }, rows.Select(r => r.TotalAmount));

                Field<TextBox>(form, "tb_Desig").Text = "Janeiro";
                Field<Button>(form, "bt_Pesquisar").PerformClick();
                Assert.Equal("Dossier Janeiro", Listed(form).Single().HeaderName);

                Field<TextBox>(form, "tb_Desig").Text = "Março";
                Field<Button>(form, "bt_Pesquisar").PerformClick();
                Assert.Empty(Listed(form));

                Field<Button>(form, "btn_New").PerformClick();
                Assert.Contains("Multibanco", Assert.Single(messages));
                ((Form)form.childWindow).Close();

                form = Opened(events, menu.ChildItems.Cast<ExtenderMenuItem>().ElementAt(1).Key);
                Assert.Equal("2", form.childWindow.IDFieldValue);
                Assert.Equal("Débito Janeiro", Listed(form).Single().HeaderName);
                ((Form)form.childWindow).Close();
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
                WindowsFormsSynchronizationContext.AutoInstall = true;
                SynchronizationContext.SetSynchronizationContext(context);
                handler.Dispose();
                window.Dispose();
            }
        }

        private static void Header(SmartApp smartApp, int provider, string name, string reference, int state, decimal amount)
        {
            var xml = reference == null ? null : CryptoUtility.Encrypt(JsonConvert.SerializeObject(new MBReference { Reference = reference }), CryptoUtility.GenericKey);
            smartApp.DTO.Execute("INSERT INTO UX_SD_Pay_Headers (ProviderID, Desig, XML, DueAmount, DtAlt, WorkstationID, UserID, UX_SD_Pay_Headers_State_ID) VALUES (@provider, @name, @xml, @amount, GETDATE(), 1, 1, @state)", new { provider, name, xml, amount, state });
        }

        private static FormTelbeLio Opened(ExtenderSystemEvents events, string menuKey)
        {
            var before = Application.OpenForms.OfType<FormTelbeLio>().ToList();
            events.RaiseMenuItem(menuKey);
            return Application.OpenForms.OfType<FormTelbeLio>().Except(before).Single();
        }

        private static List<HeaderDefaultGridObj> Listed(FormTelbeLio form)
        {
            var watch = Stopwatch.StartNew();
            Application.DoEvents();
            while (!form.Enabled && watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                ((PostedQueue)SynchronizationContext.Current).Run();
                Application.DoEvents();
            }
            return (List<HeaderDefaultGridObj>)Field<C1.Win.FlexGrid.C1FlexGrid>(form, "dataGrid").DataSource;
        }

        private static T Field<T>(FormTelbeLio form, string name)
        {
            return (T)typeof(FormTelbeLio).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        internal sealed class PostedQueue : SynchronizationContext
        {
            private readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback callback, object state)
            {
                _posted.Enqueue(() => callback(state));
            }

            public void Run()
            {
                while (_posted.TryDequeue(out var action))
                {
                    action();
                }
            }
        }
    }
}
