/*
 * Plain data classes for an account transaction: document, serial and totals, party, salesman,
 * linked detail documents and tender lines, with no logic of their own.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
   public class AccountTransactionModel
    {
        public string TransDocument { get; set; }
        public string TransSerial { get; set; }
        public double TotalAmount { get; set; }
        public double TotalDiscountAmount { get; set; }
        public long PartyID { get; set; }
        public int PartyTypeCode { get; set; }
        public Salesman Salesman { get; set; }
        /// <summary>
        /// Each entry names another document by TransDocument, TransSerial and TransDocNumber, with
        /// its own TotalAmount.
        /// </summary>
        public List<Details> Details { get; set; }
        /// <summary>
        /// Tender lines, each pairing an Amount with a TenderGroup that carries the TenderID.
        /// </summary>
        public List<TenderObj> Tender { get; set; }

    }

    public class Salesman
    {
        public long SalesmanID { get; set; }
    }

    public class TenderObj
    {
        public double Amount { get; set; }
        public TenderGroup Tender { get; set; }

    }

    public class TenderGroup
    {
        public int TenderID { get; set; }
    }

    public class Details
    {
        public string TransDocument { get; set; }
        public string TransSerial { get; set; }
        public long TransDocNumber { get; set; }
        public double TotalAmount { get; set; }

    }
}
