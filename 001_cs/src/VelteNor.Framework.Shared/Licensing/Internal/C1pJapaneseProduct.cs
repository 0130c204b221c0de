/*
 * Describes a Japanese edition for the licensing code with a fixed name, key, GUID and version
 * 2025.2. When the type is first used it assigns LicenseCrypto.KeySetName. It accepts activated
 * licenses that are at most two rank steps behind the current version.
 */
#nullable disable
using System;

internal class C1pJapaneseProduct : ProductDescriptor
{
    private const int MaxVersionLag = 2;

    static C1pJapaneseProduct()
    {
        LicenseCrypto.KeySetName = "1F";
    }

    public override string ProductName
    {
        get { return "VelteNor JA"; }
    }

    public override string PublicKey
    {
        get { return "C1PJ"; }
    }

    public override Guid ProductGuid
    {
        get { return new Guid("606e52c8-cdcc-4bf3-ae9d-e1f064cc862d"); }
    }

    public override Version ProductVersion
    {
        get { return new Version(2025, 2, 0, 0); }
    }

    public override bool IsCompatibleWith(LicenseEntry activatedLicense)
    {
        if (activatedLicense == null)
            return true;
        // Rank is Major*2+Minor, so 2025.2 ranks 4052. A 2024.2 license ranks 4050 and passes,
        // since 4050+2 >= 4052. A 2024.1 license ranks 4049 and fails. A null license always
        // passes.
        int licensedRank = activatedLicense.Version.Major * 2 + activatedLicense.Version.Minor;
        int currentRank = this.ProductVersion.Major * 2 + this.ProductVersion.Minor;
        return licensedRank + MaxVersionLag >= currentRank;
    }
}
