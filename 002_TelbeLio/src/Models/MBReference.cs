/*
 * Holds one payment reference as plain data: an identifier, entity and reference text, and a
 * numeric amount. No value is validated or formatted here.
 */
namespace TelbeLio.Models
{
    public class MBReference
    {
        private string _id;
        private string _entity;
        private string _reference;
        /// <summary>
        /// Amount is a double, so cent values such as 0.10 are held in binary floating point and
        /// may not be exact; any rounding is left to the code that reads or writes it.
        /// </summary>
        private double _amount;

        public MBReference()
        {
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Entity
        {
            get
            {
                return _entity;
            }
            set
            {
                _entity = value;
            }
        }

        public string Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                _reference = value;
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
    }
}
