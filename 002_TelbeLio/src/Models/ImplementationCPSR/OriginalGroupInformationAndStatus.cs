/*
 * Holds the status report for a whole original message group: its identifiers, transaction count,
 * control sum, group status and a list of status reason codes. StatusReasonInformationHolder turns
 * those codes into one readable line, using fixed text for the codes it recognises and the raw
 * code for the rest. The constructor creates both lists, so callers can add to them straight away
 * without a null check.
 */
using System.Collections.Generic;

namespace TelbeLio.Models.ImplementationCPSR
{
    public class OriginalGroupInformationAndStatus
    {
        /// <summary>
        /// Both lists start empty rather than null, so StatusReasonInformationHolder can loop over
        /// StatusReasonInformation at once and yield an empty string.
        /// </summary>
        public OriginalGroupInformationAndStatus()
        {
            this.StatusReasonInformation = new List<string>();
            this.NumberOfTransationsPerStatus = new List<Models.ImplementationCPSR.NumberOfTransactionsPerStatus>();
        }

        public string OriginalMessageIdentification { get; set; }
        public string OriginalMessageNameIdentification { get; set; }
        public string OriginalNumberOfTransactions { get; set; }
        public decimal OriginalControlsum { get; set; }
        public string GroupStatus { get; set; }
        public List<string> StatusReasonInformation { get; set; }
        /// <summary>
        /// Rebuilt from StatusReasonInformation on every read, so it always reflects the list's
        /// current contents. For example, ["AM04", "ZZ99"] becomes "Insufficient funds - ZZ99". The
        /// list must not be null, because the foreach here has no guard.
        /// </summary>
        public string StatusReasonInformationHolder
        {
            get
            {
                string information = string.Empty;
                foreach (string status in this.StatusReasonInformation)
                {
                    // The separator goes in only once something has been written, so no leading "
                    // - " appears before the first entry.
                    if (information.Length > 0)
                    {
                        information += " - ";
                    }
                    switch (status)
                    {
                        case "AC03":
                            information += "Invalid creditor account";
                            // `continue` here moves on to the next list item and skips the
                            // raw-code append below the switch. Without it, every known code would
                            // be followed by its own code text.
                            continue;
                        case "AC04":
                            information += "Invalid debtor account";
                            continue;
                        case "AC05":
                            information += "Invalid creditor branch number";
                            continue;
                        case "AC06":
                            information += "Creditor's account blocked";
                            continue;
                        case "AC07":
                            information += "Invalid creditor branch number";
                            continue;
                        case "AG01":
                            information += "Invalid transaction code";
                            continue;
                        case "AG02":
                            information += "Invalid bank code";
                            continue;
                        case "AG05":
                            information += "Transaction refused - not per agreement";
                            continue;
                        case "AM04":
                            information += "Insufficient funds";
                            continue;
                        case "AM05":
                            information += "Duplicate transaction";
                            continue;
                        case "BE01":
                            information += "Invalid account combination";
                            continue;
                        case "BE04":
                            information += "Invalid creditor address";
                            continue;
                        case "FF01":
                            information += "Invalid file";
                            continue;
                        case "MD07":
                            information += "Deceased";
                            continue;
                        case "RC01":
                            information += "Invalid bank code";
                            continue;
                        case "RF01":
                            information += "Invalid reference";
                            continue;
                    }
                    // Only codes that match no case reach this line, so unknown codes pass through
                    // unchanged instead of being dropped.
                    information += status;
                }

                return information;
            }
        }
        /// <summary>
        /// Starts empty from the constructor; nothing in this class reads it.
        /// </summary>
        public List<NumberOfTransactionsPerStatus> NumberOfTransationsPerStatus { get; set; }
    }
}
