/*
 * Holds lists of source document IDs and series against one destination document, series and
 * optional tender.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class GeneralSettingsDocumentsModel
    {
        public bool CanDelete = true;

        public string TransDocumentIDestination;
        public string SerieDestination;
        public int? TenderDestination;
        /// <summary>
        /// Both lists start empty, not null.
        /// </summary>
        public List<string> TransDocumentIDSource = new List<string>();
        public List<string> TransSerialSource = new List<string>();
    }
}
