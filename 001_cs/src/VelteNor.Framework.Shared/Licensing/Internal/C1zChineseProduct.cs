/*
 * Describes the Chinese edition with a fixed name, key, GUID and version 2025.2. On first use it
 * selects key set UU, unlike the 1F used by the other descriptors. It accepts licenses that are at
 * most two rank steps behind the current version.
 */
#nullable disable
using System;

internal class C1zChineseProduct : ProductDescriptor
{
    private const int MaxVersionLag = 2;

    static C1zChineseProduct()
    {
        LicenseCrypto.KeySetName = "UU";
    }

    public override string ProductName
    {
        get { return "VelteNor 中文版"; }
    }

    public override string PublicKey
    {
        get { return "C1Z"; }
    }

    public override Guid ProductGuid
    {
        get { return new Guid("3136e2db-8ec4-40a1-8fcf-ebdd0070a355"); }
    }

    public override Version ProductVersion
    {
        get { return new Version(2025, 2, 0, 0); }
    }

    public override bool IsCompatibleWith(LicenseEntry activatedLicense)
    {
        if (activatedLicense == null)
            return true;
        int licensedRank = activatedLicense.Version.Major * 2 + activatedLicense.Version.Minor;
        int currentRank = this.ProductVersion.Major * 2 + this.ProductVersion.Minor;
        // Rank is Major*2+Minor: 2025.2 gives 4052. A 2024.2 license (4050) passes, while a 2024.1
        // license (4049) fails. A null license always passes.
        return licensedRank + MaxVersionLag >= currentRank;
    }
}
