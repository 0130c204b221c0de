using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    public partial class ColumnCollection
    {
        internal RightToLeft RightToLeft
        {
            get { return RightToLeftMode; }
            set { RightToLeftMode = value; }
        }

        internal void SetCount(int value, bool raiseChange)
        {
            ResizeColumns(value, raiseChange);
        }

        internal int GetFirstNavigable()
        {
            for (int i = Fixed; i < Count; i++)
            {
                if (this[i].IsVisible && this[i].AllowEditing)
                {
                    return i;
                }
            }
            return Fixed;
        }

        internal int GetLastNavigable()
        {
            for (int i = Count - 1; i >= Fixed; i--)
            {
                if (this[i].IsVisible)
                {
                    return i;
                }
            }
            return Count - 1;
        }
    }
}
