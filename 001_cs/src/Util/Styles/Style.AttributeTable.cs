using System.Collections;

namespace C1.Win.FlexGrid.Util.Styles
{
    public partial class Style
    {
        internal Hashtable p_b
        {
            get { return GetAttributeHashTable(); }
        }
    }
}
