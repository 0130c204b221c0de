/*
 * Groups a bank's identifier and name with its account models. The Accounts list starts empty
 * rather than null, so callers can add to it without creating it first. The setter can still
 * replace it with any list, null included.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class BusinessBankAccountsModel
    {
        private int _bankID;

        private string _bankName;

        private List<BusinessAccountsModel> _accounts = new List<BusinessAccountsModel>();

        public int BankID
        {
            get
            {
                return _bankID;
            }
            set
            {
                _bankID = value;
            }
        }

        public string BankName
        {
            get
            {
                return _bankName;
            }
            set
            {
                _bankName = value;
            }
        }

        public List<BusinessAccountsModel> Accounts
        {
            get
            {
                return _accounts;
            }
            set
            {
                _accounts = value;
            }
        }
}
}
