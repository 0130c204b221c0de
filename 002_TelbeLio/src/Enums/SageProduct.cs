namespace TelbeLio.Enums
{
    public enum SageProduct
    {
        Sage50c
    }
}
