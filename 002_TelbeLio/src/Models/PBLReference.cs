/*
 * Carries the result of a payment-link request: an order id, a PIN code, two candidate URLs and
 * the amount. The read-only PaymentUrl picks which of the two URLs to use.
 */
namespace TelbeLio.Models
{
    public class PBLReference
    {
        private string _orderId;

        private string _pinCode;

        private string _redirectUrl;

        private string _pinpayUrl;

        /// <summary>
        /// Like MBReference, the amount is a double, so cent values may not be exact.
        /// </summary>
        private double _amount;

        public PBLReference()
        {
        }

        public string OrderId
        {
            get
            {
                return _orderId;
            }
            set
            {
                _orderId = value;
            }
        }

        public string PinCode
        {
            get
            {
                return _pinCode;
            }
            set
            {
                _pinCode = value;
            }
        }

        public string RedirectUrl
        {
            get
            {
                return _redirectUrl;
            }
            set
            {
                _redirectUrl = value;
            }
        }

        public string PinpayUrl
        {
            get
            {
                return _pinpayUrl;
            }
            set
            {
                _pinpayUrl = value;
            }
        }

        public double Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
            }
        }

        /// <summary>
        /// Prefers PinpayUrl and falls back to RedirectUrl only when PinpayUrl is null or empty. A
        /// whitespace-only PinpayUrl still wins. For example, PinpayUrl "" with RedirectUrl "r"
        /// gives "r", and if both are null the result is null.
        /// </summary>
        public string PaymentUrl
        {
            get
            {
                if (string.IsNullOrEmpty(PinpayUrl))
                {
                    return RedirectUrl;
                }

                return PinpayUrl;
            }
        }
    }
}
