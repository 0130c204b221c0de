// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity UX_SD_Pay_Details as a plain class).

using System;

namespace SmartFramework.Sage50c.EF
{
    public class UX_SD_Pay_Details
    {
        public int ID { get; set; }

        public int HeaderID { get; set; }

        public string Document { get; set; }

        public decimal? DueAmount { get; set; }

        public bool? Success { get; set; }

        public long PartyID { get; set; }

        public string Reference { get; set; }

        public bool Active { get; set; }

        public DateTime DataIns { get; set; }

        public string TransSerial { get; set; }

        public string TransDocument { get; set; }

        public long TransDocNumber { get; set; }

        public int? UX_SD_Pay_Details_Error_Code_ID { get; set; }

        public string UX_SD_Pay_Details_Error_Code_ID_Description { get; set; }

        public string TransSerialDestination { get; set; }

        public string TransDocumentDestination { get; set; }

        public long? TransDocNumberDestination { get; set; }

        public DateTime? DeferredPaymentDate { get; set; }

        public string CashDiscountTermID { get; set; }

        public int? DaysPastDue { get; set; }

        public double? DiscountPercent { get; set; }

        public double? DiscountAmount { get; set; }

        public decimal? DueAmountWithoutDiscount { get; set; }

        public decimal? DueAmountWithDiscount { get; set; }

        public int? UX_SD_Pay_Details_PayStatus_ID { get; set; }

        public UX_SD_Pay_Headers UX_SD_Pay_Headers { get; set; }

        public bool Enabled { get => Active; set => Active = value; }

        public int UX_SD_Pay_Headers_ID { get => HeaderID; set => HeaderID = value; }
    }
}
