// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.UserController).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class UserController
    {
        public EmailConfiguration GetUserEmailConfiguration(IEnumerable<SystemUser> systemUsers, string systemUserGUID)
        {
            return systemUsers?.FirstOrDefault(u => string.Equals(u.SystemUserGUID, systemUserGUID, StringComparison.OrdinalIgnoreCase))?.EmailConfiguration;
        }

        public List<SystemUser> GetSystemUsers(ISmartApp smartApp)
        {
            S50cSys22.User current = smartApp.Engine.SystemSettings.User;
            Dictionary<string, string> configurations = smartApp.DTO.Query<UserEmailRow>("SELECT SystemUserGUID, Configuration FROM smTbUserEmailConfiguration")
                .ToDictionary(r => r.SystemUserGUID, r => r.Configuration, StringComparer.OrdinalIgnoreCase);
            List<SystemUser> users = configurations.Keys.Select(guid => new SystemUser { SystemUserGUID = guid }).ToList();
            SystemUser self = users.FirstOrDefault(u => string.Equals(u.SystemUserGUID, current.SystemUserGUID, StringComparison.OrdinalIgnoreCase));
            if (self == null)
            {
                self = new SystemUser { SystemUserGUID = current.SystemUserGUID };
                users.Insert(0, self);
            }
            self.UserID = current.UserID;
            self.Name = current.Name;
            foreach (SystemUser user in users)
            {
                user.EmailConfiguration = configurations.TryGetValue(user.SystemUserGUID, out string json) && !string.IsNullOrEmpty(json) ? JsonConvert.DeserializeObject<EmailConfiguration>(json) : null;
            }
            return users;
        }

        private class UserEmailRow
        {
            public string SystemUserGUID { get; set; }

            public string Configuration { get; set; }
        }
    }
}
