/*
 * Carries one status bucket: a transaction count and a status, both kept as strings.
 */
namespace TelbeLio.Models.ImplementationCPSR
{
    public class NumberOfTransactionsPerStatus
    {
        public NumberOfTransactionsPerStatus()
        {
        }
        public string DetailedNumberOfTransactions { get; set; }
        public string DetailedStatus { get; set; }
        /// <summary>
        /// Optional, with DetailedControlSumSpecified marking whether it was supplied.
        /// </summary>
        public decimal DetailedControlSum { get; set; }
        public bool DetailedControlSumSpecified { get; set; }
    }

}
