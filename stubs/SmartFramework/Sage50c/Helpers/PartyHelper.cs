// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Helpers.PartyHelper).
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Helpers
{
    public class PartyHelper
    {
        private readonly ISmartApp _smartApp;

        public PartyHelper(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public string GetPartyName(double partyID)
        {
            return _smartApp.DTO.QueryFirstOrDefault<string>("SELECT OrganizationName FROM Party WHERE PartyID = @partyID", new { partyID });
        }
    }
}
