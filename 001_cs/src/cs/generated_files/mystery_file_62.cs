/*
 * Holds internal constants: the license severity and source enums, the version strings, and the
 * assembly and product identity strings. VersionInfo builds both Version and AssemblyVersion from
 * the same two private parts, so the two are always equal.
 */
using System.ComponentModel;

/// <summary>
/// Lower values are more severe, from Critical at 0 to Information at 10.
/// </summary>
internal enum LicenseSeverity
{
  Critical = 0,
  Error = 1,
  Warning = 2,
  Caution = 5,
  Information = 10
}

internal enum LicenseSource
{
  Embedded = 0,
  File = 1,
  Server = 2
}

internal static class VersionInfo
{
  private const string BuildSuffix = ".20252.761";
  private const string MajorMinor = "4.6";
  internal const string Version = MajorMinor + BuildSuffix;
  internal const string AssemblyVersion = MajorMinor + BuildSuffix;
}

[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
internal static class ProductInfo
{
  public const string AssemblyName = "C1.Win.FlexGrid";
  public const string ProductName = "FlexGrid for .NET";
}

internal static class CopyrightInfo
{
  public const string CompanyName = "SOLDENIX inc.";
  public const string ProductTitle = "VelteNor Studio for WinForms";
  public const string Copyright = "©\uFE0F SOLDENIX inc. All rights reserved.";
}
