using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.FlexGrid
{
    public partial class Footers
    {
        internal List<Row> p_a
        {
            get { return FooterRows; }
        }

        internal List<Row> List
        {
            get { return FooterRows; }
        }

        internal List<Row> _rows
        {
            get { return FooterRows; }
        }

        internal bool p_b
        {
            get { return HasFixedFooters; }
        }

        internal int Height
        {
            get { return FixedFooterHeight; }
        }

        internal Rectangle m_a()
        {
            return GetFooterBounds();
        }

        internal Column m_b(AggregateDefinition aggregate)
        {
            return ResolveColumn(aggregate);
        }
    }
}
