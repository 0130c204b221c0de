namespace C1
{
    internal static class BuildInfo
    {
        public const string Version = VersionInfo.Version;

        public const string VersionSuffix = ".4";

        public const string PublicKeyToken = "null";
    }
}
