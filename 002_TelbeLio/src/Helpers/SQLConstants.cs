namespace TelbeLio.Helpers
{
    public static class SQLConstants
    {
        public const string USR_SD_Pay_Details_ProviderPaid_PendingProcess = "USR_SD_Pay_Details_ProviderPaid_PendingProcess";
        public const string SELECT_UX_SD_PAY_DETAILS_BY_ID = "WHERE ID = @ID";
        public const string SELECT_MBREFERENCES_BY_REFERENCE = "SELECT Reference FROM USR_TelbeLio_MBReferences WHERE Reference = {0}";
        public const string INSERT_MBREFERENCE = "INSERT INTO USR_TelbeLio_MBReferences (Reference, DataIns) VALUES ({0}, GETDATE())";
        public const string DELETE_MBREFERENCE = "DELETE FROM USR_TelbeLio_MBReferences WHERE Reference IN (";
        public const string DELETE_PROVIDERPAID_PENDINGPROCESS = "DELETE FROM " + USR_SD_Pay_Details_ProviderPaid_PendingProcess + " WHERE DetailID = {0}";
        public const string DELETE_PROVIDERPAID_PENDINGPROCESS_BY_IDS = "DELETE FROM " + USR_SD_Pay_Details_ProviderPaid_PendingProcess + " WHERE DetailID IN (";
        public const string DELETE_HEADERS_WITHOUT_DETAILS = "DELETE FROM UX_SD_Pay_Headers WHERE NOT EXISTS (SELECT * FROM UX_SD_Pay_Details WHERE UX_SD_Pay_Details.HeaderID = UX_SD_Pay_Headers.ID)";
        public const string COUNT_UX_SD_PAY_DETAILS_ACTIVE_IN_HEADER = "SELECT COUNT(*) FROM UX_SD_Pay_Details WHERE HeaderID = @HeaderID AND ID <> @DetailID AND Active = 1";
    }
}
