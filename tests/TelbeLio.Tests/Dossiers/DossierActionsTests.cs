using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using S50cCore22;
using SmartFramework.Core.Converters;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models.DirectDebitImplementation;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Forms.Extra;
using VBA;
using Xunit;
using DossierActions = TelbeLio.Sage50c.Helpers.DDHelper;
using Messages = SmartFramework.Core.Localization.Global;

namespace TelbeLio.Tests.Dossiers
{
    [Collection("CompanyDatabase")]
    public class DossierActionsTests : IDisposable
    {
        private readonly SmartApp _smartApp = new SmartApp();
        private readonly List<string> _messages = new List<string>();
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "telbelio-actions-" + Guid.NewGuid().ToString("N"));

        public DossierActionsTests()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-actions-" + Guid.NewGuid().ToString("N") + ".db"));
            Directory.CreateDirectory(_folder);
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                _messages.Add(message);
                return VbMsgBoxResult.vbYes;
            };
            Assert.True(new App(_smartApp).Initialize(true));
        }

        public void Dispose()
        {
            CoreGlobalSettings.Presenter = _presenter;
        }

        internal static int NewDDDossier(SmartApp smartApp, params long[] parties)
        {
            var sql = new SQL(smartApp);
            var payment = new PaymentInformation { PaymentInformationIdentification = "Dossier", CreditorName = "Empresa", LocalInstrumentCode = "CORE", RequestCollectionDate = DateTime.Today, SequenceType = "RCUR", CredSchIdentOtherId = "PT12ZZZ123456", CreditorAccountIBAN = "PT50000201231234567890154", CreditorAgentBIC = "CGDIPTPL" };
            var id = sql.InsertDDHeader(DateTime.Today, 10 * parties.Length, null, null, "Dossier", PayProvider.DirectDebit, 1, 10 * parties.Length, 10 * parties.Length);
            foreach (var party in parties)
            {
                smartApp.DTO.Execute("INSERT INTO Customer (CustomerID, PartyID, OrganizationName) VALUES (@party, @party, @name)", new { party, name = "Cliente " + party });
                smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName) VALUES (@party, @name)", new { party, name = "Cliente " + party });
                smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, IBAN, BIC, ID, SignatureDate) VALUES (@party, 1, 'PT50003300004531234567890', 'BCOMPTPL', @mandate, '2023-05-02')", new { party, mandate = "MD-" + party });
                smartApp.DTO.Execute("INSERT INTO SaleTransaction (TransDocument, TransSerial, TransDocNumber, PartyID, CreateDate, ActualDeliveryDate, DeferredPaymentDate, TotalAmount) VALUES ('FT', 'A', @party, @party, @today, @today, @today, 10)", new { party, today = DateTime.Today });
                smartApp.DTO.Execute("INSERT INTO CustomerLedgerAccount (PartyID, TransDocument, TransSerial, TransDocNumber, CreateDate, DeferredPaymentDate, TotalAmount, TotalPendingAmount) VALUES (@party, 'FT', 'A', @party, @today, @today, 10, 10)", new { party, today = DateTime.Today });
                sql.InsertDDDetail(id, "FT A/" + party, 10, party, "A", "FT", party, null, 0, 0, 0, 10, 10);
                payment.DirectDebitTransactionInformationList.Add(new DirectDebitTransactionInformation { EndToEndIdentification = party.ToString(), InstructedAmount = 10, DebtorAgentBIC = "BCOMPTPL", DebtorIBAN = "PT50003300004531234567890", DebtorName = "Cliente " + party, MandateIdentification = "MD-" + party, DateOfSignature = new DateTime(2023, 5, 2) });
            }
            payment.NumberOfTransactions = parties.Length.ToString();
            payment.ControlSum = 10 * parties.Length;
            var doc = new DirecDebitDocument { GroupHeader = new GroupHeader { MessageIdentification = "DD-" + id, CreationDateTime = DateTime.Now, NumberOfTransactions = payment.NumberOfTransactions, ControlSum = payment.ControlSum, InitiatingPartyIdentification = "500000000", InitiatingPartyName = "Empresa" } };
            doc.GroupHeader.PaymentInformationList.Add(payment);
            var xml = XmlConverter.SerializeToString(doc.ConvertToSepa(), null, null, true);
            sql.UpdateDDHeaderXML(id, CryptoUtility.Encrypt(xml, CryptoUtility.GenericKey), xml, "DD-" + id);
            return id;
        }

        private C1FlexGrid Grid(params int[] selected)
        {
            var grid = TelbeLio.Tests.Grid.LicenseNag.Dismissing(() => new C1FlexGrid());
            grid.SelectionMode = SelectionModeEnum.ListBox;
            var rows = _smartApp.DTO.Query<HeaderDefaultGridObj>("SELECT ID AS HeaderID, UX_SD_Pay_Headers_State_ID AS IdState FROM UX_SD_Pay_Headers");
            grid.DataSource = rows;
            for (var i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
            {
                grid.Rows[i].Selected = selected.Contains(rows[i - grid.Rows.Fixed].HeaderID);
            }
            return grid;
        }

        private static object Owner(Form form)
        {
            for (var type = form.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                {
                    return field.GetValue(form);
                }
            }
            return null;
        }

        private void AnsweringDialogs(string reason, Action action)
        {
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        if (form is FormAnnulmentReason annulment)
                        {
                            annulment.Controls.OfType<TextBox>().Single().Text = reason;
                            ((Button)typeof(FormAnnulmentReason).GetField("buttonOk", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(annulment)).PerformClick();
                        }
                        else if (Owner(form) is FolderBrowserDialog browser)
                        {
                            browser.SelectedPath = _folder;
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void CancelAsksAReasonAndCancelsOnlyASubmittedDossier()
        {
            var id = NewDDDossier(_smartApp, 1);
            var actions = new DossierActions(_smartApp);

            actions.DeleteDDFiles(Grid(), PayProvider.DirectDebit);
            Assert.Equal(Messages.ErrorPleaseSelectDossie, _messages.Last());

            AnsweringDialogs("Cliente desistiu", () => actions.DeleteDDFiles(Grid(id), PayProvider.DirectDebit));
            var header = _smartApp.DTO.QueryFirstOrDefault<dynamic>("SELECT StateReason, UX_SD_Pay_Headers_State_ID AS State FROM UX_SD_Pay_Headers WHERE ID = @id", new { id });
            Assert.Equal("Cliente desistiu", (string)header.StateReason);
            Assert.Equal((long)PayState.Cancelado, (long)header.State);
            Assert.Equal(Messages.InfoDossieDeleted, _messages.Last());

            actions.DeleteDDFiles(Grid(id), PayProvider.DirectDebit);
            Assert.Equal(Messages.ErrorDossieDeleteOnlySubmetido, _messages.Last());
        }

        [Fact]
        public void ExportWritesTheDossierFileAndTheTestReturnFileAnswersEachCustomer()
        {
            var id = NewDDDossier(_smartApp, 1, 2);
            var actions = new DossierActions(_smartApp);

            actions.ExportDDFiles(Grid());
            Assert.Equal(Messages.InfoPleaseSelectDossie, _messages.Last());

            var opened = Record.Exception(() => AnsweringDialogs(null, () => actions.ExportDDFiles(Grid(id))));
            Assert.True(opened == null || opened is System.ComponentModel.Win32Exception);
            var exported = File.ReadAllText(Assert.Single(Directory.GetFiles(_folder)));
            Assert.Contains("<MsgId>DD-" + id + "</MsgId>", exported);
            Assert.Equal(Messages.InfoFileExportedWithSuccess, _messages.Last());

            Directory.Delete(_folder, true);
            Directory.CreateDirectory(_folder);
            AnsweringDialogs(null, () => actions.GenerateReturnFile(Grid(id), true));
            Assert.Equal(TelbeLio.Localization.Global.InfoGenerateProcessFinished, _messages.Last());
            var returned = File.ReadAllText(Assert.Single(Directory.GetFiles(_folder)));
            Assert.Contains("<OrgnlMsgId>DD-" + id + "</OrgnlMsgId>", returned);
            Assert.Equal(2, returned.Split(new[] { "<Cd>" + DDConst.PAY_PROVIDER_RETURN_FILE_REFUND + "</Cd>" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("<MndtId>MD-2</MndtId>", returned);

            var second = NewDDDossier(_smartApp, 3);
            Directory.Delete(_folder, true);
            Directory.CreateDirectory(_folder);
            opened = Record.Exception(() => AnsweringDialogs(null, () => actions.ExportDDFiles(Grid(id, second))));
            Assert.True(opened == null || opened is System.ComponentModel.Win32Exception);
            var files = Directory.GetFiles(_folder).Select(File.ReadAllText).ToList();
            Assert.Equal(2, files.Count);
            Assert.Contains(files, f => f.Contains("<MsgId>DD-" + id + "</MsgId>"));
            Assert.Contains(files, f => f.Contains("<MsgId>DD-" + second + "</MsgId>"));

            Directory.Delete(_folder, true);
            Directory.CreateDirectory(_folder);
            AnsweringDialogs(null, () => actions.GenerateReturnFile(Grid(id, second), true));
            files = Directory.GetFiles(_folder).Select(File.ReadAllText).ToList();
            Assert.Equal(2, files.Count);
            Assert.Contains(files, f => f.Contains("<OrgnlMsgId>DD-" + id + "</OrgnlMsgId>"));
            Assert.Contains(files, f => f.Contains("<OrgnlMsgId>DD-" + second + "</OrgnlMsgId>"));
        }
    }
}
