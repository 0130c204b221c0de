// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity UX_SD_Pay_Responses as a plain class).

using System;

namespace SmartFramework.Sage50c.EF
{
    public class UX_SD_Pay_Responses
    {
        public int Id { get; set; }

        public int HeaderID { get; set; }

        public string XML { get; set; }

        public DateTime? Date { get; set; }

        public bool? Processed { get; set; }

        public DateTime? ProcessDate { get; set; }

        public string ProcessDescription { get; set; }

        public string MsgId { get; set; }
    }
}
