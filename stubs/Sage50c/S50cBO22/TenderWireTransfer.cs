// Stands in for the wire-transfer data of a Sage 50c payment line (S50cBO22.TenderWireTransfer / TenderWireTransferClass)
using System;
using S50cSys22;

namespace S50cBO22
{
    public class TenderWireTransfer
    {
        public DateTime AccountingDate { get; set; }

        public string ContractReferenceNumber { get; set; }

        public PartyBankAccount BankAccount { get; set; }

        public PartyBankAccount PartyBankAccount { get; set; }
    }

    public class TenderWireTransferClass : TenderWireTransfer
    {
    }
}
