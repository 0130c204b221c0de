using System.Collections.Generic;
using System.Linq;
using TelbeLio.Models.DirectDebitTransaction;

namespace TelbeLio.Models.DirectDebitImplementation
{
    public class DirecDebitDocument
    {
        private const string Currency = "EUR";

        public GroupHeader GroupHeader { get; set; }

        public Document ConvertToSepa()
        {
            return new Document
            {
                CstmrDrctDbtInitn = new CustomerDirectDebitInitiationV02
                {
                    GrpHdr = new GroupHeader39
                    {
                        MsgId = GroupHeader.MessageIdentification,
                        CreDtTm = GroupHeader.CreationDateTime,
                        NbOfTxs = GroupHeader.NumberOfTransactions,
                        CtrlSum = GroupHeader.ControlSum,
                        InitgPty = new PartyIdentification32
                        {
                            Nm = GroupHeader.InitiatingPartyName,
                            Id = new Party6Choice
                            {
                                OrgId = new OrganisationIdentification4
                                {
                                    Othr = new List<GenericIdentification> { new GenericIdentification { Id = GroupHeader.InitiatingPartyIdentification } }
                                }
                            }
                        }
                    },
                    PmtInf = GroupHeader.PaymentInformationList.Select(ToSepa).ToList()
                }
            };
        }

        private static PaymentInstructionInformation4 ToSepa(PaymentInformation info)
        {
            return new PaymentInstructionInformation4
            {
                PmtInfId = info.PaymentInformationIdentification,
                NbOfTxs = info.NumberOfTransactions,
                CtrlSum = info.ControlSum,
                PmtTpInf = new PaymentTypeInformation20
                {
                    SvcLvl = new ServiceLevel8Choice { Cd = "SEPA" },
                    LclInstrm = new LocalInstrument2Choice { Cd = info.LocalInstrumentCode },
                    SeqTp = info.SequenceType
                },
                ReqdColltnDt = info.RequestCollectionDate.Date,
                Cdtr = new PartyIdentification32 { Nm = info.CreditorName },
                CdtrAcct = new CashAccount16 { Id = new AccountIdentification4Choice { IBAN = info.CreditorAccountIBAN?.Replace(" ", string.Empty) } },
                CdtrAgt = new BranchAndFinancialInstitutionIdentification4 { FinInstnId = new FinancialInstitutionIdentification7 { BIC = info.CreditorAgentBIC } },
                CdtrSchmeId = new PartyIdentification32
                {
                    Id = new Party6Choice
                    {
                        PrvtId = new PersonIdentification5
                        {
                            Othr = new List<GenericIdentification> { new GenericIdentification { Id = info.CredSchIdentOtherId, SchmeNm = new SchemeName { Prtry = "SEPA" } } }
                        }
                    }
                },
                DrctDbtTxInf = info.DirectDebitTransactionInformationList.Select(tx => new DirectDebitTransactionInformation9
                {
                    PmtId = new PaymentIdentification1 { EndToEndId = tx.EndToEndIdentification },
                    InstdAmt = new ActiveOrHistoricCurrencyAndAmount { Ccy = Currency, Value = tx.InstructedAmount },
                    DrctDbtTx = new DirectDebitTransaction6
                    {
                        MndtRltdInf = new MandateRelatedInformation6 { MndtId = tx.MandateIdentification, DtOfSgntr = tx.DateOfSignature.Date, AmdmntInd = tx.AmendmentIndicator }
                    },
                    DbtrAgt = new BranchAndFinancialInstitutionIdentification4 { FinInstnId = new FinancialInstitutionIdentification7 { BIC = tx.DebtorAgentBIC } },
                    Dbtr = new PartyIdentification32 { Nm = tx.DebtorName },
                    DbtrAcct = new CashAccount16 { Id = new AccountIdentification4Choice { IBAN = tx.DebtorIBAN?.Replace(" ", string.Empty) } }
                }).ToList()
            };
        }
    }
}
