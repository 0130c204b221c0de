using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using S50cBL22;
using S50cBO22;
using S50cCore22;
using S50cSys22;
using SmartFramework.Sage50c;
using TelbeLio.Sage50c.Forms;
using TelbeLio.Sage50c.Handlers;
using VBA;
using Xunit;

namespace TelbeLio.Tests.Plugin
{
    [Collection("CompanyDatabase")]
    public class CustomerHandlerTests : IDisposable
    {
        private readonly Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> _presenter = CoreGlobalSettings.Presenter;
        private readonly List<string> _messages = new List<string>();
        private readonly ExtenderEvents _events = new ExtenderEvents("customer");
        private readonly SmartApp _smartApp;
        private readonly CustomerHandler _handler;
        private readonly Customer _customer = new Customer { CustomerID = 7, PartyID = 7 };
        private readonly ExtendedPropertyList _validating = new ExtendedPropertyList();

        public CustomerHandlerTests()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-plugin-" + Guid.NewGuid().ToString("N") + ".db"));
            _smartApp = new SmartApp();
            Assert.True(new TelbeLio.Utilities.SQL(_smartApp).CreateTables());
            _smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName) VALUES (7, 'Cliente A'), (8, 'Cliente B')");
            _smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, BankName, AccountNumber) VALUES (7, 3, 'Banco', 'PT50000201231234567890154'), (7, 4, 'Caixa', 'PT50003500000000000000031')");
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                _messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };
            _handler = new CustomerHandler(_smartApp);
            _validating["Customer"] = _customer;
        }

        public void Dispose()
        {
            CoreGlobalSettings.Presenter = _presenter;
            _handler.Dispose();
        }

        private FormCustomerTab OpenTab()
        {
            _handler.SetEventHandler(_events);
            var tab = Assert.IsType<FormCustomerTab>(Assert.Single((List<IChildPanel>)_events.RaiseInitialize(null)["ChildPanels"]));
            _events.RaiseLoad(_customer);
            return tab;
        }

        private static T Find<T>(Control tab, string name) where T : Control
        {
            return (T)tab.Controls.Find(name, true)[0];
        }

        [Fact]
        public void CustomerTabRejectsAMandateReferenceOfAnotherPartyAndSavesItsOwn()
        {
            _smartApp.DTO.Execute("INSERT INTO GUsrAccountSepaMandate (PartyID, AccountID, SepaMandateReference, SepaMandateCustomerTypeID, SepaMandateCustomerIdentifierTypeID, SepaMandateIsActive) VALUES (8, 1, 'MD-8', 1, 0, 1)");
            var tab = OpenTab();
            Find<CheckBox>(tab, "chkPaymentMandate").Checked = true;
            Find<ComboBox>(tab, "cboBankAccounts").SelectedIndex = 0;
            var reference = Find<TextBox>(tab, "txtSepaMandateReference");

            reference.Text = "MD-8";
            Assert.False(_events.RaiseValidating(_validating).Success);
            Assert.Single(_messages);

            reference.Text = "MD-7";
            Assert.True(_events.RaiseValidating(_validating).Success);
            Assert.True(_events.RaiseSave(_customer).Success);
            Assert.Equal("MD-7", _smartApp.DTO.ExecuteScalar<string>("SELECT SepaMandateReference FROM GUsrAccountSepaMandate WHERE PartyID = 7 AND AccountID = 3 AND SepaMandateIsActive = 1"));
        }

        [Fact]
        public void CustomerTabRefusesAMandateWithoutBankAccountOrReferenceAndShowsTheSavedOneOnReopening()
        {
            var tab = OpenTab();
            var mandate = Find<CheckBox>(tab, "chkPaymentMandate");
            var accounts = Find<ComboBox>(tab, "cboBankAccounts");
            var reference = Find<TextBox>(tab, "txtSepaMandateReference");
            var date = Find<DateTimePicker>(tab, "dtpDate");

            mandate.Checked = true;
            reference.Text = "MD-7";
            Assert.False(_events.RaiseValidating(_validating).Success);
            reference.Text = string.Empty;
            accounts.SelectedIndex = 1;
            Assert.False(_events.RaiseValidating(_validating).Success);
            Assert.Equal(new[] { global::SmartFramework.Core.Localization.Global.ErrorAllFieldsAreMandatory, global::SmartFramework.Core.Localization.Global.ErrorAllFieldsAreMandatory }, _messages);
            Assert.False(_events.RaiseSave(_customer).Success);
            Assert.Equal(0, _smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM GUsrAccountSepaMandate"));

            reference.Text = "MD-7";
            date.Value = new DateTime(2026, 3, 15, 10, 30, 0);
            Assert.True(_events.RaiseValidating(_validating).Success);
            Assert.True(_events.RaiseSave(_customer).Success);
            Assert.Equal(string.Empty, reference.Text);

            _events.RaiseLoad(_customer);
            Assert.True(mandate.Checked);
            Assert.Equal("MD-7", reference.Text);
            Assert.Equal(4, accounts.SelectedValue);
            Assert.Equal(new DateTime(2026, 3, 15), date.Value.Date);
        }
    }
}
