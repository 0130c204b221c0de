/*
 * Holds one row of the UX_SD_Pay_Responses table: a raw XML payload with its message id, header id
 * and timestamp. Date takes the local time at construction. Processed starts true, so a new record
 * counts as processed unless a caller clears it.
 */
using SmartFramework.Core.CustomAttributes;
using System;

namespace TelbeLio.Models
{
    [TableName("UX_SD_Pay_Responses")]
    public class UxSDPayResponses
    {
        private int _id;
        private string _xml;
        private DateTime _date = DateTime.Now;
        private bool _processed = true;
        private int _headerId;
        private string _msgId;

        public int Id
        {
            get => _id;
            set => _id = value;
        }

        public string XML
        {
            get => _xml;
            set => _xml = value;
        }

        public DateTime Date
        {
            get => _date;
            set => _date = value;
        }

        public bool Processed
        {
            get => _processed;
            set => _processed = value;
        }

        public int HeaderID
        {
            get => _headerId;
            set => _headerId = value;
        }

        public string MsgId
        {
            get => _msgId;
            set => _msgId = value;
        }
    }
}
