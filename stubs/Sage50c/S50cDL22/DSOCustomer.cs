// Stands in for the Sage 50c customer provider (S50cDL22.DSOCustomer): reads and writes customers and their parties
using S50cBO22;
using S50cData22;

namespace S50cDL22
{
    public class DSOCustomer
    {
        public Customer GetCustomer(double customerID)
        {
            return GetCustomer(customerID, false, false);
        }

        public Customer GetCustomer(double customerID, bool ignoreInactive, bool loadParty)
        {
            var row = Db.Row("SELECT * FROM Customer WHERE CustomerID = @p0", customerID);
            if (row == null)
            {
                return null;
            }
            return new Customer
            {
                CustomerID = Db.Number(row, "CustomerID"),
                PartyID = Db.Number(row, "PartyID"),
                OrganizationName = Db.Text(row, "OrganizationName"),
                FederalTaxID = Db.Text(row, "FederalTaxID"),
                Address = Db.Text(row, "Address"),
                City = Db.Text(row, "City"),
                PostalCode = Db.Text(row, "PostalCode"),
                CountryID = Db.Text(row, "CountryID"),
                EmailAddress = Db.Text(row, "EmailAddress"),
                Telephone = Db.Text(row, "Telephone"),
                ZoneID = (int)Db.Number(row, "ZoneID"),
                SalesmanID = (int)Db.Number(row, "SalesmanID"),
                CustomerGroupID = (int)Db.Number(row, "CustomerGroupID"),
                LimitType = (CustomerLimitType)(int)Db.Number(row, "LimitType")
            };
        }

        public double GetNewID()
        {
            var row = Db.Row("SELECT IFNULL(MAX(CustomerID), 0) + 1 AS ID FROM Customer");
            return Db.Number(row, "ID");
        }

        public void Delete(double customerID)
        {
            using (var cn = CompanyDatabase.Open())
            {
                Db.Run(cn, "DELETE FROM Customer WHERE CustomerID = @p0", customerID);
            }
        }

        public void Save(Customer customer)
        {
            if (customer.CustomerID <= 0)
            {
                customer.CustomerID = GetNewID();
            }
            if (customer.PartyID <= 0)
            {
                customer.PartyID = customer.CustomerID;
            }
            using (var cn = CompanyDatabase.Open())
            using (var tran = cn.BeginTransaction())
            {
                Db.Run(cn, "INSERT OR REPLACE INTO Party (PartyID, OrganizationName, FederalTaxID, Address1, City, PostalCode, Country, Country_Code, EmailAddress, Telephone) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p6, @p7, @p8)",
                    customer.PartyID, customer.OrganizationName, customer.FederalTaxID, customer.Address, customer.City, customer.PostalCode, customer.CountryID, customer.EmailAddress, customer.Telephone);
                Db.Run(cn, "INSERT OR REPLACE INTO Customer (CustomerID, PartyID, OrganizationName, FederalTaxID, Address, City, PostalCode, CountryID, EmailAddress, Telephone, ZoneID, SalesmanID, CustomerGroupID, LimitType) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                    customer.CustomerID, customer.PartyID, customer.OrganizationName, customer.FederalTaxID, customer.Address, customer.City, customer.PostalCode, customer.CountryID, customer.EmailAddress, customer.Telephone, customer.ZoneID, customer.SalesmanID, customer.CustomerGroupID, (int)customer.LimitType);
                tran.Commit();
            }
        }
    }
}
