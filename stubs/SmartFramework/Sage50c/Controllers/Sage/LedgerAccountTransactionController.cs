// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.LedgerAccountTransactionController).
using System;
using System.Net;
using Dapper;
using Newtonsoft.Json.Linq;
using S50cBO22;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class LedgerAccountTransactionController
    {
        private readonly ISmartApp _smartApp;

        public LedgerAccountTransactionController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public SmartResponse Get(string transSerial, string transDocument, double transDocNumber)
        {
            LedgerRow row = _smartApp.DTO.QueryFirstOrDefault<LedgerRow>("SELECT * FROM CustomerLedgerAccount WHERE TransSerial = @transSerial AND TransDocument = @transDocument AND TransDocNumber = @transDocNumber", new { transSerial, transDocument, transDocNumber });
            if (row == null)
            {
                return new SmartResponse(HttpStatusCode.NotFound, null, transDocument + " " + transSerial + "/" + transDocNumber);
            }
            LedgerAccountTransactionClass transaction = new LedgerAccountTransactionClass
            {
                TransSerial = row.TransSerial,
                TransDocument = row.TransDocument,
                TransDocNumber = row.TransDocNumber,
                CreateDate = row.CreateDate ?? DateTime.Today,
                DeferredPaymentDate = row.DeferredPaymentDate ?? DateTime.Today,
                ContractReferenceNumber = row.ContractReferenceNumber,
                TotalAmount = row.TotalAmount ?? 0,
                Entity = new GenericEntityClass { Entity = new Customer { PartyID = row.PartyID } }
            };
            return new SmartResponse(HttpStatusCode.OK, transaction);
        }

        public SmartResponse Post(JObject transaction, bool save)
        {
            try
            {
                LedgerAccountTransactionClass created = null;
                _smartApp.DTO.ExecuteInTransaction((cn, tran) =>
                {
                    string transSerial = (string)transaction["TransSerial"];
                    string transDocument = (string)transaction["TransDocument"];
                    double amount = (double?)transaction["TotalAmount"] ?? 0;
                    double partyID = (double?)transaction.SelectToken("Entity.PartyID") ?? (double?)transaction.SelectToken("Entity.Entity.PartyID") ?? 0;
                    created = new LedgerAccountTransactionClass
                    {
                        TransSerial = transSerial,
                        TransDocument = transDocument,
                        TransDocNumber = TransactionNumbering.Next(cn, tran, "CustomerLedgerAccount", transSerial, transDocument),
                        CreateDate = (DateTime?)transaction["CreateDate"] ?? DateTime.Now,
                        DeferredPaymentDate = (DateTime?)transaction["DeferredPaymentDate"] ?? DateTime.Now,
                        ContractReferenceNumber = (string)transaction["ContractReferenceNumber"],
                        TotalAmount = amount
                    };
                    if (save)
                    {
                        cn.Execute("INSERT INTO CustomerLedgerAccount (TransSerial, TransDocument, TransDocNumber, PartyID, CreateDate, DeferredPaymentDate, TotalAmount, TotalPendingAmount, ContractReferenceNumber) VALUES (@TransSerial, @TransDocument, @TransDocNumber, @PartyID, @CreateDate, @DeferredPaymentDate, @TotalAmount, @TotalAmount, @ContractReferenceNumber)", new
                        {
                            created.TransSerial,
                            created.TransDocument,
                            created.TransDocNumber,
                            PartyID = partyID,
                            created.CreateDate,
                            created.DeferredPaymentDate,
                            created.TotalAmount,
                            created.ContractReferenceNumber
                        }, tran);
                    }
                });
                return new SmartResponse(HttpStatusCode.OK, created);
            }
            catch (Exception ex)
            {
                _smartApp.LogController.RegisterError(ex);
                return new SmartResponse(HttpStatusCode.InternalServerError, ex.Message, ex.Message);
            }
        }

        private class LedgerRow
        {
            public string TransSerial { get; set; }

            public string TransDocument { get; set; }

            public double TransDocNumber { get; set; }

            public double PartyID { get; set; }

            public DateTime? CreateDate { get; set; }

            public DateTime? DeferredPaymentDate { get; set; }

            public string ContractReferenceNumber { get; set; }

            public double? TotalAmount { get; set; }
        }
    }
}
