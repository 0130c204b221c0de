using System;

namespace TelbeLio.Models.Grid
{
    public class HeaderDefaultGridObj
    {
        public int HeaderID { get; set; }
        public string State { get; set; }
        public byte IdState { get; set; }
        public DateTime? DtAlt { get; set; }
        public DateTime? DueDate { get; set; }
        public string HeaderName { get; set; }
        public int? UserID { get; set; }
        public string Username { get; set; }
        public int? WorkstationID { get; set; }
        public decimal? TotalAmount { get; set; }
        public decimal? TotalAmountWithDiscount { get; set; }
        public string XML { get; set; }
        public int NumDocs { get; set; }
        public int NumDocsPerParty { get; set; }
        public string Documents { get; set; }
    }
}
