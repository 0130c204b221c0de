// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Models.LicenseDataBL).
using System;
using SmartFramework.Sage50c.Engine;

namespace SmartFramework.Sage50c.Models
{
    public class LicenseDataBL
    {
        private readonly SageEngine _engine;

        public LicenseDataBL(SageEngine engine)
        {
            _engine = engine;
        }

        public LicenseDataGroupMember GetLicenseDataGroupMember(object empID, DateTime date)
        {
            string name = _engine.SystemSettings.Company?.Name;
            return string.IsNullOrEmpty(name) ? null : new LicenseDataGroupMember { EmpID = Convert.ToString(empID), CompanyName = name, Date = date };
        }

        public class LicenseDataGroupMember
        {
            public string EmpID { get; set; }

            public string CompanyName { get; set; }

            public DateTime Date { get; set; }
        }
    }
}
