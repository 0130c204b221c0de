/*
 * Holds one detail row under a DefaultGridObj header as a mutable record of independent fields:
 * document identity, amounts due, processing flags, transaction identifiers, outcome with error
 * code and type, and cash-discount terms. Every property only reads or writes its backing field,
 * so no value is checked, converted or computed here.
 */
using System;

namespace TelbeLio.Models.Grid
{
    public class DefaultGridObjDetail
    {
        private int _id;
        private string _doc;
        private string _state;
        /// <summary>
        /// This amount and _dueAmountWithDiscount are decimal while _discountPercent and
        /// _discountAmount are double, so arithmetic combining them needs an explicit cast, for
        /// example (decimal)DiscountAmount.
        /// </summary>
        private decimal _dueAmount;
        private bool _process;
        private bool _simulatePayment;
        private string _providerType;
        private string _reference;
        private string _transSerial;
        private string _transDoc;
        /// <summary>
        /// Nullable, so a detail with no transaction document number reads null instead of 0.
        /// </summary>
        private long? _transDocNbr;
        /// <summary>
        /// Defaults to false, as do Process, SimulatePayment, TransactionConverted and IsRefund, so
        /// a freshly created detail reports all of these as false until a caller sets them.
        /// </summary>
        private bool _success;
        private DDDetailResponseErrorCode _errCode;
        private DDDetailResponseErrorCodeType _errCodeType;
        private string _cashDiscountTermId;
        private int _discountDaysPastdue;
        private double _discountPercent;
        private double _discountAmount;
        /// <summary>
        /// Stored independently: setting DiscountPercent or DiscountAmount leaves this value
        /// unchanged, so whoever sets the discount fields must also set this one to keep them in
        /// step.
        /// </summary>
        private decimal _dueAmountWithDiscount;
        private bool _transactionConverted;
        private int _transStatus;
        private bool _isRefund;
        /// <summary>
        /// Nullable, unlike the header's DueDate, so an unknown date stays null rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _documentDate; // Fecha del documento

        public int ID
        {
            get => _id;
            set => _id = value;
        }

        public string Document
        {
            get => _doc;
            set => _doc = value;
        }

        public string State
        {
            get => _state;
            set => _state = value;
        }

        public decimal DetailDueAmount
        {
            get => _dueAmount;
            set => _dueAmount = value;
        }

        public bool Process
        {
            get => _process;
            set => _process = value;
        }

        public bool SimulatePayment
        {
            get => _simulatePayment;
            set => _simulatePayment = value;
        }

        public string ProviderType
        {
            get => _providerType;
            set => _providerType = value;
        }

        public string Reference
        {
            get => _reference;
            set => _reference = value;
        }

        public string TransSerial
        {
            get => _transSerial;
            set => _transSerial = value;
        }

        public string TransDocument
        {
            get => _transDoc;
            set => _transDoc = value;
        }

        public long? TransDocNumber
        {
            get => _transDocNbr;
            set => _transDocNbr = value;
        }

        public bool Success
        {
            get => _success;
            set => _success = value;
        }

        public DDDetailResponseErrorCode ErrorCode
        {
            get => _errCode;
            set => _errCode = value;
        }

        public DDDetailResponseErrorCodeType ErrorCodeType
        {
            get => _errCodeType;
            set => _errCodeType = value;
        }

        public string CashDiscountTermID
        {
            get => _cashDiscountTermId;
            set => _cashDiscountTermId = value;
        }

        public int DiscountDaysPastDue
        {
            get => _discountDaysPastdue;
            set => _discountDaysPastdue = value;
        }

        public double DiscountPercent
        {
            get => _discountPercent;
            set => _discountPercent = value;
        }

        public double DiscountAmount
        {
            get => _discountAmount;
            set => _discountAmount = value;
        }

        public decimal DetailDueAmountWithDiscount
        {
            get => _dueAmountWithDiscount;
            set => _dueAmountWithDiscount = value;
        }

        public bool TransactionConverted
        {
            get => _transactionConverted;
            set => _transactionConverted = value;
        }

        public int TransStatus
        {
            get => _transStatus;
            set => _transStatus = value;
        }

        public bool IsRefund
        {
            get => _isRefund;
            set => _isRefund = value;
        }

        public DateTime? DocumentDate
        {
            get => _documentDate;
            set => _documentDate = value;
        }

    }
}
