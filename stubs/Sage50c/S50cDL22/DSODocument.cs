// Stands in for the Sage 50c document-type provider (S50cDL22.DSODocument)
using S50cSys22;

namespace S50cDL22
{
    public class DSODocument
    {
        public Document GetDocumentEx(string transDocument, ref string transSerial)
        {
            var row = Db.Row("SELECT * FROM Document WHERE TransDocument = @p0", transDocument);
            if (row == null)
            {
                return null;
            }
            return new Document
            {
                DocumentID = Db.Text(row, "TransDocument"),
                SignTaxReport = (int)Db.Number(row, "SignTaxReport")
            };
        }

        public DocumentTypeEnum GetDocumentType(string transDocument)
        {
            var row = Db.Row("SELECT TransDocType FROM Document WHERE TransDocument = @p0", transDocument);
            return row == null ? DocumentTypeEnum.dcTypeNone : (DocumentTypeEnum)(int)Db.Number(row, "TransDocType");
        }
    }
}
