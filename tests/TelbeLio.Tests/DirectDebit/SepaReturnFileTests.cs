using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TelbeLio.Helpers;
using Xunit;

namespace TelbeLio.Tests.DirectDebit
{
    public class SepaReturnFileTests
    {
        private static readonly XNamespace Ns = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.10";

        [Fact]
        public void ReturnFileCarriesOriginalMessageAndEachTransactionReason()
        {
            var lines = new List<TxInfAndSts>
            {
                new TxInfAndSts { OrgnlEndToEndId = "E2E-1", MndtId = "MD-1", DtOfSgntr = "2024-01-02", ReplyCode = "AC01" },
                new TxInfAndSts { OrgnlEndToEndId = "E2E-2", MndtId = "MD-2", DtOfSgntr = "2024-03-04", ReplyCode = "MD01" }
            };

            var doc = SepaGenerator.GenerateSepaReturnFile("MSG-42", lines, "MD01");

            Assert.Equal("MSG-42", doc.Descendants(Ns + "OrgnlMsgId").Single().Value);
            var tx = doc.Descendants(Ns + "TxInfAndSts").ToList();
            Assert.Equal(new[] { "E2E-1", "E2E-2" }, tx.Select(t => t.Element(Ns + "OrgnlEndToEndId").Value));
            Assert.Equal(new[] { "AC01", "MD01" }, tx.Select(t => t.Element(Ns + "StsRsnInf").Element(Ns + "Rsn").Element(Ns + "Cd").Value));
            Assert.Equal("MD-2", tx[1].Descendants(Ns + "MndtId").Single().Value);
            Assert.Single(doc.Descendants(Ns + "NbOfTxsPerSts"));
            Assert.Empty(SepaGenerator.GenerateSepaReturnFile("MSG-42", lines, "AC01").Descendants(Ns + "NbOfTxsPerSts"));
        }
    }
}
