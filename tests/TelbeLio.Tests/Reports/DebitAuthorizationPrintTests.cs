using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using S50cCore22;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Controllers;
using TelbeLio.Sage50c.Forms;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Reports
{
    [Collection("CompanyDatabase")]
    public class DebitAuthorizationPrintTests
    {
        [Fact]
        public void DebitAuthorizationIsExportedWithTheCustomersDataAndMandateOrItsAbsenceReported()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-reports-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName, City) VALUES (7, 'Quinta do Vale Verde Lda', 'Braga')");
            smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, BankName, IBAN) VALUES (7, 1, 'Banco', 'PT50001000001234567890146')");
            smartApp.DTO.Execute("INSERT INTO GUsrAccountSepaMandate (PartyID, AccountID, SepaMandateReference, SepaMandateDateOfSignature, SepaMandateIsActive) VALUES (7, 1, 'MND-QVV-2026-007', '2026-01-15', 1)");
            string layoutID = SmartLabelController.GenerateNewLayout(smartApp, smartApp._appName, "ll/project/lst", "Autorizacao de Debito", 1);
            smartApp.DTO.Execute("UPDATE smTbReportTemplate SET DataType = 2 WHERE RepoID = @layoutID", new { layoutID });

            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            var before = new HashSet<string>(Directory.GetFiles(Path.GetTempPath(), "*.pdf"));
            string content = null;
            try
            {
                Assert.Equal("Autorizacao de Debito", Assert.Single(Print(smartApp, 7, () => (content = NewPdfContent(before, "Quinta do Vale Verde Lda")) != null)));
                Assert.Contains("PT50001000001234567890146", content);
                Assert.Contains("BankAccounts[0].MandateReference: MND-QVV-2026-007", content);
                Assert.Empty(messages);

                Print(smartApp, 8, () => messages.Count > 0);
                Assert.Equal("Não foram encontrados dados para o relatório Autorizacao de Debito.", Assert.Single(messages));
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
            }
        }

        private static string NewPdfContent(HashSet<string> before, string text)
        {
            foreach (string file in Directory.GetFiles(Path.GetTempPath(), "*.pdf").Where(f => !before.Contains(f)))
            {
                try
                {
                    string content = Encoding.GetEncoding(1252).GetString(new PdfReader(file).GetPageContent(1));
                    if (content.Contains(text))
                    {
                        return content;
                    }
                }
                catch (IOException)
                {
                }
            }
            return null;
        }

        private static List<string> Print(SmartApp smartApp, double partyID, Func<bool> done)
        {
            using (var form = new FormDebitAuthorizationPrint(smartApp, partyID))
            {
                form.Show();
                var layouts = (ComboBox)form.Controls.Find("CmbLayout", true)[0];
                var names = layouts.Items.Cast<DataRowView>().Select(r => r["LayoutName"].ToString()).ToList();
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.Controls.Find("_UIBtnShow", true)[0], new object[] { EventArgs.Empty });
                for (int i = 0; i < 100 && !done(); i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                return names;
            }
        }
    }
}
