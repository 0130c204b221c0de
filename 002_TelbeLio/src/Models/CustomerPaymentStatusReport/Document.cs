using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace TelbeLio.Models.CustomerPaymentStatusReport
{
    [XmlRoot("Document", Namespace = Namespace, IsNullable = false)]
    [XmlType(Namespace = Namespace)]
    public class Document
    {
        public const string Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.03";

        private static readonly string[] DateFormats = { "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", "yyyy-MM-ddTHH:mm:ssK", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddK", "yyyy-MM-dd", "dd/MM/yyyy" };

        public CustomerPaymentStatusReportV03 CstmrPmtStsRpt { get; set; }

        internal static DateTime ParseDate(string value)
        {
            return DateTime.TryParseExact(value?.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : DateTime.MinValue;
        }

        internal static decimal ParseAmount(string value)
        {
            return decimal.TryParse(value?.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) ? amount : 0m;
        }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class CustomerPaymentStatusReportV03
    {
        public GroupHeader36 GrpHdr { get; set; }

        public OriginalGroupInformation20 OrgnlGrpInfAndSts { get; set; }

        [XmlElement("OrgnlPmtInfAndSts")]
        public List<OriginalPaymentInformation1> OrgnlPmtInfAndSts { get; set; } = new List<OriginalPaymentInformation1>();
    }

    [XmlType(Namespace = Document.Namespace)]
    public class GroupHeader36
    {
        public string MsgId { get; set; }

        [XmlElement("CreDtTm")]
        public string CreDtTmText { get; set; }

        [XmlIgnore]
        public DateTime CreDtTm => Document.ParseDate(CreDtTmText);
    }

    [XmlType(Namespace = Document.Namespace)]
    public class OriginalGroupInformation20
    {
        public string OrgnlMsgId { get; set; }

        public string OrgnlMsgNmId { get; set; }

        public string OrgnlNbOfTxs { get; set; }

        public decimal OrgnlCtrlSum { get; set; }

        public string GrpSts { get; set; }

        [XmlIgnore]
        public bool GrpStsSpecified { get; set; }

        [XmlElement("StsRsnInf")]
        public List<StatusReasonInformation8> StsRsnInf { get; set; } = new List<StatusReasonInformation8>();

        [XmlElement("NbOfTxsPerSts")]
        public List<NumberOfTransactionsPerStatus3> NbOfTxsPerSts { get; set; } = new List<NumberOfTransactionsPerStatus3>();
    }

    [XmlType(Namespace = Document.Namespace)]
    public class StatusReasonInformation8
    {
        public StatusReason6Choice Rsn { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class StatusReason6Choice
    {
        [XmlElement("Cd", typeof(string))]
        [XmlElement("Prtry", typeof(string))]
        [XmlChoiceIdentifier(nameof(ItemElementName))]
        public string Item { get; set; }

        [XmlIgnore]
        public ReasonChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = Document.Namespace, IncludeInSchema = false)]
    public enum ReasonChoiceType
    {
        Cd,
        Prtry
    }

    [XmlType(Namespace = Document.Namespace)]
    public class NumberOfTransactionsPerStatus3
    {
        public string DtldNbOfTxs { get; set; }

        public string DtldSts { get; set; }

        public decimal DtldCtrlSum { get; set; }

        [XmlIgnore]
        public bool DtldCtrlSumSpecified { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class OriginalPaymentInformation1
    {
        public string OrgnlPmtInfId { get; set; }

        public string OrgnlNbOfTxs { get; set; }

        public decimal OrgnlCtrlSum { get; set; }

        [XmlIgnore]
        public bool OrgnlCtrlSumSpecified { get; set; }

        [XmlElement("StsRsnInf")]
        public List<StatusReasonInformation8> StsRsnInf { get; set; } = new List<StatusReasonInformation8>();

        [XmlElement("NbOfTxsPerSts")]
        public List<NumberOfTransactionsPerStatus3> NbOfTxsPerSts { get; set; } = new List<NumberOfTransactionsPerStatus3>();

        [XmlElement("TxInfAndSts")]
        public List<PaymentTransactionInformation25> TxInfAndSts { get; set; } = new List<PaymentTransactionInformation25>();
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PaymentTransactionInformation25
    {
        public string StsId { get; set; }

        public string OrgnlEndToEndId { get; set; }

        [XmlElement("StsRsnInf")]
        public List<StatusReasonInformation8> StsRsnInf { get; set; } = new List<StatusReasonInformation8>();

        public string AcctSvcrRef { get; set; }

        public OriginalTransactionReference13 OrgnlTxRef { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class OriginalTransactionReference13
    {
        public AmountType3Choice Amt { get; set; }

        [XmlElement("ReqdColltnDt")]
        public string ReqdColltnDtText { get; set; }

        [XmlIgnore]
        public DateTime ReqdColltnDt => Document.ParseDate(ReqdColltnDtText);

        public PartyIdentification32 CdtrSchmeId { get; set; }

        public PaymentTypeInformation25 PmtTpInf { get; set; }

        public string PmtMtd { get; set; }

        public MandateRelatedInformation6 MndtRltdInf { get; set; }

        public PartyIdentification32 Dbtr { get; set; }

        public CashAccount16 DbtrAcct { get; set; }

        public PartyIdentification32 Cdtr { get; set; }

        public CashAccount16 CdtrAcct { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class AmountType3Choice
    {
        [XmlElement("InstdAmt", typeof(ActiveOrHistoricCurrencyAndAmount))]
        [XmlElement("EqvtAmt", typeof(EquivalentAmount2))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class EquivalentAmount2
    {
        public ActiveOrHistoricCurrencyAndAmount Amt { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class ActiveOrHistoricCurrencyAndAmount
    {
        [XmlAttribute]
        public string Ccy { get; set; }

        [XmlText]
        public string ValueText { get; set; }

        [XmlIgnore]
        public decimal Value => Document.ParseAmount(ValueText);
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PartyIdentification32
    {
        public string Nm { get; set; }

        public Party6Choice Id { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class Party6Choice
    {
        [XmlElement("OrgId", typeof(OrganisationIdentification4))]
        [XmlElement("PrvtId", typeof(PersonIdentification5))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class OrganisationIdentification4
    {
        public string BICOrBEI { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PersonIdentification5
    {
        [XmlElement("Othr")]
        public List<GenericPersonIdentification1> Othr { get; set; } = new List<GenericPersonIdentification1>();
    }

    [XmlType(Namespace = Document.Namespace)]
    public class GenericPersonIdentification1
    {
        public string Id { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PaymentTypeInformation25
    {
        public LocalInstrument2Choice LclInstrm { get; set; }

        public string SeqTp { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class LocalInstrument2Choice
    {
        [XmlElement("Cd", typeof(string))]
        [XmlElement("Prtry", typeof(string))]
        [XmlChoiceIdentifier(nameof(ItemElementName))]
        public string Item { get; set; }

        [XmlIgnore]
        public ReasonChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class MandateRelatedInformation6
    {
        public string MndtId { get; set; }

        [XmlElement("DtOfSgntr")]
        public string DtOfSgntrText { get; set; }

        [XmlIgnore]
        public DateTime DtOfSgntr => Document.ParseDate(DtOfSgntrText);
    }

    [XmlType(Namespace = Document.Namespace)]
    public class CashAccount16
    {
        public AccountIdentification4Choice Id { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class AccountIdentification4Choice
    {
        [XmlElement("IBAN", typeof(string))]
        [XmlElement("Othr", typeof(GenericAccountIdentification1))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class GenericAccountIdentification1
    {
        public string Id { get; set; }
    }
}
