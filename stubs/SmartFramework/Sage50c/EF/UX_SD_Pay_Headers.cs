// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity UX_SD_Pay_Headers as a plain class).

using System;
using System.Collections.Generic;

namespace SmartFramework.Sage50c.EF
{
    public class UX_SD_Pay_Headers
    {
        public int ID { get; set; }

        public DateTime? ProcessingDate { get; set; }

        public DateTime? DueDate { get; set; }

        public decimal? DueAmount { get; set; }

        public string XML { get; set; }

        public int? ProviderID { get; set; }

        public string Desig { get; set; }

        public int? WorkstationID { get; set; }

        public int? UserID { get; set; }

        public string Username { get; set; }

        public DateTime? DtAlt { get; set; }

        public byte? UX_SD_Pay_Headers_State_ID { get; set; }

        public string StateReason { get; set; }

        public int UX_SD_Pay_Headers_Type_ID { get; set; }

        public bool IsObsolete { get; set; }

        public string MessageId { get; set; }

        public string XML1 { get; set; }

        public decimal? DueAmountWithoutDiscount { get; set; }

        public decimal? DueAmountWithDiscount { get; set; }

        public bool Active { get; set; }

        public UX_SD_Pay_Headers_State UX_SD_Pay_Headers_State { get; set; }

        public List<UX_SD_Pay_Details> UX_SD_Pay_Details { get; set; } = new List<UX_SD_Pay_Details>();

        public bool Enabled { get => Active; set => Active = value; }

        public int Process { get => ProviderID ?? 0; set => ProviderID = value; }
    }
}
