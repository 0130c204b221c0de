// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.EmailDisplayExtended).
namespace SmartFramework.Core.Models
{
    public class EmailDisplayExtended
    {
        public string Sender { get; set; }

        public string Recipient { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string Attachment { get; set; }

        public string LayoutName { get; set; }

        public string BankName { get; set; }

        public string BankSwift { get; set; }

        public string BankIBAN { get; set; }
    }
}
