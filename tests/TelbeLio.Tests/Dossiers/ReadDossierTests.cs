using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Documents;
using PaymentGateway;
using S50cBL22;
using S50cBO22;
using S50cCore22;
using S50cDL22;
using S50cSys22;
using SmartFramework.Sage50c;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Sage50c.Forms;
using TelbeLio.Sage50c.Forms.UserControls.ReadDossier;
using VBA;
using Xunit;
using Customer = S50cBO22.Customer;

namespace TelbeLio.Tests.Dossiers
{
    [Collection("CompanyDatabase")]
    public class ReadDossierTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly GatewayServer _gateway = new GatewayServer();
        private readonly SmartApp _smartApp = new SmartApp();
        private readonly ExtenderEvents _events = new ExtenderEvents("saletransaction");
        private readonly BSOItemTransaction _bso = new BSOItemTransactionClass();
        private readonly List<string> _messages = new List<string>();
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;
        private readonly System.Threading.SynchronizationContext _context = System.Threading.SynchronizationContext.Current;

        public ReadDossierTests()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-read-" + Guid.NewGuid().ToString("N") + ".db"));
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                _messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Assert.True(new App(_smartApp).Initialize(true));
        }

        public void Dispose()
        {
            WindowsFormsSynchronizationContext.AutoInstall = true;
            System.Threading.SynchronizationContext.SetSynchronizationContext(_context);
            _gateway.Dispose();
            CoreGlobalSettings.Presenter = _presenter;
            App.MB = null;
        }

        private ItemTransaction Save(double customer, double total)
        {
            new DSOCustomer().Save(new Customer { CustomerID = customer, PartyID = customer, OrganizationName = "Cliente " + customer, CountryID = "PT", ZoneID = 1 });
            _bso.Transaction = new ItemTransaction { TransDocument = "FT", TransSerial = "A" };
            _events.RaiseNew(_bso.Transaction);
            var transaction = _bso.Transaction;
            transaction.PartyID = customer;
            transaction.PartyOrganizationName = "Cliente " + customer;
            transaction.Zone = new Zone { ZoneID = 1, CountryID = "PT" };
            transaction.TotalAmount = total;
            transaction.TransDocNumber = new DSOItemTransaction().GetNextNumber("A", "FT");
            Assert.True(_events.RaiseSave(new ExtendedPropertyList { ["ItemTransaction"] = transaction }).Success);
            new DSOItemTransaction().Save(transaction);
            return transaction;
        }

        private static T Field<T>(object owner, Type type, string name)
        {
            return (T)type.GetField(name, Private).GetValue(owner);
        }

        private static FormTelbeLioReadDossierWizard Wizard(PayProvider provider)
        {
            var wizard = TelbeLio.Tests.Grid.LicenseNag.Dismissing(() => new FormTelbeLioReadDossierWizard(new SmartApp(), provider));
            wizard.Show();
            Application.DoEvents();
            return wizard;
        }

        private static void Read(ReadDossierStart start, string file)
        {
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().BaseType.GetField("owner", Private)?.GetValue(f) ?? f.GetType().GetField("owner", Private)?.GetValue(f)).OfType<OpenFileDialog>().FirstOrDefault();
                    if (dialog != null)
                    {
                        Field<ComboBox>(dialog, typeof(FileDialog), "fileNameComboBox").Text = file;
                        Field<Button>(dialog, typeof(FileDialog), "openSaveButton").PerformClick();
                    }
                };
                timer.Start();
                Field<Button>(start, typeof(ReadDossierStart), "btnProcess").PerformClick();
            }
        }

        private static void Next(FormTelbeLioReadDossierWizard wizard)
        {
            var posted = new TelbeLio.Tests.Load.DossierWindowTests.PostedQueue();
            System.Threading.SynchronizationContext.SetSynchronizationContext(posted);
            Field<Button>(wizard, typeof(global::SmartFramework.Sage50c.Views.WizardView), "buttonNext").PerformClick();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!wizard.Enabled && watch.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                posted.Run();
            }
        }

        [Fact]
        public void MBCheckCreatesAReceiptForThePaidReferenceAndLeavesTheUnpaidOneOpen()
        {
            App.Settings.MB = new MBSettingsModel { RefEFID = App.Settings.MB.RefEFID, Provider = MBProvider.Ifthenpay.ToString(), SingleConfiguration = true, RandomRefs = false };
            App.Settings.MB.Documents.Add(new GeneralSettingsDocumentsModel { TransDocumentIDSource = new List<string> { "FT" }, TransSerialSource = new List<string> { "A" }, TransDocumentIDestination = "RE", SerieDestination = "A", TenderDestination = 2 });
            App.Settings.MB.Ifthenpay.Endpoint = _gateway.BaseUrl;
            App.Settings.MB.Ifthenpay.Grid.Add(new IfthenpayGridModel { Entity = "11604", SubEntity = "999", BackOfficeKey = "0000-1111-2222-3333" });
            App.SaveSettings();
            Assert.True(new App(_smartApp).Initialize(true));
            new PaymentEventHandler(_smartApp).SetEventHandler(_events);
            _events.RaiseInitialize(new ExtendedPropertyList { ["m_BSOItemTransaction"] = _bso });
            Save(1, 25);
            Save(2, 40.5);
            var paid = Newtonsoft.Json.JsonConvert.DeserializeObject<MBReference>(_smartApp.DTO.QueryFirstOrDefault<string>("SELECT XML1 FROM UX_SD_Pay_Headers WHERE ID = 1"));
            Assert.True(_gateway.PayReference("11604", paid.Reference, 25m));

            using (var wizard = Wizard(PayProvider.MB))
            {
                Assert.Equal(2, Field<ReadDossierStart>(wizard, typeof(FormTelbeLioReadDossierWizard), "readDossierStart1").DataGridProcessingDefaultData.Count);
                Next(wizard);
                var created = Field<ReadDossierProcess>(wizard, typeof(FormTelbeLioReadDossierWizard), "readDossierProcess1").DocmentsCreated;
                Assert.Equal(new[] { true, false }, created.OrderBy(c => c.ClientID).Select(c => c.Success));
            }

            var details = _smartApp.DTO.Query<dynamic>("SELECT PartyID, Success, Active, TransDocumentDestination FROM UX_SD_Pay_Details ORDER BY PartyID").ToList();
            Assert.Equal("RE", (string)details[0].TransDocumentDestination);
            Assert.Equal(1L, (long)details[0].Success);
            Assert.Equal(0L, (long)details[1].Success);
            Assert.Equal(1L, (long)details[1].Active);
            var receipt = Assert.Single(_smartApp.DTO.Query<dynamic>("SELECT PartyID, TotalAmount FROM AccountTransaction WHERE TransDocument = 'RE'"));
            Assert.Equal(1L, (long)receipt.PartyID);
            Assert.Equal(new[] { 0.0, 40.5 }, _smartApp.DTO.Query<double>("SELECT TotalPendingAmount FROM CustomerLedgerAccount ORDER BY TransDocNumber"));
        }

        [Fact]
        public void DDReturnFileOfOwnDossierTurnsThePaidDocumentIntoAReceiptLeavesTheRefundedOneOpenAndAsksBeforeReadingItAgain()
        {
            App.Settings.DD.Documents.Add(new GeneralSettingsDocumentsModel { TransDocumentIDSource = new List<string> { "FT" }, TransSerialSource = new List<string> { "A" }, TransDocumentIDestination = "RE", SerieDestination = "A", TenderDestination = 2 });
            var id = DossierActionsTests.NewDDDossier(_smartApp, 3, 4);
            var returned = XDocument.Parse(new DDHelper(_smartApp).GenerateSepaReturnFile(id, DDConst.PAY_PROVIDER_RETURN_FILE).Result.Item2);
            var ns = returned.Root.Name.Namespace;
            returned.Descendants(ns + "TxInfAndSts").Single(t => (string)t.Element(ns + "OrgnlEndToEndId") == "4").Element(ns + "StsRsnInf").Element(ns + "Rsn").Element(ns + "Cd").Value = DDConst.PAY_PROVIDER_RETURN_FILE_REFUND;
            var returnFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            returned.Save(returnFile);

            using (var wizard = Wizard(PayProvider.DD))
            {
                var start = Field<ReadDossierStart>(wizard, typeof(FormTelbeLioReadDossierWizard), "readDossierStart1");
                Read(start, returnFile);
                Assert.Equal(id, start.OriginalHeaderID);
                Assert.Equal(new[] { 3.0, 4.0 }, start._DSProcessing.Select(d => d.CustomerID).OrderBy(c => c));
                Next(wizard);
            }

            Assert.Empty(_messages);
            var receipt = Assert.Single(_smartApp.DTO.Query<dynamic>("SELECT PartyID FROM AccountTransaction WHERE TransDocument = 'RE'"));
            Assert.Equal(3L, (long)receipt.PartyID);
            Assert.Equal(new[] { 0.0, 10.0 }, _smartApp.DTO.Query<double>("SELECT TotalPendingAmount FROM CustomerLedgerAccount ORDER BY PartyID"));
            Assert.Equal("Devolução pedida pelo devedor", _smartApp.DTO.QueryFirstOrDefault<string>("SELECT UX_SD_Pay_Details_Error_Code_ID_Description FROM UX_SD_Pay_Details WHERE PartyID = 4"));

            using (var wizard = Wizard(PayProvider.DD))
            {
                Read(Field<ReadDossierStart>(wizard, typeof(FormTelbeLioReadDossierWizard), "readDossierStart1"), returnFile);
            }
            Assert.Contains("são " + returned.Descendants(ns + "MsgId").First().Value + " (dossiê " + id, Assert.Single(_messages));
        }

        [Fact]
        public void DDReturnFileOfNoKnownDossierOrNotAReturnFileIsRefused()
        {
            var id = DossierActionsTests.NewDDDossier(_smartApp, 3, 4);
            var returnFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(returnFile, new DDHelper(_smartApp).GenerateSepaReturnFile(id, DDConst.PAY_PROVIDER_RETURN_FILE).Result.Item2.Replace("DD-" + id, "DD-999"));
            var notReturnFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(notReturnFile, "MsgId;OrgnlMsgId");

            using (var wizard = Wizard(PayProvider.DD))
            {
                var start = Field<ReadDossierStart>(wizard, typeof(FormTelbeLioReadDossierWizard), "readDossierStart1");
                Read(start, returnFile);
                Read(start, notReturnFile);
                Assert.Equal(-1, start.OriginalHeaderID);
                Assert.Empty(start._DSProcessing);
            }

            Assert.Equal(new[] { TelbeLio.Localization.Global.ErrorOriginalFileCheck, TelbeLio.Localization.Global.ErrorInvalidTransmitterReceptorFile }, _messages);
            Assert.Equal(0, _smartApp.DTO.QueryFirstOrDefault<int>("SELECT COUNT(*) FROM UX_SD_Pay_Responses"));
        }
    }
}
