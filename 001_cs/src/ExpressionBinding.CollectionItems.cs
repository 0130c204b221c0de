abstract partial class ExpressionBinding
{
    internal void SetCollectionItems(object collection)
    {
        if (collection != null)
        {
            SetTarget(collection);
        }
    }
}
