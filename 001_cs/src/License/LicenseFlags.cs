using System;

internal partial class LicenseFlags
{
    public bool IsActivated
    {
        get { return IsEnabled; }
    }

    public bool IsValid
    {
        get { return IsEnabled && (ExpiresAt == null || ExpiresAt.Value > DateTimeOffset.UtcNow); }
    }

    public bool IsShared
    {
        get { return IsEnabled && AllowTransfer; }
    }
}
