// Stands in for the Sage 50c licence record of the open company (S50cSys22.LicenseData)
namespace S50cSys22
{
    public class LicenseData
    {
        public LicenseCompany Company { get; set; } = new LicenseCompany();

        public class LicenseCompany
        {
            public string EmpID { get; set; }

            public string Name { get; set; }

            public string FiscalNumber { get; set; }
        }
    }
}
