using System;
using System.Collections.Generic;

namespace TelbeLio.Models.DirectDebitImplementation
{
    public class GroupHeader
    {
        public string MessageIdentification { get; set; }
        public DateTime CreationDateTime { get; set; }
        public string NumberOfTransactions { get; set; }
        public decimal ControlSum { get; set; }
        public string InitiatingPartyIdentification { get; set; }
        public string InitiatingPartyName { get; set; }
        public List<PaymentInformation> PaymentInformationList { get; set; } = new List<PaymentInformation>();
    }
}
