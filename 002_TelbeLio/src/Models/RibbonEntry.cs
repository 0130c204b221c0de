/*
 * Describes a ribbon entry in a tree: children start as an empty list, and a parent is named by
 * ID.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class RibbonEntry
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string IconPath { get; set; }
        public string ParentID { get; set; }
        public List<RibbonEntry> ChildEntries { get; set; } = new List<RibbonEntry>();
    }
}
