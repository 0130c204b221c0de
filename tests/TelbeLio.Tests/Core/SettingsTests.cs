using System;
using System.IO;
using System.Linq;
using SmartFramework.Sage50c;
using TelbeLio.Models;
using TelbeLio.Providers.MB;
using Xunit;

namespace TelbeLio.Tests.Core
{
    [Collection("CompanyDatabase")]
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsKeepCredentialsEncryptedAndInitializeLoadsThemBack()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            var smartApp = new SmartApp();
            new Utilities.SQL(smartApp).CreateTables();
            App.Settings = new SettingsModel();
            App.Settings.MB.Provider = "Ifthenpay";
            App.Settings.MB.Ifthenpay.Grid.Add(new IfthenpayGridModel { WorkstationID = "1", Entity = "11604", SubEntity = "999", BackOfficeKey = "0000-1111-2222" });
            App.Settings.PBL.Ifthenpay.Grid.Add(new PBLIfthenpayGridModel { WorkstationID = "1", GatewayKey = "WJD-322199" });
            new App(smartApp);
            App.SaveSettings();

            var stored = smartApp.DTO.ExecuteScalar<string>("SELECT Settings FROM UX_SD_Pay_Settings WHERE ID = 1");
            Assert.DoesNotContain("0000-1111-2222", stored);
            Assert.DoesNotContain("WJD-322199", stored);

            App.Settings = new SettingsModel();
            Assert.True(new App(smartApp).Initialize(false));
            Assert.Equal("0000-1111-2222", App.MyMBIfthenpay.Single().BackOfficeKey);
            Assert.Equal("WJD-322199", App.MyPBLIfthenpay.Single().GatewayKey);
            Assert.Equal(new[] { "PT" }, App.Settings.MB.ListCountriesAllow);
            Assert.IsType<MBIfthenpay>(App.MB);
            Assert.True(App.TransactionInit());
        }
    }
}
