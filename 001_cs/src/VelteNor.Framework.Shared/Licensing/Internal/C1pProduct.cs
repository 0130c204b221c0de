/*
 * Describes the standard edition with a fixed name, key, GUID and version 2025.2, and sets
 * LicenseCrypto.KeySetName when the type is first used. It accepts activated licenses that are at
 * most two rank steps behind the current version.
 */
#nullable disable
using System;

internal class C1pProduct : ProductDescriptor
{
    private const int MaxVersionLag = 2;

    static C1pProduct()
    {
        LicenseCrypto.KeySetName = "1F";
    }

    public override string ProductName
    {
        get { return "VelteNor"; }
    }

    public override string PublicKey
    {
        get { return "C1P"; }
    }

    public override Guid ProductGuid
    {
        get { return new Guid("b8c6f289-cd2b-42cf-b097-fa28f24d7674"); }
    }

    public override Version ProductVersion
    {
        get { return new Version(2025, 2, 0, 0); }
    }

    public override bool IsCompatibleWith(LicenseEntry activatedLicense)
    {
        if (activatedLicense == null)
            return true;
        // With 2025.2 ranking 4052, a 2025.0 license ranks 4050 and passes. So does 2024.2, which
        // has the same rank. A 2024.0 license ranks 4048 and fails.
        int licensedRank = activatedLicense.Version.Major * 2 + activatedLicense.Version.Minor;
        int currentRank = this.ProductVersion.Major * 2 + this.ProductVersion.Minor;
        return licensedRank + MaxVersionLag >= currentRank;
    }
}
