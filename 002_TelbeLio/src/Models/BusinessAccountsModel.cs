/*
 * Holds one business account's numeric AccountID and its AccountNumber text.
 */
namespace TelbeLio.Models
{
   public class BusinessAccountsModel
    {
        public int AccountID { get; set; }
        public string AccountNumber { get; set; }
    }
}
