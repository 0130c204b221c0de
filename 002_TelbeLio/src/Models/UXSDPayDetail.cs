/*
 * Holds one row of the UX_SD_Pay_Details table, which the TableName attribute names. A row
 * describes a payable document: its amounts and discount data, the reference, party and outcome,
 * and the source and destination transaction documents. Each property only reads and writes its
 * own backing field, with no validation or derived values, so callers must keep any link between
 * the amounts. Only Active and DataIns have non-default initial values.
 */
using SmartFramework.Core.CustomAttributes;
using System;

namespace TelbeLio.Models
{
    [TableName("UX_SD_Pay_Details")]
    public class UxSdPayDetails
    {
        private int _id;
        private int _headerId;
        private string _document;
        private decimal _dueAmount;
        private bool _success;
        private long _partyId;
        private string _reference;
        /// <summary>
        /// New rows start active unless a caller sets Active to false.
        /// </summary>
        private bool _active = true;
        /// <summary>
        /// The time is taken in local time when the object is constructed, not when it is stored,
        /// so a delay before saving leaves the earlier time.
        /// </summary>
        private DateTime _dataIns = DateTime.Now;
        private string _transSerial;
        private string _transDocument;
        private long _transDocNumber;
        /// <summary>
        /// Stays 0 until a code is assigned, and its description is kept separately in the next
        /// field without any lookup.
        /// </summary>
        private int _uxSdPayDetailsErrorCodeId;
        private string _uxSdPayDetailsErrorCodeIdDescription;
        private string _transSerialDestination;
        private string _transDocDestination;
        private long _transDocNumberDestination;
        /// <summary>
        /// Nullable, so null means no deferred date rather than a default DateTime.
        /// </summary>
        private DateTime? _deferredPaymentDate;
        private string _cashDiscountTermId;
        private int _daysPastDue;
        /// <summary>
        /// The discount percent and amount are float while the due amounts are decimal, and C# has
        /// no implicit conversion between the two, so any arithmetic mixing them needs an explicit
        /// cast.
        /// </summary>
        private float _discountPercent;
        private float _discountAmount;
        /// <summary>
        /// These two amounts are stored independently: setting DiscountPercent or DueAmount does
        /// not recompute either of them.
        /// </summary>
        private decimal _dueAmountWithoutDiscount;
        private decimal _dueAmountWithDiscount;


        public int ID
        {
            get => _id;
            set => _id = value;
        }

        public int HeaderID
        {
            get => _headerId;
            set => _headerId = value;
        }
        public string Document
        {
            get => _document;
            set => _document = value;
        }
        public decimal DueAmount
        {
            get => _dueAmount;
            set => _dueAmount = value;
        }
        public bool Success
        {
            get => _success;
            set => _success = value;
        }
        public long PartyID
        {
            get => _partyId;
            set => _partyId = value;
        }
        public string Reference
        {
            get => _reference;
            set => _reference = value;
        }
        public bool Active
        {
            get => _active;
            set => _active = value;
        }
        public DateTime DataIns
        {
            get => _dataIns;
            set => _dataIns = value;
        }
        public string TransSerial
        {
            get => _transSerial;
            set => _transSerial = value;
        }
        public string TransDocument
        {
            get => _transDocument;
            set => _transDocument = value;
        }
        public long TransDocNumber
        {
            get => _transDocNumber;
            set => _transDocNumber = value;
        }
        public int UX_SD_Pay_Details_Error_Code_ID
        {
            get => _uxSdPayDetailsErrorCodeId;
            set => _uxSdPayDetailsErrorCodeId = value;
        }
        public string UX_SD_Pay_Details_Error_Code_ID_Description
        {
            get => _uxSdPayDetailsErrorCodeIdDescription;
            set => _uxSdPayDetailsErrorCodeIdDescription = value;
        }
        public string TransSerialDestination
        {
            get => _transSerialDestination;
            set => _transSerialDestination = value;
        }
        public string TransDocumentDestination
        {
            get => _transDocDestination;
            set => _transDocDestination = value;
        }
        public long TransDocNumberDestination
        {
            get => _transDocNumberDestination;
            set => _transDocNumberDestination = value;
        }

        public DateTime? DeferredPaymentDate
        {
            get => _deferredPaymentDate;
            set => _deferredPaymentDate = value;
        }

        public string CashDiscountTermID
        {
            get => _cashDiscountTermId;
            set => _cashDiscountTermId = value;
        }

        public int DaysPastDue
        {
            get => _daysPastDue;
            set => _daysPastDue = value;
        }

        public float DiscountPercent
        {
            get => _discountPercent;
            set => _discountPercent = value;
        }

        public float DiscountAmount
        {
            get => _discountAmount;
            set => _discountAmount = value;
        }

        public decimal DueAmountWithoutDiscount
        {
            get => _dueAmountWithoutDiscount;
            set => _dueAmountWithoutDiscount = value;
        }

        public decimal DueAmountWithDiscount
        {
            get => _dueAmountWithDiscount;
            set => _dueAmountWithDiscount = value;
        }
    }
}
