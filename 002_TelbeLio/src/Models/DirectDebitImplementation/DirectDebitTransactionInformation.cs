using System;

namespace TelbeLio.Models.DirectDebitImplementation
{
    public class DirectDebitTransactionInformation
    {
        public string EndToEndIdentification { get; set; }
        public decimal InstructedAmount { get; set; }
        public string DebtorAgentBIC { get; set; }
        public string DebtorIBAN { get; set; }
        public string DebtorName { get; set; }
        public string MandateIdentification { get; set; }
        public DateTime DateOfSignature { get; set; }
        public bool AmendmentIndicator { get; set; }
    }
}
