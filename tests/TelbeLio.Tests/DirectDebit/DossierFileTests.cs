using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SmartFramework.Core.Converters;
using SmartFramework.Sage50c;
using TelbeLio.Helpers;
using TelbeLio.Models.DirectDebitImplementation;
using CustomerPaymentStatusReport = TelbeLio.Models.ImplementationCPSR.CustomerPaymentStatusReport;
using Xunit;
using Pain008 = TelbeLio.Models.DirectDebitTransaction.Document;

namespace TelbeLio.Tests.DirectDebit
{
    public class DossierFileTests
    {
        private static DirecDebitDocument Dossier(string sequenceType)
        {
            var payment = new PaymentInformation
            {
                PaymentInformationIdentification = "Dossier Janeiro",
                CreditorName = "Empresa Teste",
                LocalInstrumentCode = "CORE",
                RequestCollectionDate = new DateTime(2024, 1, 31),
                SequenceType = sequenceType,
                CredSchIdentOtherId = "PT12ZZZ123456",
                CreditorAccountIBAN = "PT50 0002 0123 1234 5678 9015 4",
                CreditorAgentBIC = "CGDIPTPL"
            };
            payment.DirectDebitTransactionInformationList.Add(new DirectDebitTransactionInformation { EndToEndIdentification = "11", InstructedAmount = 100.25m, DebtorAgentBIC = "BCOMPTPL", DebtorIBAN = "PT50003300004531234567890", DebtorName = "Cliente Um", MandateIdentification = "MD-11", DateOfSignature = new DateTime(2023, 5, 2) });
            payment.DirectDebitTransactionInformationList.Add(new DirectDebitTransactionInformation { EndToEndIdentification = "12", InstructedAmount = 50m, DebtorAgentBIC = "BESCPTPL", DebtorIBAN = "PT50000700001234567890123", DebtorName = "Cliente Dois", MandateIdentification = "MD-12", DateOfSignature = new DateTime(2023, 6, 3) });
            payment.NumberOfTransactions = "2";
            payment.ControlSum = payment.DirectDebitTransactionInformationList.Sum(x => x.InstructedAmount);
            var header = new GroupHeader { MessageIdentification = "DD-7", CreationDateTime = DateTime.Now, NumberOfTransactions = "2", ControlSum = payment.ControlSum, InitiatingPartyIdentification = "500000000", InitiatingPartyName = "Empresa Teste" };
            header.PaymentInformationList.Add(payment);
            return new DirecDebitDocument { GroupHeader = header };
        }

        private static bool Validate(string xml)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, xml);
            return new DDHelper(new SmartApp()).ValidateDDFile(path).Item1;
        }

        [Fact]
        public void DossierOfTwoCustomersValidatesAndItsReturnFileReadsBackWithReasonCodes()
        {
            var xml = XmlConverter.SerializeToString(Dossier("FRST").ConvertToSepa(), null, null, true);

            Assert.True(Validate(xml));
            Assert.False(Validate(XmlConverter.SerializeToString(Dossier(string.Empty).ConvertToSepa())));

            var sent = XMLStringSerializer.XmlDeserializeFromString<Pain008>(xml);
            var lines = sent.CstmrDrctDbtInitn.PmtInf.Single().DrctDbtTxInf.Select((tx, i) => new TxInfAndSts
            {
                OrgnlEndToEndId = tx.PmtId.EndToEndId,
                MndtId = tx.DrctDbtTx.MndtRltdInf.MndtId,
                DtOfSgntr = tx.DrctDbtTx.MndtRltdInf.DtOfSgntr.ToString("dd/MM/yyyy"),
                ReplyCode = i == 0 ? "ACCP" : "AM04"
            }).ToList();
            var returnFile = SepaGenerator.GenerateSepaReturnFile(sent.CstmrDrctDbtInitn.GrpHdr.MsgId, lines, "AM04").ToString();

            var report = new CustomerPaymentStatusReport();
            report.ReadFromXML(returnFile);

            Assert.Equal("DD-7", report.GroupHeader.OriginalGroupInformationAndStatus.OriginalMessageIdentification);
            var transactions = report.GroupHeader.OriginalPaymentInformationAndStatus.Single().TransactionInformationAndStatus;
            Assert.Equal(new[] { "11", "12" }, transactions.Select(t => t.OriginalEndToEndId));
            Assert.Equal(new[] { "ACCP", "AM04" }, transactions.Select(t => t.StatusReasonInformation.Single()));
            Assert.Equal(new[] { true, false }, transactions.Select(t => t.IsValid));
            Assert.Equal("MD-12", transactions[1].OriginalTransactionReference.MandateId);
            Assert.Equal(new DateTime(2023, 6, 3), transactions[1].OriginalTransactionReference.DateOfSignature);
        }
    }
}
