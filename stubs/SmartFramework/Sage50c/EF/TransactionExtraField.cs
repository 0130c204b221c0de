// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity TransactionExtraField as a plain class).

using System;

namespace SmartFramework.Sage50c.EF
{
    public class TransactionExtraField
    {
        public int ID { get; set; }

        public string TransSerial { get; set; }

        public string TransDocument { get; set; }

        public double TransDocNumber { get; set; }

        public long ExtraFieldID { get; set; }

        public string TextAnswer { get; set; }

        public DateTime? DateAnswer { get; set; }

        public string MemoAnswer { get; set; }
    }
}
