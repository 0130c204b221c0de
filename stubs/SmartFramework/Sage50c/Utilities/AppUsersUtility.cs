// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.AppUsersUtility).
using System.Collections.Generic;
using System.Linq;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Utilities
{
    public class AppUsersUtility
    {
        private readonly ISmartApp _smartApp;

        public AppUsersUtility(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public List<AppUser> GetListOfAppUsers()
        {
            List<AppUser> users = _smartApp.DTO.Query<AppUser>("SELECT UserID AS AppUserID, MAX(Username) AS AppUserName FROM UX_SD_Pay_Headers WHERE UserID IS NOT NULL GROUP BY UserID");
            S50cSys22.User current = _smartApp.Engine.SystemSettings.User;
            if (!users.Any(u => u.AppUserID == current.UserID))
            {
                users.Add(new AppUser { AppUserID = current.UserID, AppUserName = current.Name });
            }
            return users.OrderBy(u => u.AppUserName).ToList();
        }

        public class AppUser
        {
            public int AppUserID { get; set; }

            public string AppUserName { get; set; }
        }
    }
}
