using System.ComponentModel;

namespace C1.Win.FlexGrid
{
    public class GroupDescription
    {
        public GroupDescription(string propertyName, ListSortDirection? sortDirection, bool group)
        {
            PropertyName = propertyName;
            SortDirection = sortDirection;
            Group = group;
        }

        public string PropertyName { get; }

        public ListSortDirection? SortDirection { get; set; }

        public bool Group { get; }
    }
}
