using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Documents;
using Newtonsoft.Json.Linq;
using PaymentGateway;
using S50cBL22;
using S50cBO22;
using S50cCore22;
using S50cDL22;
using S50cSys22;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c;
using TelbeLio.Constants;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using VBA;
using Xunit;
using Customer = S50cBO22.Customer;

namespace TelbeLio.Tests.Jobs
{
    [Collection("CompanyDatabase")]
    public class SaleDocumentJobTests : IDisposable
    {
        private readonly GatewayServer _gateway = new GatewayServer();
        private readonly SmartApp _smartApp = new SmartApp();
        private readonly ExtenderEvents _events = new ExtenderEvents("saletransaction");
        private readonly BSOItemTransaction _bso = new BSOItemTransactionClass();
        private readonly DSOItemTransaction _transactions = new DSOItemTransaction();
        private readonly List<string> _messages = new List<string>();
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;

        public SaleDocumentJobTests()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-jobs-" + Guid.NewGuid().ToString("N") + ".db"));
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                _messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            Assert.True(new App(_smartApp).Initialize(true));
            new DSOCustomer().Save(new Customer { CustomerID = 1, PartyID = 1, OrganizationName = "Cliente Um", CountryID = "PT", ZoneID = 1 });
            new DSOCustomer().Save(new Customer { CustomerID = 2, PartyID = 2, OrganizationName = "Client Two", CountryID = "ES", ZoneID = 1 });
            new PaymentEventHandler(_smartApp).SetEventHandler(_events);
            _events.RaiseInitialize(new ExtendedPropertyList { ["m_BSOItemTransaction"] = _bso });
        }

        public void Dispose()
        {
            _gateway.Dispose();
            CoreGlobalSettings.Presenter = _presenter;
            App.MB = null;
            App.PBL = null;
        }

        private void ConfigureMB(MBProvider provider, Action<MBSettingsModel> gateway)
        {
            var settings = new MBSettingsModel
            {
                RefEFID = App.Settings.MB.RefEFID,
                Provider = provider.ToString(),
                SingleConfiguration = true,
                RandomRefs = false,
                Documents = new List<GeneralSettingsDocumentsModel> { new GeneralSettingsDocumentsModel { TransDocumentIDSource = new List<string> { "FT" }, TransSerialSource = new List<string> { "A" } } }
            };
            gateway(settings);
            App.Settings.MB = settings;
            App.SaveSettings();
            Assert.True(new App(_smartApp).Initialize(true));
        }

        private void ConfigureIfthenpay()
        {
            ConfigureMB(MBProvider.Ifthenpay, s =>
            {
                s.Ifthenpay.Endpoint = _gateway.BaseUrl;
                s.Ifthenpay.Grid.Add(new IfthenpayGridModel { Entity = "11604", SubEntity = "999", BackOfficeKey = "0000-1111-2222-3333" });
            });
        }

        private ItemTransaction Save(string document, double customer, double total)
        {
            _bso.Transaction = new ItemTransaction { TransDocument = document, TransSerial = "A" };
            _events.RaiseNew(_bso.Transaction);
            var transaction = _bso.Transaction;
            var party = new DSOCustomer().GetCustomer(customer);
            transaction.PartyID = customer;
            transaction.PartyOrganizationName = party.OrganizationName;
            transaction.Zone = new Zone { ZoneID = party.ZoneID, CountryID = party.CountryID };
            transaction.TotalAmount = total;
            transaction.TransDocNumber = _transactions.GetNextNumber(transaction.TransSerial, transaction.TransDocument);
            var data = new ExtendedPropertyList { ["ItemTransaction"] = transaction };
            Assert.True(_events.RaiseValidating(data).Success);
            Assert.True(_events.RaiseSave(data).Success);
            _transactions.Save(transaction);
            return transaction;
        }

        private void ConfigurePBL(string endpoint)
        {
            App.Settings.PBL = new PBLSettingsModel
            {
                Provider = PayProvider.Ifthenpay.GetDescription(),
                RefEFID = App.Settings.PBL.RefEFID,
                SingleConfiguration = true,
                LimitReferenceDate = 30,
                Documents = new List<GeneralSettingsDocumentsModel> { new GeneralSettingsDocumentsModel { TransDocumentIDSource = new List<string> { "FT" } } },
                Ifthenpay = new PBLIfthenpaySettingsModel { Endpoint = endpoint }
            };
            App.Settings.PBL.Ifthenpay.Grid.Add(new PBLIfthenpayGridModel { GatewayKey = "ABC-123456", BackOfficeKey = "0000-1111-2222-3333" });
            App.SaveSettings();
            Assert.True(new App(_smartApp).Initialize(true));
        }

        private static string ExtraField(ItemTransaction transaction, string extraFieldId)
        {
            var stored = new DSOItemTransaction().GetItemTransaction(DocumentTypeEnum.dcTypeSale, transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber);
            return stored.ExtraFieldList.Cast<ExtraField>().FirstOrDefault(f => Convert.ToInt32(f.ExtraFieldID) == int.Parse(extraFieldId))?.TextAnswer;
        }

        private dynamic Detail(ItemTransaction transaction)
        {
            return _smartApp.DTO.QueryFirstOrDefault<dynamic>("SELECT d.PartyID, d.Reference, h.ProviderID, h.UX_SD_Pay_Headers_State_ID AS State FROM UX_SD_Pay_Details d JOIN UX_SD_Pay_Headers h ON h.ID = d.HeaderID WHERE d.TransDocument = @TransDocument AND d.TransSerial = @TransSerial AND d.TransDocNumber = @TransDocNumber",
                new { transaction.TransDocument, transaction.TransSerial, TransDocNumber = (long)transaction.TransDocNumber });
        }

        private void AssertReference(ItemTransaction invoice, string entity)
        {
            Assert.Empty(_messages);
            var reference = ExtraField(invoice, App.Settings.MB.RefEFID);
            Assert.Matches("^[0-9 ]+$", reference);
            Assert.Equal(9, reference.Replace(" ", "").Length);
            var detail = Detail(invoice);
            Assert.Equal(1L, (long)detail.PartyID);
            var stored = JObject.Parse(CryptoUtility.Decrypt((string)detail.Reference, CryptoUtility.GenericKey));
            Assert.Equal(entity, (string)stored["Entity"]);
            Assert.Equal(reference, (string)stored["Reference"]);
        }

        [Fact]
        public void IfthenpayReferenceIsWrittenOnlyForAConfiguredDocumentWithATotalAndAnAllowedCountry()
        {
            ConfigureIfthenpay();
            AssertReference(Save("FT", 1, 25), "11604");
            foreach (var none in new[] { Save("FT", 1, 0), Save("FR", 1, 25), Save("FT", 2, 25) })
            {
                Assert.Null(ExtraField(none, App.Settings.MB.RefEFID));
                Assert.Null(Detail(none));
            }
        }

        [Fact]
        public void EasypayReferenceIsWrittenOnSave()
        {
            ConfigureMB(MBProvider.Easypay, s =>
            {
                s.Easypay.Endpoint = _gateway.BaseUrl + "easypay/";
                s.Easypay.Grid.Add(new EasypayGridModel { AccountID = "account-1", ApiKey = "key-1" });
            });
            AssertReference(Save("FT", 1, 12.5), GatewayServer.EasypayEntity);
        }

        [Fact]
        public void SibsReferenceIsWrittenOnSave()
        {
            ConfigureMB(MBProvider.Sibs, s =>
            {
                s.Sibs = new SibsSettingsModel { Endpoint = _gateway.BaseUrl + "api/v2", EndpointAuth = "/payments", EndpointMultibancoGenerate = "/{transactionID}/service-reference/generate", EndpointMultibancoCheck = "/{transactionID}/status" };
                s.Sibs.Grid.Add(new SibsGridModel { ClientID = "client-1", TerminalID = 52000, Entity = "24000", BearerToken = "token-1" });
            });
            AssertReference(Save("FT", 1, 40), "24000");
        }

        [Fact]
        public void SavingALoadedDocumentWithAChangedReferenceIsRefused()
        {
            ConfigureIfthenpay();
            var saved = Save("FT", 1, 25);
            _events.RaiseBeforeLoad(new ExtendedPropertyList());
            _bso.Transaction = _transactions.GetItemTransaction(DocumentTypeEnum.dcTypeSale, saved.TransSerial, saved.TransDocument, saved.TransDocNumber);
            _events.RaiseLoad(_bso.Transaction);
            var data = new ExtendedPropertyList { ["ItemTransaction"] = _bso.Transaction };
            Assert.True(_events.RaiseSave(data).Success);

            _bso.Transaction.ExtraFieldList.Cast<ExtraField>().Single(f => Convert.ToInt32(f.ExtraFieldID) == int.Parse(App.Settings.MB.RefEFID)).TextAnswer = "000 000 000";
            Assert.False(_events.RaiseSave(data).Success);
            Assert.Equal(new[] { MultibancoMessages.FrontOffice.PaymentRefCheck }, _messages);
            Assert.Equal(1, _smartApp.DTO.QueryFirstOrDefault<int>("SELECT COUNT(*) FROM UX_SD_Pay_Details"));
        }

        [Fact]
        public void PayByLinkIsWrittenOnSaveAndAGatewayErrorLeavesTheDocumentUnmarked()
        {
            ConfigurePBL(_gateway.BaseUrl + "ifthenpay.com/gateway/pinpay/");
            var invoice = Save("FT", 1, 30);
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            while (stopwatch.ElapsedMilliseconds < 2500)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            Assert.Empty(_messages);
            Assert.StartsWith(_gateway.BaseUrl, ExtraField(invoice, App.Settings.PBL.RefEFID));
            Assert.Equal((int)PayProvider.PBL, (int)Detail(invoice).ProviderID);
            Assert.Equal(DateTime.Today.AddDays(30), _smartApp.DTO.QueryFirstOrDefault<DateTime>("SELECT DeferredPaymentDate FROM UX_SD_Pay_Details WHERE TransDocument = 'FT'"));
            Assert.Null(ExtraField(Save("FR", 1, 30), App.Settings.PBL.RefEFID));

            ConfigurePBL(_gateway.BaseUrl + "nowhere/");
            _bso.Transaction = new ItemTransaction { TransDocument = "FT", TransSerial = "A", TransDocNumber = 9, PartyID = 1, TotalAmount = 30 };
            _events.RaiseNew(_bso.Transaction);
            Assert.False(_events.RaiseSave(new ExtendedPropertyList { ["ItemTransaction"] = _bso.Transaction }).Success);
            Assert.StartsWith("Erro ao gerar referência In Loco Pay: ", Assert.Single(_messages));
            Assert.Empty(_bso.Transaction.ExtraFieldList);
        }

        [Fact]
        public void DeletingADocumentRemovesItsDossierDetailAndItsHeaderWhenNoOtherDetailIsLeft()
        {
            ConfigureIfthenpay();
            var single = Save("FT", 1, 25);
            var grouped = new[] { Save("FR", 1, 10), Save("FR", 1, 20) };
            var without = Save("FR", 1, 30);
            var details = grouped.Select(d => new GridObjDetail { Doc = d.TransDocument, DocSerie = d.TransSerial, DocNumber = d.TransDocNumber.ToString(), TransDocument = d.TransDocument, TransSerial = d.TransSerial, TransDocNumber = (long)d.TransDocNumber, DocumentDueAmmount = d.TotalAmount }).ToList();
            Assert.True(new PayHelper(_smartApp).SaveDossie(1, details, DateTime.Today, new MBReference { Entity = "11604", Reference = "999000001" }, "Fatura-Cliente Um", PayProvider.Multibanco).Item1);
            var counts = "SELECT (SELECT COUNT(*) FROM UX_SD_Pay_Headers) * 10 + (SELECT COUNT(*) FROM UX_SD_Pay_Details)";
            Assert.Equal(23, _smartApp.DTO.QueryFirstOrDefault<int>(counts));

            _events.RaiseDelete(without);
            Assert.Equal(23, _smartApp.DTO.QueryFirstOrDefault<int>(counts));
            _events.RaiseDelete(grouped[0]);
            Assert.Null(Detail(grouped[0]));
            Assert.Equal(1, (int)Detail(grouped[1]).State);
            _events.RaiseDelete(single);
            Assert.Null(Detail(single));
            Assert.Equal(11, _smartApp.DTO.QueryFirstOrDefault<int>(counts));
        }
    }
}
