// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.SystemUser).
namespace SmartFramework.Core.Models
{
    public class SystemUser
    {
        public string SystemUserGUID { get; set; }

        public int UserID { get; set; }

        public string Name { get; set; }

        public EmailConfiguration EmailConfiguration { get; set; }
    }
}
