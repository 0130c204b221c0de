/*
 * Builds an ISO 20022 pain.002.001.10 payment status report that marks a batch of transactions as
 * rejected. Callers fill TxInfAndSts items and pass them to GenerateSepaReturnFile. That method
 * turns each item into a transaction element through CreateTransaction and wraps them in a fixed
 * group header plus group and payment status blocks. Only the original message id and each item's
 * end-to-end id, mandate id, signature date and reply code come from the caller; every other field
 * is a literal placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TelbeLio.Helpers
{
    /// <summary>
    /// Holds the per-transaction values copied into one TxInfAndSts element. All four default to
    /// empty strings, so an unset value still produces an element with empty text.
    /// </summary>
    public class TxInfAndSts
    {
        public TxInfAndSts()
        {

        }

        public string OrgnlEndToEndId { get; set; } = string.Empty;
        public string MndtId { get; set; } = string.Empty;
        /// <summary>
        /// Written as given; no date parsing or formatting is applied.
        /// </summary>
        public string DtOfSgntr { get; set; } = string.Empty;
        /// <summary>
        /// Becomes the reason code of this transaction only; the batch-level replyCode passed to
        /// GenerateSepaReturnFile is separate.
        /// </summary>
        public string ReplyCode { get; set; } = string.Empty;
    }
    /// <summary>
    /// Keeps no state besides the two static namespace fields, so its methods can be called in any
    /// order.
    /// </summary>
    public class SepaGenerator
    {
        /// <summary>
        /// Prefixed onto every element name. LINQ to XML then emits it as the default namespace on
        /// the root, so no child needs a prefix.
        /// </summary>
        private static XNamespace ns = "urn:iso:std:iso:20022:tech:xsd:pain.002.001.10";

        /// <summary>
        /// Declared only as the xsi prefix on the root element; no attribute in the output uses it.
        /// </summary>
        private static XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Reads only four properties of the item: end-to-end id, reply code, mandate id and
        /// signature date. All other content is constant, so two items with equal values produce
        /// identical elements.
        /// </summary>
        private static XElement CreateTransaction(TxInfAndSts txInfSts)
        {
            // Output element order follows the argument order exactly, so any added element must
            // be placed at its position in the message layout rather than appended.
            return new XElement(ns + "TxInfAndSts",
                     new XElement(ns + "StsId", "NOTPROVIDED"),
                     new XElement(ns + "OrgnlEndToEndId", txInfSts.OrgnlEndToEndId),
                     new XElement(ns + "StsRsnInf",
                           new XElement(ns + "Rsn",
                               new XElement(ns + "Cd", txInfSts.ReplyCode))
                           ),
                     new XElement(ns + "AcctSvcrRef", "NOTPROVIDED"),
                     new XElement(ns + "OrgnlTxRef",
                           new XElement(ns + "Amt",
                                new XElement(ns + "InstdAmt", new XAttribute("Ccy", "NOTPROVIDED"), "RJCT")),
                           new XElement(ns + "ReqdColltnDt", "NOTPROVIDED"),
                           new XElement(ns + "CdtrSchmeId",
                                new XElement(ns + "Id",
                                    new XElement(ns + "PrvtId",
                                        new XElement(ns + "Othr",
                                            new XElement(ns + "Id", "NOTPROVIDED"))))),
                           new XElement(ns + "PmtTpInf",
                                new XElement(ns + "SvcLvl",
                                    new XElement(ns + "Cd", "NOTPROVIDED")),
                                new XElement(ns + "LclInstrm",
                                    new XElement(ns + "Cd", "NOTPROVIDED")),
                                new XElement(ns + "SeqTp", "NOTPROVIDED")),
                           new XElement(ns + "PmtMtd", "NOTPROVIDED"),
                           new XElement(ns + "MndtRltdInf",
                                new XElement(ns + "MndtId", txInfSts.MndtId),
                                new XElement(ns + "DtOfSgntr", txInfSts.DtOfSgntr)),
                           new XElement(ns + "Orgtr",
                                new XElement(ns + "Nm", "NOTPROVIDED")
                                ),
                           new XElement(ns + "DbtrAcct",
                                new XElement(ns + "Id",
                                    new XElement(ns + "IBAN", "NOTPROVIDED"))),
                           new XElement(ns + "DbtrAgt",
                                new XElement(ns + "FinInstnId",
                                    new XElement(ns + "BIC", "NOTPROVIDED"))
                                ),
                           new XElement(ns + "CdtrAgt",
                                new XElement(ns + "FinInstnId",
                                    new XElement(ns + "BIC", "NOTPROVIDED"))
                                ),
                           new XElement(ns + "Cdtr",
                                new XElement(ns + "Nm", "NOTPROVIDED"),
                                new XElement(ns + "PstlAdr",
                                    new XElement(ns + "Ctry", "NOTPROVIDED"),
                                    new XElement(ns + "AdrLine", "NOTPROVIDED"))
                                ),
                           new XElement(ns + "CdtrAcct",
                                new XElement(ns + "Id",
                                    new XElement(ns + "IBAN", "NOTPROVIDED"))
                                )
                           ));
        }

        /// <summary>
        /// A null list throws before any XML is built, while an empty list gives a payment block
        /// with no transactions. replyCode only decides whether NbOfTxsPerSts is written: for
        /// "AC01" the conditional yields null, which the XElement constructor skips. Any other
        /// value, including null, writes the element.
        /// </summary>
        public static XDocument GenerateSepaReturnFile(string orgnlMsgId, List<TxInfAndSts> txInfAndSts, string replyCode)
        {
            var transactions = new List<XElement>();

            // Runs in list order, so the transaction elements keep the caller's order.
            txInfAndSts.ForEach(e =>
            {
                // The list is later passed as an array, which LINQ to XML flattens into one child
                // per transaction after the payment status elements.
                transactions.Add(CreateTransaction(e));
            });

            // MsgId takes the first 21 characters of the 36-character hyphenated Guid. For
            // 1b4e28ba-2fa1-11d2-883f-0016d3cca427 that gives 1b4e28ba-2fa1-11d2-88. CreDtTm is
            // local time without an offset, and the invariant culture keeps its digits and
            // separators independent of machine settings.
            return new XDocument(
                    new XDeclaration("1.0", "utf-8", null),
                    new XElement(ns + "Document",
                        new XAttribute(XNamespace.Xmlns + "xsi", xsi),
                            new XElement(ns + "CstmrPmtStsRpt",
                                new XElement(ns + "GrpHdr",
                                    new XElement(ns + "MsgId", Guid.NewGuid().ToString().Substring(0, 21)),
                                    new XElement(ns + "CreDtTm", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture))
                                ),
                                new XElement(ns + "OrgnlGrpInfAndSts",
                                    new XElement(ns + "OrgnlMsgId", orgnlMsgId),
                                    new XElement(ns + "OrgnlCreDtTm", "NOTPROVIDED"),
                                    new XElement(ns + "Dbtr", "NOTPROVIDED"),
                                    new XElement(ns + "GrpSts", "RJCT"),
                                    new XElement(ns + "StsRsnInf",
                                        new XElement(ns + "Rsn",
                                            new XElement(ns + "Prtry", "NOTPROVIDED")))
                                ),
                                new XElement(ns + "OrgnlPmtInfAndSts",
                                    new XElement(ns + "OrgnlPmtInfId", "NOTPROVIDED"),
                                    new XElement(ns + "Dbtr", "NOTPROVIDED"),
                                    new XElement(ns + "GrpSts", "RJCT"),
                                    new XElement(ns + "StsRsnInf",
                                        new XElement(ns + "Rsn",
                                            new XElement(ns + "Prtry", "NOTPROVIDED"))),
                                    replyCode != "AC01" ? new XElement(ns + "NbOfTxsPerSts", new XElement(ns + "DtldSts", "NOTPROVIDED")) : null,
                                    transactions.ToArray()
                                )
                            )
                        )
                );
        }
    }
}
