using System.Reflection;
using Xunit;

namespace TelbeLio.Tests.Grid
{
    [Collection("Grid")]
    public class LicenseTests
    {
        [Fact]
        public void NoLicencePresent_CheckReportsNone_AndNagShowsOncePerProcess()
        {
            var notifier = typeof(ProductLicenseProvider).GetField("notifier", BindingFlags.NonPublic | BindingFlags.Static);
            bool nagged = notifier.GetValue(null) != null;
            int shown = LicenseNag.Shown;

            Assert.False(LicenseNag.Dismissing(() => WinFormsLicenseProvider.HasLicense(typeof(LicenseTests))));
            Assert.False(LicenseNag.Dismissing(() => WinFormsLicenseProvider.HasLicense(typeof(LicenseTests))));

            Assert.NotNull(notifier.GetValue(null));
            Assert.Equal(nagged ? shown : shown + 1, LicenseNag.Shown);
        }
    }
}
