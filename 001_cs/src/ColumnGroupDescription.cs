using System.ComponentModel;
using C1.Win.FlexGrid;

internal class ColumnGroupDescription : C1.Win.FlexGrid.GroupDescription
{
    internal ColumnGroupDescription(string propertyName, ListSortDirection sortDirection)
        : base(propertyName, sortDirection, false)
    {
    }
}
