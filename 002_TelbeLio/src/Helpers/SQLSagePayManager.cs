namespace TelbeLio.Helpers
{
    public static class SQLSagePayManager
    {
        public const string GeneralSQLPayOptions = "UX_SD_Pay_Options";
        public const string AcceptNolbitemizablePayDiscount = "DocumentsQuery";
        public const string sLitemizableCustomerIDs = "{LitemizableCustomerIDs}";
        public const string sLitemizableTransSerialIDs = "{LitemizableTransSerialIDs}";
        public const string sProvider = "{Provider}";
        public const string sWhereClause = "{WhereClause}";
        public const string sWhereClauseExtra = "{WhereClauseExtra}";
        public const string sOrderPartiallyRefund = ", f.DueDate";
    }
}
