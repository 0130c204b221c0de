using System.Collections.Generic;

namespace C1.Win.FlexGrid.MultiRow
{
    public interface IFlexGridMultiRow
    {
        IEnumerable<IMultiRowFieldInfo> Headers { get; set; }

        IEnumerable<IMultiRowFieldInfo> DataFields { get; set; }
    }
}
