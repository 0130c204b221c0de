/*
 * Builds the customer grid rows shown for a payment header from its payment-detail rows. Each call
 * takes one PayDetailDocumentItem and merges it into the list the caller passes in. It finds or
 * creates the GridObj for the detail's PartyID, then appends a GridObjDetail built from the
 * detail, its ledger document and the header. Calling it repeatedly with the same list groups all
 * details under one entry per customer.
 */
using ifmb;
using Newtonsoft.Json;
using SmartFramework.Core.Helpers;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Models;
using TelbeLio.Models.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        /// <summary>
        /// Holds the inputs for one grid document row: a payment detail, its ledger document, the
        /// party's display name and the amount still pending.
        /// </summary>
        private sealed class PayDetailDocumentItem
        {
            public SmartFramework.Sage50c.EF.UX_SD_Pay_Details Detail { get; set; }
            public SmartFramework.Sage50c.EF.CustomerLedgerAccount Document { get; set; }
            public string PartyOrganizationName { get; set; }
            /// <summary>
            /// Used as both the pending and the due amount of the row, and as the discounted amount
            /// when the detail has none.
            /// </summary>
            public double TotalPendingAmount { get; set; }
        }

        private void AddDocumentToCustomerGridObj(SmartFramework.Sage50c.EF.UX_SD_Pay_Headers eTransferHeader, List<GridObj> gridObjList, PayDetailDocumentItem payDetailDocumentRow)
        {
            // Document numbers are compared as longs, with an empty DocNumber and a null
            // TransDocNumber both counted as 0. For example, if party 5 already lists DocNumber
            // "120" and this detail has PartyID 5 and TransDocNumber 120, the row is skipped. Two
            // details for the same party with null numbers both map to 0, so only the first is
            // kept.
            if (!gridObjList.Any(x => x.CustomerID == payDetailDocumentRow.Detail.PartyID && x.Documents.Any(y => (string.IsNullOrEmpty(y.DocNumber) ? 0 : Convert.ToInt64(y.DocNumber)) == (payDetailDocumentRow.Detail.TransDocNumber == null ? 0 : (long)payDetailDocumentRow.Detail.TransDocNumber))))
            {
                GridObj exists = gridObjList.FirstOrDefault(x => x.CustomerID == payDetailDocumentRow.Detail.PartyID);

                // A match whose CustomerID is zero or negative is not reused, and a fresh entry is
                // created and added instead.
                if (exists == null || exists.CustomerID <= 0)
                {
                    // The customer-level Process shows "OK" when the detail has no error
                    // description. The document row below copies that description unchanged, so it
                    // may be null there.
                    exists = new GridObj
                    {
                        HeaderID = eTransferHeader.ID,
                        CustomerID = (double)payDetailDocumentRow.Detail.PartyID,
                        CustomerName = payDetailDocumentRow.PartyOrganizationName,
                        Process = payDetailDocumentRow.Detail.UX_SD_Pay_Details_Error_Code_ID_Description == null ? "OK" : payDetailDocumentRow.Detail.UX_SD_Pay_Details_Error_Code_ID_Description,
                        Documents = new List<GridObjDetail>(),
                        Xml = eTransferHeader.XML,
                        UX_SD_Pay_Headers_Type_ID = eTransferHeader.UX_SD_Pay_Headers_Type_ID
                    };

                    // The new entry goes into the caller's list, so later calls for the same
                    // PartyID find it at the lookup above.
                    gridObjList.Add(exists);
                }

                // Skips a detail whose ID is already under this customer. DueDays is the whole
                // days from CreateDate to DeferredPaymentDate: created 01/03 and due 31/03 gives
                // "30". Dates are formatted as dd/MM/yyyy, or left empty when missing. The total
                // amount is 0 when there is no deferred date. Each row starts unchecked with
                // TryNumber "0".
                if (!exists.Documents.Any(x => x.Id == payDetailDocumentRow.Detail.ID))
                    exists.Documents.Add(new GridObjDetail
                    {
                        Id = Convert.ToInt32(payDetailDocumentRow.Detail.ID),

                        Check = false,
                        TryNumber = "0",

                        Document = payDetailDocumentRow.Detail.Document == null ? "" : payDetailDocumentRow.Detail.Document,
                        DocumentDestination = (string.IsNullOrEmpty(payDetailDocumentRow.Detail.TransDocumentDestination)) ? string.Empty : $"{payDetailDocumentRow.Detail.TransDocumentDestination} {payDetailDocumentRow.Detail.TransSerialDestination}-{payDetailDocumentRow.Detail.TransDocNumberDestination}",
                        Doc = payDetailDocumentRow.Detail.TransDocument == null ? "" : payDetailDocumentRow.Detail.TransDocument,
                        DocSerie = payDetailDocumentRow.Detail.TransSerial == null ? "" : payDetailDocumentRow.Detail.TransSerial,
                        DocNumber = string.Format("{0}", payDetailDocumentRow.Detail.TransDocNumber),
                        DueDays = payDetailDocumentRow.Document.DeferredPaymentDate == null || payDetailDocumentRow.Document.CreateDate == null ? string.Empty : (payDetailDocumentRow.Document.DeferredPaymentDate.Value - payDetailDocumentRow.Document.CreateDate.Value).Days.ToString(),
                        DocumentDate = payDetailDocumentRow.Document.CreateDate == null ? string.Empty : payDetailDocumentRow.Document.CreateDate.Value.ToString("dd/MM/yyyy"),
                        DocumentDueDate = payDetailDocumentRow.Document.DeferredPaymentDate == null ? string.Empty : payDetailDocumentRow.Document.DeferredPaymentDate.Value.ToString("dd/MM/yyyy"),
                        DocumentTotalAmmount = payDetailDocumentRow.Document.DeferredPaymentDate == null ? 0 : payDetailDocumentRow.Document.TotalAmount,
                        DocumentPendingAmmount = payDetailDocumentRow.TotalPendingAmount,
                        DocumentDueAmmount = payDetailDocumentRow.TotalPendingAmount,
                        DocumentPendingAmmountWithDiscount = payDetailDocumentRow.Detail.DueAmountWithDiscount == null ? payDetailDocumentRow.TotalPendingAmount : (double)payDetailDocumentRow.Detail.DueAmountWithDiscount,
                        DocumentVRef = payDetailDocumentRow.Document.ContractReferenceNumber,
                        DocumentComments = string.Empty,
                        Reference = payDetailDocumentRow.Detail.Reference,

                        UX_SD_Pay_Headers_Type_ID = eTransferHeader.UX_SD_Pay_Headers_Type_ID,
                        CustomerID = (double)payDetailDocumentRow.Detail.PartyID,
                        CustomerName = payDetailDocumentRow.PartyOrganizationName,
                        HeaderID = eTransferHeader.ID,
                        Xml = eTransferHeader.XML,
                        Process = payDetailDocumentRow.Detail.UX_SD_Pay_Details_Error_Code_ID_Description,
                        Success = payDetailDocumentRow.Detail.Success == null ? false : payDetailDocumentRow.Detail.Success.Value,

                        TransSerial = payDetailDocumentRow.Detail.TransSerial,
                        TransDocument = payDetailDocumentRow.Detail.TransDocument,
                        TransDocNumber = payDetailDocumentRow.Detail.TransDocNumber,
                        TransSerialDestination = payDetailDocumentRow.Detail.TransSerialDestination,
                        TransDocumentDestination = payDetailDocumentRow.Detail.TransDocumentDestination,
                        TransDocNumberDestination = payDetailDocumentRow.Detail.TransDocNumberDestination,
                    });
            }
        }
    }
}
