// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.TransactionUtility).
using System.Globalization;
using S50cBO22;
using SmartFramework.Core.Utilities;

namespace SmartFramework.Sage50c.Utilities
{
    public static class TransactionUtility
    {
        public static string EncryptTransactionKey(ItemTransaction transaction)
        {
            string key = string.Join("|", transaction.TransDocument, transaction.TransSerial, transaction.TransDocNumber.ToString(CultureInfo.InvariantCulture));
            return CryptoUtility.Encrypt(key, CryptoUtility.GenericKey);
        }
    }
}
