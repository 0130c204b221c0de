namespace C1.Win.FlexGrid
{
    public partial class RowCollection
    {
        internal int m_d(int position)
        {
            return GetRowAtPosition(position);
        }

        internal int GetLastVisible()
        {
            return GetLastNavigable();
        }

        internal int GetFirstNavigable()
        {
            for (int i = Fixed; i < Count; i++)
            {
                if (this[i].IsVisible)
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
