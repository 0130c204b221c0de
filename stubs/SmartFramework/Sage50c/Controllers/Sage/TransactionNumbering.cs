// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage: numbering of new host documents).
using System.Data;
using Dapper;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    internal static class TransactionNumbering
    {
        public static double Next(IDbConnection cn, IDbTransaction tran, string table, string transSerial, string transDocument)
        {
            return cn.ExecuteScalar<double>("SELECT IFNULL(MAX(TransDocNumber), 0) + 1 FROM " + table + " WHERE TransSerial = @transSerial AND TransDocument = @transDocument", new { transSerial, transDocument }, tran);
        }
    }
}
