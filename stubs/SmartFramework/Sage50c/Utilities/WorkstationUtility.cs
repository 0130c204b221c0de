// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.WorkstationUtility).
using System.Collections.Generic;
using System.Linq;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Utilities
{
    public class WorkstationUtility
    {
        private readonly ISmartApp _smartApp;

        public WorkstationUtility(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public List<Workstation> GetListOfWorkstations()
        {
            List<Workstation> workstations = _smartApp.DTO.Query<Workstation>("SELECT DISTINCT WorkstationID FROM UX_SD_Pay_Headers WHERE WorkstationID IS NOT NULL");
            short current = _smartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID;
            if (!workstations.Any(w => w.WorkstationID == current))
            {
                workstations.Add(new Workstation { WorkstationID = current });
            }
            return workstations.OrderBy(w => w.WorkstationID).ToList();
        }

        public class Workstation
        {
            public short WorkstationID { get; set; }
        }
    }
}
