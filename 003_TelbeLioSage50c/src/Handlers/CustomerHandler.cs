using System;
using System.Collections.Generic;
using S50cBL22;
using S50cBO22;
using S50cSys22;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Sage50c.Forms;

namespace TelbeLio.Sage50c.Handlers
{
    public class CustomerHandler : IDisposable
    {
        private const string MenuDebitAuthorization = "mniXTelbeLioDebitAuthorization";

        private ISmartApp _smartApp;
        private ExtenderEvents _events;
        private FormCustomerTab _customerTab;
        private Customer _customer;

        public CustomerHandler(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        public void SetEventHandler(ExtenderEvents e)
        {
            _events = e;
            _events.OnInitialize += _OnInitialize;
            _events.OnNew += _OnNew;
            _events.OnLoad += _OnLoad;
            _events.OnValidating += _OnValidating;
            _events.OnSave += _OnSave;
            _events.OnMenuItem += _OnMenuItem;
            _events.OnDispose += _OnDispose;
        }

        public void Dispose()
        {
            if (_events != null)
            {
                _events.OnInitialize -= _OnInitialize;
                _events.OnNew -= _OnNew;
                _events.OnLoad -= _OnLoad;
                _events.OnValidating -= _OnValidating;
                _events.OnSave -= _OnSave;
                _events.OnMenuItem -= _OnMenuItem;
                _events.OnDispose -= _OnDispose;
                _events = null;
            }

            _customerTab?.Dispose();
            _customerTab = null;
        }

        private void _OnInitialize(object sender, ExtenderEventArgs e)
        {
            _customerTab = new FormCustomerTab(SmartApp);
            e.result["ChildPanels"] = new List<IChildPanel> { _customerTab };

            var menuItems = new ExtenderMenuItems();
            menuItems.Add(MenuDebitAuthorization, "Debit Authorization");
            e.result["ExtenderMenuItems"] = menuItems;
        }

        private void _OnNew(object sender, ExtenderEventArgs e)
        {
            _customer = null;
            _customerTab?.ResetInterface();
        }

        private void _OnLoad(object sender, ExtenderEventArgs e)
        {
            _customer = e.data as Customer;
            _customerTab?.OnLoad(_customer);
        }

        private void _OnValidating(object sender, ExtenderEventArgs e)
        {
            if (_customerTab == null)
            {
                return;
            }

            var data = (ExtendedPropertyList)e.data;
            var forDeletion = data["ForDeletion"] is bool deleting && deleting;

            if (!_customerTab.OnValidating((Customer)data["Customer"], forDeletion, out var error))
            {
                e.result.Success = false;
                e.result.ResultMessage = error;
            }
        }

        private void _OnSave(object sender, ExtenderEventArgs e)
        {
            _customer = e.data as Customer ?? _customer;

            if (_customerTab != null && _customer != null)
            {
                e.result.Success = _customerTab.Save(_customer.PartyID);
            }
        }

        private void _OnMenuItem(object sender, ExtenderEventArgs e)
        {
            if ((string)e.data != MenuDebitAuthorization || _customer == null)
            {
                return;
            }

            using (var form = new FormDebitAuthorizationPrint(SmartApp, _customer.PartyID))
            {
                form.ShowDialog();
            }
        }

        private void _OnDispose(object sender, ExtenderEventArgs e)
        {
            Dispose();
        }
    }
}
