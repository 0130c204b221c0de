// Stands in for the Sage 50c workstation of the session (S50cSys22.WorkstationInfo) and its document definitions
using S50cDL22;

namespace S50cSys22
{
    public class WorkstationInfo
    {
        public short WorkstationID { get; set; } = 1;

        public DocumentCollection Document { get; } = new DocumentCollection();

        public class DocumentCollection
        {
            public Document this[string documentID]
            {
                get
                {
                    var serie = string.Empty;
                    return new DSODocument().GetDocumentEx(documentID, ref serie);
                }
            }
        }
    }
}
