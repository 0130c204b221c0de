/*
 * Stores and reads the direct-debit payment records (the UX_SD_Pay_* header, detail, response and
 * party-authorization tables), brings that schema up to date, and builds transaction payloads for
 * the host engine. A header is written first by InsertDDHeader, and its returned identity becomes
 * the HeaderID for every InsertDDDetail and InsertResponse row. UpdateDDHeaderXML later fills in
 * the XML and MessageId, and GetHeaderIDByMessageId maps a MessageId back to the header.
 * CreateTables adds columns that headerQuery and detailQuery name, so it has to have run against a
 * database before those inserts can succeed. The Sage-region methods read from the engine's
 * DSOCache providers and dbo tables to assemble account, item and ledger transactions. Two of them
 * return JSON and the last one posts.
 */
using ADODB;
using Dapper;
using Newtonsoft.Json.Linq;
using S50cBO22;
using S50cSys22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Enums;
using TelbeLio.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Customer = S50cBO22.Customer;
using CustomerLedgerAccount = SmartFramework.Sage50c.EF.CustomerLedgerAccount;
using Document = SmartFramework.Sage50c.EF.Document;
using ItemTransactionDetail = S50cBO22.ItemTransactionDetail;
using LedgerAccountTransaction = S50cBO22.LedgerAccountTransaction;
using PartyBankAccount = S50cSys22.PartyBankAccount;
using SaleTransaction = SmartFramework.Sage50c.EF.SaleTransaction;
using Tender = S50cSys22.Tender;
using TenderGroup = TelbeLio.Models.TenderGroup;
using TenderLineItem = S50cBO22.TenderLineItem;

namespace TelbeLio.Helpers
{
    public partial class SQL
    {
        /// <summary>
        /// Keeps the injected app. Every method here reaches the database, the engine and the
        /// logger through it, so one instance is tied to that app's connection and session.
        /// </summary>
        public SQL(ISmartApp smartApp)
        {
            this.SmartApp = smartApp;
        }

        /// <summary>
        /// The property is settable, so any call made after it is reassigned uses the new app's DTO
        /// and engine.
        /// </summary>
        public ISmartApp SmartApp { get; set; }

        #region INSERTS AND UPDATES

        private const string headerQuery = @"
            INSERT INTO UX_SD_Pay_Headers (ProcessingDate, DueDate, DueAmount, XML, ProviderID, Desig, WorkstationID, UserID, Username, DtAlt,
                UX_SD_Pay_Headers_State_ID, StateReason, UX_SD_Pay_Headers_Type_ID, IsObsolete, MessageId, XML1, DueAmountWithoutDiscount, DueAmountWithDiscount)
            VALUES (@ProcessingDate, @DueDate, @DueAmount, @XML, @ProviderID, @Desig, @WorkstationID, @UserID, @Username, @DtAlt,
                @UX_SD_Pay_Headers_State_ID, @StateReason, @UX_SD_Pay_Headers_Type_ID, @IsObsolete, @MessageId, @XML1, @DueAmountWithoutDiscount, @DueAmountWithDiscount);
            SELECT CAST(SCOPE_IDENTITY() AS int);";

        /// <summary>
        /// The insert for one UX_SD_Pay_Details row. It is bound by property name and returns the
        /// new identity the same way as headerQuery. Its later columns, from
        /// UX_SD_Pay_Details_Error_Code_ID_Description onward, are added by CreateTables.
        /// </summary>
        private const string detailQuery = @"
            INSERT INTO UX_SD_Pay_Details (HeaderID, Document, DueAmount, Success, PartyID, Reference, Active, DataIns, TransSerial, TransDocument, TransDocNumber,
                UX_SD_Pay_Details_Error_Code_ID, UX_SD_Pay_Details_Error_Code_ID_Description, TransSerialDestination, TransDocumentDestination, TransDocNumberDestination,
                DeferredPaymentDate, CashDiscountTermID, DaysPastDue, DiscountPercent, DiscountAmount, DueAmountWithoutDiscount, DueAmountWithDiscount)
            VALUES (@HeaderID, @Document, @DueAmount, @Success, @PartyID, @Reference, @Active, @DataIns, @TransSerial, @TransDocument, @TransDocNumber,
                @UX_SD_Pay_Details_Error_Code_ID, @UX_SD_Pay_Details_Error_Code_ID_Description, @TransSerialDestination, @TransDocumentDestination, @TransDocNumberDestination,
                @DeferredPaymentDate, @CashDiscountTermID, @DaysPastDue, @DiscountPercent, @DiscountAmount, @DueAmountWithoutDiscount, @DueAmountWithDiscount);
            SELECT CAST(SCOPE_IDENTITY() AS int);";

        /// <summary>
        /// Shared insert path for detail rows, used by InsertDDDetail. The new identity is written
        /// back onto the caller's object, so the object passed in and the return value carry the
        /// same ID afterwards.
        /// </summary>
        public int InsertPayDetail(UX_SD_Pay_Details detail)
        {
            detail.ID = SmartApp.DTO.ExecuteScalar<int>(detailQuery, detail);
            return detail.ID;
        }

        /// <summary>
        /// Both updates run in one transaction, so a header close and its detail deactivation
        /// commit or roll back together. With closeHeader false, only the detail row changes. A
        /// closed header gets Active = 0 and state ID 2.
        /// </summary>
        public void InactivateDetail(int detailID, int headerID, bool closeHeader)
        {
            SmartApp.DTO.ExecuteInTransaction((cn, tran) =>
            {
                if (closeHeader)
                    cn.Execute("UPDATE UX_SD_Pay_Headers SET Active = 0, UX_SD_Pay_Headers_State_ID = 2 WHERE ID = @id", new { id = headerID }, tran);

                cn.Execute("UPDATE UX_SD_Pay_Details SET Active = 0 WHERE ID = @id", new { id = detailID }, tran);
            });
        }
        //Get items
        public List<PayDetailDocumentRow> GetDetailsWithSaleTransaction(string detailFilter, object args)
        {
            // detailFilter is concatenated directly after the text of App.Queries.DD.PayDetails
            // with no separator added. It must therefore be SQL that is valid in that position,
            // and every @parameter it uses must be a member of args. An empty filter runs the base
            // query unchanged.
            return SmartApp.DTO.Query<PayDetailDocumentRow>(App.Queries.DD.PayDetails + detailFilter, args);
        }

        public List<PayDetailDocumentRow> GetDetailsWithCustomerLedgerAccount(string detailFilter, object args)
        {
            // Same contract as GetDetailsWithSaleTransaction, but the filter is appended to the
            // PayDetailsWLedgerAccount base query.
            return SmartApp.DTO.Query<PayDetailDocumentRow>(App.Queries.DD.PayDetailsWLedgerAccount + detailFilter, args);
        }

        /// <summary>
        /// Resolves a document, identified by its document, serial and number triple, to the
        /// customer PartyID on its SaleTransaction row. A result of 0 means either that no row
        /// matched or that the query failed.
        /// </summary>
        public int GetCustomerFromDocument(string D, string S, long N)
        {
            try
            {
                // When no row matches, ?.PartyID yields null and the explicit int cast of that
                // null nullable throws InvalidOperationException. The catch turns that, like any
                // database error, into 0.
                return (int)(SmartApp.DTO.QueryFirstOrDefault<SaleTransaction>("SELECT PartyID,SalesmanID FROM dbo.SaleTransaction WHERE TransDocument = @doc AND TransSerial = @serial AND TransDocNumber = @number", new { doc = D, serial = S, number = N })?.PartyID);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns an ADODB recordset with one row per bank account of the party: party address
        /// columns plus every PartyBankAccount column. Because of the INNER JOIN, a party with no
        /// bank accounts gives an empty recordset, not a row with nulls.
        /// </summary>
        public ADODB.Recordset GetCustomerBankInformation(double PartyID)
        {
            string QuerySQL = String.Format(@"SELECT PARTY.PartyID,ADDRESS1,ADDRESS2,CITY,COUNTRY,COUNTRY_CODE,PBA.*
            FROM PARTY 
            INNER JOIN PartyBankAccount AS PBA ON (PARTY.PartyID = PBA.PartyID) 
            WHERE PARTY.PartyID = {0}", PartyID);
            // The call goes through the engine's main data provider instead of DTO, so the caller
            // receives a live ADODB recordset rather than mapped objects.
            var SAGE50c = SmartApp.Engine.DataManager.MainProvider;

            int NumberOfRows = 0;
            int Options = -1;
            return SAGE50c.Execute(QuerySQL, ref NumberOfRows, ref Options);
        }
        /// <summary>
        /// Runs exactly the same query as GetCustomerBankInformation. Whether the rows describe a
        /// customer or the business depends only on which PartyID the caller passes.
        /// </summary>
        public ADODB.Recordset GetBusinessBankInformation(double PartyID)
        {
            string QuerySQL = String.Format(@"SELECT PARTY.PartyID,ADDRESS1,ADDRESS2,CITY,COUNTRY,COUNTRY_CODE,PBA.*
            FROM PARTY 
            INNER JOIN PartyBankAccount AS PBA ON (PARTY.PartyID = PBA.PartyID) 
            WHERE PARTY.PartyID = {0}", PartyID);

            var SAGE50c = SmartApp.Engine.DataManager.MainProvider;

            int NumberOfRows = 0;
            int Options = -1;

            return SAGE50c.Execute(QuerySQL, ref NumberOfRows, ref Options);
        }

        /// <summary>
        /// Builds the header row and inserts it via headerQuery, returning the new ID for the
        /// InsertDDDetail calls that follow. ProcessingDate and DtAlt both take local DateTime.Now.
        /// User, username and workstation come from the engine's current session, and the type is
        /// fixed at 1. StateReason, IsObsolete and MessageId stay at their property defaults;
        /// MessageId is filled later by UpdateDDHeaderXML. The double-to-decimal casts throw
        /// OverflowException for NaN, infinity or values outside decimal range.
        /// </summary>
        public int InsertDDHeader(DateTime dueDate, double dueAmount, string XML, string XML1, string Description, PayProvider provider, byte UX_SD_Pay_Headers_State_ID, double dueAmountWithoutDiscount, double dueAmountWithDiscount)
        {
            UX_SD_Pay_Headers header = new UX_SD_Pay_Headers
            {
                ProcessingDate = DateTime.Now,
                DueDate = dueDate,
                DueAmount = (decimal)dueAmount,
                XML = XML,
                XML1 = XML1,
                ProviderID = Convert.ToInt32(provider),
                Desig = Description,
                DtAlt = DateTime.Now,
                UserID = (int)SmartApp.Engine.SystemSettings.User.UserID,
                Username = SmartApp.Engine.SystemSettings.User.Name,
                WorkstationID = (int)SmartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID,
                UX_SD_Pay_Headers_State_ID = UX_SD_Pay_Headers_State_ID,
                UX_SD_Pay_Headers_Type_ID = 1,
                DueAmountWithoutDiscount = (decimal)dueAmountWithoutDiscount,
                DueAmountWithDiscount = (decimal)dueAmountWithDiscount
            };
            // The identity is stored on the header object before it is returned, matching the
            // detail path.
            header.ID = SmartApp.DTO.ExecuteScalar<int>(headerQuery, header);
            return header.ID;
        }

        /// <summary>
        /// Adds one document line under header id, which must be an ID returned by InsertDDHeader.
        /// Success starts as null, Active as true and the error code as 1. DataIns comes from
        /// SQLUtility.GetCurrentDate rather than DateTime.Now. Reference, the *Destination columns
        /// and DeferredPaymentDate keep their property defaults at insert time.
        /// </summary>
        public int InsertDDDetail(int id, string document, double dueAmount, long partyId, 
            string transSerial, string transDocument, long transDocNumber, string cashDiscountTermID,
            int daysPastDue, double discountPercent, double discountAmount, double dueAmountWithoutDiscount, double dueAmountWithDiscount)
        {
            UX_SD_Pay_Details detail = new UX_SD_Pay_Details
            {
                HeaderID = id,
                Document = document,
                DueAmount = (decimal)dueAmount,
                Success = null,
                PartyID = partyId,
                Active = true,
                DataIns = new SQLUtility(SmartApp).GetCurrentDate(),
                TransSerial = transSerial,
                TransDocument = transDocument,
                TransDocNumber = transDocNumber,
                UX_SD_Pay_Details_Error_Code_ID = 1,
                CashDiscountTermID = cashDiscountTermID,
                DaysPastDue = daysPastDue,
                DiscountPercent = discountPercent,
                DiscountAmount = discountAmount,
                DueAmountWithoutDiscount = (decimal)dueAmountWithoutDiscount,
                DueAmountWithDiscount = (decimal)dueAmountWithDiscount
            };
            // Delegates to InsertPayDetail, so the returned value is the new detail's identity.
            return InsertPayDetail(detail);
        }

        /// <summary>
        /// Records a raw response XML against a header with Processed = false. ProcessDate and
        /// ProcessDescription are bound from the object's unset properties. This overload returns
        /// nothing, so the caller cannot get the new row's ID from it.
        /// </summary>
        public void InsertResponse(int id, string xml)
        {
            UX_SD_Pay_Responses response = new UX_SD_Pay_Responses { HeaderID = id, XML = xml, Date = DateTime.Now, Processed = false };
            SmartApp.DTO.Execute("INSERT INTO UX_SD_Pay_Responses (HeaderID, XML, Date, Processed, ProcessDate, ProcessDescription) " +
                "VALUES (@HeaderID, @XML, @Date, @Processed, @ProcessDate, @ProcessDescription)", response);
        }

        /// <summary>
        /// Overload that also stores MsgId and returns the new identity, which is written back onto
        /// response.Id. The INSERT and the SELECT are separated only by a space; SQL Server accepts
        /// them as two statements in one batch.
        /// </summary>
        public int InsertResponse(UxSDPayResponses response)
        {
            response.Id = SmartApp.DTO.ExecuteScalar<int>("INSERT INTO UX_SD_Pay_Responses (HeaderID, XML, Date, Processed, MsgId) " +
                "VALUES (@HeaderID, @XML, @Date, @Processed, @MsgId) SELECT CAST(SCOPE_IDENTITY() AS int);", response);
            return response.Id;
        }

        /// <summary>
        /// Read-modify-write that changes only the XML, XML1 and MessageId columns; the other
        /// fields of the fetched row are not written back. A header with this id must already
        /// exist, because the fetched row is used directly.
        /// </summary>
        public void UpdateDDHeaderXML(int id, string xml, string xml1, string messageId)
        {
            var header = SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>("SELECT * FROM UX_SD_Pay_Headers WHERE ID = @id", new { id });
            header.MessageId = messageId;
            header.XML = xml;
            header.XML1 = xml1;

            var res = SmartApp.DTO.Execute(@"UPDATE UX_SD_Pay_Headers SET XML1 = @XML1, XML = @XML, MessageId = @MessageId WHERE ID = @ID", header);
        }

        /// <summary>
        /// Returns null when no header carries the MessageId. If several share it, TOP 1 without
        /// ORDER BY returns any one of them.
        /// </summary>
        public int? GetHeaderIDByMessageId(string messageId)
        {
            return SmartApp.DTO.QueryFirstOrDefault<int?>("SELECT TOP 1 ID FROM UX_SD_Pay_Headers WHERE MessageId = @id", new { @id = messageId });
        }

        /// <summary>
        /// Same read-then-update pattern on UX_SD_Pay_PartyAuthorization. PartyID is that table's
        /// primary key (see CreateTables), so at most one row matches. The row must exist before
        /// this is called.
        /// </summary>
        public void UpdateFirstToRec(int customerID, string status)
        {
            var header = SmartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_PartyAuthorization>("SELECT * FROM UX_SD_Pay_PartyAuthorization WHERE PartyID = @id", new { id = customerID });
            header.First = status;

            var res = SmartApp.DTO.Execute(@"UPDATE UX_SD_Pay_PartyAuthorization SET First = @First WHERE PartyID = @PartyID", header);
        }

        /// <summary>
        /// The existence check and both deletes share one transaction. Details are removed before
        /// the header, so no detail row is left referring to a header that is gone. For an unknown
        /// id, ExecuteScalar returns 0 and nothing is deleted.
        /// </summary>
        public void DeleteDDHeader(long id)
        {
            SmartApp.DTO.ExecuteInTransaction((cn, tran) =>
            {
                int detailHeaderID = cn.ExecuteScalar<int>("SELECT ID FROM UX_SD_Pay_Headers WHERE ID = @id", new { id }, tran);
                if (detailHeaderID > 0)
                {
                    cn.Execute("DELETE FROM UX_SD_Pay_Details WHERE HeaderID = @id", new { id }, tran);
                    cn.Execute("DELETE FROM UX_SD_Pay_Headers WHERE ID = @id", new { id }, tran);
                }
            });
        }

        /// <summary>
        /// Idempotent schema setup. Each step checks the catalog and creates a table or adds a
        /// column only when it is missing, so repeated runs are harmless. The steps are not in a
        /// transaction: the first exception stops the remaining steps, earlier changes stay in
        /// place, and the method logs the error and returns false. UX_SD_Pay_Headers and
        /// UX_SD_Pay_Details are altered here but never created, so they must already exist.
        /// </summary>
        public bool CreateTables()
        {
            bool success = true;
            try
            {
                // sysobjects with xtype 'U' lists user tables. A count of 0 in the first field
                // means the table is absent.
                ADODB.Recordset returnComp = SmartApp.Engine.DataManager.MainProvider.Execute(@"select count(*) as existe from sysobjects where xtype = 'U' and name = 'UX_SD_Pay_AuthorizationHistory' ");
                if (int.Parse(returnComp.Fields[0].Value.ToString()) == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(
                      @" CREATE TABLE UX_SD_Pay_AuthorizationHistory (
                        ID int IDENTITY(1,1) NOT NULL,
                        DateIns datetime,
	                    ParticipantID varchar(50),
                        CustomerParty int,
                        CompanyParty int,
                        CompanyAccount int,
                        CompanyBank int,
	                    Status varchar(100),
	                    FirstCollect bit,
	                    ResponseMessage varchar(max),
	                    XML varchar(max),
	                    XML1 varchar(max)
                        ,CONSTRAINT [PK_UX_SD_Pay_AuthorizationHistory] PRIMARY KEY CLUSTERED 
                        (
                        [ID] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]; ");
                }

                // The table is keyed on PartyID, so each party has at most one authorization row.
                // UpdateFirstToRec relies on that.
                ADODB.Recordset returnComp1 = SmartApp.Engine.DataManager.MainProvider.Execute(@"select count(*) as existe from sysobjects where xtype = 'U' and name = 'UX_SD_Pay_PartyAuthorization' ");
                if (int.Parse(returnComp1.Fields[0].Value.ToString()) == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(
                        @" CREATE TABLE UX_SD_Pay_PartyAuthorization (
						PartyID int NOT NULL,
						ParticipantID varchar(50),
                        CompanyID int,
                        CompanyAccount int,
                        CompanyBank int,
						Active bit DEFAULT (0),
						Status varchar(100) DEFAULT('NotAuthorized'),
						FirstCollect varchar(50) DEFAULT('FRST'),
						LastAuthorization datetime DEFAULT(NULL),
						LastAuthorizationResponse text DEFAULT(NULL),
						LastAuthorizationXML text DEFAULT(NULL),
						LastCancellation datetime DEFAULT(NULL),
						LastCancellationResponse text DEFAULT(NULL),
						LastCancellationXML text DEFAULT(NULL),
                        First varchar(50),
                        EntityUID int DEFAULT(NULL),
                        DataHoraAutorizacao datetime DEFAULT(NULL),
                        CONSTRAINT [PK_UX_SD_Pay_PartyAuthorization] PRIMARY KEY CLUSTERED 
                        (
                        [PartyID] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]; ");
                }

                // The lookup table is seeded with IDs 1 to 3 only in the run that creates it. Rows
                // deleted later are not restored, and InsertDDHeader always writes type 1.
                ADODB.Recordset returnComp31 = SmartApp.Engine.DataManager.MainProvider.Execute(@"select count(*) as existe from sysobjects where xtype = 'U' and name = 'UX_SD_Pay_Headers_Type' ");
                if (int.Parse(returnComp31.Fields[0].Value.ToString()) == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(
                        @" CREATE TABLE [dbo].[UX_SD_Pay_Headers_Type] (
                        [ID][tinyint] NOT NULL,
	                    [Desig] [nvarchar](50) NOT NULL,
                        CONSTRAINT [PK_UX_SD_Pay_Headers_Type] PRIMARY KEY CLUSTERED 
                        (
	                    [ID] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ); ");
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" insert into UX_SD_Pay_Headers_Type (ID, Desig) values (1,'Débito Direto'); ");
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" insert into UX_SD_Pay_Headers_Type (ID, Desig) values (2,'Fatura'); ");
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" insert into UX_SD_Pay_Headers_Type (ID, Desig) values (3,'Generico'); ");
                }

                // Each INFORMATION_SCHEMA lookup returns one row when the column exists, so a
                // column is added only when no rows come back. This one is NOT NULL DEFAULT(1),
                // which lets existing headers receive type 1 when the column is added.
                ADODB.Recordset returnComp3 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Headers' AND COLUMN_NAME = 'UX_SD_Pay_Headers_Type_ID' ");
                if (returnComp3.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Headers ADD UX_SD_Pay_Headers_Type_ID tinyint DEFAULT(1) NOT NULL; ");
                }

                // These header columns are nullable with a NULL default, so headers that already
                // exist keep working after the change.
                ADODB.Recordset returnComp7 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Headers' AND COLUMN_NAME = 'MessageID' ");
                if (returnComp7.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Headers ADD MessageId varchar(100) DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp8 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Headers' AND COLUMN_NAME = 'XML1' ");
                if (returnComp8.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Headers ADD XML1 text DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp9 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Headers' AND COLUMN_NAME = 'DueAmountWithoutDiscount' ");
                if (returnComp9.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Headers ADD DueAmountWithoutDiscount money DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp10 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Headers' AND COLUMN_NAME = 'DueAmountWithDiscount' ");
                if (returnComp10.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Headers ADD DueAmountWithDiscount money DEFAULT(NULL); ");
                }

                // The following columns on UX_SD_Pay_Details are the ones detailQuery writes from
                // UX_SD_Pay_Details_Error_Code_ID_Description onward. Each is nullable, so older
                // detail rows are unaffected.
                ADODB.Recordset returnComp11 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'UX_SD_Pay_Details_Error_Code_ID_Description' ");
                if (returnComp11.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD UX_SD_Pay_Details_Error_Code_ID_Description text DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp15 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'TransSerialDestination' ");
                if (returnComp15.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD TransSerialDestination varchar(50) DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp16 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'TransDocumentDestination' ");
                if (returnComp16.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD TransDocumentDestination varchar(50) DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp17 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'TransDocNumberDestination' ");
                if (returnComp17.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD TransDocNumberDestination bigint DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp18 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'DeferredPaymentDate' ");
                if (returnComp18.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD DeferredPaymentDate datetime DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp19 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'CashDiscountTermID' ");
                if (returnComp19.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD CashDiscountTermID varchar(10) DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp20 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'DaysPastDue' ");
                if (returnComp20.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD DaysPastDue int DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp21 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'DiscountPercent' ");
                if (returnComp21.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD DiscountPercent float DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp22 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'DiscountAmount' ");
                if (returnComp22.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD DiscountAmount float DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp23 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'DueAmountWithoutDiscount' ");
                if (returnComp23.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD DueAmountWithoutDiscount money DEFAULT(NULL); ");
                }

                ADODB.Recordset returnComp24 = SmartApp.Engine.DataManager.MainProvider.Execute(@" SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_Details' AND COLUMN_NAME = 'DueAmountWithDiscount' ");
                if (returnComp24.RecordCount == 0)
                {
                    SmartApp.Engine.DataManager.MainProvider.Execute(@" ALTER TABLE UX_SD_Pay_Details ADD DueAmountWithDiscount money DEFAULT(NULL); ");
                }

                // The existence test runs on the server inside the same batch. Creation and
                // seeding happen together, so the four counter rows (DD, FAT, SSB, SIS, each
                // starting at counter 0) are inserted only when the table is created. The check
                // filters sysobjects by name alone, so any object with that name counts as
                // existing.
                ADODB.Recordset vsReturnVar28 = SmartApp.Engine.DataManager.MainProvider.Execute(@"IF NOT EXISTS (SELECT * FROM SYSOBJECTS WHERE NAME = 'UX_SD_Pay_MessageIdentification')
                    BEGIN
						CREATE TABLE UX_SD_Pay_MessageIdentification (
							ID INT IDENTITY(1,1) NOT NULL,
							CompanyID INT DEFAULT(1) NOT NULL,
							DocType VARCHAR(3) NOT NULL,
							DueDate DATE DEFAULT(GETDATE()) NOT NULL,
							Serie INT DEFAULT(NULL),
							Counter INT DEFAULT(0),
							DtAlt DATETIME DEFAULT(GETDATE()) NOT NULL
							, CONSTRAINT [PK_UX_SD_Pay_MessageIdentification] PRIMARY KEY CLUSTERED 
							(
							[ID] ASC
							)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = ON, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
							) ON [PRIMARY]

						INSERT INTO dbo.UX_SD_Pay_MessageIdentification VALUES (1, 'DD', GETDATE(), NULL, 0, GETDATE())
						INSERT INTO dbo.UX_SD_Pay_MessageIdentification VALUES (1, 'FAT', GETDATE(), NULL, 0, GETDATE())
						INSERT INTO dbo.UX_SD_Pay_MessageIdentification VALUES (1, 'SSB', GETDATE(), 0, 0, GETDATE())
						INSERT INTO dbo.UX_SD_Pay_MessageIdentification VALUES (1, 'SIS', GETDATE(), 0, 0, GETDATE())
					END");

                // Adds a nullable link column to the host's own SaleTransaction table. This is the
                // only change here outside the UX_SD_Pay_* tables, and it is guarded by a
                // sys.columns lookup.
                ADODB.Recordset temp = SmartApp.Engine.DataManager.MainProvider.Execute(@"IF NOT EXISTS 
					(SELECT * FROM SYS.COLUMNS WHERE OBJECT_ID = OBJECT_ID('SaleTransaction') AND NAME = 'UX_SD_Pay_MessageIdentification_ID')
					ALTER TABLE SaleTransaction
					ADD [UX_SD_Pay_MessageIdentification_ID] INT DEFAULT(NULL) NULL
					");
            }
            catch (Exception ex)
            {
                // Any failure in any step ends up here, so false tells the caller only that some
                // step failed, not which one.
                success = false;
                SmartApp.Logger.Error(
                    "Error while creating tables " +
                    ex.Message +
                    " - Inner Exception: " +
                    (ex.InnerException != null ? ex.InnerException.Message : string.Empty) +
                    " - Stack: " +
                    ex.StackTrace);
            }

            // True only when every step above ran without throwing.
            return success;
        }

        #endregion

        #region SageMethods

        /// <summary>
        /// Builds, but does not post, a customer account-transaction (receipt) payload for the
        /// details marked Success and returns it as JSON. Example: successful details worth 100 and
        /// 50 with discounts 5 and 0, plus a failed detail of 30, give TotalAmount 150 and
        /// TotalDiscountAmount 5. With tenderID set, one tender line is built per customer party.
        /// Documents whose type is neither sale nor account add nothing.
        /// </summary>
        public string GetAccountTransactionJson(
            DocumentsToGenerate document,
            string transDocument,
            int? tenderID,
            int bankID,
            int bankAccountID,
            string transSerial,
            DateTime? receiptDate = null)
        {
            // These locals are filled inside the engine callbacks and the per-detail lambda, then
            // read after the loop.
            PartyBankAccount accountedBank = null;
            decimal lastTotalTenderAmount = 0;
            Tender tender = null;
            var tenders = new List<TenderObj>();

            //Receber valores em sage
            var accountTransaction = new AccountTransactionClass();
            var details = new AccountTransactionDetailListClass();
            var tenderLineItems = new TenderLineItemListClass();
            double totalAmount = document.DocumentsToGenerateDetails.Where(p => p.Success).Sum(e => Convert.ToDouble(e.Value));

            double lastValue = document.DocumentsToGenerateDetails.Sum(e => Convert.ToDouble(e.ValueWithDiscount));
            double postDiscount = document.DocumentsToGenerateDetails.Where(p => p.Success).Sum(e => Convert.ToDouble(e.DiscountValue));
            // Resolves the company bank account from the bank's party ID plus bankAccountID. The
            // tender is loaded only when tenderID is given, and the cast narrows it to short.
            SmartApp.Engine.ExecuteWhileInvoke(() =>
            {
                accountedBank = SmartApp.Engine.DSOCache.PartyProvider.GetPartyBankAccount(SmartApp.Engine.DSOCache.BankProvider.GetBankPartyID(bankID), bankAccountID);

                //Get tender
                if (tenderID.HasValue)
                    tender = SmartApp.Engine.DSOCache.TenderProvider.GetTender((short)tenderID.Value, "");

                return null;
            });

            // POST TRANSACTION 
            document.DocumentsToGenerateDetails.Where(p => p.Success).ToList().ForEach(detail =>
            {
                DocumentTypeEnum docType = DocumentTypeEnum.dcTypeSale;
                SmartApp.Engine.ExecuteWhileInvoke(() =>
                {
                    docType = SmartApp.Engine.DSOCache.DocumentProvider.GetDocumentType(detail.Document.Doc);
                    return null;
                });

                switch (docType)
                {
                    case DocumentTypeEnum.dcTypeSale:
                        {
                            // GET SALE TRANSACTION FOR BASE INFORMATION
                            var sale = SmartApp.DTO.QueryFirstOrDefault<SaleTransaction>("SELECT * FROM dbo.SaleTransaction WHERE TransDocument = @doc AND TransSerial = @sr AND TransDocNumber = @dn", new { doc = detail.Document.Doc, sr = detail.Document.Serie, dn = detail.Document.Number });
                            // A sale document with no SaleTransaction row adds no tender amount
                            // and no detail line. Its value is still included in totalAmount,
                            // which was computed from all successful details.
                            if (sale == null)
                                break;

                            // add tender
                            if (tenderID.HasValue)
                            {
                                // Tender lines are grouped by PartyID. Example: two documents for
                                // the same party worth 40 and 60 produce one line of 100, not two
                                // lines.
                                var tenderLine = tenderLineItems.Cast<TenderLineItem>().ToList().Find(e => e.PartyID == sale.PartyID);

                                // Example: Value 100 with ValueWithDiscount 0 contributes 100,
                                // while ValueWithDiscount 95 contributes 95.
                                decimal value = detail.ValueWithDiscount == 0 ? detail.Value : detail.ValueWithDiscount; //value com ou sem desconto entra na tenderLine

                                if (tenderLine == null)
                                {
                                    // ActualDeliveryDate.Value requires the sale to have a
                                    // delivery date, since .Value on a null date throws.
                                    tenderLineItems.Add(new TenderLineItemClass()
                                    {
                                        Tender = tender,
                                        Amount = (double)value,
                                        PartyID = sale.PartyID,
                                        TenderWireTransfer = new TenderWireTransferClass
                                        {
                                            AccountingDate = sale.ActualDeliveryDate.Value,
                                            ContractReferenceNumber = sale.ContractReferenceNumber,
                                            BankAccount = accountedBank,
                                            PartyBankAccount = accountedBank,
                                        }
                                    });
                                }
                                else
                                {
                                    tenderLine.Amount += (double)value;
                                }

                                // Running total across all parties. It is copied into
                                // tenderLineItems.TotalAmount after each detail.
                                lastTotalTenderAmount += value;
                            }
                            else
                            {
                                // Without a tender, sale totals are instead grouped by the sale's
                                // own TenderID into the local tenders list, adding to an existing
                                // entry when that TenderID was already seen.
                                if (tenders.Where(e => e.Tender.TenderID.Equals(sale.TenderID)).Count() == 0)
                                    tenders.Add(new TenderObj
                                    {
                                        Amount = sale.TotalAmount,
                                        Tender = new TenderGroup { TenderID = sale.TenderID }
                                    });
                                else
                                    tenders.Single(e => e.Tender.TenderID.Equals(sale.TenderID)).Amount += sale.TotalAmount;
                            }

                            // The document type's CreditControl flag decides where the paid amount
                            // comes from. No Document row for the code would make this lookup
                            // throw.
                            var creditControl = SmartApp.DTO.QueryFirstOrDefault<Document>("SELECT CreditControl FROM dbo.Document WHERE Doc = @doc", new { doc = detail.Document.Doc }).CreditControl;
                            double amountDocument = 0;

                            var rsPending = SmartApp.DTO.QueryFirstOrDefault<CustomerLedgerAccount>("SELECT * FROM dbo.CustomerLedgerAccount WHERE TransDocument = @doc AND TransSerial = @sr AND TransDocNumber = @dn", new { doc = detail.Document.Doc, sr = detail.Document.Serie, dn = detail.Document.Number })?.TotalPendingAmount;
                            double? rsSale = SmartApp.DTO.QueryFirstOrDefault<SaleTransaction>("SELECT TotalAmount FROM dbo.SaleTransaction WHERE TransDocument = @doc AND TransSerial = @sr AND TransDocNumber = @dn", new { doc = detail.Document.Doc, sr = detail.Document.Serie, dn = detail.Document.Number })?.TotalAmount;

                            // With credit control, the amount is the pending balance from
                            // CustomerLedgerAccount, or 0 when there is none. Without it, the
                            // amount is the sale total, falling back to totalAmount (the sum of
                            // all successful details) when no sale total is found. Example:
                            // pending 80 gives 80; a non-credit sale of 120 gives 120.
                            amountDocument = (creditControl ?
                                (double)(rsPending != null && rsPending.HasValue ? rsPending.Value : 0)
                                : (double)(rsSale != null && rsSale.HasValue ? rsSale.Value : totalAmount)
                            );

                            // The paid amount on the detail is amountDocument, which can differ
                            // from the collected value used on the tender line. The discount comes
                            // from the payment detail itself.
                            details.Add(new AccountTransactionDetailClass
                            {
                                PartyID = sale.PartyID,
                                TransDocument = sale.TransDocument,
                                TransSerial = sale.TransSerial,
                                TransDocNumber = sale.TransDocNumber,
                                TotalPayedAmount = amountDocument,
                                TotalDiscountAmount = (double)detail.DiscountValue
                            });

                            break;
                        }
                    case DocumentTypeEnum.dcTypeAccount:
                        {
                            // Account documents are fetched through
                            // LedgerAccountTransactionController. Only an OK response is used, and
                            // anything else skips this detail silently.
                            var result = new LedgerAccountTransactionController(SmartApp).Get(detail.Document.Serie, detail.Document.Doc, detail.Document.Number);

                            if (result != null && result.Status == System.Net.HttpStatusCode.OK)
                            {
                                // The untyped Data is converted with the engine's serializer so
                                // that the typed LedgerAccountTransaction is read with the same
                                // settings used to serialize the result.
                                LedgerAccountTransaction ledger = JToken.FromObject(result.Data, SmartApp.Engine.Serializer).ToObject<LedgerAccountTransaction>(SmartApp.Engine.Serializer);

                                if (ledger != null)
                                {
                                    // add tender
                                    if (tenderID.HasValue)
                                    {
                                        // Same per-party grouping as the sale branch, keyed by the
                                        // ledger entity's PartyID cast to long.
                                        var tenderLine = tenderLineItems.Cast<TenderLineItem>().ToList().Find(e => e.PartyID == (long)ledger.Entity.PartyID);

                                        decimal value = detail.ValueWithDiscount == 0 ? detail.Value : detail.ValueWithDiscount; //value com ou sem desconto entra na tenderLine

                                        if (tenderLine == null)
                                        {
                                            tenderLineItems.Add(new TenderLineItemClass()
                                            {
                                                Tender = tender,
                                                Amount = (double)value,
                                                PartyID = (long)ledger.Entity.PartyID,
                                                TenderWireTransfer = new TenderWireTransferClass
                                                {
                                                    AccountingDate = ledger.CreateDate,
                                                    ContractReferenceNumber = ledger.ContractReferenceNumber,
                                                    BankAccount = accountedBank,
                                                    PartyBankAccount = accountedBank,
                                                }
                                            });
                                        }
                                        else
                                        {
                                            tenderLine.Amount += (double)value;
                                        }

                                        lastTotalTenderAmount += value;
                                    }

                                    var creditControl = SmartApp.DTO.QueryFirstOrDefault<Document>("SELECT CreditControl FROM dbo.Document WHERE Doc = @doc", new { doc = detail.Document.Doc }).CreditControl;
                                    double amountDocument = 0;

                                    var rsPending = SmartApp.DTO.QueryFirstOrDefault<CustomerLedgerAccount>("SELECT * FROM dbo.CustomerLedgerAccount WHERE TransDocument = @doc AND TransSerial = @sr AND TransDocNumber = @dn", new { doc = detail.Document.Doc, sr = detail.Document.Serie, dn = detail.Document.Number })?.TotalPendingAmount;
                                    double? rsSale = SmartApp.DTO.QueryFirstOrDefault<SaleTransaction>("SELECT TotalAmount FROM dbo.SaleTransaction WHERE TransDocument = @doc AND TransSerial = @sr AND TransDocNumber = @dn", new { doc = detail.Document.Doc, sr = detail.Document.Serie, dn = detail.Document.Number })?.TotalAmount;

                                    // Same amount rule as for sales, except that the non-credit
                                    // fallback is the ledger's own TotalAmount rather than the sum
                                    // of all details.
                                    amountDocument = (creditControl ?
                                        (double)(rsPending != null && rsPending.HasValue ? rsPending.Value : 0)
                                        : (double)(rsSale != null && rsSale.HasValue ? rsSale.Value : ledger.TotalAmount)
                                    );

                                    details.Add(new AccountTransactionDetailClass
                                    {
                                        PartyID = (long)ledger.Entity.PartyID,
                                        TransDocument = ledger.TransDocument,
                                        TransSerial = ledger.TransSerial,
                                        TransDocNumber = ledger.TransDocNumber,
                                        TotalPayedAmount = amountDocument,
                                        TotalDiscountAmount = (double)detail.DiscountValue
                                    });
                                }
                            }

                            break;
                        }
                }

                // This is reassigned after every detail, so it ends as the sum over all details
                // that fed a tender line. When tenderID is null it stays 0.
                tenderLineItems.TotalAmount = (double)lastTotalTenderAmount;
            });

            // Target document and serial come from the caller, and the party type is always
            // customer.
            accountTransaction.TransDocument = transDocument;
            accountTransaction.TransSerial = transSerial;
            accountTransaction.TotalAmount = totalAmount;
            accountTransaction.TotalDiscountAmount = postDiscount;
            accountTransaction.PartyTypeCode = PartyTypeEnum.ptCustomer;
            accountTransaction.Details = details;
            accountTransaction.TenderLineItems = tenderLineItems;

            // Without receiptDate, CreateDate keeps whatever default AccountTransactionClass gives
            // it.
            if (receiptDate.HasValue)
                accountTransaction.CreateDate = receiptDate.Value;

            // Serialized with the engine's serializer, the same one used above to read ledger
            // data.
            return JObject.FromObject(accountTransaction, SmartApp.Engine.Serializer).ToString();
        }

        /// <summary>
        /// Builds, but does not post, an item-transaction payload. The first source document is
        /// used as a template, retargeted to transDocument/transSerial, given lines copied from
        /// each source document, and returned as JSON. The whole build runs inside the try, so any
        /// failure, including an empty documents list (firstDetail is then null), is logged and
        /// yields null.
        /// </summary>
        public string GetItemTransactionJson(
            List<DocumentsToGenerateDetails> documents,
            DocumentTypeEnum documentTypeEnum,
            string transDocument,
            string transSerial,
            int? tenderID,
            int bankID,
            int bankAccountID,
            DateTime? receiptDate)
        {
            string finalJson = null;

            try
            {
                var r = SmartApp.Engine.ExecuteWhileInvoke(() =>
                {
                    var firstDetail = documents.FirstOrDefault();

                    bool original = false;
                    bool exists = false;
                    // The template is read with the caller's documentTypeEnum. The original and
                    // exists outputs are not read afterwards.
                    var itmTransaction = SmartApp.Engine.DSOCache.ItemTransactionProvider.GetItemTransaction(documentTypeEnum, firstDetail.Document.Serie, firstDetail.Document.Doc, firstDetail.Document.Number, ref original, ref exists);

                    // The clone, not itmTransaction, is what gets retargeted, filled and
                    // serialized.
                    var doc = itmTransaction.Clone();
                    var lastSystemEntryDate = SmartApp.Engine.DSOCache.ItemTransactionProvider.GetLastSystemEntryDate();

                    var bankAccount = SmartApp.Engine.DSOCache.PartyProvider.GetPartyBankAccount(SmartApp.Engine.DSOCache.BankProvider.GetBankPartyID(bankID), bankAccountID);

                    // Example: Values 100 and 50, ValueWithDiscount 95 and 50, DiscountValue 5 and
                    // 0 give TotalAmount 150, TotalPaymentDiscountAmount 5, and a tender line of
                    // 145.
                    var totalValue = documents.Sum(u => Convert.ToDouble(u.Value));
                    var totalValueWD = documents.Sum(u => Convert.ToDouble(u.ValueWithDiscount));
                    double totalTotalPaymentDiscountAmount = documents.Sum(u => Convert.ToDouble(u.DiscountValue));

                    doc.TransDocument = transDocument;
                    doc.TransSerial = transSerial;
                    // CreateDate prefers receiptDate. SystemEntryDate comes from a second
                    // GetLastSystemEntryDate call, while DeferredPaymentDate reuses the first
                    // call's value.
                    doc.CreateDate = receiptDate ?? lastSystemEntryDate;
                    doc.SystemEntryDate = SmartApp.Engine.DSOCache.ItemTransactionProvider.GetLastSystemEntryDate();
                    doc.DeferredPaymentDate = lastSystemEntryDate;
                    // The number is reset to 0 instead of carrying the template document's number
                    // into the new document.
                    doc.TransDocNumber = 0;
                    doc.TotalAmount = totalValue;
                    doc.TotalPaymentDiscountAmount = totalTotalPaymentDiscountAmount;

                    // When a tender is given, exactly one tender line covers all documents. It has
                    // no PartyID set, and its accounting date is the document's SystemEntryDate.
                    if (tenderID.HasValue)
                    {
                        var tender = SmartApp.Engine.DSOCache.TenderProvider.GetTender((short)tenderID.Value, "");
                        doc.Tender = tender;

                        doc.TenderLineItem = new TenderLineItemListClass() { TotalAmount = totalValueWD };
                        doc.TenderLineItem.Add(new TenderLineItemClass
                        {
                            Tender = tender,
                            Amount = documents.Sum(u => Convert.ToDouble(u.ValueWithDiscount)),
                            TenderWireTransfer = new TenderWireTransferClass
                            {
                                AccountingDate = doc.SystemEntryDate,
                                ContractReferenceNumber = doc.ContractReferenceNumber,
                                BankAccount = bankAccount,
                                PartyBankAccount = bankAccount
                            }
                        });
                    }

                    // This loop already runs inside ExecuteWhileInvoke, so the engine calls below
                    // are not wrapped again as they are in GetAccountTransactionJson.
                    documents.ForEach(detail =>
                    {
                        DocumentTypeEnum documentType = SmartApp.Engine.DSOCache.DocumentProvider.GetDocumentType(detail.Document.Doc);

                        switch (documentType)
                        {
                            case DocumentTypeEnum.dcTypeSale:
                                {
                                    // get item transaction details from sales
                                    double transactionID = 0;
                                    // Lines are copied only when the engine confirms the sale
                                    // exists. The details are loaded with the caller's
                                    // documentTypeEnum and the template's BaseCurrency.
                                    if (SmartApp.Engine.DSOCache.ItemTransactionProvider.ItemTransactionExists(detail.Document.Serie, detail.Document.Doc, detail.Document.Number, ref transactionID))
                                    {
                                        bool ignorePolicyRules = false;
                                        var transactionDetails = SmartApp.Engine.DSOCache.ItemTransactionProvider.GetItemTransactionDetails(documentTypeEnum, detail.Document.Serie, detail.Document.Doc, detail.Document.Number, doc.BaseCurrency, ref ignorePolicyRules);

                                        // Each copied line records its own document, serial,
                                        // number, date, line IDs, quantity and units as its
                                        // origin, so the new document points back to every source
                                        // line.
                                        foreach (ItemTransactionDetail trans in transactionDetails)
                                        {
                                            trans.OriginTransDocument = trans.TransDocument;
                                            trans.OriginTransSerial = trans.TransSerial;
                                            trans.OriginTransDocNumber = trans.TransDocNumber;
                                            trans.OriginCreateDate = trans.CreateDate;
                                            trans.OriginLineItemID = trans.LineItemID;
                                            trans.OriginLineItemSubID = trans.LineItemSubID;
                                            trans.OriginQuantity = trans.Quantity;
                                            trans.OriginUnits = trans.Units;

                                            doc.Details.Add(trans);
                                        }
                                    }

                                    break;
                                }
                            case DocumentTypeEnum.dcTypeAccount:
                                {
                                    // An account document becomes a single line of quantity 1
                                    // priced at the ledger total. Example: a total of 200 becomes
                                    // TaxIncludedPrice 200 when the template includes tax, and
                                    // UnitPrice 200 otherwise. A non-OK or null result adds
                                    // nothing.
                                    var result = new LedgerAccountTransactionController(SmartApp).Get(detail.Document.Serie, detail.Document.Doc, detail.Document.Number);

                                    if (result?.Status == System.Net.HttpStatusCode.OK)
                                    {
                                        LedgerAccountTransaction transaction = JToken.FromObject(result.Data, SmartApp.Engine.Serializer).ToObject<LedgerAccountTransaction>(SmartApp.Engine.Serializer);

                                        var transactionDetail = new ItemTransactionDetailClass
                                        {
                                            OriginTransDocument = transaction.TransDocument,
                                            OriginTransSerial = transaction.TransSerial,
                                            OriginTransDocNumber = transaction.TransDocNumber,
                                            CreateDate = transaction.CreateDate,
                                            Quantity = 1,
                                        };

                                        if (doc.TransactionTaxIncluded)
                                            transactionDetail.TaxIncludedPrice = transaction.TotalAmount;
                                        else
                                            transactionDetail.UnitPrice = transaction.TotalAmount;

                                        doc.Details.Add(transactionDetail);
                                    }

                                    break;
                                }
                        }
                    });

                    // The delegate's return value is not used; the JSON leaves through the
                    // captured finalJson.
                    finalJson = JToken.FromObject(doc, SmartApp.Engine.Serializer).ToString();
                    return null;
                });
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex);
            }

            return finalJson;
        }
        /// <summary>
        /// Unlike the two JSON builders, this one posts. It builds one ledger account transaction
        /// for customer doc.PartyID covering every document in doc and returns the controller's
        /// SmartResponse from the post.
        /// </summary>
        public SmartResponse GetLedgerAccountTransaction(DocumentsToGenerate doc)
        {

            //Receber valores em sage
            Customer customer = null;
            Tender tender = null;
            PartyBankAccount companyBankAccount = null;

            // Customer, optional destination tender and company bank account are loaded through
            // the engine. The bank and account IDs come from App.Settings.DD.General, not from
            // parameters.
            var smResponse = SmartApp.Engine.ExecuteWhileInvoke(() =>
            {
                customer = SmartApp.Engine.DSOCache.CustomerProvider.GetCustomer(doc.PartyID, false, true);

                if (doc.TenderDestination.HasValue)
                    tender = SmartApp.Engine.DSOCache.TenderProvider.GetTender((short)doc.TenderDestination.Value, "");

                companyBankAccount = SmartApp.Engine.DSOCache.PartyProvider.GetPartyBankAccount(SmartApp.Engine.DSOCache.BankProvider.GetBankPartyID(App.Settings.DD.General.BankID), App.Settings.DD.General.AccountID);
                return null;
            });

            // POST TRANSACTION
            var amount = (double)doc.DocumentsToGenerateDetails.Sum(d => d.Value);
            // All dates are the current local time. ContractReferenceNumber joins Doc, Serie and
            // Number with no separator: FT/A/12 and FT/A/13 give FTA12FTA13. The entity wraps the
            // customer with the fixed account type C.
            var transaction = new LedgerAccountTransactionClass()
            {
                CreateDate = DateTime.Now,
                SystemEntryDate = DateTime.Now,
                DeferredPaymentDate = DateTime.Now,
                ContractReferenceNumber = string.Join("", doc.DocumentsToGenerateDetails.Select(i => string.Format("{0}{1}{2}", i.Document.Doc, i.Document.Serie, i.Document.Number)).ToArray()), //Referência externa do documento
                TotalAmount = amount,
                TransSerial = doc.SerieDestination,
                AccountingExportDate = DateTime.Now,
                TransDocument = doc.TransDocumentIDDestination,
                TenderLineItem = new TenderLineItemListClass(),
                Entity = new GenericEntityClass
                {
                    Entity = (_IEntity)customer,
                    AccountType = new AccountTypesClass
                    {
                        AccountTypeID = "C"
                    }
                }
            };

            // A tender line for the whole amount is added only when TenderDestination was given
            // and the tender was found.
            if (tender != null)
            {
                transaction.TenderLineItem.Add(new TenderLineItemClass()
                {
                    Tender = tender,
                    Amount = amount,
                    PartyID = doc.PartyID,
                    TenderWireTransfer = new TenderWireTransferClass()
                    {
                        BankAccount = companyBankAccount,
                        PartyBankAccount = companyBankAccount
                    }
                });
            }

            // The transaction is sent as a JObject produced with the engine serializer. The
            // response is returned as is, with no status check here.
            return new LedgerAccountTransactionController(SmartApp).Post(JObject.FromObject(transaction, SmartApp.Engine.Serializer), true);
        }

        #endregion
    }
}
