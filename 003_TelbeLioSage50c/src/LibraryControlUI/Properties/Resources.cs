namespace LibraryControlUI.Properties
{
    public static class Resources
    {
        public static string CRE => "JaldaZo";
    }
}
