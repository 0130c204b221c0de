using System;
using System.Collections.Generic;
using System.IO;
using S50cBL22;
using S50cBO22;
using S50cCore22;
using S50cSys22;
using App.Documents;
using SmartFramework.Sage50c;
using TelbeLio.Constants;
using TelbeLio.Models;
using TelbeLio.Providers.MB;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Plugin
{
    [Collection("CompanyDatabase")]
    public class PaymentEventHandlerTests
    {
        [Fact]
        public void SaleDocumentEventsGuardAnEditedMultibancoReference()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-plugin-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.App(smartApp).Initialize(true));
            TelbeLio.App.Settings.MB.RefEFID = "5";
            TelbeLio.App.Settings.MB.ListCountriesAllow = new List<string>();
            TelbeLio.App.Settings.MB.Documents = new List<GeneralSettingsDocumentsModel> { new GeneralSettingsDocumentsModel { TransDocumentIDSource = new List<string> { "FT" } } };
            TelbeLio.App.MB = new MBIfthenpay(smartApp, "TelbeLio");

            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };

            try
            {
                var events = new ExtenderEvents("saletransaction");
                new PaymentEventHandler(smartApp).SetEventHandler(events);

                var document = new ItemTransaction { TransDocument = "FT", TransSerial = "A", TransDocNumber = 1, TotalAmount = 10 };
                var reference = new ExtraField { ExtraFieldID = 5, TextAnswer = "123 456 789" };
                document.ExtraFieldList.Add(reference);
                var data = new ExtendedPropertyList();
                data[CoreConstants.PROPERTY_DOCUMENT_ITEM_TRANSACTION] = document;

                events.RaiseLoad(document);
                Assert.True(events.RaiseValidating(data).Success);

                reference.TextAnswer = "999 999 999";
                Assert.False(events.RaiseValidating(data).Success);
                Assert.Equal(new[] { MultibancoMessages.FrontOffice.PaymentRefCheck }, messages);

                events.RaiseNew(null);
                Assert.True(events.RaiseValidating(data).Success);
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
                TelbeLio.App.MB = null;
            }
        }
    }
}
