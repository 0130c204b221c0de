using System;

namespace TelbeLio.Models.ImplementationCPSR {
    /// <summary>
    /// Contains base information (amount, mandate details, IBAN's etc.) of the original transaction
    /// </summary>
    public class OriginalTransactionReference {
        /// <summary>
        /// Amount of the original transaction, given as a decimal value
        /// </summary>
        public decimal InstructedAmount { get; set; }

        /// <summary>
        /// The date the transaction was originaly requested for
        /// </summary>
        public DateTime RequestedCollectionDate { get; set; }

        /// <summary>
        /// creditor id
        /// </summary>
        public string CreditorSchemeId { get; set; }

        /// <summary>
        /// SequenceType of the original transaction
        /// </summary>
        public string SequenceType { get; set; }

        /// <summary>
        /// PaymentMethod of the original transaction
        /// </summary>
        public string PaymentMethod { get; set; }

        /// <summary>
        /// Local Instrument Code of the original transaction
        /// </summary>
        public string LocalInstrumentCode { get; set; }

        /// <summary>
        /// Mandate Id of original mandate
        /// </summary>
        public string MandateId { get; set; }

        /// <summary>
        /// Date of the mandate signature
        /// </summary>
        public DateTime DateOfSignature { get; set; }

        /// <summary>
        /// Debtor name of the mandate
        /// </summary>
        public string DebtorName { get; set; }

        /// <summary>
        /// Debtor IBAN of the mandate
        /// </summary>
        public string DebtorIBAN { get; set; }

        /// <summary>
        /// Debtor BIC of the mandate
        /// </summary>
        public string DebtorAgentBIC { get; set; }

        /// <summary>
        /// Creditor BIC of the mandate
        /// </summary>
        public string CreditorAgentBIC { get; set; }

        /// <summary>
        /// Creditor name of the mandate
        /// </summary>
        public string CreditorName { get; set; }

        /// <summary>
        /// Creditor IBAN of the mandate
        /// </summary>
        public string CreditorIBAN { get; set; }
    }
}
