// Stands in for the Sage 50c document business object of a sales window (S50cBL22.BSOItemTransaction / BSOItemTransactionClass)
using S50cBO22;
using S50cSys22;

namespace S50cBL22
{
    public class BSOItemTransaction
    {
        private ItemTransaction _transaction;

        public ItemTransaction Transaction
        {
            get
            {
                return _transaction;
            }
            set
            {
                _transaction = value;
            }
        }

        public ExtraFieldList ExtraFieldList
        {
            get
            {
                return _transaction?.ExtraFieldList;
            }
            set
            {
                if (_transaction != null)
                {
                    _transaction.ExtraFieldList = value;
                }
            }
        }
    }

    public class BSOItemTransactionClass : BSOItemTransaction
    {
    }
}
