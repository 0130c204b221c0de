using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using S50cBL22;
using S50cCore22;
using S50cSys22;
using TelbeLio.Models;
using TelbeLio.Providers.MB;
using TelbeLio.Sage50c.Handlers;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Load
{
    [Collection("CompanyDatabase")]
    public class ExtenderLoadTests
    {
        [Fact]
        public void ExtenderLoadsWithTablesAndMenusSubscribesNoEntityWithoutLicenceAndASecondStartKeepsDataAndSettings()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-load-" + Guid.NewGuid().ToString("N") + ".db"));
            var systemEvents = new ExtenderSystemEvents();
            var customerEvents = new ExtenderEvents("customer");
            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            try
            {
                using (var extender = new TelbeLio.Sage50c.Extender())
                {
                    Assert.IsType<SystemHandler>(extender.SetExtenderSystemEventHandler(systemEvents));
                    Assert.False(extender.ValidConfig);
                    Assert.Equal(1L, extender.SmartApp.DTO.ExecuteScalar<long>("SELECT COUNT(*) FROM sqlite_master WHERE name = 'GUsrAccountSepaMandate'"));

                    extender.SetExtenderEventHandler("customer", customerEvents);
                    Assert.Equal(0, customerEvents.Subscribers);

                    var menus = (ExtenderMenuItems)systemEvents.RaiseStartup(new ExtendedPropertyList())["ExtenderMenuItems"];
                    Assert.Equal(3, menus.Cast<ExtenderMenuItem>().Single().ChildItems.Count);
                    systemEvents.RaiseDispose(null);

                    Assert.Null(App.MB);
                    Assert.Equal(4L, extender.SmartApp.DTO.ExecuteScalar<long>("SELECT COUNT(*) FROM UX_SD_Pay_MessageIdentification"));
                    App.Settings.MB.Provider = "Ifthenpay";
                    App.SaveSettings();
                    extender.SmartApp.DTO.Execute("INSERT INTO UX_SD_Pay_Headers (ProviderID, Desig, DtAlt) VALUES (1, 'Dossier', GETDATE())");
                }

                App.Settings = new SettingsModel();
                using (var extender = new TelbeLio.Sage50c.Extender())
                {
                    Assert.IsType<SystemHandler>(extender.SetExtenderSystemEventHandler(new ExtenderSystemEvents()));
                    Assert.Equal("Ifthenpay", App.Settings.MB.Provider);
                    Assert.IsType<MBIfthenpay>(App.MB);
                    Assert.Equal(1L, extender.SmartApp.DTO.ExecuteScalar<long>("SELECT COUNT(*) FROM UX_SD_Pay_Headers"));
                    Assert.Equal(2L, extender.SmartApp.DTO.ExecuteScalar<long>("SELECT COUNT(*) FROM ConfExtraField"));
                    Assert.Equal(4L, extender.SmartApp.DTO.ExecuteScalar<long>("SELECT COUNT(*) FROM UX_SD_Pay_MessageIdentification"));
                }
                Assert.Empty(messages);
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
            }
        }
    }
}
