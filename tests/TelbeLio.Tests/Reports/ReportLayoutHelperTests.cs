using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using S50cCore22;
using SmartFramework.Sage50c;
using TelbeLio.Sage50c.Helpers;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Reports
{
    [Collection("CompanyDatabase")]
    public class ReportLayoutHelperTests
    {
        [Fact]
        public void FreshCompanyListsTheDefaultLayoutsOnceAndALayoutIsCreatedListedAndTestExportedToPdf()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-reports-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            var combo = new ComboBox { BindingContext = new BindingContext() };
            try
            {
                ReportLayoutHelper.LoadLayoutCombo(combo, smartApp, null, ReportModule.Notices);
                Assert.Equal(new[] { "<Select Layout...>", "01 - Mails Gerais - A4.lst", "10 - Notices 2023.lst" }, combo.Items.Cast<DataRowView>().Select(r => r["Descriptor"].ToString()));

                string layoutID, directDebitLayoutID, name = "Avisos";
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        var ask = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SmartLabelAskForName" && f.Visible);
                        if (ask != null)
                        {
                            ask.Controls.OfType<TextBox>().Single().Text = name;
                            ask.DialogResult = DialogResult.OK;
                        }
                    };
                    timer.Start();
                    layoutID = ReportLayoutHelper.CreateLayout(smartApp, ReportModule.Notices);
                    name = "Debitos";
                    directDebitLayoutID = ReportLayoutHelper.CreateLayout(smartApp, ReportModule.DirectDebit);
                }
                ReportLayoutHelper.LoadLayoutCombo(combo, smartApp, layoutID, ReportModule.Notices);
                Assert.Equal(new[] { "<Select Layout...>", "01 - Mails Gerais - A4.lst", "10 - Notices 2023.lst", "Avisos" }, combo.Items.Cast<DataRowView>().Select(r => r["Descriptor"].ToString()));
                Assert.Equal(layoutID, combo.SelectedValue);
                ReportLayoutHelper.LoadLayoutCombo(combo, smartApp, directDebitLayoutID, ReportModule.DirectDebit);
                Assert.Equal(new[] { "<Select Layout...>", "Debitos" }, combo.Items.Cast<DataRowView>().Select(r => r["Descriptor"].ToString()));
                ReportLayoutHelper.LoadLayoutCombo(combo, smartApp, null, ReportModule.Multibanco);
                Assert.Equal(new[] { "<Select Layout...>" }, combo.Items.Cast<DataRowView>().Select(r => r["Descriptor"].ToString()));
                Assert.Empty(messages);

                smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName) VALUES (5, 'Cliente Cinco')");
                var before = new HashSet<string>(Directory.GetDirectories(Path.GetTempPath(), "Export_LST_*"));
                ReportLayoutHelper.TestExport(smartApp, layoutID, "SELECT TOP (@LIMIT_VALUE) PartyID, OrganizationName FROM Party");
                string pdf = Directory.GetDirectories(Path.GetTempPath(), "Export_LST_*").Where(d => !before.Contains(d)).SelectMany(Directory.GetFiles).Single();
                Assert.Contains("Cliente Cinco", Encoding.GetEncoding(1252).GetString(new PdfReader(pdf).GetPageContent(1)));
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
            }
        }
    }
}
