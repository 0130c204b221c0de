// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.AccountTransactionController).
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
    public class AccountTransactionController
    {
        private readonly ISmartApp _smartApp;

        public AccountTransactionController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public SmartResponse Post(JObject transaction, bool save)
        {
            try
            {
                JToken[] details = (transaction["Details"] as JArray)?.ToArray() ?? new JToken[0];
                AccountTransactionClass created = new AccountTransactionClass
                {
                    TransSerial = (string)transaction["TransSerial"],
                    TransDocument = (string)transaction["TransDocument"],
                    CreateDate = (DateTime?)transaction["CreateDate"] ?? DateTime.Now,
                    TotalAmount = (double?)transaction["TotalAmount"] ?? 0,
                    TotalDiscountAmount = (double?)transaction["TotalDiscountAmount"] ?? 0,
                    PartyTypeCode = PartyTypeEnum.ptCustomer,
                    PartyID = details.Select(d => (double?)d["PartyID"] ?? 0).FirstOrDefault()
                };
                if (string.IsNullOrEmpty(created.TransDocument) || string.IsNullOrEmpty(created.TransSerial) || details.Length == 0)
                {
                    return new SmartResponse(HttpStatusCode.BadRequest, "TransDocument/TransSerial/Details", "TransDocument/TransSerial/Details");
                }
                _smartApp.DTO.ExecuteInTransaction((cn, tran) =>
                {
                    created.TransDocNumber = TransactionNumbering.Next(cn, tran, "AccountTransaction", created.TransSerial, created.TransDocument);
                    if (!save)
                    {
                        return;
                    }
                    cn.Execute("INSERT INTO AccountTransaction (TransSerial, TransDocument, TransDocNumber, PartyID, CreateDate, TotalAmount, TotalDiscountAmount) VALUES (@TransSerial, @TransDocument, @TransDocNumber, @PartyID, @CreateDate, @TotalAmount, @TotalDiscountAmount)", created, tran);
                    foreach (JToken detail in details)
                    {
                        object paid = new
                        {
                            TransSerial = (string)detail["TransSerial"],
                            TransDocument = (string)detail["TransDocument"],
                            TransDocNumber = (double?)detail["TransDocNumber"] ?? 0,
                            Payed = ((double?)detail["TotalPayedAmount"] ?? 0) + ((double?)detail["TotalDiscountAmount"] ?? 0)
                        };
                        cn.Execute("UPDATE CustomerLedgerAccount SET TotalPendingAmount = MAX(0, IFNULL(TotalPendingAmount, TotalAmount) - @Payed) WHERE TransSerial = @TransSerial AND TransDocument = @TransDocument AND TransDocNumber = @TransDocNumber", paid, tran);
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
