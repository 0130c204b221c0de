using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using SmartFramework.Sage50c;
using TelbeLio.Enums;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms.Settings.DD;
using TelbeLio.Sage50c.Forms.Settings.MB;
using TelbeLio.Sage50c.Forms.Settings.PBL;
using TelbeLio.Sage50c.Forms.UserControls;
using Xunit;

namespace TelbeLio.Tests.Settings
{
    [Collection("CompanyDatabase")]
    public class SettingsPanelTests
    {
        [Fact]
        public void ProviderPanelsRefuseAnAccountSourceWithASaleDestinationAndTheNextStartShowsWhatTheySaved()
        {
            var smartApp = NewCompany();

            using (var window = new SettingsWindow(smartApp, typeof(FormSettingsMB), typeof(FormSettingsDD), typeof(FormSettingsPBL)))
            {
                var mb = window.Panel<FormSettingsMB>();
                SettingsWindow.Find<ComboBox>(mb, "cbProviders").SelectedIndex = 1;
                var easypay = (EasypayGridModel)((IBindingList)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<Panel>(mb, "pnlProvider")).DataSource).AddNew();
                easypay.WorkstationID = "1";
                easypay.AccountID = "acc-77";
                easypay.ApiKey = "key-77";
                SettingsWindow.Find<TextBox>(mb, "txtLimiteReferencia").Text = "45";
                SettingsWindow.Find<EmailSettings>(mb).SendEmailSubject = "Referência MB";
                Documents(SettingsWindow.Find<SettingsDocumentsUC>(mb)).Rows.Add("FT", "A", "RE", "A", DBNull.Value, true, "");

                var dd = window.Panel<FormSettingsDD>();
                SettingsWindow.Find<TextBox>(dd, "textBoxSEPAID").Text = "PT12ZZZ123456789";
                SettingsWindow.Find<ComboBox>(dd, "comboBoxSEPA").SelectedItem = "B2B";
                SettingsWindow.Find<TextBox>(dd, "textBoxExportPath").Text = "/srv/sepa";
                SettingsWindow.Find<EmailSettings>(dd).SendEmailSubject = "Débito direto";
                var ddDocuments = Documents(SettingsWindow.Find<SettingsDocumentsUC>(dd, "settingsDocumentsUC1"));
                ddDocuments.Rows.Add("RE", "A", "FT", "A", DBNull.Value, true, "");

                var pbl = window.Panel<FormSettingsPBL>();
                var ifthenpay = (PBLIfthenpayGridModel)((IBindingList)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<Panel>(pbl, "pnlProvider")).DataSource).AddNew();
                ifthenpay.WorkstationID = "1";
                ifthenpay.GatewayKey = "PBL-555";
                SettingsWindow.Find<EmailSettings>(pbl).SendEmailSubject = "Pagamento por link";

                Assert.False(window.Validate().Success);
                Assert.StartsWith(Localization.Global.ErrorDocumentSourceNotOkDocumentDestination.Replace("{0}", "RE"), Assert.Single(window.Messages));

                ddDocuments.Rows[0][2] = "RC";
                Assert.True(window.Validate().Success);
                Assert.True(window.Save().Success);
                Assert.Empty(window.Dialogs);
            }

            App.Settings = new SettingsModel();
            Assert.True(new App(smartApp).Initialize(false));
            using (var window = new SettingsWindow(smartApp, typeof(FormSettingsMB), typeof(FormSettingsDD), typeof(FormSettingsPBL)))
            {
                var mb = window.Panel<FormSettingsMB>();
                Assert.Equal(MBProvider.Easypay, SettingsWindow.Find<ComboBox>(mb, "cbProviders").SelectedValue);
                var easypay = ((IList)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<Panel>(mb, "pnlProvider")).DataSource).Cast<EasypayGridModel>().Single();
                Assert.Equal(new[] { "1", "acc-77", "key-77" }, new[] { easypay.WorkstationID, easypay.AccountID, easypay.ApiKey });
                Assert.Equal("45", SettingsWindow.Find<TextBox>(mb, "txtLimiteReferencia").Text);
                Assert.Equal("Referência MB", SettingsWindow.Find<EmailSettings>(mb).SendEmailSubject);
                Assert.Equal(new object[] { "FT", "A", "RE", "A" }, Documents(SettingsWindow.Find<SettingsDocumentsUC>(mb)).Rows.Cast<DataRow>().Single().ItemArray.Take(4));

                var dd = window.Panel<FormSettingsDD>();
                Assert.Equal("PT12ZZZ123456789", SettingsWindow.Find<TextBox>(dd, "textBoxSEPAID").Text);
                Assert.Equal("B2B", SettingsWindow.Find<ComboBox>(dd, "comboBoxSEPA").SelectedItem);
                Assert.Equal("/srv/sepa", SettingsWindow.Find<TextBox>(dd, "textBoxExportPath").Text);
                Assert.Equal("Débito direto", SettingsWindow.Find<EmailSettings>(dd).SendEmailSubject);
                Assert.Equal(new object[] { "RE", "A", "RC", "A" }, Documents(SettingsWindow.Find<SettingsDocumentsUC>(dd, "settingsDocumentsUC1")).Rows.Cast<DataRow>().Single().ItemArray.Take(4));

                var pbl = window.Panel<FormSettingsPBL>();
                var ifthenpay = ((IList)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<Panel>(pbl, "pnlProvider")).DataSource).Cast<PBLIfthenpayGridModel>().Single();
                Assert.Equal("PBL-555", ifthenpay.GatewayKey);
                Assert.Equal("Pagamento por link", SettingsWindow.Find<EmailSettings>(pbl).SendEmailSubject);
                Assert.Empty(window.Dialogs);
            }
        }

        [Fact]
        public void RemovingADocumentRowAfterSortingTheGridRemovesTheRowThatWasClicked()
        {
            var smartApp = NewCompany();

            using (var window = new SettingsWindow(smartApp, typeof(FormSettingsMB)) { Answer = dialog => dialog.DialogResult = DialogResult.Yes })
            {
                var documents = SettingsWindow.Find<SettingsDocumentsUC>(window.Panel<FormSettingsMB>());
                var grid = SettingsWindow.Find<C1FlexGrid>(documents);
                Documents(documents).Rows.Add("FT", "A", "RE", "A", DBNull.Value, true, "");
                Documents(documents).Rows.Add("FR", "A", "RE", "A", DBNull.Value, true, "");
                Click(grid, 0, 0);
                Click(grid, 1, grid.Cols[Localization.Global.InfoDelete].Index);
                Assert.True(window.Save().Success);
            }

            App.Settings = new SettingsModel();
            Assert.True(new App(smartApp).Initialize(false));
            using (var window = new SettingsWindow(smartApp, typeof(FormSettingsMB)))
            {
                Assert.Equal(new object[] { "FT", "A", "RE", "A" }, Documents(SettingsWindow.Find<SettingsDocumentsUC>(window.Panel<FormSettingsMB>())).Rows.Cast<DataRow>().Single().ItemArray.Take(4));
            }
        }

        internal static SmartApp NewCompany()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-settings-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new Utilities.SQL(smartApp).CreateTables());
            smartApp.DTO.Execute("INSERT INTO Document (TransDocument, Description, TransDocType) VALUES ('RC', 'Recibo de cliente', 4)");
            smartApp.DTO.Execute("INSERT INTO smTbUserEmailConfiguration (SystemUserGUID, Configuration) VALUES ('00000000-0000-0000-0000-000000000001', '{\"Account\":\"cobrancas@empresa.test\",\"Method\":1,\"Host\":\"127.0.0.1\",\"Port\":2525}')");
            App.Settings = new SettingsModel();
            Assert.True(new App(smartApp).Initialize(true));
            return smartApp;
        }

        private static void Click(C1FlexGrid grid, int row, int col)
        {
            var cell = grid.GetCellRect(row, col);
            var args = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { args });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { args });
        }

        private static DataTable Documents(SettingsDocumentsUC documents)
        {
            return (DataTable)SettingsWindow.Find<C1FlexGrid>(documents).DataSource;
        }
    }
}
