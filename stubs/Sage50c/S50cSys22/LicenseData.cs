// Stands in for the Sage 50c licence record of the open company (S50cSys22.LicenseData)
using System;
using S50cData22;

namespace S50cSys22
{
    public class LicenseData
    {
        private const string CompanyRecord = @"
CREATE TABLE IF NOT EXISTS Company (CompanyID INTEGER PRIMARY KEY, Name NVARCHAR(100), FederalTaxID NVARCHAR(20));
INSERT OR IGNORE INTO Company (CompanyID, Name, FederalTaxID) VALUES (1, 'Empresa Demonstração', '999999990');
SELECT CompanyID, Name, FederalTaxID FROM Company ORDER BY CompanyID LIMIT 1;";

        public LicenseCompany Company { get; set; } = new LicenseCompany();

        public static LicenseData Read()
        {
            using (var cn = CompanyDatabase.Open())
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = CompanyRecord;
                using (var reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    return new LicenseData { Company = { EmpID = Convert.ToString(reader.GetInt64(0)), Name = reader.GetString(1), FiscalNumber = reader.GetString(2) } };
                }
            }
        }

        public class LicenseCompany
        {
            public string EmpID { get; set; }

            public string Name { get; set; }

            public string FiscalNumber { get; set; }
        }
    }
}
