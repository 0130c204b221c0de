namespace TelbeLio.Sage50c.Helpers
{
    public static class SQLs
    {
        public const string GetPaymentReceiptsDetailByHeaderId = "SELECT d.ID AS Id, CAST(d.PartyID AS bigint) AS AccountId, c.OrganizationName, d.TransDocument AS DOC_Type, d.TransSerial AS DOC_SubType, d.TransDocNumber AS DOC_REF, d.TransDocumentDestination AS DocType, d.TransSerialDestination AS THB_DocEntry, d.TransDocNumberDestination AS THB_FormNo "
            + "FROM UX_SD_Pay_Details d LEFT JOIN Customer c ON c.CustomerID = d.PartyID WHERE d.Active = 0 AND d.HeaderID IN @HeaderIDs";
    }
}
