/*
 * Holds one transaction's header data in a mutable object that is filled property by property,
 * with an empty constructor. The party, load place and unload place addresses are stored as flat
 * string and ID fields, not as nested objects. Both lists start as empty, non-null collections, so
 * callers can add detail and tender lines without creating the lists first.
 */
using System;
using System.Collections.Generic;

namespace TelbeLio.Models.Sage
{
    public class ItemTransaction
    {
        public ItemTransaction()
        {
        }
        /// <summary>
        /// Stored as a double, like CustomerID and SalesmanID below.
        /// </summary>
        public double TransDocNumber { get; set; }

        public string TransSerial { get; set; }

        public string TransDocument { get; set; }

        public short DefaultWarehouse { get; set; }

        public short TenderID { get; set; }

        public bool TransactionTaxIncluded { get; set; }

        /// <summary>
        /// Non-nullable, so any date left unset here holds DateTime.MinValue.
        /// </summary>
        public DateTime ActualDeliveryDate { get; set; }

        public string CurrencyID { get; set; }

        public string ContractReferenceNumber { get; set; }

        public string ContractReferenceNumberOld { get; set; }

        public string Comments { get; set; }

        public double CustomerID { get; set; }

        public double SalesmanID { get; set; }

        public string PartyAddressLine1 { get; set; }

        public string PartyAddressLine2 { get; set; }

        public string PartyPostalCode { get; set; }

        public double TotalFreightAmount { get; set; }

        public DateTime InvoiceDate { get; set; }

        public DateTime DeferredPaymentDate { get; set; }

        public string OriginatingON { get; set; }

        public double TotalAdjustmentAmount { get; set; }

        public double TotalFreightAmountWithTax { get; set; }

        public short LoadPlaceID { get; set; }

        public string LoadPlaceAddressLine1 { get; set; }

        public string LoadPlaceAddressLine2 { get; set; }

        public string LoadPlacePostalCode { get; set; }

        public string LoadPlaceCountryID { get; set; }

        public short UnloadPlaceID { get; set; }

        public string UnloadPlaceAddressLine1 { get; set; }

        public string UnloadPlaceAddressLine2 { get; set; }

        public string UnloadPlacePostalCode { get; set; }

        public string UnloadPlaceCountryID { get; set; }

        /// <summary>
        /// Only the initializer guarantees a list, because a caller can still assign null through
        /// the public setter.
        /// </summary>
        public List<ItemTransactionDetail> Details { get; set; } = new List<ItemTransactionDetail>();

        public List<TenderLineItem> TenderLineItem { get; set; } = new List<TenderLineItem>();
    }
}
