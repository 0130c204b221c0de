/*
 * Holds the message-level result of a payment status report: identifiers, the original group
 * status and a list of per-payment statuses. Only that list is created by the constructor, so
 * OriginalGroupInformationAndStatus stays null until it is assigned.
 */
namespace TelbeLio.Models.ImplementationCPSR
{
    using Models;
    using System;
    using System.Collections.Generic;

    public class GroupHeader
    {
        public GroupHeader()
        {
            this.OriginalPaymentInformationAndStatus = new List<OriginalPaymentInformationAndStatus>();
        }

        public string MessageIdentification { get; set; }

        public DateTime CreationDateTime { get; set; }

        public string CreditorBIC { get; set; }

        public OriginalGroupInformationAndStatus OriginalGroupInformationAndStatus { get; set; }

        public List<OriginalPaymentInformationAndStatus> OriginalPaymentInformationAndStatus { get; set; }
    }

}
