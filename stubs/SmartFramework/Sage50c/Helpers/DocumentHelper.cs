// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Helpers.DocumentHelper).
using System.Collections.Generic;
using System.Linq;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Helpers
{
    public class DocumentHelper
    {
        private readonly ISmartApp _smartApp;

        public DocumentHelper(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public List<ComboboxItem> GetListOfDocumentsSeries(List<string> series)
        {
            return _smartApp.DTO.Query<SerieRow>("SELECT Series AS Serie, Description FROM DocumentSeries ORDER BY Series")
                .Where(s => series == null || series.Contains(s.Serie))
                .Select(s => new ComboboxItem { Value = s.Serie, Text = string.IsNullOrEmpty(s.Description) ? s.Serie : s.Serie + " - " + s.Description })
                .ToList();
        }

        private class SerieRow
        {
            public string Serie { get; set; }

            public string Description { get; set; }
        }
    }
}
