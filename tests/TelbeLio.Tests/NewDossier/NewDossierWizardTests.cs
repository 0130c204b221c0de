using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using PaymentGateway;
using S50cBL22;
using S50cCore22;
using S50cSys22;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Views;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms;
using TelbeLio.Sage50c.Forms.Extra;
using TelbeLio.Sage50c.Forms.Settings.DD;
using TelbeLio.Sage50c.Forms.Settings.MB;
using TelbeLio.Sage50c.Forms.Settings.PBL;
using TelbeLio.Sage50c.Forms.UserControls;
using TelbeLio.Sage50c.Forms.UserControls.NewDossier;
using TelbeLio.Sage50c.Handlers;
using TelbeLio.Tests.Email;
using TelbeLio.Tests.Grid;
using TelbeLio.Tests.Settings;
using VBA;
using Xunit;

namespace TelbeLio.Tests.NewDossier
{
    [Collection("CompanyDatabase")]
    public class NewDossierWizardTests : IDisposable
    {
        private readonly SmartApp _smartApp = new SmartApp();
        private readonly SmtpSink _sink = new SmtpSink();
        private readonly GatewayServer _gateway = new GatewayServer();
        private readonly List<string> _messages = new List<string>();
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly TelbeLio.Tests.Load.DossierWindowTests.PostedQueue _posted = new TelbeLio.Tests.Load.DossierWindowTests.PostedQueue();
        private readonly string _root = Path.Combine(Path.GetTempPath(), "telbelio-wizard-" + Guid.NewGuid().ToString("N"));

        public NewDossierWizardTests()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", _root + ".db");
            Directory.CreateDirectory(_root);
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                _messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            SynchronizationContext.SetSynchronizationContext(_posted);
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Assert.True(new TelbeLio.Utilities.SQL(_smartApp).CreateTables());
            var settings = (SystemSettings)_smartApp.Engine.SystemSettings;
            var account = new EmailConfiguration { Account = "cobrancas@empresa.test", Method = global::SmartFramework.Core.Enums.Enums.EmailMethod.Smtp, Host = "127.0.0.1", Port = _sink.Port, Type = "Production Emails" };
            _smartApp.DTO.Execute("INSERT INTO smTbUserEmailConfiguration (SystemUserGUID, Configuration) VALUES (@guid, @json)", new { guid = settings.User.SystemUserGUID, json = Newtonsoft.Json.JsonConvert.SerializeObject(account) });
            _smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName) VALUES (-1, 'Empresa Teste'), (1, 'Cliente Um'), (2, 'Cliente Dois'), (3, 'Cliente Tres')");
            _smartApp.DTO.Execute("INSERT INTO Customer (CustomerID, PartyID, OrganizationName, EmailAddress, ZoneID, PaymentID) VALUES (1, 1, 'Cliente Um', 'um@cliente.test', 1, 1), (2, 2, 'Cliente Dois', 'dois@cliente.test', 1, 1), (3, 3, 'Cliente Tres', 'tres@cliente.test', 1, 1)");
            _smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, AccountID, BankID, FormattedIBAN, BankSwift, IsDefault) VALUES (-1, 1, 1, 1, 'PT50 0002 0123 1234 5678 9015 4', 'CGDIPTPL', 1)");
            _smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, IBAN, BIC, ID, SignatureDate, FirstDD, IsDefault) VALUES (1, 1, 'PT50003300004531234567890', 'BCOMPTPL', 'MD-1', '2024-05-02', 1, 1), (2, 1, 'PT50000700001234567890123', 'BESCPTPL', 'MD-2', '2024-06-03', 1, 1)");
            var due = DateTime.Today.AddDays(5);
            foreach (var (number, party, amount, document) in new[] { (1, 1, 100.25, "FT"), (2, 1, 50.0, "FT"), (3, 2, 75.5, "FT"), (4, 3, 20.0, "FT"), (5, 1, 30.0, "FR") })
            {
                var row = new { document, number, party, amount, created = DateTime.Today.AddDays(-10), due };
                _smartApp.DTO.Execute("INSERT INTO SaleTransaction (TransDocument, TransSerial, TransDocNumber, PartyID, CreateDate, DeferredPaymentDate, TotalAmount) VALUES (@document, 'A', @number, @party, @created, @due, @amount)", row);
                _smartApp.DTO.Execute("INSERT INTO CustomerLedgerAccount (PartyID, TransDocument, TransSerial, TransDocNumber, CreateDate, DeferredPaymentDate, TotalAmount, TotalPendingAmount) VALUES (@party, @document, 'A', @number, @created, @due, @amount, @amount)", row);
            }
            Assert.True(new App(_smartApp).Initialize(true));
        }

        public void Dispose()
        {
            _sink.Dispose();
            _gateway.Dispose();
            CoreGlobalSettings.Presenter = _presenter;
            WindowsFormsSynchronizationContext.AutoInstall = true;
            SynchronizationContext.SetSynchronizationContext(_context);
            App.MB = null;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        private void Pump(Func<bool> done)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && stopwatch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                _posted.Run();
                Thread.Sleep(10);
            }
        }

        private FormTelbeLioNewDossierWizard Open(PayProvider provider)
        {
            return LicenseNag.Dismissing(() =>
            {
                var wizard = new FormTelbeLioNewDossierWizard(_smartApp, provider);
                wizard.Show();
                return wizard;
            });
        }

        private string RunWizard(FormTelbeLioNewDossierWizard form, string name, params string[] documents)
        {
            var start = Field<NewDossierStart>(form, "newDossierStart1");
            var grid = Field<NewDossierGrid>(start, "dgList");
            var next = Field<Button>(form, "buttonNext");
            Field<TextBox>(start, "tDossieName").Text = name;
            grid.DataSource.Where(d => documents.Contains(d.Document)).ToList().ForEach(d => d.Check = true);
            next.PerformClick();
            next.PerformClick();
            var log = Field<TextBox>(Field<NewDossierProcess>(form, "newDossierProcess1"), "tboxProcessLog");
            Pump(() => form.Enabled && log.Text.Contains("terminado"));
            return log.Text;
        }

        private void SaveSettings<T>(Action<T> fill, Action<Form> answer = null) where T : Form
        {
            _smartApp.DTO.Execute("INSERT INTO Document (TransDocument, Description, TransDocType) VALUES ('RC', 'Recibo de cliente', 4)");
            using (var settings = new SettingsWindow(_smartApp, typeof(T)) { Answer = answer })
            {
                var panel = settings.Panel<T>();
                SettingsWindow.Find<EmailSettings>(panel).SendEmail = true;
                ((DataTable)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<SettingsDocumentsUC>(panel)).DataSource).Rows.Add("FT", "A", "RC", "A", DBNull.Value, true, "");
                fill(panel);
                Assert.True(settings.Save().Success, string.Join(" ", settings.Messages));
            }
            Assert.True(new App(_smartApp).Initialize(false));
        }

        private void SaveDirectDebitSettings(Action<Form> answer = null)
        {
            _smartApp.DTO.Execute("INSERT INTO Bank (BankID, PartyID, Description) VALUES (1, -1, 'Banco')");
            SaveSettings<FormSettingsDD>(dd =>
            {
                SettingsWindow.Find<TextBox>(dd, "textBoxSEPAID").Text = "PT12ZZZ123456";
                SettingsWindow.Find<ComboBox>(dd, "comboBoxSEPA").SelectedItem = "CORE";
                SettingsWindow.Find<ComboBox>(dd, "comboBoxBank").SelectedIndex = 0;
                SettingsWindow.Find<ComboBox>(dd, "comboBoxAccount").SelectedIndex = 0;
                SettingsWindow.Find<TextBox>(dd, "textBoxExportPath").Text = Path.Combine(_root, "export");
                if (answer != null)
                {
                    Field<Button>(SettingsWindow.Find<EmailSettings>(dd), "buttonQueryBuilder").PerformClick();
                }
            }, answer);
        }

        [Fact]
        public void DirectDebitDossierWritesAValidFileRecordsItAndMailsEachCustomer()
        {
            var export = Path.Combine(_root, "export");
            var month = Path.Combine(export, DateTime.Now.ToString("yyyy-MM"));
            SaveDirectDebitSettings(builder =>
            {
                Field<TextBox>(builder, "textBoxCommon").Text = "SELECT d.Document AS Documento, d.DeferredPaymentDate AS Vencimento, d.DueAmount AS Valor, d.DiscountAmount AS Desconto, d.DueAmountWithDiscount AS ValorComDesconto FROM UX_SD_Pay_Details d";
                Field<Button>(builder, "buttonExecute").PerformClick();
                Field<Button>(builder, "buttonOk").PerformClick();
            });
            Assert.NotEmpty(App.Settings.DD.General.DataGridViewConfigurationColumns);
            var form = Open(PayProvider.DirectDebit);
            var listed = Field<NewDossierGrid>(Field<NewDossierStart>(form, "newDossierStart1"), "dgList").DataSource.Select(d => d.Document);
            Assert.Equal(new[] { "FT-A-1", "FT-A-2", "FT-A-3", "FT-A-4" }, listed);

            string log = RunWizard(form, "Dossier Dezembro", "FT-A-1", "FT-A-3", "FT-A-4");
            form.Close();

            Assert.Empty(_messages);
            Assert.Equal(195.75, Field<NewDossierReview>(form, "newDossierReview1").Total, 2);
            Assert.Contains(string.Format(TelbeLio.Localization.Global.MessageDDClientDebitFail, 3, "Cliente Tres", TelbeLio.Localization.Global.ErrorDDClientDebitNoBankAccountFound), log);
            var file = Assert.Single(Directory.GetFiles(month, "DD-*.xml"));
            Assert.True(new DDHelper(_smartApp).ValidateDDFile(file).Item1, log);
            var header = _smartApp.DTO.QueryFirstOrDefault<dynamic>("SELECT ID, MessageId FROM UX_SD_Pay_Headers");
            Assert.Equal("DD-" + header.ID, (string)header.MessageId);
            Assert.Contains("<MsgId>DD-" + header.ID + "</MsgId>", File.ReadAllText(file));
            Assert.Equal(new[] { "FT-A-1", "FT-A-3" }, _smartApp.DTO.Query<string>("SELECT Document FROM UX_SD_Pay_Details WHERE HeaderID = @ID ORDER BY Document", new { header.ID }));
            var mails = _sink.Messages.Select(Mail).OrderBy(m => m).ToList();
            Assert.Equal(new[] { "To: dois@cliente.test", "To: um@cliente.test" }, mails.Select(m => m.Split('\n')[0]));
            Assert.Contains("Cliente Dois,</p>\n<p>Informamos que o documento FT-A-3, no valor de " + 75.5.ToString("0.00") + "€, será cobrado por débito direto na conta PT50000700001234567890123 no dia " + _smartApp.DTO.QueryFirstOrDefault<DateTime>("SELECT DueDate FROM UX_SD_Pay_Headers").ToShortDateString(), mails[0]);
            Assert.All(mails, m => Assert.DoesNotContain("[[", m));
        }

        [Fact]
        public void MultibancoDossierFiltersByDocumentNeedsASelectionAndRequestsAReferencePerCustomer()
        {
            SaveSettings<FormSettingsMB>(mb =>
            {
                SettingsWindow.Find<ComboBox>(mb, "cbProviders").SelectedIndex = 2;
                SettingsWindow.Find<CheckBox>(mb, "chkUmWorkstationPorRIB").Checked = true;
                var ifthenpay = (IfthenpayGridModel)((IBindingList)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<Panel>(mb, "pnlProvider")).DataSource).AddNew();
                ifthenpay.Entity = "11604";
                ifthenpay.SubEntity = "999";
                ifthenpay.BackOfficeKey = "0000-1111-2222-3333";
            });
            var form = Open(PayProvider.MultiBanco);
            var start = Field<NewDossierStart>(form, "newDossierStart1");
            var documents = Field<NewDossierGrid>(start, "dgList");
            Field<TextBox>(start, "tDocument").Text = "FT-A-3";
            Field<Button>(start, "btnFilter").PerformClick();
            Assert.Equal(new[] { "FT-A-3" }, documents.DataSource.Select(d => d.Document));
            Field<TextBox>(start, "tDocument").Text = string.Empty;
            Field<Button>(start, "btnFilter").PerformClick();
            Field<TextBox>(start, "tDossieName").Text = "Referencias Dezembro";
            Field<Button>(form, "buttonNext").PerformClick();
            Assert.Equal(new[] { Field<string>(start, "InfoToContinueSelectOneDocument") }, _messages);
            Assert.Same(start, form.CurrentPanel);
            _messages.Clear();

            RunWizard(form, "Referencias Dezembro", "FT-A-1", "FT-A-2", "FT-A-3");
            form.Close();

            Assert.Empty(_messages);
            var details = _smartApp.DTO.Query<dynamic>("SELECT d.Document, d.Reference, h.ID, h.ProviderID FROM UX_SD_Pay_Details d JOIN UX_SD_Pay_Headers h ON h.ID = d.HeaderID ORDER BY d.Document").ToList();
            Assert.Equal(new[] { "FT-A-1", "FT-A-2", "FT-A-3" }, details.Select(d => (string)d.Document));
            Assert.All(details, d => Assert.Equal((long)PayProvider.MultiBanco, (long)d.ProviderID));
            var references = details.Select(d => Newtonsoft.Json.Linq.JObject.Parse(CryptoUtility.Decrypt((string)d.Reference, CryptoUtility.GenericKey))).ToList();
            Assert.All(references, r => Assert.Equal("11604", (string)r["Entity"]));
            Assert.Equal((string)references[0]["Reference"], (string)references[1]["Reference"]);
            Assert.NotEqual((string)references[0]["Reference"], (string)references[2]["Reference"]);
            Assert.NotEqual((long)details[0].ID, (long)details[2].ID);
            var mails = _sink.Messages.Select(Mail).OrderBy(m => m).ToList();
            Assert.Equal(2, mails.Count);
            Assert.All(mails, m => Assert.DoesNotContain("#Multibanco", m));
            Assert.Contains("<td style=\"padding: 4px;\">" + (string)references[2]["Reference"] + "</td>", mails[0]);
            Assert.Contains(75.5.ToString("0.00") + "€", mails[0]);
            Assert.Contains("<td style=\"padding: 4px;\">" + (string)references[0]["Reference"] + "</td>", mails[1]);
            Assert.Contains(150.25.ToString("0.00") + "€", mails[1]);
        }

        [Fact]
        public void ResendingADirectDebitDossierMailsEachTickedCustomerTheWizardsEmailAgain()
        {
            SaveDirectDebitSettings();
            var form = Open(PayProvider.DirectDebit);
            RunWizard(form, "Dossier Dezembro", "FT-A-1", "FT-A-2", "FT-A-3");
            form.Close();
            var wizardMails = _sink.Messages.Select(Mail).OrderBy(m => m).ToList();
            Assert.Equal(2, wizardMails.Count);
            Assert.Contains("Cliente Dois", wizardMails[0]);
            Assert.Contains("FT 3, no valor de " + 75.5.ToString(CultureInfo.CurrentCulture) + ", ", wizardMails[0]);
            Assert.Contains("na conta PT50000700001234567890123 no dia " + _smartApp.DTO.QueryFirstOrDefault<DateTime>("SELECT DueDate FROM UX_SD_Pay_Headers").ToShortDateString(), wizardMails[0]);
            Assert.Contains("2 documento(s) associado(s), no valor de " + 150.25.ToString(CultureInfo.CurrentCulture) + ", ", wizardMails[1]);
            _sink.Messages.Clear();

            var events = new ExtenderSystemEvents();
            var handler = new SystemHandler(_smartApp);
            var host = new ChildWindow();
            try
            {
                handler.SetEventHandler(events);
                var menu = ((ExtenderMenuItems)events.RaiseStartup(new ExtendedPropertyList { ["ChildWindow"] = host })["ExtenderMenuItems"]).Cast<ExtenderMenuItem>().Single();
                events.RaiseMenuItem(menu.ChildItems.Cast<ExtenderMenuItem>().ElementAt(1).Key);
                var window = Application.OpenForms.OfType<FormTelbeLio>().Single();
                Pump(() => window.Enabled);
                var grid = Field<C1FlexGrid>(window, "dataGrid");
                grid.Rows[grid.Rows.Fixed].Selected = true;
                void Resend(params long[] ticked)
                {
                    using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            var dialog = Application.OpenForms.OfType<FormResendDossierEmail>().FirstOrDefault(f => f.Visible);
                            var customers = dialog == null ? null : (DataTable)Field<C1FlexGrid>(dialog, "flgrdSelectCustomer").DataSource;
                            if (customers != null)
                            {
                                foreach (DataRow row in customers.Rows)
                                {
                                    row[0] = ticked.Contains((long)row[1]);
                                }
                                Field<Button>(dialog, ticked.Length == 0 ? "btnCancel" : "btnOk").PerformClick();
                            }
                        };
                        timer.Start();
                        Field<Button>(window, "btn_ResendDossierEmail").PerformClick();
                    }
                }

                Resend(1, 2);
                Assert.Equal(new[] { TelbeLio.Localization.Global.InfoEmailSentSuccessfully }, _messages);
                Assert.Equal(wizardMails, _sink.Messages.Select(Mail).OrderBy(m => m));
                _sink.Messages.Clear();
                Resend(2);
                Assert.Equal(wizardMails.Take(1), _sink.Messages.Select(Mail));
                _sink.Messages.Clear();
                _messages.Clear();
                Resend();
                Assert.Empty(_sink.Messages);
                Assert.Empty(_messages);
                ((Form)window.childWindow).Close();
            }
            finally
            {
                handler.Dispose();
                host.Dispose();
            }
        }

        [Fact]
        public void PayByLinkDossierMailsTheLinkTheGatewayMade()
        {
            SaveSettings<FormSettingsPBL>(pbl =>
            {
                SettingsWindow.Find<CheckBox>(pbl, "ckbSingleConfig").Checked = true;
                var ifthenpay = (PBLIfthenpayGridModel)((IBindingList)SettingsWindow.Find<C1FlexGrid>(SettingsWindow.Find<Panel>(pbl, "pnlProvider")).DataSource).AddNew();
                ifthenpay.GatewayKey = "ABC-123456";
                ifthenpay.BackOfficeKey = "0000-1111-2222-3333";
            });
            App.Settings.PBL.Ifthenpay.Endpoint = _gateway.BaseUrl + "ifthenpay.com/gateway/";
            var refused = Open(PayProvider.PayByLink);
            Assert.Contains(TelbeLio.Localization.Global.ErrorCouldNotCreatePBLReference, RunWizard(refused, "Links Dezembro", "FT-A-3"));
            refused.Close();
            Assert.Empty(_sink.Messages);
            App.Settings.PBL.Ifthenpay.Endpoint = _gateway.BaseUrl + "ifthenpay.com/gateway/pinpay/";
            var form = Open(PayProvider.PayByLink);

            RunWizard(form, "Links Dezembro", "FT-A-3");
            form.Close();

            var link = (string)Newtonsoft.Json.Linq.JObject.Parse(_smartApp.DTO.QueryFirstOrDefault<string>("SELECT XML1 FROM UX_SD_Pay_Headers"))["PaymentUrl"];
            Assert.StartsWith("http", link);
            Assert.Contains("To: dois@cliente.test", Assert.Single(_sink.Messages.Select(Mail)));
            Assert.Contains("<a href=\"" + link + "\">" + link + "</a>", Mail(_sink.Messages.Single()));
        }

        private static string Mail(string message)
        {
            var lines = message.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var body = lines.SkipWhile(l => !l.Equals("Content-Transfer-Encoding: base64", StringComparison.OrdinalIgnoreCase)).SkipWhile(l => l.Length > 0).Skip(1).TakeWhile(l => l.Length > 0 && !l.StartsWith("--"));
            return lines.First(l => l.StartsWith("To: ")) + "\n" + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(body)));
        }
    }
}
