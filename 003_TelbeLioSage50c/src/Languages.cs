namespace TelbeLio.Sage50c
{
    public static class Languages
    {
        public const string DateTimeFormat = "dd/MM/yyyy";
    }
}
