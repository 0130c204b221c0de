/*
 * Maps a deserialized ISO 20022 customer payment status report onto the simpler ImplementationCPSR
 * model. ReadFromXML passes its argument to XMLStringSerializer to get a Document and then walks
 * it from the top down. It first reads the group header identity, then the original group status
 * with its reason codes and per-status counts, then each original payment block with its own
 * counts, reasons and transaction statuses. Results collect in the GroupHeader property, which
 * each call replaces. Optional source values are copied only when a Specified flag is true or the
 * source object is non-null, and skipped targets keep their defaults.
 */
namespace TelbeLio.Models.ImplementationCPSR
{
    using Models.CustomerPaymentStatusReport;

    public class CustomerPaymentStatusReport
    {
        public CustomerPaymentStatusReport()
        {
        }

        public GroupHeader GroupHeader { get; set; }

        /// <summary>
        /// The argument goes unchanged to XmlDeserializeFromString. Any exception from it, or from
        /// a required node that is missing, reaches the caller after GroupHeader has already been
        /// replaced.
        /// </summary>
        public void ReadFromXML (string filePath)
        {
            this.GroupHeader = new GroupHeader();
            Document document = Helpers.XMLStringSerializer.XmlDeserializeFromString<Document>(filePath);
            this.GroupHeader.MessageIdentification = document.CstmrPmtStsRpt.GrpHdr.MsgId;
            this.GroupHeader.CreationDateTime = document.CstmrPmtStsRpt.GrpHdr.CreDtTm;
            this.GroupHeader.OriginalGroupInformationAndStatus = new OriginalGroupInformationAndStatus();
            // GrpSts is optional. When its Specified flag is false, GroupStatus stays unset
            // instead of taking the enum's default member name.
            if (document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.GrpStsSpecified == true)
            {
                this.GroupHeader.OriginalGroupInformationAndStatus.GroupStatus = document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.GrpSts.ToString();
            }
            this.GroupHeader.OriginalGroupInformationAndStatus.OriginalControlsum = document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlCtrlSum;
            this.GroupHeader.OriginalGroupInformationAndStatus.OriginalMessageIdentification = document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlMsgId;
            this.GroupHeader.OriginalGroupInformationAndStatus.OriginalMessageNameIdentification = document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlMsgNmId;
            this.GroupHeader.OriginalGroupInformationAndStatus.OriginalNumberOfTransactions = document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.OrgnlNbOfTxs;

            // Each group-level status reason adds only its Rsn.Item code, in source order, so
            // every entry must carry a Rsn.
            for (int i = 0; i < document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.StsRsnInf.Count; ++i)
            {
                this.GroupHeader.OriginalGroupInformationAndStatus.StatusReasonInformation.Add(document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.StsRsnInf[i].Rsn.Item);
            }
            // Each per-status count becomes a NumberOfTransactionsPerStatus, with the detailed
            // status enum stored as its name through ToString.
            for (int i = 0; i < document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.NbOfTxsPerSts.Count; ++i)
            {
                NumberOfTransactionsPerStatus3 NbOfTxsPerSts = (document.CstmrPmtStsRpt.OrgnlGrpInfAndSts.NbOfTxsPerSts[i]);
                NumberOfTransactionsPerStatus numberOfTransactionsPerStatus = new NumberOfTransactionsPerStatus()
                {
                    DetailedNumberOfTransactions = NbOfTxsPerSts.DtldNbOfTxs,
                    DetailedStatus = NbOfTxsPerSts.DtldSts.ToString()
                };
                // When the sum is not flagged as specified, DetailedControlSum stays at decimal 0,
                // so a zero cannot tell an absent sum from a real zero.
                if (NbOfTxsPerSts.DtldCtrlSumSpecified == true)
                {
                    numberOfTransactionsPerStatus.DetailedControlSum = (decimal)NbOfTxsPerSts.DtldCtrlSum;
                }
                this.GroupHeader.OriginalGroupInformationAndStatus.NumberOfTransationsPerStatus.Add(numberOfTransactionsPerStatus);

            }

            // One OriginalPaymentInformationAndStatus is built for each source payment block and
            // appended in document order. The steps inside repeat the group-level mapping at
            // payment scope.
            for (int i = 0; i < document.CstmrPmtStsRpt.OrgnlPmtInfAndSts.Count; ++i)
            {
                OriginalPaymentInformation1 OriginalPaymentInformation1 = document.CstmrPmtStsRpt.OrgnlPmtInfAndSts[i];
                OriginalPaymentInformationAndStatus OriginalPaymentInformationAndStatus = new OriginalPaymentInformationAndStatus();
                for (int j = 0; j < OriginalPaymentInformation1.NbOfTxsPerSts.Count; ++j)
                {
                    NumberOfTransactionsPerStatus3 NbOfTxsPerSts = OriginalPaymentInformation1.NbOfTxsPerSts[j];
                    NumberOfTransactionsPerStatus numberOfTransactionsPerStatus = new NumberOfTransactionsPerStatus()
                    {
                        DetailedNumberOfTransactions = NbOfTxsPerSts.DtldNbOfTxs,
                        DetailedStatus = NbOfTxsPerSts.DtldSts.ToString()
                    };

                    if (NbOfTxsPerSts.DtldCtrlSumSpecified == true)
                    {
                        numberOfTransactionsPerStatus.DetailedControlSum = (decimal)NbOfTxsPerSts.DtldCtrlSum;
                    }
                    OriginalPaymentInformationAndStatus.NumberOfTransactionsPerStatus.Add(numberOfTransactionsPerStatus);
                }

                // Copied only when its Specified flag is true; otherwise OriginalControlsum keeps
                // its default.
                if (OriginalPaymentInformation1.OrgnlCtrlSumSpecified == true)
                {
                    OriginalPaymentInformationAndStatus.OriginalControlsum = (decimal)OriginalPaymentInformation1.OrgnlCtrlSum;
                }
                OriginalPaymentInformationAndStatus.OriginalNumberOfTransactions = OriginalPaymentInformation1.OrgnlNbOfTxs;
                OriginalPaymentInformationAndStatus.OriginalPaymentInformationIdentification = OriginalPaymentInformation1.OrgnlPmtInfId;
                foreach (var e in OriginalPaymentInformation1.StsRsnInf)
                {
                    OriginalPaymentInformationAndStatus.StatusReasonInformation.Add(e.Rsn.Item);
                }
                // Each transaction status becomes a TransactionInformationAndStatus. Its
                // OrgnlTxRef is dereferenced without a check below, so every transaction must
                // include one.
                foreach (var e in OriginalPaymentInformation1.TxInfAndSts)
                {
                    PaymentTransactionInformation25 txInfAndSts = e;
                    TransactionInformationAndStatus transactionInformationAndStatus = new TransactionInformationAndStatus()
                    {
                        AccountServicerReference = txInfAndSts.AcctSvcrRef,
                        OriginalEndToEndId = txInfAndSts.OrgnlEndToEndId,
                        StatusId = txInfAndSts.StsId
                    };
                    foreach (var status in txInfAndSts.StsRsnInf)
                    {
                        StatusReasonInformation8 reason = status;
                        transactionInformationAndStatus.StatusReasonInformation.Add(reason.Rsn.Item);
                    }
                    // A new reference object is always created, so consumers get one even when
                    // every optional part below is absent.
                    transactionInformationAndStatus.OriginalTransactionReference = new OriginalTransactionReference();
                    if (txInfAndSts.OrgnlTxRef.CdtrSchmeId != null)
                    {
                        // An OrganisationIdentification4 yields its BICOrBEI. Anything else is
                        // read as PersonIdentification5 and the Id of its first Othr entry is
                        // used, so that entry must exist.
                        transactionInformationAndStatus.OriginalTransactionReference.CreditorSchemeId =
                            txInfAndSts.OrgnlTxRef.CdtrSchmeId.Id.Item is OrganisationIdentification4 ?
                            (txInfAndSts.OrgnlTxRef.CdtrSchmeId.Id.Item as OrganisationIdentification4).BICOrBEI :
                            (txInfAndSts.OrgnlTxRef.CdtrSchmeId.Id.Item as PersonIdentification5).Othr[0].Id;
                    }
                    if (txInfAndSts.OrgnlTxRef.CdtrAcct != null)
                    {
                        // The creditor account choice is cast straight to string, so only a string
                        // identifier is accepted here, while the debtor side below also accepts a
                        // GenericAccountIdentification1.
                        transactionInformationAndStatus.OriginalTransactionReference.CreditorIBAN = (string)txInfAndSts.OrgnlTxRef.CdtrAcct.Id.Item;
                    }
                    if (txInfAndSts.OrgnlTxRef.Cdtr != null)
                    {
                        transactionInformationAndStatus.OriginalTransactionReference.CreditorName = txInfAndSts.OrgnlTxRef.Cdtr.Nm;
                    }
                    // Mandate data is optional, and DateOfSignature and MandateId are both read
                    // from it only when it is present.
                    if (txInfAndSts.OrgnlTxRef.MndtRltdInf != null)
                    {
                        transactionInformationAndStatus.OriginalTransactionReference.DateOfSignature = txInfAndSts.OrgnlTxRef.MndtRltdInf.DtOfSgntr;
                    }
                    if (txInfAndSts.OrgnlTxRef.DbtrAcct != null)
                    {
                        // A GenericAccountIdentification1 supplies its Id; otherwise Item is taken
                        // as the string identifier.
                        transactionInformationAndStatus.OriginalTransactionReference.DebtorIBAN =
                            txInfAndSts.OrgnlTxRef.DbtrAcct.Id.Item is GenericAccountIdentification1 ?
                            (txInfAndSts.OrgnlTxRef.DbtrAcct.Id.Item as GenericAccountIdentification1).Id :
                            (string)txInfAndSts.OrgnlTxRef.DbtrAcct.Id.Item;
                    }
                    if (txInfAndSts.OrgnlTxRef.Dbtr != null)
                    {
                        transactionInformationAndStatus.OriginalTransactionReference.DebtorName = txInfAndSts.OrgnlTxRef.Dbtr.Nm;
                    }
                    if (txInfAndSts.OrgnlTxRef.Amt != null)
                    {
                        // The amount is either an EquivalentAmount2, whose nested Amt value is
                        // used, or a currency-and-amount whose Value is used directly. Only the
                        // number is kept, not the currency.
                        transactionInformationAndStatus.OriginalTransactionReference.InstructedAmount =
                            txInfAndSts.OrgnlTxRef.Amt.Item is EquivalentAmount2 ?
                            (txInfAndSts.OrgnlTxRef.Amt.Item as EquivalentAmount2).Amt.Value :
                            (txInfAndSts.OrgnlTxRef.Amt.Item as ActiveOrHistoricCurrencyAndAmount).Value;
                    }
                    if (txInfAndSts.OrgnlTxRef.MndtRltdInf != null)
                    {
                        transactionInformationAndStatus.OriginalTransactionReference.MandateId = txInfAndSts.OrgnlTxRef.MndtRltdInf.MndtId;
                    }
                    // The payment method is copied by enum name and the collection date as it is,
                    // with no presence checks.
                    transactionInformationAndStatus.OriginalTransactionReference.PaymentMethod = txInfAndSts.OrgnlTxRef.PmtMtd.ToString();
                    transactionInformationAndStatus.OriginalTransactionReference.RequestedCollectionDate = txInfAndSts.OrgnlTxRef.ReqdColltnDt;

                    // Without PmtTpInf, both SequenceType and LocalInstrumentCode stay unset.
                    if (txInfAndSts.OrgnlTxRef.PmtTpInf != null)
                    {
                        transactionInformationAndStatus.OriginalTransactionReference.SequenceType = txInfAndSts.OrgnlTxRef.PmtTpInf.SeqTp.ToString();
                    }
                    if (txInfAndSts.OrgnlTxRef.PmtTpInf != null)
                    {
                        // When a payment type block names no local instrument,
                        // TelbeLioResources.INSTRUMENT_CODE is used in its place.
                        transactionInformationAndStatus.OriginalTransactionReference.LocalInstrumentCode =
                            txInfAndSts.OrgnlTxRef.PmtTpInf.LclInstrm != null ?
                            txInfAndSts.OrgnlTxRef.PmtTpInf.LclInstrm.Item :
                            TelbeLioResources.INSTRUMENT_CODE;
                    }
                    OriginalPaymentInformationAndStatus.TransactionInformationAndStatus.Add(transactionInformationAndStatus);
                }
                this.GroupHeader.OriginalPaymentInformationAndStatus.Add(OriginalPaymentInformationAndStatus);
            }
        }
    }
}
