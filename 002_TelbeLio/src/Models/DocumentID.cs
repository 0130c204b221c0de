/*
 * Carries one document's identity (Doc, Serie, Number), a paid flag and a message, plus three
 * string properties naming a destination serial, document and number.
 */
namespace TelbeLio.Models
{
    public class DocumentID
    {
        private string _TransSerialDestination;
        private string _TransDocumentDestination;
        /// <summary>
        /// Holds the destination number as a string, unlike the int Number field.
        /// </summary>
        private string _TransDocNumberDestination;
        public string Doc;
        public string Serie;
        public int Number;

        public bool Paid;
        public string Message;

        public DocumentID()
        {
        }

        public string TransSerialDestination
        {
            get => _TransSerialDestination;
            set => _TransSerialDestination = value;
        }

        public string TransDocumentDestination
        {
            get => _TransDocumentDestination;
            set => _TransDocumentDestination = value;
        }

        public string TransDocNumberDestination
        {
            get => _TransDocNumberDestination;
            set => _TransDocNumberDestination = value;
        }
    }
}
