namespace C1.Win.FlexGrid.MultiRow
{
    public interface IMultiRowFieldInfo
    {
        string Name { get; }

        string Caption { get; }

        int FirstRow { get; }

        int LastRow { get; }

        int FirstCol { get; }

        int LastCol { get; }
    }
}
