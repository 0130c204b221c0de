using System;
using System.Collections.Generic;
using System.IO;
using PaymentGateway;
using S50cBO22;
using S50cCore22;
using SmartFramework.Sage50c;
using TelbeLio.Models;
using TelbeLio.Providers.MB;
using TelbeLio.Providers.PBL;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Providers
{
    [Collection("CompanyDatabase")]
    public class GatewayProviderTests : IDisposable
    {
        private readonly GatewayServer _gateway = new GatewayServer();
        private readonly SmartApp _smartApp;
        private readonly List<string> _messages = new List<string>();
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;

        public GatewayProviderTests()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                _messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            _smartApp = new SmartApp();
            App.Settings = new SettingsModel();
            App.Settings.MB.SingleConfiguration = true;
            App.Settings.PBL.SingleConfiguration = true;
        }

        public void Dispose()
        {
            _gateway.Dispose();
            CoreGlobalSettings.Presenter = _presenter;
            Assert.Empty(_messages);
        }

        private static ItemTransaction Invoice(double number)
        {
            return new ItemTransaction { TransDocument = "FT", TransSerial = "A", TransDocNumber = number, PartyOrganizationName = "Cliente Um" };
        }

        [Fact]
        public void IfthenpayReferenceIsComputedFromTheDocumentAndItsPaymentIsFoundOnceMade()
        {
            App.Settings.MB.RandomRefs = false;
            App.Settings.MB.Ifthenpay.Endpoint = _gateway.BaseUrl;
            App.Settings.MB.Ifthenpay.Grid.Add(new IfthenpayGridModel { Entity = "11604", SubEntity = "999", BackOfficeKey = "0000-1111-2222-3333" });
            var provider = new MBIfthenpay(_smartApp, "MB");

            var created = provider.RequestPayment(25, Invoice(1234), false);
            Assert.True(created.Item1, created.Item2);
            Assert.Equal("11604", created.Item3.Entity);
            Assert.StartsWith("9991234", created.Item3.Reference);

            Assert.False(provider.RequestPaymentStatus(created.Item3, 25m).Item1);
            Assert.True(_gateway.PayReference("11604", created.Item3.Reference, 25m));
            var paid = provider.RequestPaymentStatus(created.Item3, 25m);
            Assert.True(paid.Item1, paid.Item2);
            Assert.NotNull(paid.Item3);
        }

        [Fact]
        public void EasypayNeedsTheAccountKeysThenCreatesASinglePaymentReadBackPendingThenPaid()
        {
            var provider = new MBEasypay(_smartApp, "MB");
            Assert.False(provider.RequestPayment(12.5, Invoice(7), false).Item1);

            App.Settings.MB.Easypay.Endpoint = _gateway.BaseUrl + "easypay/";
            App.Settings.MB.Easypay.Grid.Add(new EasypayGridModel { AccountID = "account-1", ApiKey = "key-1" });
            var created = provider.RequestPayment(12.5, Invoice(7), false);
            Assert.True(created.Item1, created.Item2);
            Assert.Equal(GatewayServer.EasypayEntity, created.Item3.Entity);

            Assert.Equal(Tuple.Create(false, "pending", (DateTime?)null), provider.RequestPaymentStatus(created.Item3, 12.5m));
            Assert.True(_gateway.PayReference(created.Item3.Entity, created.Item3.Reference, 12.5m));
            Assert.Equal(Tuple.Create(true, "paid", (DateTime?)null), provider.RequestPaymentStatus(created.Item3, 12.5m));
        }

        [Fact]
        public void SibsCreatesATransactionGeneratesItsReferenceAndReadsItsStatus()
        {
            App.Settings.MB.Sibs = new SibsSettingsModel
            {
                Endpoint = _gateway.BaseUrl + "api/v2",
                EndpointAuth = "/payments",
                EndpointMultibancoGenerate = "/{transactionID}/service-reference/generate",
                EndpointMultibancoCheck = "/{transactionID}/status"
            };
            App.Settings.MB.Sibs.Grid.Add(new SibsGridModel { ClientID = "client-1", TerminalID = 52000, Entity = "24000", BearerToken = "token-1" });
            var provider = new MBSibs(_smartApp, "MB");

            var created = provider.RequestPayment(40, Invoice(8), false);
            Assert.True(created.Item1, created.Item2);
            Assert.Equal("24000", created.Item3.Entity);
            Assert.Equal(9, created.Item3.Reference.Length);

            Assert.Equal(Tuple.Create(false, "UNPAID", (DateTime?)null), provider.RequestPaymentStatus(created.Item3, 40m));
            Assert.True(_gateway.PayReference("24000", created.Item3.Reference, 40m));
            Assert.Equal(Tuple.Create(true, "PAID", (DateTime?)null), provider.RequestPaymentStatus(created.Item3, 40m));
        }

        [Fact]
        public void PayByLinkIsCreatedForTheDocumentReadUnpaidThenPaidAndACancelledLinkCannotBePaid()
        {
            App.Settings.PBL.Ifthenpay.Endpoint = _gateway.BaseUrl + "ifthenpay.com/gateway/pinpay/";
            App.Settings.PBL.Ifthenpay.PaymentsReadEndpoint = _gateway.BaseUrl + "v2/payments/read";
            App.Settings.PBL.Ifthenpay.Grid.Add(new PBLIfthenpayGridModel { GatewayKey = "ABC-123456", BackOfficeKey = "0000-1111-2222-3333" });
            var provider = new PBLIfthenpay(_smartApp, "PBL");

            var created = provider.RequestPayment(30, Invoice(9), false);
            Assert.True(created.Item1, created.Item2);
            Assert.Equal("FTA9", created.Item3.OrderId);
            Assert.StartsWith(_gateway.BaseUrl, created.Item3.PaymentUrl);

            Assert.Equal(Tuple.Create(false, "ERR_ConsultPayment_NotPaid", (DateTime?)null), provider.RequestPaymentStatus(created.Item3, 30m));
            Assert.True(_gateway.PayOrder("FTA9"));
            var paid = provider.RequestPaymentStatus(created.Item3, 30m);
            Assert.True(paid.Item1, paid.Item2);
            Assert.NotNull(paid.Item3);

            var cancelled = provider.RequestPayment(15, Invoice(10), false).Item3;
            provider.RequestCancel(cancelled);
            Assert.False(_gateway.PayOrder("FTA10"));
        }
    }
}
