/*
 * Stores an identifier, a label and a name for a license file, with no logic beyond property
 * storage.
 */
#nullable disable
using System;

internal partial class LicenseData
{
    private Guid id;
    private string label;

    public Guid Id
    {
        get { return this.id; }
        set { this.id = value; }
    }

    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }

    public string Name { get; set; }
}
