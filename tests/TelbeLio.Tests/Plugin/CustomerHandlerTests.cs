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
    public class CustomerHandlerTests
    {
        [Fact]
        public void CustomerTabRejectsAMandateReferenceOfAnotherPartyAndSavesItsOwn()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-plugin-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName) VALUES (7, 'Cliente A'), (8, 'Cliente B')");
            smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, BankName, AccountNumber) VALUES (7, 3, 'Banco', 'PT50000201231234567890154')");
            smartApp.DTO.Execute("INSERT INTO GUsrAccountSepaMandate (PartyID, AccountID, SepaMandateReference, SepaMandateCustomerTypeID, SepaMandateCustomerIdentifierTypeID, SepaMandateIsActive) VALUES (8, 1, 'MD-8', 1, 0, 1)");

            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };

            var events = new ExtenderEvents("customer");
            var handler = new CustomerHandler(smartApp);
            try
            {
                handler.SetEventHandler(events);
                var tab = Assert.IsType<FormCustomerTab>(Assert.Single((List<IChildPanel>)events.RaiseInitialize(null)["ChildPanels"]));
                var customer = new Customer { CustomerID = 7, PartyID = 7 };
                events.RaiseLoad(customer);

                ((CheckBox)tab.Controls.Find("chkPaymentMandate", true)[0]).Checked = true;
                ((ComboBox)tab.Controls.Find("cboBankAccounts", true)[0]).SelectedIndex = 0;
                var reference = (TextBox)tab.Controls.Find("txtSepaMandateReference", true)[0];
                var validating = new ExtendedPropertyList();
                validating["Customer"] = customer;

                reference.Text = "MD-8";
                Assert.False(events.RaiseValidating(validating).Success);
                Assert.Single(messages);

                reference.Text = "MD-7";
                Assert.True(events.RaiseValidating(validating).Success);
                Assert.True(events.RaiseSave(customer).Success);
                Assert.Equal("MD-7", smartApp.DTO.ExecuteScalar<string>("SELECT SepaMandateReference FROM GUsrAccountSepaMandate WHERE PartyID = 7 AND AccountID = 3 AND SepaMandateIsActive = 1"));
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
                handler.Dispose();
            }
        }

        [Fact]
        public void CustomerTabRefusesAMandateWithoutBankAccountOrReferenceAndShowsTheSavedOneOnReopening()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-plugin-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            smartApp.DTO.Execute("INSERT INTO Party (PartyID, OrganizationName) VALUES (7, 'Cliente A')");
            smartApp.DTO.Execute("INSERT INTO PartyBankAccount (PartyID, BankAccountID, BankName, AccountNumber) VALUES (7, 3, 'Banco', 'PT50000201231234567890154'), (7, 4, 'Caixa', 'PT50003500000000000000031')");

            var messages = new List<string>();
            var presenter = CoreGlobalSettings.Presenter;
            CoreGlobalSettings.Presenter = (message, style, title) =>
            {
                messages.Add(message);
                return VbMsgBoxResult.vbOK;
            };

            var events = new ExtenderEvents("customer");
            var handler = new CustomerHandler(smartApp);
            try
            {
                handler.SetEventHandler(events);
                var tab = (FormCustomerTab)((List<IChildPanel>)events.RaiseInitialize(null)["ChildPanels"])[0];
                var customer = new Customer { CustomerID = 7, PartyID = 7 };
                events.RaiseLoad(customer);

                var mandate = (CheckBox)tab.Controls.Find("chkPaymentMandate", true)[0];
                var accounts = (ComboBox)tab.Controls.Find("cboBankAccounts", true)[0];
                var reference = (TextBox)tab.Controls.Find("txtSepaMandateReference", true)[0];
                var date = (DateTimePicker)tab.Controls.Find("dtpDate", true)[0];
                var validating = new ExtendedPropertyList();
                validating["Customer"] = customer;

                mandate.Checked = true;
                reference.Text = "MD-7";
                Assert.False(events.RaiseValidating(validating).Success);
                reference.Text = string.Empty;
                accounts.SelectedIndex = 1;
                Assert.False(events.RaiseValidating(validating).Success);
                Assert.Equal(new[] { global::SmartFramework.Core.Localization.Global.ErrorAllFieldsAreMandatory, global::SmartFramework.Core.Localization.Global.ErrorAllFieldsAreMandatory }, messages);
                Assert.False(events.RaiseSave(customer).Success);
                Assert.Equal(0, smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM GUsrAccountSepaMandate"));

                reference.Text = "MD-7";
                date.Value = new DateTime(2026, 3, 15, 10, 30, 0);
                Assert.True(events.RaiseValidating(validating).Success);
                Assert.True(events.RaiseSave(customer).Success);
                Assert.Equal(string.Empty, reference.Text);

                events.RaiseLoad(customer);
                Assert.True(mandate.Checked);
                Assert.Equal("MD-7", reference.Text);
                Assert.Equal(4, accounts.SelectedValue);
                Assert.Equal(new DateTime(2026, 3, 15), date.Value.Date);
            }
            finally
            {
                CoreGlobalSettings.Presenter = presenter;
                handler.Dispose();
            }
        }
    }
}
