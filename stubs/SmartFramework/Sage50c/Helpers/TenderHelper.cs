// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Helpers.TenderHelper).
using System.Collections.Generic;
using System.Linq;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Helpers
{
    public class TenderHelper
    {
        private readonly ISmartApp _smartApp;

        public TenderHelper(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public List<ComboboxItem> GetListOfTenders(string filter, short tenderType, List<string> tenderIDs, bool addEmpty)
        {
            List<ComboboxItem> items = _smartApp.DTO.Query<TenderName>("SELECT TenderID, Description FROM Tender" + (tenderType >= 0 ? " WHERE TenderType = @tenderType" : string.Empty) + " ORDER BY TenderID", new { tenderType })
                .Where(t => tenderIDs == null || tenderIDs.Contains(t.TenderID.ToString()))
                .Where(t => string.IsNullOrEmpty(filter) || (t.Description ?? string.Empty).IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(t => new ComboboxItem { Value = t.TenderID, Text = t.Description })
                .ToList();
            if (addEmpty)
            {
                items.Insert(0, new ComboboxItem { Value = null, Text = string.Empty });
            }
            return items;
        }
    }
}
