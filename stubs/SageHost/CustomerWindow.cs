// Stands in for the Sage 50c customer window: new, open, save and delete a customer, raising the customer events
using System;
using System.Globalization;
using System.Windows.Forms;
using S50cBL22;
using S50cBO22;
using S50cDL22;
using S50cSys22;

namespace SageHost
{
    public class CustomerWindow : EntityWindow
    {
        private readonly DSOCustomer _customers = new DSOCustomer();
        private readonly TextBox _id;
        private readonly TextBox _name;
        private readonly TextBox _taxId;
        private readonly TextBox _address;
        private readonly TextBox _city;
        private readonly TextBox _postalCode;
        private readonly TextBox _country;
        private readonly TextBox _email;
        private Customer _customer;

        public CustomerWindow(ExtenderEvents events) : base(events, "Clientes")
        {
            _id = AddField("Código", new TextBox());
            _name = AddField("Nome", new TextBox());
            _taxId = AddField("Contribuinte", new TextBox());
            _address = AddField("Morada", new TextBox());
            _city = AddField("Localidade", new TextBox());
            _postalCode = AddField("Código postal", new TextBox());
            _country = AddField("País", new TextBox());
            _email = AddField("E-mail", new TextBox());
        }

        protected override ExtendedPropertyList InitializeData()
        {
            return new ExtendedPropertyList { ["Entity"] = "customer" };
        }

        protected override void NewEntity()
        {
            _customer = new Customer { CustomerID = _customers.GetNewID(), CountryID = "PT", ZoneID = 1 };
            Display();
            Events.RaiseNew(_customer);
            Report("Novo cliente");
        }

        protected override void LoadEntity()
        {
            var id = double.Parse(_id.Text, CultureInfo.InvariantCulture);
            Events.RaiseBeforeLoad(new ExtendedPropertyList { ["CustomerID"] = id });
            var customer = _customers.GetCustomer(id);
            if (customer == null)
            {
                Report("O cliente " + id + " não existe");
                return;
            }
            _customer = customer;
            Display();
            Events.RaiseLoad(_customer);
            Report("Cliente " + id + " aberto");
        }

        protected override void SaveEntity()
        {
            _customer.CustomerID = double.Parse(_id.Text, CultureInfo.InvariantCulture);
            _customer.PartyID = _customer.PartyID > 0 ? _customer.PartyID : _customer.CustomerID;
            _customer.OrganizationName = _name.Text;
            _customer.FederalTaxID = _taxId.Text;
            _customer.Address = _address.Text;
            _customer.City = _city.Text;
            _customer.PostalCode = _postalCode.Text;
            _customer.CountryID = _country.Text;
            _customer.EmailAddress = _email.Text;
            var data = new ExtendedPropertyList { ["Customer"] = _customer, ["ForDeletion"] = false };
            if (!HostWindow.Accepted(this, Events.RaiseValidating(data)) || !HostWindow.Accepted(this, Events.RaiseSave(_customer)))
            {
                return;
            }
            _customers.Save(_customer);
            Display();
            Report("Cliente " + _customer.CustomerID + " gravado");
        }

        protected override void DeleteEntity()
        {
            var data = new ExtendedPropertyList { ["Customer"] = _customer, ["ForDeletion"] = true };
            if (!HostWindow.Accepted(this, Events.RaiseValidating(data)))
            {
                return;
            }
            Events.RaiseDelete(_customer);
            _customers.Delete(_customer.CustomerID);
            Report("Cliente " + _customer.CustomerID + " anulado");
            NewEntity();
        }

        private void Display()
        {
            _id.Text = _customer.CustomerID.ToString(CultureInfo.InvariantCulture);
            _name.Text = _customer.OrganizationName;
            _taxId.Text = _customer.FederalTaxID;
            _address.Text = _customer.Address;
            _city.Text = _customer.City;
            _postalCode.Text = _customer.PostalCode;
            _country.Text = _customer.CountryID;
            _email.Text = _customer.EmailAddress;
        }
    }
}
