/*
 * Holds the status report for one original payment information block: its identifier, original
 * transaction count, control sum, status reason codes and the per-transaction results.
 * StatusReasonInformationHolder maps the reason codes to readable text joined by " - ", falling
 * back to the raw code. The four count properties walk the TransactionInformationAndStatus list on
 * each read, using each entry's IsValid and IsLackOfFunds flags, so they always reflect the list
 * as it stands. The constructor creates all three lists, so callers can add to them at once.
 */
using System.Collections.Generic;

namespace TelbeLio.Models.ImplementationCPSR
{
    public class OriginalPaymentInformationAndStatus
    {
        /// <summary>
        /// Creating the lists here lets the holder and the counts work on a fresh instance. The
        /// counts still guard against null, because the list setter can replace it with null later.
        /// </summary>
        public OriginalPaymentInformationAndStatus()
        {
            this.StatusReasonInformation = new List<string>();
            this.NumberOfTransactionsPerStatus = new List<Models.ImplementationCPSR.NumberOfTransactionsPerStatus>();
            this.TransactionInformationAndStatus = new List<Models.ImplementationCPSR.TransactionInformationAndStatus>();
        }

        public string OriginalPaymentInformationIdentification { get; set; }
        public string OriginalNumberOfTransactions { get; set; }
        /// <summary>
        /// A decimal, so summed amounts keep exact decimal fractions rather than binary
        /// floating-point rounding.
        /// </summary>
        public decimal OriginalControlsum { get; set; }
        /// <summary>
        /// Read only by StatusReasonInformationHolder, which keeps the list's order in its output.
        /// </summary>
        public List<string> StatusReasonInformation { get; set; }
        /// <summary>
        /// Builds a new string from StatusReasonInformation on every read. For example, ["AM04",
        /// "TM01"] gives "Insufficient funds - Cut-off time", and an empty list gives an empty
        /// string. A null list would make the foreach throw, since nothing checks it first.
        /// </summary>
        public string StatusReasonInformationHolder
        {
            get
            {
                string information = string.Empty;
                foreach (string status in this.StatusReasonInformation)
                {
                    // Checking the length of what has been built so far puts " - " only between
                    // entries, never before the first.
                    if (information.Length > 0)
                        information += " - ";
                    // Every case ends with `break`, so each item appends exactly one piece of
                    // text, either a mapped description or, through `default`, the raw code. Some
                    // distinct codes share the same text, for example AC01 and AC04, and MS02 and
                    // MS03, so the output alone cannot always show which code was received.
                    switch (status)
                    {
                        case "AC01":
                            information += "Invalid debtor account";
                            break;
                        case "AC02":
                            information += "Invalid debtor branch code";
                            break;
                        case "AC03":
                            information += "Invalid creditor account";
                            break;
                        case "AC04":
                            information += "Invalid debtor account";
                            break;
                        case "AC05":
                            information += "Invalid creditor branch number";
                            break;
                        case "AC06":
                            information += "Creditor's account blocked";
                            break;
                        case "AC07":
                            information += "Invalid creditor branch number";
                            break;
                        case "AC08":
                            information += "Invalid debtor branch number";
                            break;
                        case "AC10":
                            information += "Debit account is closed";
                            break;
                        case "AC11":
                            information += "Credit account is closed";
                            break;
                        case "AC13":
                            information += "Invalid debtor account type";
                            break;
                        case "AC14":
                            information += "Invalid account type";
                            break;
                        case "AC16":
                            information += "Debit account is deceased";
                            break;
                        case "AC17":
                            information += "Credit account is deceased";
                            break;
                        case "AC18":
                            information += "Entity identifier expected";
                            break;
                        case "AC22":
                            information += "Invalid ACB product type";
                            break;
                        case "AC23":
                            information += "Debit block not specified";
                            break;
                        case "AC24":
                            information += "Blocking of specified debit account not done";
                            break;
                        case "AC25":
                            information += "Invalid debtor account type";
                            break;
                        case "AC26":
                            information += "Invalid creditor account type";
                            break;
                        case "AC27":
                            information += "Card number not allocated to ACB";
                            break;
                        case "AG01":
                            information += "Transaction forbidden";
                            break;
                        case "AG02":
                            information += "Invalid bank code";
                            break;
                        case "AG03":
                            information += "Transaction not supported";
                            break;
                        case "AG05":
                            information += "Transaction refused - not per agreement";
                            break;
                        case "AG07":
                            information += "Invalid character in data";
                            break;
                        case "AG08":
                            information += "Invalid reference";
                            break;
                        case "AG09":
                            information += "Incorrect sign";
                            break;
                        case "AG11":
                            information += "Mandate is cancelled";
                            break;
                        case "AG12":
                            information += "Invalid transaction code";
                            break;
                        case "AG13":
                            information += "Transaction type mismatch";
                            break;
                        case "AG14":
                            information += "Debit amount incorrect";
                            break;
                        case "AG15":
                            information += "Credit amount incorrect";
                            break;
                        case "AG16":
                            information += "Fee amount incorrect";
                            break;
                        case "AM04":
                            information += "Insufficient funds";
                            break;
                        case "AM05":
                            information += "Duplicate transaction";
                            break;
                        case "AM06":
                            information += "Transaction amount below minimum amount";
                            break;
                        case "AM07":
                            information += "Transaction amount above maximum amount";
                            break;
                        case "AM08":
                            information += "Invalid currency";
                            break;
                        case "AM09":
                            information += "Amount is not numeric";
                            break;
                        case "AM10":
                            information += "Zero amount";
                            break;
                        case "BE01":
                            information += "Invalid account combination";
                            break;
                        case "BE04":
                            information += "Invalid creditor address";
                            break;
                        case "BE05":
                            information += "Unrecognised originator";
                            break;
                        case "BE10":
                            information += "Invalid debtor identification type";
                            break;
                        case "BE11":
                            information += "Multiple identifying information";
                            break;
                        case "BE12":
                            information += "Information element not matching value in database";
                            break;
                        case "BE15":
                            information += "Invalid file content";
                            break;
                        case "BE16":
                            information += "Missing information";
                            break;
                        case "BE23":
                            information += "Invalid identification";
                            break;
                        case "BE25":
                            information += "Invalid right for originator";
                            break;
                        case "BE26":
                            information += "Invalid use date";
                            break;
                        case "CUST":
                            information += "Cancelled per customer request";
                            break;
                        case "DT01":
                            information += "Invalid date";
                            break;
                        case "FF01":
                            information += "File format incomplete or invalid";
                            break;
                        case "FF02":
                            information += "Invalid payment instruction file";
                            break;
                        case "FF03":
                            information += "Wrong content type";
                            break;
                        case "FF04":
                            information += "Invalid service level for file";
                            break;
                        case "FF07":
                            information += "Invalid batch control";
                            break;
                        case "FF10":
                            information += "Invalid file authorization";
                            break;
                        case "FF11":
                            information += "Duplicate record";
                            break;
                        case "GL03":
                            information += "Different user identity";
                            break;
                        case "GL04":
                            information += "Account not linked to user identity";
                            break;
                        case "MD07":
                            information += "End customer deceased";
                            break;
                        case "MS02":
                            information += "Not specified";
                            break;
                        case "MS03":
                            information += "Not specified";
                            break;
                        case "NARR":
                            information += "Invalid reference information";
                            break;
                        case "RC01":
                            information += "Invalid bank code";
                            break;
                        case "RC04":
                            information += "Invalid bank code for EFT payment";
                            break;
                        case "RC07":
                            information += " Invalid clearing system";
                            break;
                        case "RC08":
                            information += "Invalid clearing system member";
                            break;
                        case "RF01":
                            information += "Reference missing";
                            break;
                        case "SL01":
                            information += "Specific service can't be executed";
                            break;
                        case "TM01":
                            information += "Cut-off time";
                            break;
                        // Unknown codes are appended as they are, so no reason disappears from the
                        // combined text even when it has no mapping.
                        default:
                            information += status;
                            break;
                    }
                }
                // The loop uses string concatenation, which makes a new string per append; that is
                // acceptable only because reason lists are walked in full on each read anyway.
                return information;
            }
        }
        /// <summary>
        /// Counts entries whose IsValid is true. Together with InvalidTransactionCount it always
        /// adds up to the number of entries in the list. For example, three entries with IsValid
        /// true, false, true give 2 here and 1 there.
        /// </summary>
        public int ValidTransactionCount
        {
            get
            {
                int count = 0;
                // This guard makes every count return 0 rather than throw when the list has been
                // set to null.
                if (this.TransactionInformationAndStatus != null)
                {
                    foreach (TransactionInformationAndStatus t in this.TransactionInformationAndStatus)
                    {
                        if (t.IsValid)
                            count++;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Counts entries whose IsValid is false, so it is the exact complement of
        /// ValidTransactionCount over the same list.
        /// </summary>
        public int InvalidTransactionCount
        {
            get
            {
                int count = 0;
                if (this.TransactionInformationAndStatus != null)
                {
                    foreach (TransactionInformationAndStatus t in this.TransactionInformationAndStatus)
                    {
                        if (!t.IsValid)
                            count++;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Counts entries that are invalid and not flagged IsLackOfFunds. It adds up to
        /// InvalidTransactionCount together with LackOfFundsCount only when no entry is both valid
        /// and lack of funds. For example, invalid entries with lack-of-funds flags true, false,
        /// false give 2 here.
        /// </summary>
        public int OtherErrorsCount
        {
            get
            {
                int count = 0;
                if (this.TransactionInformationAndStatus != null)
                {
                    foreach (TransactionInformationAndStatus t in this.TransactionInformationAndStatus)
                    {
                        if (!t.IsValid)
                        {
                            // The nested check leaves lack-of-funds failures out, so they are
                            // counted only by LackOfFundsCount.
                            if (!t.IsLackOfFunds)
                                count++;
                        }
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Counts entries whose IsLackOfFunds is true without looking at IsValid, so a valid entry
        /// carrying the flag is counted here as well.
        /// </summary>
        public int LackOfFundsCount
        {
            get
            {
                int count = 0;
                if (this.TransactionInformationAndStatus != null)
                {
                    foreach (TransactionInformationAndStatus t in this.TransactionInformationAndStatus)
                    {
                        // Unlike OtherErrorsCount, this test ignores IsValid entirely.
                        if (t.IsLackOfFunds)
                            count++;
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Starts empty from the constructor; no member of this class reads it.
        /// </summary>
        public List<NumberOfTransactionsPerStatus> NumberOfTransactionsPerStatus { get; set; }
        /// <summary>
        /// The source for all four count properties. Each of them walks this whole list on every
        /// read, so replacing or changing it changes their results at once.
        /// </summary>
        public List<TransactionInformationAndStatus> TransactionInformationAndStatus { get; set; }
    }
}
