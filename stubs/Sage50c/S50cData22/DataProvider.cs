// Stands in for the Sage 50c data provider (S50cData22.DataProvider) that runs SQL on the company database
using ADODB;
using Microsoft.Data.Sqlite;

namespace S50cData22
{
    public interface _DataProvider
    {
        Recordset Execute(string sql, ref int recordsAffected, ref int options);

        Recordset Execute(string sql);
    }

    public class DataProvider : _DataProvider
    {
        public Recordset Execute(string sql, ref int recordsAffected, ref int options)
        {
            using (var cn = CompanyDatabase.Open())
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = CompanyDatabase.Translate(sql);
                using (var reader = cmd.ExecuteReader())
                {
                    var recordset = Recordset.Load(reader);
                    while (recordset.Fields.Count == 0 && reader.NextResult())
                    {
                        recordset = Recordset.Load(reader);
                    }
                    recordsAffected = reader.RecordsAffected;
                    return recordset;
                }
            }
        }

        public Recordset Execute(string sql)
        {
            int recordsAffected = 0;
            int options = -1;
            return Execute(sql, ref recordsAffected, ref options);
        }
    }
}
