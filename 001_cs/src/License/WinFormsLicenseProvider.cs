using System;
using System.ComponentModel;

internal class WinFormsLicenseProvider : ProductLicenseProvider
{
    private static readonly ProductDescriptor[] _products = { new C1pProduct(), new C1sProduct() };

    public override ProductDescriptor[] Products
    {
        get { return _products; }
    }

    public static bool HasLicense(Type type)
    {
        var license = new WinFormsLicenseProvider().GetLicense(LicenseManager.CurrentContext, type, null, false) as ProviderLicense;
        return license != null && license.IsValid;
    }

    public static void ShowAboutBoxFor(Type type)
    {
        var license = (ProviderLicense)new WinFormsLicenseProvider().GetLicense(LicenseManager.CurrentContext, type, null, false);
        using (var dialog = new LicenseDialog(LicenseSource.Embedded, license))
        {
            dialog.ShowDialog();
        }
    }

    protected override void OnLicenseGranted(string key, ProviderLicense license)
    {
        if (license.IsValid && license.Status == LicenseSeverity.Information)
        {
            return;
        }
        using (var dialog = new LicenseDialog(LicenseSource.Embedded, license, () => ShowAboutBoxFor(typeof(WinFormsLicenseProvider))))
        {
            dialog.ShowDialog();
        }
    }
}
