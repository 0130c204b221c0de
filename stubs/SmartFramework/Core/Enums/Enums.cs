// Stands in for the maker's SmartFramework (SmartFramework.Core.Enums.Enums).
namespace SmartFramework.Core.Enums
{
    public static class Enums
    {
        public enum EmailMethod
        {
            None = 0,
            Smtp = 1,
            Outlook = 2
        }

        public enum RepoItemsDataType
        {
            Layout = 1,
            DebitAuthorization = 2
        }
    }
}
