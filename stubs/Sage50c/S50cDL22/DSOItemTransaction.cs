// Stands in for the Sage 50c document provider (S50cDL22.DSOItemTransaction): reads, saves and deletes sales documents
using System;
using S50cBO22;
using S50cData22;
using S50cSys22;

namespace S50cDL22
{
    public class DSOItemTransaction
    {
        private const string Key = " WHERE TransSerial = @p0 AND TransDocument = @p1 AND TransDocNumber = @p2";

        public ItemTransaction GetItemTransaction(DocumentTypeEnum documentType, string transSerial, string transDocument, double transDocNumber)
        {
            var row = Db.Row("SELECT * FROM SaleTransaction" + Key, transSerial, transDocument, transDocNumber);
            if (row == null)
            {
                return null;
            }
            var transaction = new ItemTransaction
            {
                TransSerial = transSerial,
                TransDocument = transDocument,
                TransDocNumber = transDocNumber,
                PartyID = Db.Number(row, "PartyID"),
                CreateDate = Db.Date(row, "CreateDate") ?? DateTime.Today,
                SystemEntryDate = Db.Date(row, "SystemEntryDate") ?? DateTime.Now,
                DeferredPaymentDate = Db.Date(row, "DeferredPaymentDate") ?? DateTime.Today,
                ContractReferenceNumber = Db.Text(row, "ContractReferenceNumber"),
                TotalAmount = Db.Number(row, "TotalAmount"),
                TotalPaymentDiscountAmount = Db.Number(row, "TotalPaymentDiscountAmount")
            };
            var tenderID = (short)Db.Number(row, "TenderID");
            if (tenderID > 0)
            {
                transaction.Tender = new DSOTender().GetTender(tenderID, string.Empty);
            }
            var party = Db.Row("SELECT OrganizationName FROM Customer WHERE CustomerID = @p0", transaction.PartyID);
            transaction.PartyOrganizationName = party == null ? null : Db.Text(party, "OrganizationName");
            var zone = Db.Row("SELECT * FROM Zone WHERE ZoneID = @p0", Db.Number(row, "ZoneID"));
            if (zone != null)
            {
                transaction.Zone = new Zone { ZoneID = (int)Db.Number(zone, "ZoneID"), CountryID = Db.Text(zone, "CountryID") };
            }
            bool ignorePolicyRules = false;
            transaction.Details = GetItemTransactionDetails(documentType, transSerial, transDocument, transDocNumber, transaction.BaseCurrency, ref ignorePolicyRules);
            foreach (var extra in Db.Rows("SELECT * FROM TransactionExtraField" + Key + " ORDER BY ExtraFieldID", transSerial, transDocument, transDocNumber))
            {
                transaction.ExtraFieldList.Add(new ExtraFieldClass
                {
                    TransSerial = transSerial,
                    TransDocument = transDocument,
                    TransDocNumber = transDocNumber,
                    ExtraFieldID = (int)Db.Number(extra, "ExtraFieldID"),
                    TextAnswer = Db.Text(extra, "TextAnswer")
                });
            }
            return transaction;
        }

        public ItemTransaction GetItemTransaction(DocumentTypeEnum documentType, string transSerial, string transDocument, double transDocNumber, ref bool original, ref bool exists)
        {
            var transaction = GetItemTransaction(documentType, transSerial, transDocument, transDocNumber);
            exists = transaction != null;
            original = exists;
            return transaction;
        }

        public bool ItemTransactionExists(string transSerial, string transDocument, double transDocNumber, ref double transactionID)
        {
            var row = Db.Row("SELECT rowid AS ID FROM SaleTransaction" + Key, transSerial, transDocument, transDocNumber);
            transactionID = row == null ? 0 : Db.Number(row, "ID");
            return row != null;
        }

        public ItemTransactionDetailList GetItemTransactionDetails(DocumentTypeEnum documentType, string transSerial, string transDocument, double transDocNumber, Currency currency, ref bool ignorePolicyRules)
        {
            var details = new ItemTransactionDetailList();
            foreach (var row in Db.Rows("SELECT * FROM SaleTransactionDetail" + Key + " ORDER BY LineItemID", transSerial, transDocument, transDocNumber))
            {
                details.Add(new ItemTransactionDetailClass
                {
                    TransSerial = transSerial,
                    TransDocument = transDocument,
                    TransDocNumber = transDocNumber,
                    LineItemID = (int)Db.Number(row, "LineItemID"),
                    ItemID = Db.Text(row, "ItemID"),
                    Description = Db.Text(row, "Description"),
                    Quantity = Db.Number(row, "Quantity"),
                    Units = Db.Text(row, "Units"),
                    UnitPrice = Db.Number(row, "UnitPrice"),
                    TaxIncludedPrice = Db.Number(row, "TaxIncludedPrice"),
                    CreateDate = Db.Date(row, "CreateDate") ?? DateTime.Today
                });
            }
            return details;
        }

        public DateTime GetLastSystemEntryDate()
        {
            var row = Db.Row("SELECT MAX(SystemEntryDate) AS LastDate FROM SaleTransaction");
            return Db.Date(row, "LastDate") ?? DateTime.Now;
        }

        public double GetNextNumber(string transSerial, string transDocument)
        {
            var row = Db.Row("SELECT IFNULL(MAX(TransDocNumber), 0) + 1 AS Number FROM SaleTransaction WHERE TransSerial = @p0 AND TransDocument = @p1", transSerial, transDocument);
            return Db.Number(row, "Number");
        }

        public void Save(ItemTransaction transaction)
        {
            if (transaction.TransDocNumber <= 0)
            {
                transaction.TransDocNumber = GetNextNumber(transaction.TransSerial, transaction.TransDocument);
            }
            var total = 0.0;
            foreach (ItemTransactionDetail detail in transaction.Details)
            {
                total += detail.Quantity * (transaction.TransactionTaxIncluded ? detail.TaxIncludedPrice : detail.UnitPrice);
            }
            if (transaction.Details.Count > 0)
            {
                transaction.TotalAmount = Math.Round(total, 2);
            }
            var key = new object[] { transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber };
            var serie = transaction.TransSerial;
            var document = new DSODocument().GetDocumentEx(transaction.TransDocument, ref serie);
            var creditControl = Db.Row("SELECT CreditControl FROM Document WHERE TransDocument = @p0 AND CreditControl = 1", transaction.TransDocument) != null;
            using (var cn = CompanyDatabase.Open())
            using (var tran = cn.BeginTransaction())
            {
                Remove(cn, key);
                Db.Run(cn, "INSERT INTO SaleTransaction (TransSerial, TransDocument, TransDocNumber, PartyID, TenderID, ZoneID, CreateDate, SystemEntryDate, ActualDeliveryDate, DeferredPaymentDate, ContractReferenceNumber, TotalAmount, TotalPaymentDiscountAmount) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p6, @p8, @p9, @p10, @p11)",
                    transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber, transaction.PartyID, transaction.Tender?.TenderID, transaction.Zone?.ZoneID, transaction.CreateDate, transaction.SystemEntryDate, transaction.DeferredPaymentDate, transaction.ContractReferenceNumber, transaction.TotalAmount, transaction.TotalPaymentDiscountAmount);
                var line = 0;
                foreach (ItemTransactionDetail detail in transaction.Details)
                {
                    detail.LineItemID = ++line;
                    Db.Run(cn, "INSERT INTO SaleTransactionDetail (TransSerial, TransDocument, TransDocNumber, LineItemID, ItemID, Description, Quantity, Units, UnitPrice, TaxIncludedPrice, CreateDate) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                        transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber, detail.LineItemID, detail.ItemID, detail.Description, detail.Quantity, detail.Units, detail.UnitPrice, detail.TaxIncludedPrice, transaction.CreateDate);
                }
                foreach (ExtraField extra in transaction.ExtraFieldList)
                {
                    Db.Run(cn, "INSERT INTO TransactionExtraField (TransSerial, TransDocument, TransDocNumber, ExtraFieldID, TextAnswer) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber, extra.ExtraFieldID, extra.TextAnswer);
                }
                if (creditControl && document != null)
                {
                    Db.Run(cn, "INSERT INTO CustomerLedgerAccount (PartyID, TransSerial, TransDocument, TransDocNumber, CreateDate, DeferredPaymentDate, ContractReferenceNumber, TotalAmount, TotalPendingAmount) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p7)",
                        transaction.PartyID, transaction.TransSerial, transaction.TransDocument, transaction.TransDocNumber, transaction.CreateDate, transaction.DeferredPaymentDate, transaction.ContractReferenceNumber, transaction.TotalAmount);
                }
                tran.Commit();
            }
        }

        public void Delete(string transSerial, string transDocument, double transDocNumber)
        {
            using (var cn = CompanyDatabase.Open())
            using (var tran = cn.BeginTransaction())
            {
                Remove(cn, new object[] { transSerial, transDocument, transDocNumber });
                tran.Commit();
            }
        }

        private static void Remove(Microsoft.Data.Sqlite.SqliteConnection cn, object[] key)
        {
            foreach (var table in new[] { "SaleTransaction", "SaleTransactionDetail", "TransactionExtraField", "CustomerLedgerAccount" })
            {
                Db.Run(cn, "DELETE FROM " + table + Key, key);
            }
        }
    }
}
