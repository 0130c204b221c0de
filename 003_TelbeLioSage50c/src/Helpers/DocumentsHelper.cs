/*
 * Builds Sage 50c document identifiers from text, opens and saves a new account transaction for a
 * customer, and does a simple proportional calculation. The smart app passed to the constructor is
 * kept so that Init can stamp the current till session on the transaction.
 */
using System;
using App.Documents;
using TelbeLio.Models;
using S50cBL22;
using S50cSys22;

namespace TelbeLio.Sage50c.Helpers
{
    public class DocumentsHelper
    {
        public SmartFramework.Sage50c.Interfaces.ISmartApp SmartApp { get; set; }
        public DocumentsHelper(SmartFramework.Sage50c.Interfaces.ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        /// <summary>
        /// Splits on space, hyphen or slash and takes the first three parts, so "FT A/12" gives Doc
        /// "FT", Serie "A", Number 12. Fewer than three parts throws, as does a non-numeric third
        /// part, and adjacent separators leave empty parts that shift the positions.
        /// </summary>
        public DocumentID FromString(string document)
        {
            return new DocumentID
            {
                Doc = document.Split(' ', '-', '/')[0],
                Serie = document.Split(' ', '-', '/')[1],
                Number = Convert.ToInt32(document.Split(' ', '-', '/')[2])
            };
        }

        /// <summary>
        /// Returns the manager only when a transaction could be started and both validation and
        /// save succeeded; otherwise it returns null.
        /// </summary>
        public AccountTransactionManager Init(S50cBO22.Customer customer)
        {
            AccountTransactionManager _itemTransactionManager = new AccountTransactionManagerClass();

            _itemTransactionManager.InitNewTransaction(StringResources.ReadString(3497), StringResources.ReadString(3500), 0.0d);

            if (_itemTransactionManager.Transaction == null)
                return null;

            _itemTransactionManager.Transaction.WorkstationStamp.SessionID = SmartApp.Engine.SystemSettings.TillSession.SessionID;

            // Create a TransactionDate with the actual time
            _itemTransactionManager.Transaction.CreateDate = DateTime.Now;

            // Lookup the customer by custid
            var customerId = _itemTransactionManager.SetPartyID(customer.CustomerID);
            var availableDocs = _itemTransactionManager.GetAvailableDocuments(AccountUsedEnum.aucAll);
            var status = _itemTransactionManager.ValidateForSave();

            var saved = _itemTransactionManager.SaveDocument(true);
            if (!status || !saved)
                return null;

            return _itemTransactionManager;
        }

        /// <summary>
        /// Scales n2 by n3/n1, so RuleOf3(4, 10, 6) gives 15. An n1 of zero yields infinity or NaN
        /// rather than an exception, since the values are doubles.
        /// </summary>
        public double RuleOf3(double n1, double n2, double n3)
        {
            return (n3 * n2) / n1;
        }
    }
}
