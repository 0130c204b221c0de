/*
 * Carries a result record as plain mutable data: a success flag, a message, an optional document
 * creation date, a part id, and two nested objects that each pair a numeric id with a text
 * description, one for an error code and one for its type. No logic runs in these types; they only
 * hold values, and any of the reference-typed members can be null.
 */
using Newtonsoft.Json;
using System;

namespace TelbeLio.Models
{
    /// <summary>
    /// Pairs an integer error-code-type id with its description; a new instance holds 0 and null
    /// until the setters run.
    /// </summary>
    public class DDDetailResponseErrorCodeType
    {
        private int _ErrorCodeTypeId;
        private string _ErrorCodeTypeDescription;

        public DDDetailResponseErrorCodeType()
        {
        }

        public int ErrorCodeTypeId
        {
            get
            {
                return this._ErrorCodeTypeId;
            }
            set
            {
                this._ErrorCodeTypeId = value;
            }
        }
        public string ErrorCodeTypeDescription
        {
            get
            {
                return this._ErrorCodeTypeDescription;
            }
            set
            {
                this._ErrorCodeTypeDescription = value;
            }
        }
    }

    /// <summary>
    /// Same shape as the type class but for the error code itself; id starts at 0 and description
    /// at null.
    /// </summary>
    public class DDDetailResponseErrorCode
    {
        private int _ErrorCodeId;
        private string _ErrorCodeDescription;

        public DDDetailResponseErrorCode()
        {
        }

        public int ErrorCodeId
        {
            get
            {
                return this._ErrorCodeId;
            }
            set
            {
                this._ErrorCodeId = value;
            }
        }
        public string ErrorCodeDescription
        {
            get
            {
                return this._ErrorCodeDescription;
            }
            set
            {
                this._ErrorCodeDescription = value;
            }
        }
    }

    public class DDDetailResponse
    {
        /// <summary>
        /// Starts at -1 rather than the default 0, so a fresh instance reports -1 until PartID is
        /// assigned.
        /// </summary>
        private long _PartID = -1;
        private bool _Success;
        private string _Message;
        /// <summary>
        /// Nullable, so an instance without a creation date holds null instead of
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _DocumentCreateDate;
        /// <summary>
        /// Neither nested object is created here, so ErrorCode and ErrorCodeType stay null until
        /// assigned; readers must check before reading their members.
        /// </summary>
        private DDDetailResponseErrorCode _ErrorCode;
        private DDDetailResponseErrorCodeType _ErrorCodeType;

        public DDDetailResponse()
        {
        }

        public long PartID
        {
            get
            {
                return this._PartID;
            }
            set
            {
                this._PartID = value;
            }
        }

        public bool Success
        {
            get
            {
                return this._Success;
            }
            set
            {
                this._Success = value;
            }
        }

        public string Message
        {
            get
            {
                return this._Message;
            }
            set
            {
                this._Message = value;
            }
        }

        public DateTime? DocumentCreateDate
        {
            get
            {
                return this._DocumentCreateDate;
            }
            set
            {
                this._DocumentCreateDate = value;
            }
        }

        public DDDetailResponseErrorCode ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        public DDDetailResponseErrorCodeType ErrorCodeType
        {
            get { return _ErrorCodeType; }
            set { _ErrorCodeType = value; }
        }
    }
}
