/*
 * Describes a Japanese edition by name, key and GUID, sets LicenseCrypto.KeySetName on first use
 * and reports no version. It does not override IsCompatibleWith.
 */
#nullable disable
using System;

internal class C1sJapaneseProduct : ProductDescriptor
{
    static C1sJapaneseProduct()
    {
        LicenseCrypto.KeySetName = "1F";
    }

    public override string ProductName
    {
        get { return "VelteNor JA"; }
    }

    public override string PublicKey
    {
        get { return "C1SJ"; }
    }

    public override Guid ProductGuid
    {
        get { return new Guid("13eb1bac-2c68-48fb-9c1a-e13527a5c9bd"); }
    }

    public override Version ProductVersion
    {
        // A null version means this descriptor carries no version number.
        get { return (Version) null; }
    }
}
