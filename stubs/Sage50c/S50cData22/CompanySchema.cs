// Stands in for the Sage 50c company database schema: the tables of Sage the project reads, with a new company's defaults
using Microsoft.Data.Sqlite;

namespace S50cData22
{
    internal static class CompanySchema
    {
        private const string Tables = @"
CREATE TABLE IF NOT EXISTS Party (PartyID INTEGER PRIMARY KEY, OrganizationName NVARCHAR(100), Party NVARCHAR(100) GENERATED ALWAYS AS (OrganizationName) VIRTUAL, FederalTaxID NVARCHAR(20), Address1 NVARCHAR(100), Address2 NVARCHAR(100), City NVARCHAR(50), PostalCode NVARCHAR(20), Country NVARCHAR(50), Country_Code NVARCHAR(3), EmailAddress NVARCHAR(100), Telephone NVARCHAR(30));
CREATE TABLE IF NOT EXISTS Customer (CustomerID INTEGER PRIMARY KEY, PartyID INTEGER, CustomerUID INTEGER GENERATED ALWAYS AS (CustomerID) VIRTUAL, OrganizationName NVARCHAR(100), Name NVARCHAR(100) GENERATED ALWAYS AS (OrganizationName) VIRTUAL, FederalTaxID NVARCHAR(20), TaxRegistrationNumber NVARCHAR(20) GENERATED ALWAYS AS (FederalTaxID) VIRTUAL, Address NVARCHAR(100), City NVARCHAR(50), PostalCode NVARCHAR(20), CountryID NVARCHAR(3), Country NVARCHAR(3) GENERATED ALWAYS AS (CountryID) VIRTUAL, EmailAddress NVARCHAR(100), Email NVARCHAR(100) GENERATED ALWAYS AS (EmailAddress) VIRTUAL, Telephone NVARCHAR(30), ZoneID INT, SalesmanID INT, CustomerGroupID INT, PaymentID INT, TenderID INT, LimitType INT);
CREATE TABLE IF NOT EXISTS Bank (BankID INTEGER PRIMARY KEY, PartyID INTEGER, Description NVARCHAR(100), BankSwift NVARCHAR(11));
CREATE TABLE IF NOT EXISTS PartyBankAccount (PartyID INTEGER NOT NULL, BankAccountID INT NOT NULL, BankID INT, BankName NVARCHAR(100), AccountNumber NVARCHAR(50), IBAN NVARCHAR(34), FormattedIBAN NVARCHAR(50), BIC NVARCHAR(11), BankSwift NVARCHAR(11), MandateReference NVARCHAR(35), MandateSignDate DATETIME, SignatureDate DATETIME, FirstDD BIT, IsDefault BIT DEFAULT 0, IsInactive BIT DEFAULT 0, AccountID INT, ID NVARCHAR(35), PRIMARY KEY (PartyID, BankAccountID));
CREATE TABLE IF NOT EXISTS DocumentSeries (Series NVARCHAR(5) PRIMARY KEY, Description NVARCHAR(50));
CREATE TABLE IF NOT EXISTS CashDiscountTerms (CashDiscountTermsID INTEGER PRIMARY KEY, CashDiscountTermID NVARCHAR(10), Description NVARCHAR(50), DiscountPeriod1 INT, DiscountPercent FLOAT, DiscountPeriod2 INT, DiscountPercent1 FLOAT);
CREATE TABLE IF NOT EXISTS Zone (ZoneID INTEGER PRIMARY KEY, Description NVARCHAR(50), CountryID NVARCHAR(3));
CREATE TABLE IF NOT EXISTS Salesman (SalesmanID INTEGER PRIMARY KEY, Name NVARCHAR(100));
CREATE TABLE IF NOT EXISTS CustomerGroup (GroupID INTEGER PRIMARY KEY, Description NVARCHAR(50));
CREATE TABLE IF NOT EXISTS Payment (PaymentID INTEGER PRIMARY KEY, Description NVARCHAR(50));
CREATE TABLE IF NOT EXISTS Tender (TenderID INTEGER PRIMARY KEY, Description NVARCHAR(50), TenderType INT);
CREATE TABLE IF NOT EXISTS TenderName (TenderID INTEGER PRIMARY KEY, Description NVARCHAR(50));
CREATE TABLE IF NOT EXISTS Document (TransDocument NVARCHAR(5) PRIMARY KEY, Doc NVARCHAR(5) GENERATED ALWAYS AS (TransDocument) VIRTUAL, Description NVARCHAR(50), TransDocType INT, CreditControl BIT, SignTaxReport INT DEFAULT 0);
CREATE TABLE IF NOT EXISTS DocumentsNames (TransDocumentID NVARCHAR(5) PRIMARY KEY, TransDocumentTypeID INT, TransactionDocTypeId INT, TransactionNatureId INT, ShortDescription NVARCHAR(50));
CREATE TABLE IF NOT EXISTS TransactionDocumentRelation (TransactionDocTypeId INT, SourceTransDocTypeId INT, CreditControlShortcutStatus BIT);
CREATE TABLE IF NOT EXISTS SaleTransaction (TransDocument NVARCHAR(5) NOT NULL, TransSerial NVARCHAR(5) NOT NULL, TransDocNumber FLOAT NOT NULL, PartyID INTEGER, SalesmanID INT, TenderID INT, ZoneID INT, CreateDate DATETIME, SystemEntryDate DATETIME, ActualDeliveryDate DATETIME, DeferredPaymentDate DATETIME, ContractReferenceNumber NVARCHAR(50), TotalAmount MONEY, TotalPaymentDiscountAmount MONEY, Comments NVARCHAR(255), TransStatus INT DEFAULT 0, TransactionConverted BIT DEFAULT 0, PRIMARY KEY (TransDocument, TransSerial, TransDocNumber));
CREATE TABLE IF NOT EXISTS SaleTransactionDetail (TransDocument NVARCHAR(5) NOT NULL, TransSerial NVARCHAR(5) NOT NULL, TransDocNumber FLOAT NOT NULL, LineItemID INT NOT NULL, ItemID NVARCHAR(25), Description NVARCHAR(100), Quantity FLOAT, Units NVARCHAR(5), UnitPrice MONEY, TaxIncludedPrice MONEY, CreateDate DATETIME, PRIMARY KEY (TransDocument, TransSerial, TransDocNumber, LineItemID));
CREATE TABLE IF NOT EXISTS CustomerLedgerAccount (PartyID INTEGER, TransDocument NVARCHAR(5) NOT NULL, TransSerial NVARCHAR(5) NOT NULL, TransDocNumber FLOAT NOT NULL, CreateDate DATETIME, DeferredPaymentDate DATETIME, ContractReferenceNumber NVARCHAR(50), TotalAmount MONEY, TotalPendingAmount MONEY, PRIMARY KEY (TransDocument, TransSerial, TransDocNumber));
CREATE TABLE IF NOT EXISTS ConfExtraField (ExtraFieldID INTEGER PRIMARY KEY AUTOINCREMENT, Description NVARCHAR(50), AplyToTable NVARCHAR(50), DocTypeID INT, EntityTypeID INT, FieldTypeID INT, MandatoryLvl INT DEFAULT 0, TextFieldLength INT);
CREATE TABLE IF NOT EXISTS TransactionExtraField (ID INTEGER PRIMARY KEY AUTOINCREMENT, TransSerial NVARCHAR(5), TransDocument NVARCHAR(5), TransDocNumber FLOAT, ExtraFieldID INT, TextAnswer NVARCHAR(255), MemoAnswer NTEXT, DateAnswer DATETIME);
CREATE TABLE IF NOT EXISTS Activity (ActivityID INTEGER PRIMARY KEY AUTOINCREMENT, CustomerID INTEGER, Contact NVARCHAR(100));
CREATE TABLE IF NOT EXISTS AccountTransaction (TransDocument NVARCHAR(5) NOT NULL, TransSerial NVARCHAR(5) NOT NULL, TransDocNumber FLOAT NOT NULL, PartyID INTEGER, CreateDate DATETIME, TotalAmount MONEY, TotalDiscountAmount MONEY, PRIMARY KEY (TransDocument, TransSerial, TransDocNumber));
";

        private const string Defaults = @"
INSERT OR IGNORE INTO Document (TransDocument, Description, TransDocType, CreditControl, SignTaxReport) VALUES ('FT', 'Fatura', 1, 1, 0), ('FR', 'Fatura-Recibo', 1, 0, 0), ('NC', 'Nota de Crédito', 1, 1, 0), ('RE', 'Recibo', 4, 0, 0);
INSERT OR IGNORE INTO DocumentsNames (TransDocumentID, TransDocumentTypeID, TransactionDocTypeId, TransactionNatureId, ShortDescription) VALUES ('FT', 1, 1, 1, 'Fatura'), ('FR', 2, 1, 2, 'Fatura-Recibo'), ('NC', 3, 1, 3, 'Nota de Crédito'), ('RE', 4, 4, 4, 'Recibo');
INSERT OR IGNORE INTO TransactionDocumentRelation (TransactionDocTypeId, SourceTransDocTypeId, CreditControlShortcutStatus) SELECT 4, 1, 1 WHERE NOT EXISTS (SELECT 1 FROM TransactionDocumentRelation);
INSERT OR IGNORE INTO Tender (TenderID, Description, TenderType) VALUES (1, 'Numerário', 0), (2, 'Transferência Bancária', 3), (3, 'Débito Direto', 3);
INSERT OR IGNORE INTO TenderName (TenderID, Description) SELECT TenderID, Description FROM Tender;
INSERT OR IGNORE INTO Payment (PaymentID, Description) VALUES (1, 'Pronto Pagamento'), (2, '30 Dias');
INSERT OR IGNORE INTO Zone (ZoneID, Description, CountryID) VALUES (1, 'Portugal', 'PT');
";

        public static void Create(SqliteConnection cn)
        {
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = Tables + Defaults;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
