/*
 * Pairs one Active flag with a list of notice profiles. The list is created empty on construction,
 * and this flag is stored apart from each profile's own Active value.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class NoticeSettingModel
    {
        private bool _active;

        private List<NoticeSettingsModel> _notices = new List<NoticeSettingsModel>();

        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        public List<NoticeSettingsModel> Notices
        {
            get
            {
                return _notices;
            }
            set
            {
                _notices = value;
            }
        }
}
}
