using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Controllers.Sage;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Forms.Settings.Notices;
using TelbeLio.Sage50c.Forms.UserControls;
using TelbeLio.Tests.Email;
using Xunit;

namespace TelbeLio.Tests.Settings
{
    [Collection("CompanyDatabase")]
    public class NoticeSettingsTests
    {
        private const string Query = "SELECT p.OrganizationName AS CustomerName, c.PartyID AS PartyId, p.EmailAddress, c.TransDocument AS Entity, c.TransSerial AS DocumentSerie, c.TransDocNumber AS DocumentNumber, c.CreateDate AS TransactionDate, c.DeferredPaymentDate AS DueDate, c.TotalAmount AS Amount, c.TotalPendingAmount AS OpenValue FROM CustomerLedgerAccount c JOIN Party p ON p.PartyID = c.PartyID WHERE c.TotalPendingAmount > 0";

        [Fact]
        public void NoticeProfileSavedInItsPanelComesBackAndMailsItsQueryRowsToTheAccount()
        {
            var smartApp = SettingsPanelTests.NewCompany();
            smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName, EmailAddress) VALUES (7, 'Cliente Sete', 'sete@cliente.test')");
            smartApp.DTO.Execute("INSERT INTO CustomerLedgerAccount (PartyID, TransDocument, TransSerial, TransDocNumber, CreateDate, DeferredPaymentDate, TotalAmount, TotalPendingAmount) VALUES (7, 'FT', 'A', 12, '2026-10-01', '2026-11-01', 100, 60), (7, 'FT', 'A', 13, '2026-10-05', '2026-11-05', 40, 25.5)");
            App.Settings.DD.General.SEPAID = "PT12ZZZ123456789";
            App.SaveSettings();

            using (var window = new SettingsWindow(smartApp, typeof(FormSettingsNotices)))
            {
                var notices = window.Panel<FormSettingsNotices>();
                SettingsWindow.Find<TextBox>(notices, "ProfileNameText").Text = "Vencidos";
                var email = SettingsWindow.Find<EmailSettingsWithEditor>(notices);
                email.SendEmailSubject = "Aviso de documentos vencidos";
                email.EmailTemplateQuery = Query;
                email.MappingFields = new List<MappingField> { new MappingField { Source = "CustomerName", Destination = "CustomerName" }, new MappingField { Source = "PartyId", Destination = "PartyId" } };

                Assert.True(window.Validate().Success);
                Assert.True(window.Save().Success);
                Assert.Empty(window.Dialogs);
            }

            App.Settings = new SettingsModel();
            Assert.True(new App(smartApp).Initialize(false));
            Assert.Equal("PT12ZZZ123456789", App.Settings.DD.General.SEPAID);
            using (var window = new SettingsWindow(smartApp, typeof(FormSettingsNotices)))
            {
                var notices = window.Panel<FormSettingsNotices>();
                Assert.Equal("Vencidos", SettingsWindow.Find<TextBox>(notices, "ProfileNameText").Text);
                Assert.Equal("1", SettingsWindow.Find<TextBox>(notices, "ProfileIDtext").Text);
                var email = SettingsWindow.Find<EmailSettingsWithEditor>(notices);
                Assert.Equal("Aviso de documentos vencidos", email.SendEmailSubject);
                Assert.Equal(Query, email.EmailTemplateQuery);
                Assert.Equal(new[] { "CustomerName", "PartyId" }, email.MappingFields.Select(field => field.Destination));
            }

            var profile = Assert.Single(App.Settings.Notice.Notices);
            var account = new UserController().GetUserEmailConfiguration(App.SystemUsers, profile.SystemUserGUID);
            using (var sink = new SmtpSink())
            {
                account.Port = sink.Port;
                smartApp.DTO.Execute("UPDATE smTbUserEmailConfiguration SET Configuration = @configuration", new { configuration = Newtonsoft.Json.JsonConvert.SerializeObject(account) });
                var rows = GridObj.GenerateDataViaSQLNotices(smartApp, profile.EmailQuery, profile.MappingFields, 1);

                Assert.True(new ExtensibilityHelper(smartApp).SendDDNotificationEmailNotices(rows, new DateTime(2026, 12, 31), account, profile.EmailSubject, profile.EmailHtmlTemplate, profile.NoticeType, new List<string>(), true));
                var message = Assert.Single(sink.Messages);
                Assert.Contains("To: cobrancas@empresa.test", message);
                Assert.Contains("Aviso=20de=20documentos=20vencidos", message);
                var body = message.Substring(message.IndexOf("<html>", StringComparison.Ordinal));
                Assert.Contains("Cliente Sete", body);
                Assert.DoesNotContain("[[NAME]]", body);
                Assert.DoesNotContain("::Table::", body);
            }
        }
    }
}
