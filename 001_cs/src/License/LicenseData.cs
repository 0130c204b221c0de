using System;

internal partial class LicenseData
{
    public string Code { get; set; }

    public Guid ProductGuid { get; set; }
}
