using System;
using System.IO;
using SmartFramework.Sage50c;
using TelbeLio.Helpers;
using Xunit;

namespace TelbeLio.Tests.Host
{
    [Collection("CompanyDatabase")]
    public class ProjectSqlTests
    {
        [Fact]
        public void ProjectStatementsRunOnAnEmptyCompanyDatabase()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-host-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();

            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());

            var dto = smartApp.DTO;
            Assert.Equal(1, dto.ExecuteCommandCommandWithAffectedRows(string.Format(SQLConstants.INSERT_MBREFERENCE, "123456789")));
            Assert.Equal("123456789", Convert.ToString(dto.ExecuteScalar(string.Format(SQLConstants.SELECT_MBREFERENCES_BY_REFERENCE, "123456789"))));
            Assert.Equal(1, dto.ExecuteCommandCommandWithAffectedRows(SQLConstants.DELETE_MBREFERENCE + "123456789)"));
            Assert.Empty(dto.Query<object>(SQLConstants.SELECT_UX_SD_PAY_DETAILS_BY_ID, new { ID = 1 }));
            Assert.Equal(0, dto.ExecuteScalar<int>(SQLConstants.COUNT_UX_SD_PAY_DETAILS_ACTIVE_IN_HEADER, new { HeaderID = 1, DetailID = 2 }));
            Assert.Equal(0, dto.Execute(SQLConstants.DELETE_HEADERS_WITHOUT_DETAILS));
            Assert.Equal(0, dto.ExecuteCommandCommandWithAffectedRows(string.Format(SQLConstants.DELETE_PROVIDERPAID_PENDINGPROCESS, 1)));
            Assert.Equal(0, dto.ExecuteCommandCommandWithAffectedRows(SQLConstants.DELETE_PROVIDERPAID_PENDINGPROCESS_BY_IDS + "1,2)"));
        }
    }
}
