using S50cSys22;

namespace TelbeLio.Models
{
    /// <remarks/>
    public class SuccessPost
    {
        /// <remarks/>
        public DocumentTypeEnum TransDocType { get; set; }

        /// <remarks/>
        public string TransDocument { get; set; }

        /// <remarks/>
        public string TransSerial { get; set; }

        /// <remarks/>
        public double TransDocNumber { get; set; }
    }
}
