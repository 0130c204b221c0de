using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelbeLio.Models.DirectDebitTransaction
{
    [XmlRoot("Document", Namespace = Namespace, IsNullable = false)]
    [XmlType(Namespace = Namespace)]
    public class Document
    {
        public const string Namespace = "urn:iso:std:iso:20022:tech:xsd:pain.008.001.02";

        public CustomerDirectDebitInitiationV02 CstmrDrctDbtInitn { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class CustomerDirectDebitInitiationV02
    {
        public GroupHeader39 GrpHdr { get; set; }

        [XmlElement("PmtInf")]
        public List<PaymentInstructionInformation4> PmtInf { get; set; } = new List<PaymentInstructionInformation4>();
    }

    [XmlType(Namespace = Document.Namespace)]
    public class GroupHeader39
    {
        public string MsgId { get; set; }

        public DateTime CreDtTm { get; set; }

        public string NbOfTxs { get; set; }

        public decimal CtrlSum { get; set; }

        public PartyIdentification32 InitgPty { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PaymentInstructionInformation4
    {
        public string PmtInfId { get; set; }

        public string PmtMtd { get; set; } = "DD";

        public string NbOfTxs { get; set; }

        public decimal CtrlSum { get; set; }

        public PaymentTypeInformation20 PmtTpInf { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime ReqdColltnDt { get; set; }

        public PartyIdentification32 Cdtr { get; set; }

        public CashAccount16 CdtrAcct { get; set; }

        public BranchAndFinancialInstitutionIdentification4 CdtrAgt { get; set; }

        public string ChrgBr { get; set; } = "SLEV";

        public PartyIdentification32 CdtrSchmeId { get; set; }

        [XmlElement("DrctDbtTxInf")]
        public List<DirectDebitTransactionInformation9> DrctDbtTxInf { get; set; } = new List<DirectDebitTransactionInformation9>();
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PaymentTypeInformation20
    {
        public ServiceLevel8Choice SvcLvl { get; set; }

        public LocalInstrument2Choice LclInstrm { get; set; }

        public string SeqTp { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class ServiceLevel8Choice
    {
        public string Cd { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class LocalInstrument2Choice
    {
        public string Cd { get; set; }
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
        public OrganisationIdentification4 OrgId { get; set; }

        public PersonIdentification5 PrvtId { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class OrganisationIdentification4
    {
        [XmlElement("Othr")]
        public List<GenericIdentification> Othr { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PersonIdentification5
    {
        [XmlElement("Othr")]
        public List<GenericIdentification> Othr { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class GenericIdentification
    {
        public string Id { get; set; }

        public SchemeName SchmeNm { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class SchemeName
    {
        public string Prtry { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class CashAccount16
    {
        public AccountIdentification4Choice Id { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class AccountIdentification4Choice
    {
        public string IBAN { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class BranchAndFinancialInstitutionIdentification4
    {
        public FinancialInstitutionIdentification7 FinInstnId { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class FinancialInstitutionIdentification7
    {
        public string BIC { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class DirectDebitTransactionInformation9
    {
        public PaymentIdentification1 PmtId { get; set; }

        public ActiveOrHistoricCurrencyAndAmount InstdAmt { get; set; }

        public DirectDebitTransaction6 DrctDbtTx { get; set; }

        public BranchAndFinancialInstitutionIdentification4 DbtrAgt { get; set; }

        public PartyIdentification32 Dbtr { get; set; }

        public CashAccount16 DbtrAcct { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class PaymentIdentification1
    {
        public string EndToEndId { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class ActiveOrHistoricCurrencyAndAmount
    {
        [XmlAttribute]
        public string Ccy { get; set; }

        [XmlText]
        public decimal Value { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class DirectDebitTransaction6
    {
        public MandateRelatedInformation6 MndtRltdInf { get; set; }
    }

    [XmlType(Namespace = Document.Namespace)]
    public class MandateRelatedInformation6
    {
        public string MndtId { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime DtOfSgntr { get; set; }

        public bool AmdmntInd { get; set; }
    }
}
