using System;
using System.Collections.Generic;

namespace TelbeLio.Models.DirectDebitImplementation
{
    public class PaymentInformation
    {
        public string PaymentInformationIdentification { get; set; }
        public string CreditorName { get; set; }
        public string LocalInstrumentCode { get; set; }
        public string NumberOfTransactions { get; set; }
        public decimal ControlSum { get; set; }
        public DateTime RequestCollectionDate { get; set; }
        public string SequenceType { get; set; }
        public string CredSchIdentOtherId { get; set; }
        public string CreditorAccountIBAN { get; set; }
        public string CreditorAgentBIC { get; set; }
        public List<DirectDebitTransactionInformation> DirectDebitTransactionInformationList { get; set; } = new List<DirectDebitTransactionInformation>();
    }
}
