using System;
using System.IO;
using SmartFramework.Sage50c;
using Xunit;

namespace TelbeLio.Tests.Core
{
    [Collection("CompanyDatabase")]
    public class SchemaTests
    {
        [Fact]
        public void CreateTablesBuildsTheProjectTablesOnAnEmptyCompanyDatabaseAndRunsAgain()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
            var smartApp = new SmartApp();
            var sql = new Utilities.SQL(smartApp);

            Assert.True(sql.CreateTables());
            Assert.True(sql.CreateTables());

            Assert.Equal(1, smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM UX_SD_Pay_Details_Error_Code c JOIN UX_SD_Pay_Details_Error_Code_Type t ON t.Id = c.TypeId WHERE c.Code = 'AM04' AND t.IsRefund = 0"));
            Assert.Equal(3, smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM UX_SD_Pay_Options WHERE DocumentsQuery LIKE '%{LitemizableCustomerIDs}%'"));
            var headerId = smartApp.DTO.ExecuteScalar<int>("INSERT INTO UX_SD_Pay_Headers (Desig, ProviderID, DtAlt) VALUES ('D1', 2, GETDATE()); SELECT CAST(SCOPE_IDENTITY() AS int);");
            smartApp.DTO.Execute("INSERT INTO UX_SD_Pay_Details (HeaderID, Document, PartyID, DataIns) VALUES (@headerId, 'FT A/1', 7, GETDATE())", new { headerId });
            Assert.Equal(1, smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM UX_SD_Pay_Details d JOIN UX_SD_Pay_Headers h ON h.ID = d.UX_SD_Pay_Headers_ID WHERE d.Enabled = 1 AND h.PayProviderID = 2 AND h.UX_SD_Pay_Headers_State_ID = 1 AND d.UX_SD_Pay_Details_PayStatus_ID IN (SELECT ID FROM UX_SD_Pay_Details_PayStatus WHERE IsOpenStatus = 1)"));
        }
    }
}
