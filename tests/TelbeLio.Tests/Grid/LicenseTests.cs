using Xunit;

namespace TelbeLio.Tests.Grid
{
    [Collection("Grid")]
    public class LicenseTests
    {
        [Fact]
        public void NoLicencePresent_CheckReportsNone_AndNagShowsOncePerProcess()
        {
            Assert.False(LicenseNag.Dismissing(() => WinFormsLicenseProvider.HasLicense(typeof(LicenseTests))));
            Assert.False(LicenseNag.Dismissing(() => WinFormsLicenseProvider.HasLicense(typeof(LicenseTests))));
            Assert.Equal(1, LicenseNag.Shown);
        }
    }
}
