/*
 * Describes the standard edition by name, key and GUID, sets LicenseCrypto.KeySetName on first use
 * and reports no version. It keeps the inherited IsCompatibleWith.
 */
#nullable disable
using System;

internal class C1sProduct : ProductDescriptor
{
    static C1sProduct()
    {
        LicenseCrypto.KeySetName = "1F";
    }

    public override string ProductName
    {
        get { return "VelteNor"; }
    }

    public override string PublicKey
    {
        get { return "C1S"; }
    }

    public override Guid ProductGuid
    {
        get { return new Guid("26d69fd8-8a6f-409b-9594-7c2016d61e5b"); }
    }

    public override Version ProductVersion
    {
        get { return (Version) null; }
    }
}
