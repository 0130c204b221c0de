namespace TelbeLio.Helpers
{
    public static class Strings
    {
        public const string AcercentComma = ", ";
        public const string AcercentSpace = " ";
        public const string AcercentMinus = "-";
        public const string AcercentColonSpace = ": ";
        public const string ItemReference = "{0} {1}/{2}";
        public const string ValueFound = "Encontrado";
    }
}
