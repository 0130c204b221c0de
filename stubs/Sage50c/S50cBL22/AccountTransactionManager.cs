// Stands in for the Sage 50c receipt business object (S50cBL22.AccountTransactionManager / AccountTransactionManagerClass)
using System;
using S50cBO22;
using S50cData22;
using S50cDL22;

namespace S50cBL22
{
    public class AccountTransactionManager
    {
        public AccountTransaction Transaction { get; private set; }

        public void InitNewTransaction(string transDocument, string transSerial, double transDocNumber)
        {
            Transaction = new AccountTransactionClass
            {
                TransDocument = transDocument,
                TransSerial = transSerial,
                TransDocNumber = transDocNumber,
                PartyTypeCode = PartyTypeEnum.ptCustomer
            };
        }

        public bool SetPartyID(double partyID)
        {
            if (new DSOCustomer().GetCustomer(partyID) == null)
            {
                return false;
            }
            Transaction.PartyID = partyID;
            Transaction.Details = new AccountTransactionDetailListClass();
            return true;
        }

        public AccountTransactionDetailList GetAvailableDocuments(AccountUsedEnum accountUsed)
        {
            var details = new AccountTransactionDetailListClass();
            foreach (var row in Db.Rows("SELECT * FROM CustomerLedgerAccount WHERE PartyID = @p0 AND TotalPendingAmount > 0 ORDER BY CreateDate", Transaction.PartyID))
            {
                details.Add(new AccountTransactionDetailClass
                {
                    PartyID = Transaction.PartyID,
                    TransDocument = Db.Text(row, "TransDocument"),
                    TransSerial = Db.Text(row, "TransSerial"),
                    TransDocNumber = Db.Number(row, "TransDocNumber"),
                    TotalPayedAmount = Db.Number(row, "TotalPendingAmount")
                });
            }
            Transaction.Details = details;
            return details;
        }

        public bool ValidateForSave()
        {
            return Transaction != null && Transaction.PartyID > 0 && Transaction.Details.Count > 0 && new DSODocument().GetDocumentType(Transaction.TransDocument) == S50cSys22.DocumentTypeEnum.dcTypeAccount;
        }

        public bool SaveDocument(bool validate)
        {
            if (validate && !ValidateForSave())
            {
                return false;
            }
            var total = 0.0;
            foreach (AccountTransactionDetail detail in Transaction.Details)
            {
                total += detail.TotalPayedAmount;
            }
            Transaction.TotalAmount = total;
            using (var cn = CompanyDatabase.Open())
            using (var tran = cn.BeginTransaction())
            {
                if (Transaction.TransDocNumber <= 0)
                {
                    using (var cmd = Db.Command(cn, "SELECT IFNULL(MAX(TransDocNumber), 0) + 1 FROM AccountTransaction WHERE TransDocument = @p0 AND TransSerial = @p1", new object[] { Transaction.TransDocument, Transaction.TransSerial }))
                    {
                        Transaction.TransDocNumber = Convert.ToDouble(cmd.ExecuteScalar());
                    }
                }
                Db.Run(cn, "INSERT INTO AccountTransaction (TransDocument, TransSerial, TransDocNumber, PartyID, CreateDate, TotalAmount, TotalDiscountAmount) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    Transaction.TransDocument, Transaction.TransSerial, Transaction.TransDocNumber, Transaction.PartyID, Transaction.CreateDate, Transaction.TotalAmount, Transaction.TotalDiscountAmount);
                foreach (AccountTransactionDetail detail in Transaction.Details)
                {
                    Db.Run(cn, "UPDATE CustomerLedgerAccount SET TotalPendingAmount = MAX(TotalPendingAmount - @p3 - @p4, 0) WHERE TransDocument = @p0 AND TransSerial = @p1 AND TransDocNumber = @p2",
                        detail.TransDocument, detail.TransSerial, detail.TransDocNumber, detail.TotalPayedAmount, detail.TotalDiscountAmount);
                }
                tran.Commit();
            }
            return true;
        }
    }

    public class AccountTransactionManagerClass : AccountTransactionManager
    {
    }
}
