// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.ItemTransactionController).
using System;
using System.Linq;
using System.Net;
using Dapper;
using Newtonsoft.Json.Linq;
using S50cBO22;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class ItemTransactionController
    {
        private readonly ISmartApp _smartApp;

        public ItemTransactionController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public SmartResponse Post(JObject transaction, bool save, bool suspendOnError, bool print)
        {
            try
            {
                ItemTransaction created = new ItemTransaction
                {
                    TransSerial = (string)transaction["TransSerial"],
                    TransDocument = (string)transaction["TransDocument"],
                    PartyID = (double?)transaction["PartyID"] ?? 0,
                    CreateDate = (DateTime?)transaction["CreateDate"] ?? DateTime.Now,
                    SystemEntryDate = DateTime.Now,
                    DeferredPaymentDate = (DateTime?)transaction["DeferredPaymentDate"] ?? DateTime.Now,
                    ContractReferenceNumber = (string)transaction["ContractReferenceNumber"],
                    TotalAmount = (double?)transaction["TotalAmount"] ?? 0,
                    TotalPaymentDiscountAmount = (double?)transaction["TotalPaymentDiscountAmount"] ?? 0
                };
                if (string.IsNullOrEmpty(created.TransDocument) || string.IsNullOrEmpty(created.TransSerial))
                {
                    return new SmartResponse(HttpStatusCode.BadRequest, "TransDocument/TransSerial", "TransDocument/TransSerial");
                }
                short? tenderID = (short?)transaction.SelectToken("Tender.TenderID");
                JToken[] details = (transaction["Details"] as JArray)?.ToArray() ?? new JToken[0];
                _smartApp.DTO.ExecuteInTransaction((cn, tran) =>
                {
                    created.TransDocNumber = TransactionNumbering.Next(cn, tran, "SaleTransaction", created.TransSerial, created.TransDocument);
                    if (!save)
                    {
                        return;
                    }
                    cn.Execute("INSERT INTO SaleTransaction (TransSerial, TransDocument, TransDocNumber, PartyID, CreateDate, SystemEntryDate, DeferredPaymentDate, TotalAmount, TotalPaymentDiscountAmount, ContractReferenceNumber, TenderID) VALUES (@TransSerial, @TransDocument, @TransDocNumber, @PartyID, @CreateDate, @SystemEntryDate, @DeferredPaymentDate, @TotalAmount, @TotalPaymentDiscountAmount, @ContractReferenceNumber, @TenderID)", new
                    {
                        created.TransSerial,
                        created.TransDocument,
                        created.TransDocNumber,
                        created.PartyID,
                        created.CreateDate,
                        created.SystemEntryDate,
                        created.DeferredPaymentDate,
                        created.TotalAmount,
                        created.TotalPaymentDiscountAmount,
                        created.ContractReferenceNumber,
                        TenderID = tenderID
                    }, tran);
                    int line = 0;
                    foreach (JToken detail in details)
                    {
                        string origin = string.Join(" ", new[] { (string)detail["OriginTransDocument"], (string)detail["OriginTransSerial"] + "/" + (string)detail["OriginTransDocNumber"] }).Trim();
                        cn.Execute("INSERT INTO SaleTransactionDetail (TransDocument, TransSerial, TransDocNumber, LineItemID, ItemID, Description, Quantity, Units, UnitPrice, TaxIncludedPrice, CreateDate) VALUES (@TransDocument, @TransSerial, @TransDocNumber, @LineItemID, @ItemID, @Description, @Quantity, @Units, @UnitPrice, @TaxIncludedPrice, @CreateDate)", new
                        {
                            created.TransDocument,
                            created.TransSerial,
                            created.TransDocNumber,
                            LineItemID = ++line,
                            ItemID = (string)detail["ItemID"],
                            Description = string.IsNullOrEmpty((string)detail["Description"]) ? origin : (string)detail["Description"],
                            Quantity = (double?)detail["Quantity"] ?? 1,
                            Units = (string)detail["Units"],
                            UnitPrice = (double?)detail["UnitPrice"] ?? 0,
                            TaxIncludedPrice = (double?)detail["TaxIncludedPrice"] ?? 0,
                            CreateDate = (DateTime?)detail["CreateDate"] ?? created.CreateDate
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
    }
}
