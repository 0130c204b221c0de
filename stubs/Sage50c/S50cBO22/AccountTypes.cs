// Stands in for the Sage 50c account type of a party (S50cBO22.AccountTypes / AccountTypesClass)
namespace S50cBO22
{
    public class AccountTypes
    {
        public string AccountTypeID { get; set; }
    }

    public class AccountTypesClass : AccountTypes
    {
    }
}
