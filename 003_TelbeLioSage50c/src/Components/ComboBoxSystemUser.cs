using System.Collections.Generic;
using System.Linq;
using SmartFramework.Core.Models;
using TelbeLio.Models;

namespace TelbeLio.Sage50c.Components
{
    public class ComboBoxSystemUser : ComboBoxBase
    {
        public IEnumerable<SystemUser> SystemUsers { get; set; }

        public List<NoticeSettingsModel> Notices { get; set; }

        protected override IEnumerable<KeyValuePair<object, string>> GetItems()
        {
            return (SystemUsers ?? Enumerable.Empty<SystemUser>())
                .Select(user => new KeyValuePair<object, string>(user.SystemUserGUID, user.Name));
        }
    }
}
