/*
 * Holds one header row of a grid as a mutable record. Each property only reads or writes its own
 * private field, with no validation or derived values. The Details list carries the child
 * DefaultGridObjDetail rows, and nothing here links the header's amounts to theirs.
 */
using System;
using System.Collections.Generic;

namespace TelbeLio.Models.Grid
{
    public class DefaultGridObj
    {
        private int _headerID;
        private double _customerID;
        private string _customerName;
        private DateTime? _docCreateDate;
        private DateTime _dueDate;
        private decimal _dueAmount;
        private string _xml;
        private string _state;
        private string _reference;
        private int _uxSdPayHeadersTypeId;
        /// <summary>
        /// Starts as an empty list, so Details on a new object can be enumerated or added to
        /// without a null check; the setter can still replace it with any list, null included.
        /// </summary>
        private List<DefaultGridObjDetail> _details = new List<DefaultGridObjDetail>();

        public int HeaderID
        {
            get => _headerID;
            set => _headerID = value;
        }

        public double CustomerID
        {
            get => _customerID;
            set => _customerID = value;
        }

        public string CustomerName
        {
            get => _customerName;
            set => _customerName = value;
        }

        public DateTime? DocumentCreateDate
        {
            get => _docCreateDate;
            set => _docCreateDate = value;
        }

        /// <summary>
        /// DocumentCreateDate is nullable but this one is not, so an unset DueDate reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DueDate
        {
            get => _dueDate;
            set => _dueDate = value;
        }

        public decimal DueAmount
        {
            get => _dueAmount;
            set => _dueAmount = value;
        }

        public string XML
        {
            get => _xml;
            set => _xml = value;
        }

        public string State
        {
            get => _state;
            set => _state = value;
        }

        public string Reference
        {
            get => _reference;
            set => _reference = value;
        }

        public int UX_SD_Pay_Headers_Type_ID
        {
            get => _uxSdPayHeadersTypeId;
            set => _uxSdPayHeadersTypeId = value;
        }

        public List<DefaultGridObjDetail> Details
        {
            get => _details;
            set => _details = value;
        }
    }
}
