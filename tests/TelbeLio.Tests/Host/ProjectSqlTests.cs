using System;
using System.Collections.Generic;
using System.IO;
using S50cData22;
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
            var provider = new DataProvider();

            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            new TelbeLio.Helpers.SQL(smartApp).CreateTables();
            Assert.Equal(3, provider.Execute("SELECT * FROM UX_SD_Pay_Headers_Type").RecordCount);
            Assert.Equal(1, provider.Execute("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UX_SD_Pay_AuthorizationHistory' AND COLUMN_NAME = 'XML1'").RecordCount);
            Assert.Equal(0, new TelbeLio.Helpers.SQL(smartApp).GetCustomerBankInformation(1).RecordCount);

            var mb = new MBHelper(smartApp);
            Assert.True(mb.SaveMbReference(123456789));
            Assert.True(mb.CheckRefMbExists(123456789));
            Assert.True(mb.DeleteMbRefences(new List<int> { 123456789 }));
            Assert.False(mb.CheckRefMbExists(123456789));
            mb.DeleteHeaderWithoutDetails();

            var dto = smartApp.DTO;
            Assert.Empty(dto.Query<object>(global::SmartFramework.Sage50c.EF.SQLMappingEfConstants.pRootSDDetails + SQLConstants.SELECT_UX_SD_PAY_DETAILS_BY_ID, new { ID = 1 }));
            Assert.Equal(0, dto.ExecuteScalar<int>(SQLConstants.COUNT_UX_SD_PAY_DETAILS_ACTIVE_IN_HEADER, new { HeaderID = 1, DetailID = 2 }));
            Assert.Equal(0, dto.ExecuteCommandCommandWithAffectedRows(string.Format(SQLConstants.DELETE_PROVIDERPAID_PENDINGPROCESS, 1)));
            Assert.Equal(0, dto.ExecuteCommandCommandWithAffectedRows(SQLConstants.DELETE_PROVIDERPAID_PENDINGPROCESS_BY_IDS + "1,2)"));
        }
    }
}
