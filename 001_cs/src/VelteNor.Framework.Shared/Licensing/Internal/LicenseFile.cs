/*
 * Groups everything belonging to one named license file: its path under
 * LicenseStorage.ProductsFolder, its data, its usage table and its license entries. The
 * constructor creates all of these empty. NameUpper keeps an invariant upper-case copy of the name
 * for comparisons.
 */
#nullable disable
using System.Collections.Generic;
using System.IO;

internal sealed class LicenseFile
{
    private string filePath;
    private string nameUpper;

    public LicenseFile(string name)
    {
        this.nameUpper = name.ToUpperInvariant();
        this.filePath = Path.Combine(LicenseStorage.ProductsFolder, name);
        this.Data = new LicenseData();
        this.Usage = new UsageTable();
        this.Entries = new List<LicenseEntry>();
    }

    public string NameUpper
    {
        get { return this.nameUpper; }
    }

    public string FilePath
    {
        get { return this.filePath; }
    }

    public LicenseData Data { get; private set; }

    public UsageTable Usage { get; private set; }

    public List<LicenseEntry> Entries { get; private set; }

    /// <summary>
    /// Returns an empty string rather than null when Data or its Name is unset.
    /// </summary>
    public string Name
    {
        get
        {
            if (this.Data == null)
                return string.Empty;
            return this.Data.Name ?? string.Empty;
        }
    }
}
