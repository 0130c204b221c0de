// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF.SQLMappingEfConstants, the roots of the queries that load the pay entities).
namespace SmartFramework.Sage50c.EF
{
    public static class SQLMappingEfConstants
    {
        public const string pRootSDDetails = "SELECT * FROM UX_SD_Pay_Details ";

        public const string pRootDetailHeaders = "SELECT * FROM UX_SD_Pay_Headers WHERE ID IN (SELECT HeaderID FROM UX_SD_Pay_Details ";
    }
}
